using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// FaceView class is responsible for toggling dots on a face of a tile
/// per each value of a spot on a Tile.
/// </summary>
public class FaceView : MonoBehaviour {
    public List<DotView> AllDots;
    public List<FaceValueRepresentation> DotsPerValue = new List<FaceValueRepresentation>();

    [System.Serializable]
    public class FaceValueRepresentation {
        public List<DotView> Dots;
    }

    /// <summary>
    /// Hides dots and display currently chosen one.
    /// </summary>
    /// <param name="value">Can have values from 0 to 6.</param>
    public void SetValue(int value) {
        // All dots are hidden first, so dots shared between values never stay visible from the
        // previous value.
        HideAllDots();
        FaceValueRepresentation representation = GetValueRepresentation(value);
        if (representation != null) {
            foreach (DotView dot in representation.Dots) {
                dot.SetVisibility(true);
            }
        }
    }

    public void UpdateDotsDirection() {
        foreach (DotView dot in AllDots) {
            dot.UpdateDirection();
        }
    }

    private void HideAllDots() {
        foreach (DotView dot in AllDots) {
            dot.SetVisibility(false);
        }
    }

    private FaceValueRepresentation GetValueRepresentation(int value) {
        if (value >= 0 && value < DotsPerValue.Count) {
            return DotsPerValue[value];
        }
        Debug.LogError(string.Format("Face representation for the value {0} isn't found!", value), gameObject);
        return null;
    }
}
