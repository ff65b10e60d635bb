/*
 * Shows one tile sprite and slides the icon toward a grid cell set by MoveTo. Each frame it covers
 * a share of the remaining distance to that cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMatchFinishTileIcon : MonoBehaviour
{
    public float MoveDamp = 5f;

    public Image Icon;
    private Vector2 destAnchoredPosition;

    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = transform as RectTransform;
    }

    public void SetTileIcon(DominoLogic.Tile tile)
    {
        Icon.sprite = SingletonMonoBehaviour<UiTileSpritesContainer>.Instance.Get(tile);
    }

    /// <summary>
    /// A cell is the icon's own rect size, with X growing right and Y growing down. Example: a
    /// 40×60 icon at (2, 1) targets (80, −60).
    /// </summary>
    public void MoveTo(int xIndex, int yIndex)
    {
        float posX = rectTransform.rect.width * xIndex;

        float posY = -rectTransform.rect.height * yIndex;
        destAnchoredPosition = new Vector2(posX, posY);
    }

    private void Update()
    {
        // At 60 fps with MoveDamp 5, t is about 0.083, so each frame covers about 8% of the
        // remaining gap. A frame longer than 0.2 s makes t reach 1, and the clamped Lerp snaps the
        // icon to its cell.
        rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, destAnchoredPosition, MoveDamp * Time.deltaTime);
    }
}
