using System.Linq;
using DominoLogic;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static ScreenParts;

public class ScreenTests
{
    [Fact]
    public void HandListBindsTheHumansHandAndMarksThePlayableTiles()
    {
        GameWorld.Start(seed: 2);
        Settings.Instance.HighlightMatchingTiles = true;
        TileSprites();
        var hand = HandList(Canvas());
        var world = GameWorld.StartGame(GameModeType.Block);
        var me = ActorControllerRegistry.Instance.MyPlayer;
        world.RunUntil(() => me.IsMyTurn() && !GameController.Instance.Mode.IsTurnInProgress
            && me.ActiveTilesInHand.Count > 0 && me.ActiveTilesInHand.Count < me.PlayerReference.Hand.Count);
        Engine.Frame();

        Assert.Equal(me.PlayerReference.Hand, hand.ActualViews.Select(v => v.Tile));
        foreach (var view in hand.ActualViews)
        {
            bool playable = me.ActiveTilesInHand.Contains(view.Tile);
            Assert.Equal(playable, view.SelectorButton.interactable);
            Assert.Equal(playable ? Color.white : view.InactiveColor, view.TileIcon.color);
            Assert.Equal(view.Tile.GetConnector(0).Value + "_" + view.Tile.GetConnector(1).Value, view.TileIcon.sprite.name);
        }

        var played = hand.ActualViews.First(v => v.SelectorButton.interactable);
        Tap(played.SelectorButton);
        Engine.Frame();
        Assert.Same(played.Tile, me.SelectedTileInHand);
        Assert.Equal(played.SelectedColor, played.TileIcon.color);

        Settings.Instance.HighlightMatchingTiles = false;
        Engine.Frame();
        Assert.All(hand.ActualViews, v => Assert.True(v.SelectorButton.interactable));

        var tile = played.Tile;
        me.PlayTurn(GameController.Instance.GetClosestBranchTailFor(Vector3.zero, tile), tile);
        Assert.Equal(me.PlayerReference.Hand, hand.ActualViews.Select(v => v.Tile));
        var shown = hand.MyScrollRect.content.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        Assert.Equal(me.PlayerReference.Hand.Count, shown);
        Engine.Frame();
        Assert.All(hand.ActualViews, v => Assert.False(v.SelectorButton.interactable));
    }

    [Fact]
    public void BoneyardOpensOnTheHumansEmptyTurnInDrawAndATapTakesTheTileIntoTheHand()
    {
        GameWorld.Start(seed: 1);
        TileSprites();
        var canvas = Canvas();
        var hand = HandList(canvas);
        var boneyard = Boneyard(canvas, hand, ProxyHand(canvas, ActorSeatType.Top));
        var world = GameWorld.StartGame(GameModeType.Draw);
        var mode = GameController.Instance.Mode;
        var me = ActorControllerRegistry.Instance.MyPlayer;
        var views = boneyard.TilesGrid.GetComponentsInChildren<UiBoneyardTile>(true).Where(v => v.gameObject.activeSelf).ToList();
        Assert.Equal(mode.Boneyard, views.Select(v => v.Tile));
        Assert.False(boneyard.Sliding.Panel.gameObject.activeSelf);

        world.RunUntil(() => world.BoneyardOpen);
        Engine.Frames(30);
        Assert.True(boneyard.IsOpened);
        Assert.True(boneyard.Sliding.Panel.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, boneyard.Sliding.Panel.localPosition);
        var view = views.First(v => v.Tile == mode.Boneyard[0]);
        Assert.True(view.SelectButton.interactable);
        var dragged = views.First(v => v.Tile == mode.Boneyard[1]);
        var pointer = new PointerEventData(null) { position = new Vector2(300, 200) };
        ((IBeginDragHandler)dragged.Drag).OnBeginDrag(pointer);
        for (int i = 0; i < 4; i++) ((IDragHandler)dragged.Drag).OnDrag(pointer);
        ((IEndDragHandler)dragged.Drag).OnEndDrag(pointer);
        Assert.NotEqual(Vector3.zero, dragged.Content.localPosition);
        Engine.Frames(60);
        Assert.True(dragged.Content.localPosition.magnitude < 0.01f);
        var last = (RectTransform)hand.ActualViews.Last().transform;
        var landing = last.TransformPoint(new Vector3(last.rect.width, 0));

        Tap(view.SelectButton);
        Assert.True(boneyard.Locked);
        Assert.Contains(view.Tile, me.PlayerReference.Hand);
        Assert.DoesNotContain(view.Tile, hand.ActualViews.Select(v => v.Tile));
        Assert.True(Engine.RunUntil(() => !boneyard.Locked, 30));
        Assert.Equal(me.PlayerReference.Hand, hand.ActualViews.Select(v => v.Tile));
        Assert.False(view.Content.gameObject.activeSelf);
        Assert.Equal(landing, view.Content.position);
        Assert.Equal((Vector3)view.Mover.TargetSize, Vector3.Scale(view.Content.localScale, view.Content.rect.size));

        world.RunUntil(() => !world.BoneyardOpen);
        Engine.Frames(30);
        Assert.False(boneyard.IsOpened);
        Assert.False(boneyard.Sliding.Panel.gameObject.activeSelf);
    }

