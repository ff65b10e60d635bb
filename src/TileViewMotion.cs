/*
 * Animates a tile into place by moving its root instantly and letting the Visual child catch up.
 * Each move saves Visual's world pose, changes the root, restores that pose, then tweens Visual's
 * local position and rotation back to zero with LeanTween, so the tile appears to slide from where
 * it was. While the visual is near home, the face dots are refreshed each frame.
 */
using UnityEngine;

public class TileViewMotion : MonoBehaviour
{
    [Header("Parent Tile View")]
    public TileView TileView;

    [Header("Visual settings")]
    public Transform Visual;

    public LeanTweenType LinkToTileEase;
    public LeanTweenType CleanTableEase;

    private bool isMotion = false;

    public float LinkToTileTime = 0.4f;

    public float FirstTileTime = 0.6f;
    public float FirstTileTweenOvershoot = 1.4f;
    public LeanTweenType FirstTileEase = LeanTweenType.easeOutBack;
    public float CleanTableTime = 0.6f;

    public void Link(TileViewLinker myLinker, TileViewLinker otherLinker)
    {
        Vector3 visualPosition = Visual.position;
        Quaternion visualRotation = Visual.rotation;
        // The other linker's outward direction is reversed so the two linkers end up facing each
        // other, and the signed angle about z is added to the root's rotation. Example: both ups
        // pointing right give a target of left and an angle of 180 degrees.
        Vector3 onDirection = -otherLinker.transform.up;
        float alpha = Vector3.SignedAngle(myLinker.transform.up, onDirection, Vector3.forward);
        transform.localEulerAngles += Vector3.forward * alpha;

        // After the rotation, the offset from this linker to the root is added to the other
        // linker's position so the two linkers coincide. Z keeps its stacking value.
        Vector3 alignPosition = transform.position - myLinker.transform.position;
        Vector3 linkPosition = otherLinker.transform.position + alignPosition;
        transform.position = new Vector3(linkPosition.x, linkPosition.y, transform.position.z);

        Visual.position = visualPosition;
        Visual.rotation = visualRotation;
        StartMotion(LinkToTileEase, LinkToTileTime);
    }

    public void FirstTileMove()
    {
        Move(Vector3.zero, FirstTileEase, FirstTileTime, FirstTileTweenOvershoot);
    }

    public void CentricMove()
    {
        Move(Vector3.zero, LinkToTileEase, LinkToTileTime);
    }

    public void CleanTableMove(Vector3 worldPosition)
    {
        Move(worldPosition, CleanTableEase, CleanTableTime);
    }

    private void Move(Vector3 worldPosition, LeanTweenType animEase, float animTime, float animOvershoot = 1f)
    {
        Vector3 visualPosition = Visual.position;
        Quaternion visualRotation = Visual.rotation;

        transform.position = worldPosition;

        Visual.position = visualPosition;
        Visual.rotation = visualRotation;
        StartMotion(animEase, animTime, animOvershoot);
    }

    private void StartMotion(LeanTweenType ease, float time, float overshoot = 1f)
    {
        isMotion = true;
        // Running tweens on Visual are cancelled so a new move does not fight an older one.
        LeanTween.cancel(Visual.gameObject);
        LeanTween.moveLocal(Visual.gameObject, Vector3.zero, time).setEase(ease).setOvershoot(overshoot);
        // Only the rotation tween has the completion callback. Both tweens run for the same time,
        // and StopMotion then snaps Visual to its exact home pose.
        LeanTween.rotateLocal(Visual.gameObject, Vector3.zero, time).setEase(ease).setOnComplete(StopMotion);
    }

    private void StopMotion()
    {
        isMotion = false;
        Visual.localPosition = Vector3.zero;
        Visual.localRotation = Quaternion.identity;
    }

    private void Update()
    {
        if (isMotion)
        {
            var tileViewPosMag = ((Vector2)Visual.localPosition).magnitude;
            // Dots are updated only once the visual is within 1 unit of the root in x and y, until
            // the motion ends.
            if (tileViewPosMag < 1f)
            {
                foreach (var face in TileView.Faceses)
                {
                    face.UpdateDotsDirection();
                }
            }
        }
    }
}
