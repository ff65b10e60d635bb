/*
 * Instantiates the tile prefab at TileInitialPosition with no rotation, then initialises its
 * TileView with the logic tile and the score animator prefab.
 */
using UnityEngine;

public class TileViewFactory : SingletonMonoBehaviour<TileViewFactory>
{
    public GameObject TilePrefab;
    public GameObject TileScoreAnimatorPrefab;

    public Vector3 TileInitialPosition = Vector3.up;

    public TileView CreateTileView(DominoLogic.Tile tile)
    {
        var tileObject = Instantiate(TilePrefab, TileInitialPosition, Quaternion.identity);

        // The prefab's root object must hold a TileView component.
        var tileView = tileObject.GetComponent<TileView>();
        tileView.Init(tile, TileScoreAnimatorPrefab);
        return tileView;
    }
}
