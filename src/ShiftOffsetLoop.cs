/*
 * Scrolls a material's texture sideways while Shifting is on, lowering the x offset by Speed per
 * second and wrapping it to Max once it falls below Min. It runs in edit mode too, and it resets
 * the offset to zero on destroy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShiftOffsetLoop : MonoBehaviour
{
    public float Speed;
    public float Min;
    public float Max;
    public Material MyMaterial;
    public bool Shifting;

    private void Update()
    {
        if (Shifting)
        {
            Vector2 offset = MyMaterial.mainTextureOffset;
            offset.x -= Time.deltaTime * Speed;
            if (offset.x < Min)
                offset.x = Max;
            MyMaterial.mainTextureOffset = offset;
        }
    }

    public void SetShifting(bool active)
    {
        Shifting = active;
    }

    private void OnDestroy()
    {
        if (MyMaterial != null)
        {
            MyMaterial.mainTextureOffset = Vector2.zero;
        }
    }
}
