using System;
using System.Linq;
using System.Reflection;
using DominoLogic;
using Firebase.Analytics;
using RewardedVideo;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>An ad network whose every call throws, as a device's may.</summary>
    public class FailingMediation : DispatchProxy
    {
        /// <summary>
        /// Every member of the proxied interface arrives here. Only mediationName returns a value,
        /// so any other call throws, including property getters.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args)
        {
            if (method.Name == "mediationName") return "Failing";
            throw new InvalidOperationException("the ad network failed");
        }
    }

    class Holder : IMrecHolder
    {
        public bool Visible;
        public void SetMrecVisibility(bool visible) { Visible = visible; }
    }

    [Fact]
    public void StartOfGameInterstitialFollowsTheProbabilityAndItsCallbackRunsEitherWay()
    {
        Sdk.Start(seed: 2);
        Sdk.Initialize();
        var watcher = SdkWatcher.Create();
        var banners = QuaneRioDominoBanners.Instance;
        int callbacks = 0, closed = 0;
        QuaneRioEventManager.onCloseFullScreenBanner += () => closed++;
        // Each interstitial impression broadcasts a pause, as if the app went to the background
        // while the ad is up. The analytics check further down relies on this.
        QuaneRioEventManager.onImpressionInterstitial += () => Engine.Broadcast("OnApplicationPause", true);
        // This marks how many analytics calls were already recorded, so the later checks only see
        // calls made after this point.
        int from = FirebaseAnalytics.Calls.Count;

        // With probability 0 no ad is shown, yet the callback still runs at once: callbacks 1,
        // shown 0.
        FMAdsManager.InterstitialProbability = 0f;
        Assert.False(banners.ShowFullscreenStartGameBanner(() => callbacks++));
        Assert.Equal((1, 0), (callbacks, watcher.FullscreenShown));

        FMAdsManager.InterstitialProbability = 1f;
        Assert.True(banners.ShowFullscreenStartGameBanner(() => callbacks++));
        Assert.Equal((2, 1), (callbacks, watcher.FullscreenShown));
        Assert.True(Engine.RunUntil(() => closed == 1, 10));
        // The count is still 2 after the ad closed, so the callback ran once on show and was not
        // run again on close.
        Assert.Equal(2, callbacks);

        var provider = (ICustomEventLibDataProvider)new QuaneRioDominoCustomEventsDataProvider();
        Assert.Equal((1f, 1f), (provider.IntertistialRatio(), provider.AllAdsRatio()));
        Engine.Broadcast("OnApplicationPause", true);
        // Splitting on spaces leaves the closing brace on the last token. The two background
        // events name the interstitial screen and then the menu, where the second pause happens.
        Assert.Equal(new[] { "start_game_interstitial}", "menu}" },
            FirebaseAnalytics.Calls.Skip(from).Where(c => c.StartsWith("evt_sent_background")).Select(c => c.Split(' ').Last()));
        Assert.Contains(FirebaseAnalytics.Calls.Skip(from), c => c.StartsWith("fm_ads {type: interstitial, event: show, screen: menu"));

        // After this, showing returns false but the callback still runs, which takes callbacks
        // from 2 to 3.
        FMAdsManager.GetInstance().init(DispatchProxy.Create<IFMAdsMediation, FailingMediation>());
        Assert.False(banners.ShowFullscreenStartGameBanner(() => callbacks++));
        Assert.Equal(3, callbacks);
    }

    [Fact]
    public void ConsentGivenBringsBackOnlyABannerThatRemovingConsentHid()
    {
        Sdk.Start(seed: 1);
        var banner = new FMTBanner(new FMTWaterfallData { fallbackTag = "banner", floorPriceTags = new FMTAdUnitData[0] });
        banner.SetBannerVisibility(true);

        // Removing consent hides a visible banner, and giving consent brings it back.
        FMGDPRManager.RemoveConsent();
        Assert.False(banner.Visible);
        FMGDPRManager.GiveConsent();
        Assert.True(banner.Visible);
        // A banner the game hid itself stays hidden when consent is given.
        banner.SetBannerVisibility(false);
        FMGDPRManager.GiveConsent();
        Assert.False(banner.Visible);

        banner.SetBannerVisibility(true);
        FMGDPRManager.RemoveConsent();
        // Once oAR has been called on the event manager between removing and giving consent,
        // consent no longer restores the banner.
        Engine.Call(QuaneRioEventManager.GetInstance(), "oAR");
        FMGDPRManager.GiveConsent();
        Assert.False(banner.Visible);
    }

    [Fact]
    public void OnlyTheLastActivatedMediumRectangleHolderShowsItsBanner()
    {
        var (first, second) = (new Holder(), new Holder());
        MrecResolver.SetActive(first, true);
        MrecResolver.SetActive(second, true);
        // Activating the same holder twice changes nothing: second stays the only visible one.
        MrecResolver.SetActive(second, true);
        Assert.Equal((false, true), (first.Visible, second.Visible));

        MrecResolver.SetActive(first, true);
        Assert.Equal((true, false), (first.Visible, second.Visible));
        // Deactivating the top holder hands the banner back to the one activated before it.
        MrecResolver.SetActive(first, false);
        Assert.Equal((false, true), (first.Visible, second.Visible));
        // This deactivates the remaining holder, so no holder stays active.
        MrecResolver.SetActive(second, false);
    }

    [Fact]
    public void MediumRectangleShowsCentredOnItsPlaceholderOnTheNextUpdateAndReportsShownAndClosedOnce()
    {
        Sdk.Start(seed: 1);
        Sdk.Initialize();
        var banners = QuaneRioDominoBanners.Instance;
        var placeholder = new GameObject("Placeholder").transform;
        placeholder.position = new Vector3(540, 960);
        int from = FirebaseAnalytics.Calls.Count;

        // The show is deferred: the banner is not visible until the next Engine.Frame.
        banners.ShowMiddleRectBanner(placeholder);
        Assert.False(banners.IsMiddleRectVisible);
        Engine.Frame();
        Assert.True(banners.IsMiddleRectVisible);
        Assert.True(Sdk.Logged("[ads] AdMob banner 300x250 placeholder-admob-mrec SetPosition 240,710"));

        // A show followed by two hides in one frame leaves it hidden. Across the test, analytics
        // reports one show and one close.
        banners.ShowMiddleRectBanner(placeholder);
        banners.HideMiddleRectBanner();
        banners.HideMiddleRectBanner();
        Engine.Frame();
        Assert.False(banners.IsMiddleRectVisible);
        // In "fm_ads {type: mediumrect, event: show, …" token 4 is "show,", and TrimEnd strips the
        // comma.
        Assert.Equal(new[] { "show", "close" }, FirebaseAnalytics.Calls.Skip(from)
            .Where(c => c.StartsWith("fm_ads {type: mediumrect")).Select(c => c.Split(' ')[4].TrimEnd(',')));
    }

    [Fact]
    public void AdMobAllowsThreeRequestsPerAdTypeUntilAnImpression()
    {
        Sdk.Start(seed: 1);
        var requests = FMTAdmobRequestController.GetInstance();

        // The fourth banner request is refused after three are allowed.
        Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(_ => requests.CanRequestNewAd(FMAdType.BANNER)));
        // The count reads as requests left per ad type: 0 after three banner requests, 2 after one
        // interstitial request. An impression restores banners to 3.
        Assert.Equal(0, requests.GetNumConsecutiveRequests(FMAdType.BANNER));
        Assert.True(requests.CanRequestNewAd(FMAdType.INTERSTITIAL));
        Assert.Equal(2, requests.GetNumConsecutiveRequests(FMAdType.INTERSTITIAL));

        requests.RegisterImpression(FMAdType.BANNER);
        Assert.Equal(3, requests.GetNumConsecutiveRequests(FMAdType.BANNER));
        Assert.True(requests.CanRequestNewAd(FMAdType.BANNER));
    }

    [Fact]
    public void RewardedVideoInADrawGameWithNoFittingTileInTheBoneyardSwapsOneFromAnOpponent()
    {
        Sdk.Start(seed: 4);
        Sdk.Initialize();
        var world = GameWorld.StartGame(GameModeType.Draw);
        var watcher = SdkWatcher.Create();
        var video = QuaneRioDominoRewardedVideo.Instance;
        // This runs the game until the boneyard can be drawn from and a reward is available.
        world.RunUntil(() => world.BoneyardOpen && video.RewardedVideoLogic.CanReward());

        var mode = GameController.Instance.Mode;
        var me = ActorControllerRegistry.Instance.MyPlayer.PlayerReference;
        var opponent = mode.Players.First(p => p != me);
        var tails = mode.Board.GetTailConnectorValues();
        bool Fits(Tile tile) => tile.Connectors.Any(c => tails.Contains(c.Value));
        // Every boneyard tile that fits an open end moves to the opponent. The boneyard then holds
        // no fitting tile, so a reward must come from the opponent's hand.
        foreach (var tile in mode.Boneyard.Where(Fits).ToList())
        {
            mode.Boneyard.Remove(tile);
            opponent.Hand.Add(tile);
        }
        var opponentHand = opponent.Hand.ToList();
        int boneyard = mode.Boneyard.Count, hand = me.Hand.Count;
        Assert.True(video.RewardedVideoLogic.CanReward());

        bool cancelled = false;
        video.TryToShowRewardedVideo(video.RewardPlayer, () => cancelled = true);
        Assert.True(Engine.RunUntil(() => me.Hand.Count == hand + 1, 60));

        var reward = me.Hand.Last();
        Assert.True(Fits(reward));
        Assert.False(cancelled);
        // The boneyard loses one tile and the opponent's hand keeps its size. The opponent took a
        // boneyard tile in place of the fitting one handed over.
        Assert.Equal(boneyard - 1, mode.Boneyard.Count);
        Assert.Equal(opponentHand.Count, opponent.Hand.Count);
        Assert.Contains(reward, opponentHand);
        Assert.Equal(new[] { reward }, watcher.SwappedOut);

        FMAdsManager.GetInstance().init(DispatchProxy.Create<IFMAdsMediation, FailingMediation>());
        // With a failing network no video shows: the cancel callback runs and an alert is logged.
        video.TryToShowRewardedVideo(video.RewardPlayer, () => cancelled = true);
        Assert.True(cancelled);
        Assert.True(Sdk.Logged("[alert] Video: No video could be shown."));
    }
}
