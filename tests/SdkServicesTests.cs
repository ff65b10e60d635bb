/*
 * Tests the services beside the game itself. After a finished match it checks when the rating
 * prompt is asked for, how end-game events are counted and how the event manager's call starts a
 * new game only once. It also checks that a failing ad-removal purchase shows the failure popup
 * and releases the pause, and that contact mail carries the app version in its subject.
 */
using CustomEvents;
using UnityEngine;
using Xunit;

public class SdkServicesTests
{
    [Fact]
    public void AFinishedMatchAsksForARatingAndARegisteredChallengeStartsANewGameWhenTapped()
    {
        Sdk.Start(seed: 3);
        Sdk.Initialize();
        var world = GameWorld.StartGame(GameModeType.Block);
        world.RunUntil(() => world.MatchesFinished == 1);
        Engine.Frames(80);
        Assert.False(Sdk.Logged("[phone] registerRatingEventAndTryToShow"));
        // The rating request must come between frame 80 and frame 100 after the match ends.
        Engine.Frames(20);
        Assert.True(Sdk.Logged("[phone] registerRatingEventAndTryToShow"));

        int endGames = CustomEventLib.Instance.GetEventCount(CustomEventTrigger.EndGame);
        GameEventsDispatcher.Instance.Emit<IGameResultScreenShown>(i => i.OnGameResultScreenShown());
        Assert.Equal(endGames + 1, CustomEventLib.Instance.GetEventCount(CustomEventTrigger.EndGame));

        var game = GameController.Instance.Mode;
        var notifications = QuaneRioEventManager.GetInstance();
        Engine.Call(notifications, "oLNA");
        var newGame = GameController.Instance.Mode;
        Assert.NotSame(game, newGame);
        Assert.True(newGame.IsMatchInProgress);
        // A second call leaves the same mode running, so it does not start another game.
        Engine.Call(notifications, "oLNA");
        Assert.Same(newGame, GameController.Instance.Mode);
    }

    [Fact]
    public void RemoveAdsAnswersUnpaidAndContactOpensTheMailWithTheVersion()
    {
        Sdk.Start(seed: 1);
        var utils = QuaneRioDominoUtils.Instance;
        int paid = 0, unpaid = 0;
        utils.PopupRemoveAdsSuccess.OnOk.AddListener(() => paid++);
        utils.PopupRemoveAdsFail.OnOk.AddListener(() => unpaid++);

        utils.RemoveAds();
        Assert.True(Sdk.Logged("[alert] Remove ads: The purchase could not be made. [OK]"));
        Assert.True(GamePause.Instance.IsPause);
        Engine.Frames(2);
        // The failure popup's OK runs once, and the pause is lifted within two frames.
        Assert.Equal((0, 1, false), (paid, unpaid, GamePause.Instance.IsPause));

        utils.ContactCompany();
        Assert.True(Sdk.Logged("[email] to support@example.com, subject \"Dominoes " + Application.version + ": feedback\""));
    }
}
