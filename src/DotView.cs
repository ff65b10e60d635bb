/*
 * Shows or hides a single pip and keeps it unrotated in world space.
 */
using UnityEngine;

public class DotView : MonoBehaviour {

    public void SetVisibility(bool visible) {
        // Skips SetActive when the pip is already in the requested state.
        if (gameObject.activeSelf != visible) {
            gameObject.SetActive(visible);
        }
    }

    public void UpdateDirection() {
        transform.rotation = Quaternion.identity;
    }
}
