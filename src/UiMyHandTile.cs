/*
 * Represents one tile in the local player's hand: it shows the tile's sprite and lets the player
 * select it by clicking or by starting a drag. Every frame it decides whether selecting and
 * dragging are enabled and tints the icon accordingly. Outside the player's turn, or when the
 * player has no active tiles, everything is disabled and greyed. When highlighting applies, only
 * tiles in the player's active set are usable; with the new hint system and highlighting turned
 * off, every tile is usable. The tile is assigned through ISetData, which also resets the drag
 * helper.
 */
using DominoLogic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiMyHandTile : MonoBehaviour, ISetData<Tile>,
    IBeginDragHandler
{
    public Image TileIcon;
    public Button SelectorButton;
    public UiMyHandTileDrag Drag;
    
    public Color SelectedColor = Color.green;
    public Color InactiveColor = Color.grey;

    private bool isNewHintSystem;

    public Tile Tile { get; private set; }

    private void Awake()
    {
        SelectorButton.onClick.AddListener(OnSelect);
    }

    private void Start()
    {
        isNewHintSystem = SingletonMonoBehaviour<GameData>.Instance.Config.GetPlatformConfig().IsNewHintSystem;
    }

    private void OnEnable()
    {
        // Skips the refresh while the registry singleton is absent.
        if (!SingletonMonoBehaviour<ActorControllerRegistry>.Instance)
        {
            return;
        }
        UpdateUi();
    }

    private void Update()
    {
        UpdateUi();
    }

    private void UpdateUi()
    {
        var myPlayer = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (myPlayer == null || !myPlayer.IsMyTurn() || myPlayer.ActiveTilesInHand.Count == 0)
        {
            Drag.enabled = false;
            SelectorButton.interactable = false;
            TileIcon.color = InactiveColor;
            return;
        }

        bool isHighlighted = myPlayer.ActiveTilesInHand.Contains(Tile);
        // The old hint system always filters by the active set; the new one filters only when the
        // HighlightMatchingTiles setting is on.
        if (!isNewHintSystem || SingletonMonoBehaviour<Settings>.Instance.HighlightMatchingTiles)
        {
            if (myPlayer.SelectedTileInHand == Tile)
            {
                if (!isHighlighted)
                {
                    // A selected tile that has left the active set is deselected, but this frame
                    // still draws it as selected and usable.
                    myPlayer.SelectTile(null);
                }
                Drag.enabled = true;
                SelectorButton.interactable = true;
                TileIcon.color = SelectedColor;
            }
            else if (isHighlighted)
            {
                Drag.enabled = true;
                SelectorButton.interactable = true;
                TileIcon.color = Color.white;
            }
            else
            {
                Drag.enabled = false;
                SelectorButton.interactable = false;
                TileIcon.color = InactiveColor;
            }
        }
        else
        {
            Drag.enabled = true;
            SelectorButton.interactable = true;

            if (myPlayer.SelectedTileInHand == Tile)
            {
                TileIcon.color = SelectedColor;
            }
            else
            {
                TileIcon.color = Color.white;
            }
        }
    }

    void ISetData<Tile>.SetData(Tile data)
    {
        // Assigning the same tile again does nothing, so the drag state is not reset. A null tile
        // keeps the previous sprite and name but still resets the drag.
        if (Tile != data)
        {
            Tile = data;
            if (Tile != null)
            {
                TileIcon.sprite = SingletonMonoBehaviour<UiTileSpritesContainer>.Instance.Get(data);
                gameObject.name = data.ToString();                
            }
            Drag.OnSetNewTile();
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        OnSelect();
    }

    private void OnSelect()
    {
        if (Tile != null)
        {
            // Selection goes to the local player, and this line assumes MyPlayer is registered.
            SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.SelectTile(Tile);                   
        }
    }
}
