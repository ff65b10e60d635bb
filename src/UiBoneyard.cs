/*
 * Builds and drives the boneyard panel: one tile view for each tile in the game mode's boneyard,
 * plus empty filler cells, shown and hidden as actors open and close it. Dropping or selecting a
 * tile locks the panel and asks the game mode to take that tile; the lock lifts when a
 * tile-arrival event comes back. A taken tile, whether drawn or given as a video reward, animates
 * toward the taker's hand. A swap with the player's hand rekeys the board view to the new tile.
 */
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using UnityEngine;

public class UiBoneyard :  MonoBehaviour,
                           IMatchStart,
                           IMatchLoad,
                           IActorOpenBoneyard,
                           IActorCloseBoneyard,
                           IActorTakeTileFromBoneyard,
                           IBoneyardTileArrive,
                           RewardedVideo.IRewardPlayer,
                           RewardedVideo.IActorSwapWithBoneyard
{
    public UiBoneyardDropZone DropZone;
    public GameObject Curtain;
    public UiPanelSliding Sliding;

    public UiBoneyardTile Template;
    public GameObject TemplateEmpty;
    public Transform TilesGrid;
    /// <summary>
    /// When the boneyard holds more tiles than this, the filler loop runs zero times and no empty
    /// cells are added.
    /// </summary>
    public int CellCount = 14;  // default cell count is 7 x 2
    public bool Locked { get; set; }
    public bool IsOpened;

    [Tooltip("References to proxy hands to determine the position for moving tile when AI takes tile")]
    public UiProxyHandTileList[] ProxiHands;
    [Tooltip("Reference to player's hand tiles to determine the position for moving tile")]
    public UiMyHandTileList PlayerHand;

    /// <summary>
    /// Views that moved to a hand stay in this map, flagged as left, until the next rebuild clears
    /// it.
    /// </summary>
    private readonly Dictionary<Tile, UiBoneyardTile> tiles = new Dictionary<Tile, UiBoneyardTile>();
    private readonly List<GameObject> empties = new List<GameObject>();
    /// <summary>
    /// Views displaced by a swap, kept only so ClearTiles can destroy them.
    /// </summary>
    private readonly List<GameObject> sparing = new List<GameObject>();

    public void Show()
    {
        bool isMyTurn = ActorControllerRegistry.Instance.MyPlayer.IsMyTurn();
        IsOpened = true;
        foreach (var i in tiles)
        {
            i.Value.OnPanelShow(isMyTurn);
        }
        DropZone.gameObject.SetActive(true);
        Curtain.SetActive(true);
        Sliding.SlideIn();
    }

    public void Hide()
    {
        // The IsOpened check stops a second close from sliding the panel out again.
        if (IsOpened)
        {
            IsOpened = false;
            foreach (var i in tiles)
            {
                i.Value.OnPanelHide();
            }
            DropZone.gameObject.SetActive(false);
            Curtain.SetActive(false);
            Sliding.SlideOut();
        }
    }

    public void OnDropTile(Tile tile)
    {
        // Locked refuses a second take, for example a quick double select, until the first tile's
        // arrival event clears it.
        if (!Locked)
        {
            Locked = true;
            GameController.Instance.Mode.TakeTileFromBoneyard(tile);
        }
    }

    #region MonoBehaviour

    private void Awake()
    {
        GameEventsDispatcher.Instance.Subscribe(this);
        Template.gameObject.SetActive(false);
        TemplateEmpty.SetActive(false);

        Sliding.OnSlideOutFinish.AddListener(OnSlideOutFinish);
    }

    private void OnDestroy()
    {
        if (GameEventsDispatcher.Instance)
        {
            GameEventsDispatcher.Instance.Unsubscribe(this);
        }
    }

    #endregion

    #region IMatchStart, IMatchLoad

    void IMatchStart.OnMatchStart()
    {
        CreateTilesFromBoneyard();
        // A new match starts with the panel closed; OnMatchLoad only rebuilds the views and leaves
        // the open state unchanged.
        Hide();
    }

    void IMatchLoad.OnMatchLoad()
    {
        CreateTilesFromBoneyard();
    }

    #endregion

    #region IActorOpenBoneyard, IActorCloseBoneyard

    void IActorOpenBoneyard.OnActorOpenBoneyard(ActorController actor)
    {
        Show();
    }

    void IActorCloseBoneyard.OnActorCloseBoneyard(ActorController actor)
    {
        Hide();
    }

    #endregion

    #region IActorTakeTileFromBoneyard

    void IActorTakeTileFromBoneyard.OnActorTakeTileFromBoneyard(ActorController actor, Tile tile)
    {
        DoTakeTileFromBoneyardAnimation(actor, tile);
    }

    #endregion

    #region RewardPlayer

    void RewardedVideo.IRewardPlayer.OnRewardPlayer(ActorController actor, RewardedVideo.IRewardable reward, RewardedVideo.RewardType type)
    {
        if (type == RewardedVideo.RewardType.BoneyardTile)
        {
            // Runs the same animation as a normal take. The view is null when the tile is not
            // tracked, so the reward timing is set only on a view that was found.
            var boneyardTile = DoTakeTileFromBoneyardAnimation(actor, reward as Tile);
            if (boneyardTile != null)
            {
                boneyardTile.Mover.SetToRewardTime();
            }
        }
    }

    #endregion

    #region SwapWithBoneyard

    void RewardedVideo.IActorSwapWithBoneyard.OnSwapTileWithBoneyard(ActorController actor, Tile fromPlayerHand, Tile fromBoneyard)
    {
        // Example: the board view shows tile A and the player gives B. The view now shows B and is
        // keyed by B, and key A is removed. If B already had a view in the map, that old view
        // moves to sparing and key B now points to the swapped view.
        if (tiles.ContainsKey(fromBoneyard))
        {
            var boneyardTile = tiles[fromBoneyard];
            boneyardTile.SetTile(fromPlayerHand);
            if (!tiles.ContainsKey(fromPlayerHand))
            {
                tiles.Add(fromPlayerHand, boneyardTile);
                tiles.Remove(fromBoneyard);
            }
            else
            {
                var found = tiles[fromPlayerHand];
                sparing.Add(found.gameObject);
                tiles[fromPlayerHand] = boneyardTile;
                tiles.Remove(fromBoneyard);
            }
        }
        else
        {
            Debug.LogError("Boneyard does not contain such Tile: " + fromBoneyard);
        }
    }

    #endregion

    private UiBoneyardTile DoTakeTileFromBoneyardAnimation(ActorController actor, Tile tile)
    {
        UiBoneyardTile boneyardTile;
        if (!tiles.TryGetValue(tile, out boneyardTile))
        {
            Debug.LogError("UiBoneyardTile isn't presented in UiBoneyard " + tile);
            return null;
        }

        if (actor == ActorControllerRegistry.Instance.MyPlayer)
        {
            boneyardTile.MoveToPlayerHand(PlayerHand);
        }
        else
        {
            // FirstOrDefault gives null when no proxy hand has this seat, and that value is passed
            // on unchanged.
            var proxyHand = ProxiHands.FirstOrDefault(i => i.SeatType == actor.SeatType);
            boneyardTile.MoveToProxyHand(proxyHand);
        }

        return boneyardTile;
    }

    private void OnSlideOutFinish()
    {
        // Finishes any movement still running once the panel has slid out, so no tile is left
        // partway.
        foreach (var i in tiles)
        {
            i.Value.OnPanelSlideFinish();
        }
    }

    private void CreateTilesFromBoneyard()
    {
        // Destroys the previous views first, so a load after a start does not duplicate them.
        ClearTiles();

        int tilesNumber = 0;
        var boneyard = GameController.Instance.Mode.Boneyard;
        foreach (var i in boneyard)
        {
            var go = Instantiate(Template.gameObject, TilesGrid);
            go.SetActive(true);

            var item = go.GetComponent<UiBoneyardTile>();
            item.SetTile(i);

            tiles.Add(i, item);
            ++tilesNumber;
        }
        // Example: 14 cells and 9 tiles add 5 empty cells, which keeps the 7 x 2 grid full.
        for (int i = 0; i < CellCount - tilesNumber; ++i)
        {
            var go = Instantiate(TemplateEmpty.gameObject, TilesGrid);
            go.SetActive(true);
            empties.Add(go);
        }
    }

    private void ClearTiles()
    {
        foreach (var i in tiles)
        {
            Destroy(i.Value.gameObject);
        }
        tiles.Clear();

        foreach (var i in empties)
        {
            Destroy(i);
        }
        empties.Clear();

        foreach (var i in sparing)
        {
            Destroy(i);
        }
        sparing.Clear();
    }

    void IBoneyardTileArrive.OnBoneyardTileArrive()
    {
        // Clears the lock set by OnDropTile or by the video click once the taken tile has arrived.
        Locked = false;
    }
}
