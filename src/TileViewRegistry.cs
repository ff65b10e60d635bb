/*
 * Keeps the TileView for each logic Tile. Views are created on demand, either from a pool of
 * hidden views or through the factory, and are ordered in depth along z, StackGap apart.
 */
using DominoLogic;
using System.Collections.Generic;
using UnityEngine;

public class TileViewRegistry : BaseRegistry<TileViewRegistry, Tile, TileView>
{
    public float StackGap = 1f;

    private List<TileView> tilesPool = new List<TileView>();

    protected override TileView Create(Tile key)
    {
        TileView tile;
        if (tilesPool.Count > 0)
        {
            // A reused view is rebound, sent back to the initial position and reactivated before
            // it is handed out.
            tile = tilesPool[0];
            tilesPool.RemoveAt(0);
            tile.ChangeTile(key);
            tile.transform.position = TileViewFactory.Instance.TileInitialPosition;
            tile.gameObject.SetActive(true);
        }
        else
        {
            tile = TileViewFactory.Instance.CreateTileView(key);
        }
        tile.transform.parent = transform;
        // The view's depth is the current cached count times StackGap.
        tile.transform.position = new Vector3(tile.transform.position.x, tile.transform.position.y, listCache.Count * StackGap);
        return tile;
    }

    public void PutOnTop(Tile tile)
    {
        PutOnTop(Get(tile));
    }

    public void PutOnTop(TileView tileView)
    {
        // The chosen view takes the last stack slot, and the others are renumbered in list order
        // with no gap. Example with StackGap 1 and views A, B, C: PutOnTop(B) puts B at z -2, A at
        // 0 and C at -1.
        tileView.PutOnStackPosition((listCache.Count - 1) * StackGap);
        int i = 0;
        foreach (var tileOnStack in listCache)
        {
            if (tileOnStack == tileView)
                continue;

            tileOnStack.PutOnStackPosition(i * StackGap);
            i++;
        }
    }

    /// <summary>
    /// Live views are hidden and kept for reuse. Earlier pooled views that were not reused are
    /// destroyed first.
    /// </summary>
    public override void Clear()
    {
        foreach (var pooled in tilesPool)
        {
            Destroy(pooled.gameObject);
        }
        tilesPool.Clear();
        // The live views are read from listCache before base.Clear is called.
        tilesPool.AddRange(listCache);
        foreach (var elem in listCache)
        {
            elem.gameObject.SetActive(false);
        }

        base.Clear();
    }
}
