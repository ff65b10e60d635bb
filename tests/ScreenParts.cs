/*
 * Builds UI screen components in code, each with the references their scripts read, so screens can
 * run in tests without scene assets. Every builder goes through Part, which names the object and
 * hands the setup action and parent to Objects.Create. Builders that need a clone source create it
 * inactive through Template. Some also deactivate a content object, so a screen can show it later.
 * Builders pass each other's results along: Boneyard takes the hand list and proxy hands, and Menu
 * takes the setup and utility panels.
 */
using System;
using System.Linq;
using DominoLogic;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Builds screen components as their scenes would, with the fields their code reads.</summary>
public static class ScreenParts
{
    /// <summary>
    /// The control must implement IPointerClickHandler or the cast throws. The event data has no
    /// event system and sets only the position.
    /// </summary>
    public static void Tap(Component control, Vector2 position = default(Vector2))
    {
        ((IPointerClickHandler)control).OnPointerClick(new PointerEventData(null) { position = position });
    }

    /// <summary>
    /// Without a name the object is named after the component type, e.g. "Text" or "Button".
    /// </summary>
    public static T Part<T>(Transform parent, string name = null, Action<T> setup = null) where T : Component
    {
        return Objects.Create(name ?? typeof(T).Name, setup, parent);
    }

    public static Text Text(Transform parent) { return Part<Text>(parent); }

