using System.Linq;
using UnityEngine;

public partial class UiBoneyardTileMoveToHand
{
    /// <summary>
    /// The world pose the flying tile heads for: the slot after the last tile of the player's hand
    /// list (the list itself when empty), else the proxy hand of the seat that drew it, else where
    /// the flight began. The scale makes Content measure TargetSize.
    /// </summary>
    private void GetTargetOrientation(out Vector3 position, out Quaternion rotation, out Vector3 scale)
    {
        if (myHandList != null)
        {
            var last = myHandList.ActualViews.LastOrDefault();
            if (last != null)
            {
                var lastRect = (RectTransform)last.transform;
                position = lastRect.TransformPoint(new Vector3(lastRect.rect.width, 0f, 0f));
            }
            else
            {
                position = myHandList.transform.position;
            }
            rotation = myHandList.transform.rotation;
        }
        else if (proxyHandList != null)
        {
            position = proxyHandList.transform.position;
            rotation = proxyHandList.transform.rotation;
        }
        else
        {
            position = startPosition;
            rotation = startRotation;
        }

        var size = Content.rect.size;
        scale = new Vector3(size.x > 0f ? TargetSize.x / size.x : 1f, size.y > 0f ? TargetSize.y / size.y : 1f, 1f);
    }
}
