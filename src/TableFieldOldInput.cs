/*
 * Handles drops and clicks on the table when placeholders are not used. Both entry points check
 * that it is the local player's turn and then pick a tile. PlayTile then places that tile's view
 * at a start screen point and raises it above the other views. It converts the pointer to a world
 * point on z = 0 and asks GameController for the nearest branch tail to play on.
 */
using DominoLogic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Таблица зона в которую необходимо положить тайл - из руки игрока.
/// Ввод без плейсхолдеров: костяшка прикладывается к ближайшему концу цепочки.
/// </summary>
public class TableFieldOldInput : MonoBehaviour
{
    [Tooltip("Reference to list of player's hand to determine start position of tile view")]
    public UiMyHandTileList MyTileList;

    public void MaybeDropTile(PointerEventData eventData)
    {
        var dropped = eventData.pointerDrag.GetComponent<UiMyHandTile>();
        if (dropped)
        {
            // Drops are ignored unless a local player exists and it is their turn; the drop point
            // serves both as the view's start and as the target.
            var player = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
            if (player != null && player.IsMyTurn())
            {
                PlayTile(player, dropped.Tile, eventData.position, eventData.position);
            }
        }
    }

    /// <summary>
    /// Необходимо разместить новую костяшку.
    /// </summary>
    public void MaybeClickToPlayTile(PointerEventData eventData)
    {
        PlayerController player = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (player != null && player.IsMyTurn())
        {
            Tile selected = player.SelectedTileInHand;
            if (selected != null)
            {
                // For a click the view starts from the selected tile's slot in the hand list, so
                // MyTileList must be assigned; the click point only chooses the tail.
                PlayTile(player, selected, MyTileList.GetScreenPositionFor(selected), eventData.position);
            }
        }
    }

    private void PlayTile(PlayerController player, Tile tile, Vector2 moveStart, Vector2 putPosition)
    {
        TileView view = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(tile);
        view.TeleportToScreenPosition(moveStart);
        SingletonMonoBehaviour<TileViewRegistry>.Instance.PutOnTop(view);

        Vector3 pos = GetWorldPosition(putPosition);
        TileConnector closest = SingletonMonoBehaviour<GameController>.Instance.GetClosestBranchTailFor(pos, tile);
        if (closest != null)
        {
            player.PlayTurn(closest, tile);
        }
        else
        {
            // When no tail is found, the turn is still played, with a null tail.
            player.PlayTurn(null, tile);
        }
    }
    
    private Vector3 GetWorldPosition(Vector2 screenPosition)
    {
        Vector3 trueOriginOnZeroPlane = Camera.main.ScreenToWorldPoint(screenPosition);
        // The converted point is flattened onto the z = 0 plane before the closest-tail search.
        trueOriginOnZeroPlane.z = 0;
        return trueOriginOnZeroPlane;
    }
}
