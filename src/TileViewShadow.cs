/*
 * Turns and stretches a tile's shadow to match the screen axis the tile faces. Update watches the
 * z Euler angle; when it changes, one of four configurations is picked by the tile's up vector,
 * and its z rotation and y scale are applied to the Shadow transform.
 */
using System;
using UnityEngine;

public class TileViewShadow : MonoBehaviour
{
    [Serializable]
    public class ShadowConfiguration
    {
        public float EulerZ;
        public float ScaleY = 1;
    }

    public ShadowConfiguration TileLookUp;
    public ShadowConfiguration TileLookDown;
    public ShadowConfiguration TileLookLeft;
    public ShadowConfiguration TileLookRight;

    public Transform Shadow;

    float prevTileEulerZ;

    void Awake()
    {
        // Seeded from the starting angle, so the shadow is not set until the first change in
        // rotation.
        prevTileEulerZ = transform.eulerAngles.z;
    }

    void Update()
    {
        var tileEulerZ = transform.eulerAngles.z;
        if (Mathf.Abs(tileEulerZ - prevTileEulerZ) > Mathf.Epsilon)
        {
            prevTileEulerZ = tileEulerZ;
            UpdateShadow();
        }
    }

    private void UpdateShadow()
    {
        ShadowConfiguration conf = GetConfiguration();
        if (conf != null)
        {
            Shadow.localRotation = Quaternion.Euler(0f, 0f, conf.EulerZ);
            Shadow.localScale = new Vector3(1f, conf.ScaleY, 1f);
        }
    }

    private ShadowConfiguration GetConfiguration()
    {
        // A dot product above 0.9 means the up vector lies within about 26 degrees of that axis.
        if (Vector3.Dot(transform.up, Vector3.up) > 0.9f)
        {
            return TileLookUp;
        }
        if (Vector3.Dot(transform.up, Vector3.down) > 0.9f)
        {
            return TileLookDown;
        }
        if (Vector3.Dot(transform.up, Vector3.right) > 0.9f)
        {
            return TileLookRight;
        }
        if (Vector3.Dot(transform.up, Vector3.left) > 0.9f)
        {
            return TileLookLeft;
        }
        // Between the four bands no configuration applies, and the shadow keeps its last pose.
        return null;
    }
}
