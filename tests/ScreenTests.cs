/*
 * Tests the game's screens against a seeded simulation. Each test builds the screen parts it needs
 * on a canvas with the ScreenParts helpers, starts a game mode and runs the simulation until a
 * chosen state is reached. It then steps frames so the views can catch up, and asserts on what
 * they show. Taps, drags and key presses act for the player, while Settings and GameData values
 * are written directly before a screen reads them. Where a view changes only on a frame, a Frame
 * or Frames call comes between the state change and the assertion.
 */
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static ScreenParts;

/// <summary>
/// Each test begins with GameWorld.Start or Sdk.Start and its own seed, before any part is built.
/// </summary>
public class ScreenTests
{
    [Fact]
    public void HandListBindsTheHumansHandAndMarksThePlayableTiles()
    {
        // Highlighting is switched on before the game starts, so only tiles that fit the board are
        // interactable in the hand list.
        GameWorld.Start(seed: 2);
        Settings.Instance.HighlightMatchingTiles = true;
        TileSprites();
        var hand = HandList(Canvas());
        var world = GameWorld.StartGame(GameModeType.Block);
        var me = ActorControllerRegistry.Instance.MyPlayer;
        // Waits for a turn of the human's where at least one tile fits and at least one does not,
        // so the loop below checks both the playable and the unplayable look.
        world.RunUntil(() => me.IsMyTurn() && !GameController.Instance.Mode.IsTurnInProgress
            && me.ActiveTilesInHand.Count > 0 && me.ActiveTilesInHand.Count < me.PlayerReference.Hand.Count);
        Engine.Frame();

        // Views must follow the hand's own order, not just hold the same tiles.
        Assert.Equal(me.PlayerReference.Hand, hand.ActualViews.Select(v => v.Tile));
        foreach (var view in hand.ActualViews)
        {
            bool playable = me.ActiveTilesInHand.Contains(view.Tile);
            Assert.Equal(playable, view.SelectorButton.interactable);
            // Playable tiles are drawn in white, and the rest take the view's InactiveColor.
            Assert.Equal(playable ? Color.white : view.InactiveColor, view.TileIcon.color);
            // The sprite name joins the two connector values with an underscore, so a tile with
            // connectors 3 and 5 must show the sprite named "3_5".
            Assert.Equal(view.Tile.GetConnector(0).Value + "_" + view.Tile.GetConnector(1).Value, view.TileIcon.sprite.name);
        }

        var played = hand.ActualViews.First(v => v.SelectorButton.interactable);
        Tap(played.SelectorButton);
        Engine.Frame();
        // One tap both records the tile as the player's selection and tints its icon with
        // SelectedColor.
        Assert.Same(played.Tile, me.SelectedTileInHand);
        Assert.Equal(played.SelectedColor, played.TileIcon.color);

        Settings.Instance.HighlightMatchingTiles = false;
        Engine.Frame();
        // With highlighting off, every view becomes interactable, including the tiles that do not
        // fit.
        Assert.All(hand.ActualViews, v => Assert.True(v.SelectorButton.interactable));

        var tile = played.Tile;
        // Plays the selected tile on the branch tail nearest the world origin.
        me.PlayTurn(GameController.Instance.GetClosestBranchTailFor(Vector3.zero, tile), tile);
        // Checked before any frame runs: the list drops the played tile as soon as the hand
        // changes.
        Assert.Equal(me.PlayerReference.Hand, hand.ActualViews.Select(v => v.Tile));
        // Counts only active children of the scroll content, so inactive children left in it do
        // not count, and one active child per tile in the hand must remain.
        var shown = hand.MyScrollRect.content.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        Assert.Equal(me.PlayerReference.Hand.Count, shown);
        Engine.Frame();
        // Once the turn has passed, no view is interactable, even with highlighting off.
        Assert.All(hand.ActualViews, v => Assert.False(v.SelectorButton.interactable));
    }