    /// <summary>A template that stays asleep: lists and the boneyard clone it.</summary>
    public static T Template<T>(Transform parent, string name) where T : Component
    {
        // The object is made inactive before the component is added, so the component's Awake is
        // held back until a clone or the object itself is activated.
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    public static RectTransform Canvas()
    {
        // The root canvas has no parent and a 1280 by 720 size.
        var canvas = (RectTransform)Part<Canvas>(null, "Canvas").transform;
        canvas.sizeDelta = new Vector2(1280, 720);
        return canvas;
    }

    /// <summary>A sprite "a_b" for every tile of the set.</summary>
    public static UiTileSpritesContainer TileSprites()
    {
        // For each a from 0 to 6, Range(a, 7 - a) yields a up to 6, giving 28 names; a = 6 gives
        // only "6_6".
        return Part<UiTileSpritesContainer>(null, "TileSprites", i => i.Tiles =
            (from a in Enumerable.Range(0, 7) from b in Enumerable.Range(a, 7 - a) select new Sprite { name = a + "_" + b }).ToList());
    }

    public static UiMyHandTileList HandList(RectTransform canvas)
    {
        // The scroll rect's content holds the hand tile template. Each tile's drag gets its own
        // content with a canvas group, and references to the canvas and the scroll rect.
        var scroll = Part<ScrollRect>(canvas, "HandScroll");
        scroll.content = (RectTransform)Objects.Child(scroll.transform, "Content").transform;
        var tile = Template<UiMyHandTile>(scroll.content, "HandTile");
        tile.TileIcon = tile.gameObject.AddComponent<Image>();
        tile.SelectorButton = tile.gameObject.AddComponent<Button>();
        tile.Drag = tile.gameObject.AddComponent<UiMyHandTileDrag>();
        tile.Drag.Content = (RectTransform)Objects.Child(tile.transform, "Content").transform;
        tile.Drag.ContentCanvasGroup = tile.Drag.Content.gameObject.AddComponent<CanvasGroup>();
        tile.Drag.CanvasTransform = canvas;
        tile.Drag.ScrollRect = scroll;
        return Part<UiMyHandTileList>(canvas, "HandList", i => { i.MyScrollRect = scroll; i.Canvas = canvas; i.Template = tile; });
    }

    public static UiPanelSliding Sliding(Transform parent)
    {
        // The sliding panel starts inactive and is given to the UiPanelSliding as its Panel.
        var panel = Objects.Child(parent, "SlidingPanel");
        panel.SetActive(false);
        return Part<UiPanelSliding>(parent, "Sliding", i => i.Panel = (RectTransform)panel.transform);
    }

    public static UiBoneyard Boneyard(RectTransform canvas, UiMyHandTileList hand, params UiProxyHandTileList[] proxies)
    {
        // The boneyard object stays inactive while its references are wired, so its Awake runs
        // only after everything below is set.
        var boneyardObject = Objects.Child(canvas, "Boneyard");
        boneyardObject.SetActive(false);
        var boneyard = boneyardObject.AddComponent<UiBoneyard>();
        boneyard.Sliding = Sliding(canvas);
        boneyard.DropZone = Part<UiBoneyardDropZone>(canvas, "DropZone", i => i.ParentBoneyard = boneyard);
        boneyard.Curtain = Objects.Child(canvas, "Curtain");
        // The sliding panel doubles as the tile grid, so boneyard tiles and the Empty marker live
        // inside it.
        boneyard.TilesGrid = boneyard.Sliding.Panel;
        boneyard.TemplateEmpty = Objects.Child(boneyard.TilesGrid, "Empty");
        boneyard.PlayerHand = hand;
        boneyard.ProxiHands = proxies;

        var tile = Template<UiBoneyardTile>(boneyard.TilesGrid, "BoneyardTile");
        tile.Content = (RectTransform)Objects.Child(tile.transform, "Content").transform;
        // The tile content is 60 by 120 and the mover's target size is half of that in each axis,
        // 30 by 60. The drag and the mover share the same content.
        tile.Content.sizeDelta = new Vector2(60, 120);
        tile.SelectButton = tile.gameObject.AddComponent<Button>();
        tile.ParentBoneyard = boneyard;
        tile.Drag = tile.gameObject.AddComponent<UiBoneyardTileDrag>();
        tile.Drag.Content = tile.Content;
        tile.Drag.ContentCanvasGroup = tile.Content.gameObject.AddComponent<CanvasGroup>();
        tile.Drag.CanvasTransform = canvas;
        tile.Drag.ParentBoneyard = boneyard;
        tile.Mover = tile.gameObject.AddComponent<UiBoneyardTileMoveToHand>();
        tile.Mover.BoneyardTransform = canvas;
        tile.Mover.Content = tile.Content;
        tile.Mover.TargetSize = new Vector2(30, 60);
        boneyard.Template = tile;

        // Activating the boneyard here lets it start with every field already assigned.
        boneyardObject.SetActive(true);
        return boneyard;
    }

    public static UiProxyHandTileList ProxyHand(RectTransform canvas, ActorSeatType seat)
    {
        // Each proxy hand keeps its inactive tile template under its own object.
        return Part<UiProxyHandTileList>(canvas, "ProxyHand", i => { i.SeatType = seat; i.Template = Template<UiProxyHandTile>(i.transform, "ProxyTile"); });
    }

    public static LocalizationString Loc(string text)
    {
        // The string has only an English text.
        var loc = new LocalizationString();
        loc.Texts.Add(new LocalizationString.LocalizedText { Language = SystemLanguage.English, Text = text });
        return loc;
    }

    public static UiGameModeSetup GameModeSetup(Transform parent)
    {
        // Every part is built under the content object, which is deactivated last.
        return Part<UiGameModeSetup>(parent, "GameModeSetup", i =>
        {
            var content = Objects.Child(i.transform, "Content");
            i.Anim = Part<UiGameModeSetupAnim>(i.transform, "Anim", a =>
            {
                a.Content = content;
                a.Panel = (RectTransform)Objects.Child(content.transform, "Panel").transform;
                a.Curtain = Part<CanvasGroup>(content.transform, "Curtain");
            });
            i.ContinueContent = Objects.Child(content.transform, "Continue");
            i.ContinueButton = Part<Button>(i.ContinueContent.transform);
            i.PlayersNum2 = Part<Toggle>(content.transform, "Players2");
            i.PlayersNum4 = Part<Toggle>(content.transform, "Players4");
            // There are three goal toggles, Goal0 to Goal2, each with its own Text for the goal
            // value.
            i.GoalScoreOptions = Enumerable.Range(0, 3).Select(n => Part<Toggle>(content.transform, "Goal" + n)).ToArray();
            i.GoalScoreOptionTexts = i.GoalScoreOptions.Select(t => Text(t.transform)).ToArray();
            i.CloseButton = Part<Button>(content.transform, "Close");
            i.PlayGameModeButton = Part<Button>(content.transform, "Play");
            i.PlayGameModeText = Text(i.PlayGameModeButton.transform);
            // The setup's events start empty, ready for listeners.
            i.OnStartGame = new UnityEngine.Events.UnityEvent();
            i.OnContinueGame = new UnityEngine.Events.UnityEvent();
            i.OnClosePanel = new UnityEngine.Events.UnityEvent();
            content.SetActive(false);
        });
    }

    public static UiUtilityScores Scores(Transform parent)
    {
        // Each mode gets four texts for played, won, lost and highest score; all of them sit
        // directly under the Scores object.
        Func<Transform, UiUtilityScores.ModeReferences> mode = t => new UiUtilityScores.ModeReferences
            { Played = Text(t), Won = Text(t), Lost = Text(t), HighestScore = Text(t) };
        return Part<UiUtilityScores>(parent, "Scores", i =>
        {
            i.CloseButton = Part<Button>(i.transform, "Close");
            i.Sliding = Sliding(i.transform);
            i.BlockMode = mode(i.transform);
            i.DrawMode = mode(i.transform);
            i.AllFivesMode = mode(i.transform);
            // Each statistic is shown as a prefix, the number and a suffix, such as "Played", a
            // count and "games".
            i.PlayedPrefix = Loc("Played"); i.PlayedSuffix = Loc("games");
            i.WonPrefix = Loc("Won"); i.WonSuffix = Loc("games");
            i.LostPrefix = Loc("Lost"); i.LostSuffix = Loc("games");
            i.HighestScorePrefix = Loc("Best"); i.HighestScoreSuffix = Loc("points");
            i.ScoreInBold = true;
            i.AddColumnAfterPrefix = true;
        });
    }

    /// <summary>
    /// Either panel may be left null when a screen does not need it.
    /// </summary>
    public static UiUtilityPanels Utility(Transform parent, UiUtilityPanel scores = null, UiUtilityPanel settings = null)
    {
        return Part<UiUtilityPanels>(parent, "Utility", i => { i.ScoresPanel = scores; i.SettingsPanel = settings; });
    }

    public static QuaneRioDominoPopupQuestion Question(Transform parent)
    {
        return Part<QuaneRioDominoPopupQuestion>(parent, "Question", i =>
        {
            // Title, body and both button labels are single-language placeholders.
            i.Title = Loc("Title"); i.Text = Loc("Text"); i.ButtonTextOk = Loc("OK"); i.ButtonTextCancel = Loc("Cancel");
            i.OnOk = new UnityEngine.Events.UnityEvent();
            i.OnCancel = new UnityEngine.Events.UnityEvent();
        });
    }

    public static UiMenu Menu(Transform parent, UiGameModeSetup setup, UiUtilityPanels utility)
    {
        return Part<UiMenu>(parent, "Menu", i =>
        {
            // Three mode buttons, Mode0 to Mode2, each with a Button and a name Text.
            i.Buttons = Enumerable.Range(0, 3).Select(n => Part<UiMenuButton>(i.transform, "Mode" + n, b =>
            {
                b.Button = Part<Button>(b.transform);
                b.Name = Text(b.transform);
            })).ToArray();
            i.OpenSettings = Part<Button>(i.transform, "OpenSettings");
            i.OpenTutorial = Part<Button>(i.transform, "OpenTutorial");
            i.OpenScores = Part<Button>(i.transform, "OpenScores");
            i.MenuAnimator = Part<Animator>(i.transform);
            i.Utility = utility;
            i.GameModeSetup = setup;
            // The continue and quit popups are separate question objects, so each keeps its own
            // events.
            i.PopupContinueGame = Question(i.transform);
            i.PopupQuitGame = Question(i.transform);
        });
    }

    /// <summary>The panel's content, inactive until the animation shows it, holds the texts and buttons.</summary>
    public static UiMatchResult MatchResult(RectTransform canvas)
    {
        return Part<UiMatchResult>(canvas, "MatchResult", i =>
        {
            var content = Objects.Child(i.transform, "Content");
            // The content is inactive until the result animation shows it.
            content.SetActive(false);
            var c = content.transform;
            i.MyTeamTitle = Text(c); i.MyTeamHand = Text(c); i.MyTeamTotal = Text(c);
            i.OppTeamTitle = Text(c); i.OppTeamHand = Text(c); i.OppTeamTotal = Text(c);
            i.ContinueButton = Part<Button>(c, "Continue");
            // The panel waits one second before appearing.
            i.AppearanceDelay = 1f;
            i.AnimationScript = Part<UiMatchResultAnimationAltetia>(i.transform, "Anim", a => { a.Content = content; a.Anim = Part<Animator>(c); });
            // The Canvas component is read from the object that Canvas() created, so the canvas
            // passed in must come from there.
            i.Canvas = canvas.GetComponent<Canvas>();
            i.Panel = (RectTransform)c;
            // The ad placeholder's layout element and the layout to recalculate both use the
            // result content.
            i.MrecPlaceholder = new MediumRectPlaceholder { BannerPlaceholderLE = Part<LayoutElement>(c), RecalculateLayout = (RectTransform)c };
        });
    }

    public static UiGameResult GameResult(RectTransform canvas)
    {
        return Part<UiGameResult>(canvas, "GameResult", i =>
        {
            var content = Objects.Child(i.transform, "Content");
            content.SetActive(false);
            var c = content.transform;
            i.WinTrophy = Objects.Child(c, "Win");
            i.LoseTrophy = Objects.Child(c, "Lose");
            i.MyTeamScore = Text(c); i.OppTeamScore = Text(c);
            i.PlayAgainButton = Part<Button>(c, "PlayAgain");
            i.RemoveAdsButton = Part<Button>(c, "RemoveAds");
            i.HomeButton = Part<Button>(c, "Home");
            i.SettingsButton = Part<Button>(c, "Settings");
            i.AnimationScript = Part<UiGameResultAnimationAltetia>(i.transform, "Anim", a => { a.Content = content; a.Anim = Part<Animator>(c); });
            // The game result waits two seconds before it appears, one more than the match result.
            i.DelayBeforeAppear = 2f;
        });
    }

    public static UiUtilitySettings SettingsPanel(Transform parent)
    {
        return Part<UiUtilitySettings>(parent, "Settings", i =>
        {
            // The settings content starts inactive, and every control below is created under it.
            i.Content = Objects.Child(i.transform, "Content");
            i.Content.SetActive(false);
            var c = i.Content.transform;
            Func<string, Button> button = name => Part<Button>(c, name);
            i.CloseButton = button("Close");
            i.ContactUsButton = button("Contact");
            i.GameModeSetupButton = button("Setup");
            // Each parent field points at its own control's object, so hiding an option hides just
            // that control.
            i.GameModeSetupParent = i.GameModeSetupButton.gameObject;
            i.SoundToggle = Part<Toggle>(c, "Sound");
            i.HighlightMatchingTilesToggle = Part<Toggle>(c, "Highlight");
            i.HighlightMatchingTilesParent = i.HighlightMatchingTilesToggle.gameObject;
            i.ShowScoringHintsToggle = Part<Toggle>(c, "Hints");
            i.ShowScoringHintsParent = i.ShowScoringHintsToggle.gameObject;
            i.ColorSwitcherButton = button("Colour");
            i.TutorialButton = button("Tutorial");
            i.ScoresButton = button("Scores");
            i.RemoveAdsButton = button("RemoveAds");
            i.RemoveAdsButtonParent = i.RemoveAdsButton.gameObject;
            i.RestoreProductsButton = button("Restore");
            i.RestoreProductsButtonParent = i.RestoreProductsButton.gameObject;
            i.PolicyButton = button("Policy");
            i.VersionButton = button("Version");
            // The version line is a "Version" prefix followed by a separate name Text.
            i.VersionPrefix = Loc("Version");
            i.VersionName = Text(c);
        });
    }
}
