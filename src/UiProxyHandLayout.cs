/*
 * Lays out child tiles in two rows. The first TilesCountInRow children form the first row at
 * FirstRowSize, and the rest form a second row shifted by SecondRowOffset, sized by SecondRowSize
 * and faded to SecondRowAlpha. The input methods report preferred width and height from the child
 * count, and the set methods place every child from the group's top-left corner.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiProxyHandLayout : LayoutGroup
{
	public int TilesCountInRow;
	public Vector2 FirstRowSize;
	public Vector2 SecondRowSize;
	public Vector2 SecondRowOffset;
	public float SecondRowAlpha;
	public float Spacing;

	public override void CalculateLayoutInputHorizontal()
	{
		base.CalculateLayoutInputHorizontal();
		float preferredWidth = 0f;
		if (base.rectChildren.Count > TilesCountInRow)
		{
			// Width is n tiles plus n-1 gaps: 7 tiles of 40 with spacing 5 give 7*45-5 = 310.
			float firstRowWidth = TilesCountInRow * (FirstRowSize.x + Spacing) - Spacing;
			// The second row includes its offset: 3 extra tiles of 30, spacing 5 and offset 20
			// give 20+3*35-5 = 120, and the wider of the two rows is used.
			float secondRowWidth = SecondRowOffset.x + (base.rectChildren.Count - TilesCountInRow) * (SecondRowSize.x + Spacing) - Spacing;
			preferredWidth = Mathf.Max(firstRowWidth, secondRowWidth);
		}
		else
		{
			// With zero children this yields -Spacing.
			preferredWidth = base.rectChildren.Count * (FirstRowSize.x + Spacing) - Spacing;
		}
		// Minimum and preferred are both set to the computed size, and a flexible size of -1 asks
		// for no extra space.
		SetLayoutInputForAxis(preferredWidth, preferredWidth, -1f, 0);
	}

	public override void CalculateLayoutInputVertical()
	{
		float preferredHeight = 0f;
		if (base.rectChildren.Count > TilesCountInRow)
		{
			// The first row starts at y 0, so only the second row's offset plus height is compared
			// against the first row's height.
			float secondRowHeight = SecondRowOffset.y + SecondRowSize.y;
			preferredHeight = Mathf.Max(FirstRowSize.y, secondRowHeight);
		}
		else
		{
			preferredHeight = FirstRowSize.y;
		}
		SetLayoutInputForAxis(preferredHeight, preferredHeight, -1f, 1);
	}

	public override void SetLayoutHorizontal()
	{
		SetLayoutElements(0);
	}

	public override void SetLayoutVertical()
	{
		SetLayoutElements(1);
	}

	private void SetLayoutElements(int axis)
	{
		for (int i = 0; i < base.rectChildren.Count; i++)
		{
			RectTransform rectTransform = base.rectChildren[i];
			// Marking these properties as driven locks them in the inspector while this group
			// controls them.
			m_Tracker.Add(this, rectTransform, DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.SizeDelta | DrivenTransformProperties.AnchorMinX | DrivenTransformProperties.AnchorMinY | DrivenTransformProperties.AnchorMaxX | DrivenTransformProperties.AnchorMaxY);
			// Anchoring at (0,1), the top-left corner, makes the SetChildAlongAxis offsets count
			// from the group's left and top edges.
			rectTransform.anchorMin = Vector2.up;
			rectTransform.anchorMax = Vector2.up;
			if (i < TilesCountInRow)
			{
				// Each pass sets both axes for every child; the axis argument only decides which
				// pass applies the alpha.
				SetChildAlongAxis(rectTransform, 0, i * (FirstRowSize.x + Spacing), FirstRowSize.x);
				SetChildAlongAxis(rectTransform, 1, 0f, FirstRowSize.y);
				if (axis == 0)
				{
					// First-row tiles get alpha 1 in the horizontal pass and second-row tiles get
					// SecondRowAlpha in the vertical pass, so a tile that changes rows is correct
					// after both passes.
					TryToSetAlpha(rectTransform, 1f);
				}
			}
			else
			{
				SetChildAlongAxis(rectTransform, 0, SecondRowOffset.x + (i - TilesCountInRow) * (SecondRowSize.x + Spacing), SecondRowSize.x);
				SetChildAlongAxis(rectTransform, 1, SecondRowOffset.y, SecondRowSize.y);
				if (axis == 1)
				{
					TryToSetAlpha(rectTransform, SecondRowAlpha);
				}
			}
		}
	}

	private void TryToSetAlpha(RectTransform rect, float alpha)
	{
		Image image = rect.GetComponent<Image>();
		if (image)
		{
			// Only alpha changes and RGB is kept; children without an Image are skipped.
			image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
		}
	}
}