    [Fact]
    public void BoneyardOpensOnTheHumansEmptyTurnInDrawAndATapTakesTheTileIntoTheHand()
    {
        // Draw mode with this seed gives the human a turn with no playable tile, which is when the
        // boneyard opens.
        GameWorld.Start(seed: 1);
        TileSprites();
        var canvas = Canvas();
        var hand = HandList(canvas);
        // The boneyard takes the human's hand list and a proxy hand for the top seat.
        var boneyard = Boneyard(canvas, hand, ProxyHand(canvas, ActorSeatType.Top));
        var world = GameWorld.StartGame(GameModeType.Draw);
        var mode = GameController.Instance.Mode;
        var me = ActorControllerRegistry.Instance.MyPlayer;
        // Searches inactive children too, then keeps only active views, so leftover inactive ones
        // do not count; the result must match the boneyard tiles in order.
        var views = boneyard.TilesGrid.GetComponentsInChildren<UiBoneyardTile>(true).Where(v => v.gameObject.activeSelf).ToList();
        Assert.Equal(mode.Boneyard, views.Select(v => v.Tile));
        Assert.False(boneyard.Sliding.Panel.gameObject.activeSelf);

        world.RunUntil(() => world.BoneyardOpen);
        // 30 frames let the slide-in finish, leaving the panel at local zero.
        Engine.Frames(30);
        Assert.True(boneyard.IsOpened);
        Assert.True(boneyard.Sliding.Panel.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, boneyard.Sliding.Panel.localPosition);
        var view = views.First(v => v.Tile == mode.Boneyard[0]);
        Assert.True(view.SelectButton.interactable);
        // A second tile is dragged so that the tile the test will tap is left untouched.
        var dragged = views.First(v => v.Tile == mode.Boneyard[1]);
        var pointer = new PointerEventData(null) { position = new Vector2(300, 200) };
        ((IBeginDragHandler)dragged.Drag).OnBeginDrag(pointer);
        // Four drag steps move the content away from its rest position.
        for (int i = 0; i < 4; i++) ((IDragHandler)dragged.Drag).OnDrag(pointer);
        ((IEndDragHandler)dragged.Drag).OnEndDrag(pointer);
        Assert.NotEqual(Vector3.zero, dragged.Content.localPosition);
        Engine.Frames(60);
        // After release, 60 frames bring the dragged content back to within 0.01 of zero.
        Assert.True(dragged.Content.localPosition.magnitude < 0.01f);
        // The landing point is one view-width to the right of the last hand view's pivot, in world
        // space. It is taken before the tap, because the drawn tile will later become the last
        // view.
        var last = (RectTransform)hand.ActualViews.Last().transform;
        var landing = last.TransformPoint(new Vector3(last.rect.width, 0));

        Tap(view.SelectButton);
        // The tap locks the boneyard while the tile is in flight.
        Assert.True(boneyard.Locked);
        ((IBeginDragHandler)dragged.Drag).OnBeginDrag(pointer);
        for (int i = 0; i < 4; i++) ((IDragHandler)dragged.Drag).OnDrag(pointer);
        // While locked, dragging does not move any tile.
        Assert.True(dragged.Content.localPosition.magnitude < 0.01f);
        ((IEndDragHandler)dragged.Drag).OnEndDrag(pointer);
        Assert.Contains(view.Tile, me.PlayerReference.Hand);
        // The tile is in the hand data at once, but the hand list shows it only after the flight
        // ends.
        Assert.DoesNotContain(view.Tile, hand.ActualViews.Select(v => v.Tile));
        // The flight must end, releasing the lock, within 30 frames.
        Assert.True(Engine.RunUntil(() => !boneyard.Locked, 30));
        Assert.Equal(me.PlayerReference.Hand, hand.ActualViews.Select(v => v.Tile));
        // The boneyard view hides its content after landing, yet keeps the landing position and
        // reaches the Mover's target size, as the next two checks show.
        Assert.False(view.Content.gameObject.activeSelf);
        Assert.Equal(landing, view.Content.position);
        Assert.Equal((Vector3)view.Mover.TargetSize, Vector3.Scale(view.Content.localScale, view.Content.rect.size));

        world.RunUntil(() => !world.BoneyardOpen);
        // Once the human no longer needs to draw, 30 frames let the panel slide shut and
        // deactivate.
        Engine.Frames(30);
        Assert.False(boneyard.IsOpened);
        Assert.False(boneyard.Sliding.Panel.gameObject.activeSelf);
    }