    [Fact]
    public void StatisticsPanelShowsEachModesNumbersWhenItOpens()
    {
        GameWorld.Start(seed: 1);
        var block = GameData.Instance.GetModeState(GameModeType.Block).Statistics;
        block.Played = 3; block.Won = 2; block.Lost = 1; block.HighestScore = 120;
        GameData.Instance.GetModeState(GameModeType.AllFives).Statistics.HighestScore = 250;
        var scores = Scores(Canvas());

        scores.Show();
        Assert.Equal("Played: <b>3</b> games", scores.BlockMode.Played.text);
        Assert.Equal("Won: <b>2</b> games", scores.BlockMode.Won.text);
        Assert.Equal("Lost: <b>1</b> games", scores.BlockMode.Lost.text);
        Assert.Equal("Best: <b>120</b> points", scores.BlockMode.HighestScore.text);
        Assert.Equal("Played: <b>0</b> games", scores.DrawMode.Played.text);
        Assert.Equal("Best: <b>250</b> points", scores.AllFivesMode.HighestScore.text);
        Assert.True(scores.Sliding.Panel.gameObject.activeSelf);
        Assert.True(GamePause.Instance.IsPause);

        block.Won = 3;
        scores.Show();
        Assert.Equal("Won: <b>2</b> games", scores.BlockMode.Won.text);
        Tap(scores.CloseButton);
        Engine.Frames(30);
        Assert.False(scores.Sliding.Panel.gameObject.activeSelf);
        Assert.False(GamePause.Instance.IsPause);
        scores.ShowSuffix = false;
        scores.Show();
        Assert.Equal("Won: <b>3</b>", scores.BlockMode.Won.text);
    }

    [Fact]
    public void ColourSwitchMovesToTheNextColourAndWraps()
    {
        GameWorld.Start(seed: 1);
        Settings.Instance.ColorIndex = 7;
        var colors = ScriptableObject.CreateInstance<UiSkinAltetiaColors>();
        colors.Colors = new[] { Color.red, Color.green, Color.yellow }.Select(c => new UiSkinAltetiaColors.ColorData { ColorBase = c }).ToArray();
        var skin = Part<UiSkinAltetia>(null, "Skin", i => i.ColorsData = colors);
        var image = Part<Image>(null);
        Part<UiSkinAltetiaApplyColor>(null, "Apply", i => i.Img = image);
        var heard = new System.Collections.Generic.List<int>();
        var listener = Part<SkinListener>(null, "Listener", i => i.Heard = heard);
        Engine.Frame();
        Assert.Equal(0, Settings.Instance.ColorIndex);
        Assert.Equal(Color.red, image.color);

        UiSkinSwitcher.Instance.SwitchColor();
        Engine.Frame();
        Assert.Equal(Color.green, image.color);
        UiSkinSwitcher.Instance.SwitchColor();
        UiSkinSwitcher.Instance.SwitchColor();
        Engine.Frame();
        Assert.Equal(0, Settings.Instance.ColorIndex);
        Assert.Equal(Color.red, image.color);
        Assert.Equal(new[] { 1, 2, 0 }, heard);
    }

    public class SkinListener : MonoBehaviour, ISkinColorChanged
    {
        public System.Collections.Generic.List<int> Heard;
        void Awake() { GameEventsDispatcher.Instance.Subscribe(this); }
        void ISkinColorChanged.OnSkinColorChanged(int colorIndex) { Heard.Add(colorIndex); }
    }

    [Fact]
    public void EscapeGoesToTheTopPanelAndClosingTheSetupRaisesItsCloseEvent()
    {
        GameWorld.Start(seed: 1);
        GameData.Instance.State.CurrentModeType = GameModeType.AllFives;
        var canvas = Canvas();
        var setup = GameModeSetup(canvas);
        var scores = Scores(canvas);
        int closed = 0;
        setup.OnClosePanel.AddListener(() => closed++);

        setup.Show(false);
        Assert.Equal(new[] { "100", "150", "250" }, setup.GoalScoreOptionTexts.Select(t => t.text));
        Assert.Equal("All Fives", setup.PlayGameModeText.text);
        scores.Show();
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(scores.IsVisible);
        Assert.True(setup.Anim.Content.activeSelf);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(setup.Anim.Content.activeSelf);
        Assert.Equal(1, closed);

        setup.Show(true);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(setup.Anim.Content.activeSelf);
        Tap(setup.PlayersNum2);
        Tap(setup.PlayersNum4);
        Tap(setup.GoalScoreOptions[0]);
        Tap(setup.GoalScoreOptions[2]);
        Assert.Equal((4, 250), (setup.GetSelectedNumberOfPlayers(), setup.GetSelectedGoalScores()));
    }
}
