/*
 * These tests drive a seeded game through the real table and camera code. One checks that
 * selecting a tile that fits several open ends shows a marker on exactly those ends, and that a
 * tap at a marker's screen position plays the tile there. The other checks that after many
 * placements the camera framing keeps every table tile on screen.
 */
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TableTests
{
    [Fact]
    public void SelectingAFittingTileShowsAMarkerOnEachEndItFitsAndATapOnAMarkerPlaysItOnThatEnd()
    {
        // A fixed seed makes the deals repeatable, so the RunUntil conditions are reached the same
        // way on every run.
        GameWorld.Start(seed: 2);
        var hand = ScreenParts.HandList(ScreenParts.Canvas());
        var world = GameWorld.StartGame(GameModeType.Block);
        TablePlaceholders.Instance.MyTileList = hand;
        var me = ActorControllerRegistry.Instance.MyPlayer;
        var board = GameController.Instance.Mode.Board;
        // Ends lists the open tail connectors whose value matches any connector of the tile, which
        // gives the ends it could be played on.
        List<TileConnector> Ends(Tile t) => board.GetTailConnectors().Where(c => t.HasConnectorWithValue(c.Value)).ToList();
        // The test waits for a quiet turn where some tile fits at least two ends, so that choosing
        // a marker actually matters.
        world.RunUntil(() => me.IsMyTurn() && !GameController.Instance.Mode.IsTurnInProgress && board.TilesOnBoard > 0
            && me.ActiveTilesInHand.Any(t => Ends(t).Count > 1));
        var tile = me.ActiveTilesInHand.First(t => Ends(t).Count > 1);
        var ends = Ends(tile);

        me.SelectTile(tile);
        // One frame lets the placeholders react to the selection and activate their markers.
        Engine.Frame();
        var markers = TablePlaceholders.Instance.Markers.Where(m => m.gameObject.activeSelf).ToList();
        // The ends are compared as sets, so marker order does not matter.
        Assert.Equal(ends.ToHashSet(), markers.Select(m => m.Tail).ToHashSet());

        var end = markers.Last().Tail;
        // The tap goes through the marker's projected screen position, as a real click would.
        var tap = Camera.main.WorldToScreenPoint(markers.Last().transform.position);
        TablePlaceholders.Instance.MaybeClickToPlayTile(new PointerEventData(null) { position = tap });
        Assert.True(tile.IsOnTable);
        // Playing on that end links its connector to one belonging to the selected tile.
        Assert.Same(tile, end.Connected.Parent);
    }

    [Fact]
    public void AfterManyFramingsEveryTileOnTheBoardLiesInsideTheCamerasView()
    {
        GameWorld.Start(seed: 5);
        var world = GameWorld.StartGame(GameModeType.Draw);
        var mode = GameController.Instance.Mode;
        var me = ActorControllerRegistry.Instance.MyPlayer;
        // Waiting for at least 16 tiles makes the board large enough to need reframing.
        world.RunUntil(() => mode.Board.TilesOnBoard >= 16 && me.IsMyTurn() && !mode.IsTurnInProgress);
        var cam = Camera.main;
        // The camera's tween must finish within 300 frames, or the test fails before positions are
        // checked.
        Assert.True(Engine.RunUntil(() => !LeanTween.isTweening(cam.gameObject), 300));

        foreach (var tile in mode.Set.Where(t => t.IsOnTable))
        {
            var point = cam.WorldToScreenPoint(TileViewRegistry.Instance.Get(tile).transform.position);
            Assert.InRange(point.x, 0, Screen.width);
            Assert.InRange(point.y, 0, Screen.height);
        }
    }
}
