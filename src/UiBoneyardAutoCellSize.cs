/*
 * Resizes the grid's cells every frame, in edit mode too, so that ColumnCount by RowsCount cells
 * exactly fill this RectTransform after padding and spacing.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UiBoneyardAutoCellSize : MonoBehaviour
{
    public GridLayoutGroup Grid;
    public int ColumnCount = 7;
    public int RowsCount = 2;

    private void OnEnable()
    {
        UpdateCellSize();
    }

    private void Update()
    {
        UpdateCellSize();
    }

    private void UpdateCellSize()
    {
        if (Grid == null) { return; }

        var area = ((RectTransform)transform).rect;
        Vector2 allSpacing = new Vector2(Grid.spacing.x * (ColumnCount - 1), Grid.spacing.y * (RowsCount - 1));
        // Example: width 740, horizontal padding 20 and spacing 10 with 7 columns gives (740 - 20
        // - 60) / 7 ≈ 94.3.
        float cellWidth = (area.width - Grid.padding.horizontal - allSpacing.x) / ColumnCount;
        float cellHeight = (area.height - Grid.padding.vertical - allSpacing.y) / RowsCount;
        Grid.cellSize = new Vector2(cellWidth, cellHeight);
    }
}