    [Fact]
    public void RewardedVideoOfferShowsOnTheHumansBoneyardAndItsTileFliesIntoTheHand()
    {
        Sdk.Start(seed: 4);
        // Initialize runs the SDK start-up so that a rewarded video can be offered.
        Sdk.Initialize();
        TileSprites();
        var canvas = Canvas();
        var hand = HandList(canvas);
        var boneyard = Boneyard(canvas, hand);
        var offer = Part<RewardedVideo.UiBoneyardRewardedVideo>(canvas, "Offer", i =>
        {
            i.UiBoneyard = boneyard;
            i.ButtonRewardedVideo = Part<Button>(i.transform);
            i.ContentExtension = Objects.Child(i.transform, "Extension");
            // The button effect gets a fresh material to work on.
            i.ButtonVFX = Part<ShiftOffsetLoop>(i.transform, null, v => v.MyMaterial = new Material());
        });
        var world = GameWorld.StartGame(GameModeType.Draw);
        var video = RewardedVideo.QuaneRioDominoRewardedVideo.Instance;
        // The offer only appears when the boneyard is open and the video logic can currently give
        // a reward.
        world.RunUntil(() => world.BoneyardOpen && video.RewardedVideoLogic.CanReward());
        Assert.True(offer.ContentExtension.activeSelf && offer.ButtonRewardedVideo.interactable);

        var me = ActorControllerRegistry.Instance.MyPlayer.PlayerReference;
        int count = me.Hand.Count;
        Tap(offer.ButtonRewardedVideo);
        Assert.True(boneyard.Locked);
        // After watching, exactly one tile is added to the hand, and the lock is released within
        // 120 frames.
        Assert.True(Engine.RunUntil(() => me.Hand.Count == count + 1 && !boneyard.Locked, 120));
        Assert.Equal(me.Hand, hand.ActualViews.Select(v => v.Tile));
        // The offer's extension closes once the reward has been given.
        Assert.False(offer.ContentExtension.activeSelf);
    }

    [Fact]
    public void StatisticsPanelShowsEachModesNumbersWhenItOpens()
    {
        GameWorld.Start(seed: 1);
        var block = GameData.Instance.GetModeState(GameModeType.Block).Statistics;
        // Block gets every counter, and All Fives only a best score, so unset counters can be
        // checked as zero.
        block.Played = 3; block.Won = 2; block.Lost = 1; block.HighestScore = 120;
        GameData.Instance.GetModeState(GameModeType.AllFives).Statistics.HighestScore = 250;
        var scores = Scores(Canvas());

        scores.Show();
        // Each number is wrapped in bold tags and followed by a unit word.
        Assert.Equal("Played: <b>3</b> games", scores.BlockMode.Played.text);
        Assert.Equal("Won: <b>2</b> games", scores.BlockMode.Won.text);
        Assert.Equal("Lost: <b>1</b> games", scores.BlockMode.Lost.text);
        Assert.Equal("Best: <b>120</b> points", scores.BlockMode.HighestScore.text);
        Assert.Equal("Played: <b>0</b> games", scores.DrawMode.Played.text);
        Assert.Equal("Best: <b>250</b> points", scores.AllFivesMode.HighestScore.text);
        Assert.True(scores.Sliding.Panel.gameObject.activeSelf);
        // Opening the panel pauses the game.
        Assert.True(GamePause.Instance.IsPause);

        // Changing a value while the panel is already open and calling Show again leaves the text
        // at 2, so the panel does not refresh itself while it is open.
        block.Won = 3;
        scores.Show();
        Assert.Equal("Won: <b>2</b> games", scores.BlockMode.Won.text);
        Tap(scores.CloseButton);
        Engine.Frames(30);
        Assert.False(scores.Sliding.Panel.gameObject.activeSelf);
        // Closing the panel, with 30 frames for the slide, lifts the pause.
        Assert.False(GamePause.Instance.IsPause);
        scores.ShowSuffix = false;
        scores.Show();
        // After a fresh open, the new value 3 is shown, and with ShowSuffix off the unit word is
        // dropped.
        Assert.Equal("Won: <b>3</b>", scores.BlockMode.Won.text);
    }

