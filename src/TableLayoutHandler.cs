/*
 * Listens to match and turn events through GameEventsDispatcher and rebuilds the TableLayout on
 * the same object. It then zooms CameraZoom onto the resulting ViewArea inside the play-area
 * viewport. The platform config flag picks the mode: with it BuildTable draws hints, without it
 * BuildTableSimple draws only placed tiles. The handler subscribes in Awake and unsubscribes in
 * OnDestroy. Both components are fetched lazily and must sit on this GameObject.
 */
using DominoLogic;
using UnityEngine;

/// <summary>
/// A bridge between move events and calls to <see cref="TableLayout"/>
/// </summary>
public class TableLayoutHandler :
    MonoBehaviour,
    IMatchLoad,
    IMatchStart,
    IMatchFinished,
    IActorStartTurn,
    IActorTakeTileFromBoneyard,
    IGameFinished,
    IPutTileOnBoard,
    IPlayerSelectTile
{
    private TableLayout cachedLayout;
    private CameraZoom cachedZoom;

    private TableLayout Layout
    {
        get
        {
            // If the component is absent, GetComponent yields null, so the lookup is repeated on
            // every access.
            if (cachedLayout == null) cachedLayout = GetComponent<TableLayout>();
            return cachedLayout;
        }
    }

    private CameraZoom Zoom
    {
        get
        {
            if (cachedZoom == null) cachedZoom = GetComponent<CameraZoom>();
            return cachedZoom;
        }
    }

    private void Awake()
    {
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    private void OnDestroy()
    {
        // Unity's bool check skips Unsubscribe once the dispatcher object has been destroyed, for
        // example during teardown.
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }
    
    void IMatchLoad.OnMatchLoad()
    {
        if (IsNewHintSystem())
        {
            Layout.BuildTable(false);
        }
        else
        {
            Layout.BuildTableSimple();
        }
        Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
    }

    void IMatchStart.OnMatchStart()
    {
        if (IsNewHintSystem())
        {
            Layout.BuildTable(false);
        }
        else
        {
            Layout.BuildTableSimple();
        }
        Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
    }

    /// <summary>
    /// Match and game end only re-zoom to the last computed ViewArea without rebuilding the table.
    /// </summary>
    void IMatchFinished.OnMatchFinished(int betterTeam)
    {
        Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
    }

    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason)
    {
        Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
    }

    void IActorStartTurn.OnActorStartTurn(ActorController actor)
    {
        // Only the local player's turn rebuilds hints. With true, the view covers the placeholders
        // of every playable tile plus the board.
        if (actor == SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer)
        {
            if (IsNewHintSystem())
            {
                Layout.BuildTable(true);
                Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
            }
        }
    }

    void IActorTakeTileFromBoneyard.OnActorTakeTileFromBoneyard(ActorController actor, Tile tile)
    {
        // Drawing from the boneyard changes the playable set, so the hints and the view are
        // recomputed the same way as at turn start.
        if (actor == SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer)
        {
            if (IsNewHintSystem())
            {
                Layout.BuildTable(true);
                Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
            }
        }
    }

    void IPlayerSelectTile.OnPlayerSelectTile(Tile tile)
    {
        // Selecting a tile redraws placeholders for that tile only. No zoom follows, so the camera
        // keeps the area set when the turn began.
        if (IsNewHintSystem())
        {
            Layout.BuildTable(false);
        }
    }

    void IPutTileOnBoard.OnPutTileOnBoard(Tile tile)
    {
        // Every placed tile, by any player, rebuilds the layout and re-zooms to the new ViewArea.
        if (IsNewHintSystem())
        {
            Layout.BuildTable(false);
        }
        else
        {
            Layout.BuildTableSimple();
        }
        Zoom.ShowRect(Layout.ViewArea, Layout.TablePlayArea.GetPlayAreaViewport(), false);
    }

    private bool IsNewHintSystem()
    {
        return SingletonMonoBehaviour<GameData>.Instance.Config.GetPlatformConfig().IsNewHintSystem;
    }
}
