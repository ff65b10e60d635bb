/*
 * Keeps the scrolling list of hand tile views matched to the local player's hand. It rebuilds
 * through the base view list on match start or load, when a boneyard tile arrives, and whenever
 * any actor takes a tile from hand. After each rebuild it scrolls to the end and enables scrolling
 * only when the content is wider than the canvas. It also gives other code the screen position of
 * a tile's view.
 */
using System.Linq;
using DominoLogic;
using UnityEngine;
using UnityEngine.UI;

public class UiMyHandTileList : UiViewList<UiMyHandTile, Tile>, 
    IMatchStart, IMatchLoad,
    IBoneyardTileArrive,
    IActorTakeTileFromHand
{
    public ScrollRect MyScrollRect;
    public RectTransform Canvas;
        
    protected override void Awake()
    {
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
        base.Awake();
    }

    private void OnDestroy()
    {
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }
    
    void IMatchStart.OnMatchStart()
    {
        UpdateUi();
    }

    void IMatchLoad.OnMatchLoad()
    {
        UpdateUi();
    }
    
    void IActorTakeTileFromHand.OnActorTakeTileFromHand(ActorController actor, Tile tile)
    {
        UpdateUi();
    }
    
    void IBoneyardTileArrive.OnBoneyardTileArrive()
    {
        UpdateUi();
    }

    private void UpdateUi()
    {
        var myPlayer = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (myPlayer)
        {
            OnUpdate(myPlayer.PlayerReference.Hand, null);
            FocusLastElement();
            var canvasSize = Canvas.sizeDelta;
            // For example, a 1080-wide canvas with 1300-wide content enables scrolling, while
            // equal widths disable it.
            if (canvasSize.x < MyScrollRect.content.sizeDelta.x)
            {
                MyScrollRect.enabled = true;
            }
            else
            {
                MyScrollRect.enabled = false;
            }
        }
    }

    public Vector2 GetScreenPositionFor(Tile tile)
    {
        // The first view showing this tile is used; if no view shows it, the result is null.
        var tileUi = ActualViews.FirstOrDefault(i => i.Tile == tile);
        if (tileUi)
        {
            return RectTransformUtility.WorldToScreenPoint(Camera.main, tileUi.transform.position);
        }

        // Falls back to the list's own position when no view shows the tile.
        return RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
    }

    public void FocusLastElement()
    {
        // A value of 1 scrolls fully to the right end.
        MyScrollRect.horizontalNormalizedPosition = 1;
    }
}