    [Fact]
    public void ColourSwitchMovesToTheNextColourAndWraps()
    {
        GameWorld.Start(seed: 1);
        // Index 7 is out of range for the three colours below.
        Settings.Instance.ColorIndex = 7;
        var colors = ScriptableObject.CreateInstance<UiSkinAltetiaColors>();
        colors.Colors = new[] { Color.red, Color.green, Color.yellow }.Select(c => new UiSkinAltetiaColors.ColorData { ColorBase = c }).ToArray();
        Part<UiSkinAltetia>(null, "Skin", i => i.ColorsData = colors);
        var image = Part<Image>(null);
        Part<UiSkinAltetiaApplyColor>(null, "Apply", i => i.Img = image);
        var heard = new List<int>();
        Part<SkinListener>(null, "Listener", i => i.Heard = heard);
        Engine.Frame();
        // On the first frame the out-of-range index is reset to 0, not wrapped: 7 wrapped over 3
        // would give 1.
        Assert.Equal(0, Settings.Instance.ColorIndex);
        Assert.Equal(Color.red, image.color);

        UiSkinSwitcher.Instance.SwitchColor();
        Engine.Frame();
        Assert.Equal(Color.green, image.color);
        UiSkinSwitcher.Instance.SwitchColor();
        // Two more switches go from index 1 to 2, then wrap back to 0.
        UiSkinSwitcher.Instance.SwitchColor();
        Engine.Frame();
        Assert.Equal(0, Settings.Instance.ColorIndex);
        Assert.Equal(Color.red, image.color);
        // The listener hears only the switches, 1, 2 and 0, and not the reset to 0 on the first
        // frame.
        Assert.Equal(new[] { 1, 2, 0 }, heard);
    }

    /// <summary>
    /// Records each colour index announced through the game event dispatcher, subscribing in Awake.
    /// </summary>
    public class SkinListener : MonoBehaviour, ISkinColorChanged
    {
        public List<int> Heard;
        void Awake() { GameEventsDispatcher.Instance.Subscribe(this); }
        void ISkinColorChanged.OnSkinColorChanged(int colorIndex) { Heard.Add(colorIndex); }
    }

    [Fact]
    public void MatchResultShowsTheTeamsScoresAndContinueStartsTheNextMatch()
    {
        GameWorld.Start(seed: 1);
        GameData.Instance.GetModeState(GameModeType.Block).GoalScore = 150;
        var result = MatchResult(Canvas());
        var world = GameWorld.StartGame(GameModeType.Block);
        world.RunUntil(() => world.MatchesFinished == 1);
        var mode = GameController.Instance.Mode;
        int me = ActorControllerRegistry.Instance.MyPlayer.PlayerReference.Team;
        // The Continue button is hidden when the match ends.
        Assert.False(result.ContinueButton.gameObject.activeInHierarchy);

        // Within 300 frames the button must be shown and usable.
        Assert.True(Engine.RunUntil(() => result.ContinueButton.IsInteractable() && result.ContinueButton.IsActive(), 300));
        Assert.Equal(mode.GetTeamScore(me).ToString(), result.MyTeamTotal.text);
        Assert.Equal(mode.GetTeamScore(Team.GetOpponent(me)).ToString(), result.OppTeamTotal.text);
        Assert.Equal(mode.GetTeamHandsValue(me).ToString(), result.MyTeamHand.text);
        Assert.Equal(mode.GetTeamHandsValue(Team.GetOpponent(me)).ToString(), result.OppTeamHand.text);
        // The result animation is started through its OnAppear trigger.
        Assert.True(((UiMatchResultAnimationAltetia)result.AnimationScript).Anim.IsTriggerSet("OnAppear"));

        Tap(result.ContinueButton);
        // Continue starts the next match at once, hides the button and leaves it interactable for
        // its next showing.
        Assert.True(mode.IsMatchInProgress);
        Assert.False(result.ContinueButton.gameObject.activeInHierarchy);
        Assert.True(result.ContinueButton.interactable);
    }

