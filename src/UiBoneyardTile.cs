/*
 * Shows one tile in the boneyard grid. The player can take it by button or by drag, and its mover
 * animates it toward a hand. Once sent to a hand, the view is flagged as left and stays disabled.
 * Its content is hidden the next time the panel opens.
 */
using DominoLogic;
using UnityEngine;
using UnityEngine.UI;

public class UiBoneyardTile : MonoBehaviour
{
    public RectTransform Content;
    public Button SelectButton;
    public UiBoneyard ParentBoneyard;
    public UiBoneyardTileDrag Drag;
    public UiBoneyardTileMoveToHand Mover;

    public Tile Tile { get; private set; }
    /// <summary>
    /// Set when the view is sent to a hand; nothing here clears it again.
    /// </summary>
    public bool IsLeftBoneyard { get; private set; }

    public void SetTile(Tile tile)
    {
        Tile = tile;
        name = tile.ToString();
    }

    public void OnPanelShow(bool isMyTurn)
    {
        if (IsLeftBoneyard)
        {
            Content.gameObject.SetActive(false);
        }

        // The tile can be picked only while it is still on the board and only on the local
        // player's turn.
        if (IsLeftBoneyard || !isMyTurn)
        {
            SetInteractable(false);
        }
        else
        {
            SetInteractable(true);
        }
    }

    public void OnPanelHide()
    {
        SetInteractable(false);
    }

    public void OnPanelSlideFinish()
    {
        if (Mover.IsMoving)
        {
            Mover.ForceFinishMoving();
        }
    }

    public void MoveToPlayerHand(UiMyHandTileList myHandList)
    {
        IsLeftBoneyard = true;
        SetInteractable(false);
        Mover.MoveToPlayerHand(myHandList);
    }

    public void MoveToProxyHand(UiProxyHandTileList proxyHandList)
    {
        IsLeftBoneyard = true;
        SetInteractable(false);
        Mover.MoveToProxyHand(proxyHandList);
    }

    #region MonoBehaviour

    private void Awake()
    {
        IsLeftBoneyard = false;
        SelectButton.onClick.AddListener(OnSelect);
    }

    #endregion

    private void OnSelect()
    {
        ParentBoneyard.OnDropTile(Tile);
    }

    private void SetInteractable(bool interactable)
    {
        Drag.enabled = interactable;
        SelectButton.interactable = interactable;
    }
}