    [Fact]
    public void GameResultShowsTheWinnerAndPlayAgainStartsANewGame()
    {
        GameWorld.Start(seed: 5);
        var result = GameResult(Canvas());
        var world = GameWorld.StartGame(GameModeType.Draw);
        world.PlayToEnd();
        var mode = GameController.Instance.Mode;
        int me = ActorControllerRegistry.Instance.MyPlayer.PlayerReference.Team;
        bool won = world.GameWinner == me;
        // Exactly one of the two trophies shows, and which one depends on whether the human's team
        // won.
        Assert.Equal((won, !won), (result.WinTrophy.activeSelf, result.LoseTrophy.activeSelf));
        Assert.Equal(mode.GetTeamScore(me).ToString(), result.MyTeamScore.text);
        Assert.Equal(mode.GetTeamScore(Team.GetOpponent(me)).ToString(), result.OppTeamScore.text);
        Assert.False(result.PlayAgainButton.gameObject.activeInHierarchy);

        Assert.True(Engine.RunUntil(() => result.PlayAgainButton.IsInteractable() && result.PlayAgainButton.IsActive(), 300));
        Tap(result.PlayAgainButton);
        // Play Again builds a new mode object, so its match is running and the team score starts
        // at zero.
        Assert.NotSame(mode, GameController.Instance.Mode);
        Assert.True(GameController.Instance.Mode.IsMatchInProgress);
        Assert.Equal(0, GameController.Instance.Mode.GetTeamScore(me));
        Assert.False(result.PlayAgainButton.gameObject.activeInHierarchy);
    }

    [Fact]
    public void GameSetupFromTheMenuWritesThePlayersAndGoalIntoTheModeStateAndTheGameUsesThem()
    {
        GameWorld.Start(seed: 1);
        // Registers the scene names, so that starting a game can load the Game scene.
        Scenes.Register();
        var canvas = Canvas();
        var setup = GameModeSetup(canvas);
        var menu = Menu(canvas, setup, Utility(canvas));
        Engine.Frame();
        // The menu lists three modes, in this order.
        Assert.Equal(new[] { "Block", "Draw", "All Fives" }, menu.Buttons.Select(b => b.Name.text));

        Tap(menu.Buttons[1].Button);
        Assert.Equal(GameModeType.Draw, GameData.Instance.State.CurrentModeType);
        // Choosing Draw records it as the current mode, disables every menu button and opens the
        // setup panel.
        Assert.All(menu.Buttons, b => Assert.False(b.Button.interactable));
        Assert.True(setup.Anim.Content.activeSelf);
        Assert.Equal("Draw", setup.PlayGameModeText.text);
        Assert.Equal(new[] { "50", "100", "150" }, setup.GoalScoreOptionTexts.Select(t => t.text));
        // The defaults are two players and the first goal option.
        Assert.Equal(new[] { true, false, true }, new[] { setup.PlayersNum2.isOn, setup.PlayersNum4.isOn, setup.GoalScoreOptions[0].isOn });
        Tap(setup.PlayersNum2);
        Tap(setup.PlayersNum4);
        Tap(setup.GoalScoreOptions[0]);
        // Tapping both player toggles and then two goal options leaves four players and a goal of
        // 150.
        Tap(setup.GoalScoreOptions[2]);
        Tap(setup.PlayGameModeButton);
        var state = GameData.Instance.GetModeState(GameModeType.Draw);
        Assert.Equal((4, 150), (state.NumberOfPlayers, state.GoalScore));

        // Two frames let the Game scene load, and the game it starts uses the stored players and
        // goal.
        Engine.Frames(2);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(4, GameController.Instance.Mode.Players.Count);
        Assert.Equal(150, GameController.Instance.Mode.GoalScores);
    }

    [Fact]
    public void EscapeGoesToTheTopPanelDownToTheMenusQuitPrompt()
    {
        GameWorld.Start(seed: 1);
        var canvas = Canvas();
        var setup = GameModeSetup(canvas);
        var scores = Scores(canvas);
        var menu = Menu(canvas, setup, Utility(canvas, scores));
        Engine.Frame();
        // Opens setup for the third mode, then the scores panel on top of it.
        Tap(menu.Buttons[2].Button);
        Tap(menu.OpenScores);
        Assert.True(scores.IsVisible);

        // Each Escape closes only the topmost panel: first scores, then setup, which re-enables
        // the menu buttons.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(scores.IsVisible);
        Assert.True(setup.Anim.Content.activeSelf);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(setup.Anim.Content.activeSelf);
        Assert.All(menu.Buttons, b => Assert.True(b.Button.interactable));
        Assert.False(Engine.HasQuit);

        Input.PressKey(KeyCode.Escape);
        Engine.Frames(3);
        // With nothing left open, Escape leads to quitting within three frames.
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void SettingsTogglesChangeSettingsAndThePurchaseButtonsFollowThePlatform()
    {
        GameWorld.Start(seed: 1);
        var settings = Settings.Instance;
        settings.IsSound = true;
        settings.HighlightMatchingTiles = false;
        settings.ShowScoringHints = true;
        settings.ShowHintSystemOptionsInSettings = true;
        var panel = SettingsPanel(Canvas());

        panel.Show();
        Assert.True(panel.Content.activeSelf);
        Assert.Equal(new[] { true, false, true }, new[] { panel.SoundToggle.isOn, panel.HighlightMatchingTilesToggle.isOn, panel.ShowScoringHintsToggle.isOn });
        // Opening the panel does not mark the setting as changed; only a toggle tap does, as shown
        // below.
        Assert.False(settings.HighlightMatchingTilesChanged);
        Assert.True(panel.HighlightMatchingTilesParent.activeSelf);
        Assert.True(panel.RemoveAdsButtonParent.activeSelf);
        // In this run, Remove Ads is shown and Restore Products is hidden.
        Assert.False(panel.RestoreProductsButtonParent.activeSelf);
        Assert.Equal("Version " + Application.version, panel.VersionName.text);

        Tap(panel.SoundToggle);
        Tap(panel.HighlightMatchingTilesToggle);
        Tap(panel.ShowScoringHintsToggle);
        Assert.Equal(new[] { false, true, false }, new[] { settings.IsSound, settings.HighlightMatchingTiles, settings.ShowScoringHints });
        Assert.True(settings.HighlightMatchingTilesChanged && settings.ShowScoringHintsChanged);

        Tap(panel.CloseButton);
        Assert.False(panel.Content.activeSelf);
        settings.ShowHintSystemOptionsInSettings = false;
        panel.Show();
        // With hint options turned off, the next Show hides the highlight option.
        Assert.False(panel.HighlightMatchingTilesParent.activeSelf);
    }

    [Fact]
    public void ConsentScreenOpensThePageOfTheTappedLink()
    {
        GameWorld.Start(seed: 1);
        var opened = new List<string>();
        // Keeps only log lines that start with the six-character prefix "[url] ", and stores them
        // without it.
        System.Action<LogType, string> log = (type, text) => { if (text.StartsWith("[url] ")) opened.Add(text.Substring(6)); };
        TMPro.TextMeshProUGUI main = null;
        Part<UiGDPRNew>(Canvas(), "GDPR", i =>
        {
            i.AcceptButton = Part<Button>(i.transform);
            i.TextFirstThingsFirst = Part<TMPro.TextMeshProUGUI>(i.transform);
            i.TextHint = Part<TMPro.TextMeshProUGUI>(i.transform);
            i.TextMain = main = Part<TMPro.TextMeshProUGUI>(i.transform);
            // A fixed width of 340 sets the layout that the tap positions below fall on.
            main.rectTransform.sizeDelta = new Vector2(340, 100);
            i.TextLinks = main.gameObject.AddComponent<UiTMPLinks>();
            i.MainLoc = Loc("Read our <link=\"terms\">terms</link> and <link=\"privacy\">privacy policy</link>.");
        });
        Engine.Frame();
        Debug.Logged += log;
        try
        {
            // Three taps give two opened pages, in tap order, so one tap falls outside any link.
            foreach (var x in new[] { 55f, -55f, -160f }) Tap(main.GetComponent<UiTMPLinks>(), new Vector2(x, 0));
        }
        finally { Debug.Logged -= log; }
        Assert.Equal(new[] { GameData.Instance.Config.PrivacyAndPolicyLink, GameData.Instance.Config.UserAgreementLink }, opened);
    }
}
