/*
 * Tests the SDK start-up path. It checks the scene flow from the first scene through Loader to
 * Menu, with initialization waiting for remote config. It also checks which ad mediation is chosen
 * from the per-platform JSON, and that the queue which moves work onto the main thread keeps its
 * order and runs it one frame later. The Sdk helper resets the SDK's static singletons and
 * captures every log line, so assertions can look for known lines. SdkWatcher records game events
 * raised on the SDK side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CustomEvents;
using DominoLogic;
using Host;
using RewardedVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SdkStartupTests
{
    /// <summary>
    /// Mediation settings with a fallback banner tag plus one fixed floor-price tag, and an
    /// interstitial waterfall with no floor tags.
    /// </summary>
    const string TomilhoJson = "{\"appodealAppId\":\"app\",\"mediumRectTag\":\"mrec\","
        + "\"bannerWaterfall\":{\"fallbackTag\":\"banner\",\"floorPriceTags\":[{\"floorPrice\":1,\"isFixed\":true,\"tag\":\"banner-1\"}]},"
        + "\"interstitialWaterfall\":{\"fallbackTag\":\"interstitial\",\"floorPriceTags\":[]}}";

    [Fact]
    public void TheFirstSceneStartsTheSdkOnceRemoteConfigIsReadyAndGoesOnToTheMenu()
    {
        // The culture is set for the whole test, and the using block restores it even when an
        // assertion throws.
        using (Sdk.Region("en-US"))
        {
            Sdk.Clear();
            Scenes.Register();
            SceneManager.LoadFirstScene(Scenes.Names[SceneType.GDPR]);
            var initializer = QuaneRioDominoInitializer.Instance;
            bool? initializedWhenConfigReady = null;
            // Captures the initializer's state at the moment remote config becomes ready.
            RemoteConfigSystem.Instance.OnConfigReady += () => initializedWhenConfigReady = initializer.Initialized;

            Engine.Frame();
            Assert.Equal("Loader", SceneManager.GetActiveScene().name);
            // The first frame moves to the Loader scene, and Menu must follow within 100 frames.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 100));

            // Initialization had not happened yet when config was ready, so it runs after config,
            // not before.
            Assert.Equal(false, initializedWhenConfigReady);
            Assert.True(initializer.Initialized);
            Assert.True(Sdk.Logged("FMMediation: Tomilho"));
            Assert.True(QuaneRioDominoRewardedVideo.Instance.IsEnabled);
            Assert.Equal(0.5f, FMAdsManager.InterstitialProbability);
            Assert.True(Sdk.Logged("[ads] Appodeal setSegmentFilter segment=default") && Sdk.Logged("[ads] Appodeal setSegmentFilter theme=classic"));
            Assert.True(QuaneRioDominoBanners.Instance.IsFooterVisible);
            // The footer banner must be shown within 20 * 30 = 600 frames.
            Assert.True(Engine.RunUntil(() => Sdk.Logged(l => l.StartsWith("[ads] AdMob banner smart") && l.EndsWith(" Show")), 20 * 30));
            Assert.Contains("appsflyer.init {dev_key: placeholder-appsflyer-key}", AppsFlyer.Calls);
            Assert.True(Sdk.Logged("[phone] initLocalNotifications Dominoes (Your dominoes are waiting."));
        }
    }

    [Theory]
    [InlineData(TomilhoJson, "Tomilho")]
    [InlineData("", "Appodeal")]
    public void QuaneRioPicksTheTomilhoMediationFromItsJsonAndAppodealWithoutIt(string json, string mediation)
    {
        Sdk.Start(seed: 1);
        var android = AppDeclinationManager.Instance.Android;
        android.TomilhoJson = json;
        android.IsRewardedVideoEnabled = true;
        QuaneRio.GetInstance().init(android, AppDeclinationManager.Instance.IOS);
        QuaneRio.GetInstance().init(android, AppDeclinationManager.Instance.IOS);
        Engine.Frames(5);

        Assert.Equal(new[] { "FMMediation: " + mediation }, Sdk.Lines(l => l.StartsWith("FMMediation")));
        Assert.True(FMAdsManager.GetInstance().isRewardedVideoAvailable());
        // The medium rectangle banner exists only under the JSON-configured mediation.
        Assert.Equal(mediation == "Tomilho", FMAdsManager.GetInstance().isMediumRectBannerAvailable());
        Assert.True(FMAdsManager.GetInstance().tryToShowEndGameFullScreenBanner(1f, null));
        // Within 10 frames, every interstitial show must be counted as a success.
        Assert.True(Engine.RunUntil(() => FMAdsStats.GetInstance().GetSuccessShowRatioOfAdType(FMAdType.INTERSTITIAL) == 1f, 10));
    }

    [Fact]
    public void MainThreadQueueRunsActionsInOrderOnTheNextUpdateFromAnyThreadAndStopsCoroutines()
    {
        Sdk.Start(seed: 1);
        PersistentSingletonMonoBehaviour<FMThreadManager>.Create();
        var order = new List<int>();
        // One hundred actions are queued from a worker thread, and Join makes sure all of them are
        // queued before the main thread goes on.
        var other = new System.Threading.Thread(() =>
        {
            for (int i = 0; i < 100; i++)
            {
                int n = i;
                FMThreadManager.RunOnMainThread(() => order.Add(n));
            }
        });
        other.Start();
        other.Join();
        // The action queued here queues another one while it runs.
        FMThreadManager.RunOnMainThread(() => { order.Add(100); FMThreadManager.RunOnMainThread(() => order.Add(101)); });
        // Nothing runs at the moment of queuing; actions wait for the next frame.
        Assert.Empty(order);
        Engine.Frame();
        // One frame runs 0 to 100 in order, while 101, queued during that frame, waits for the
        // next one.
        Assert.Equal(Enumerable.Range(0, 101), order);
        Engine.Frame();
        Assert.Equal(101, order.Last());

        int ticks = 0;
        System.Collections.IEnumerator Ticking() { while (true) { ticks++; yield return null; } }
        var routine = Ticking();
        FMThreadManager.RunOnMainThread(routine);
        Engine.Frames(3);
        FMThreadManager.StopRunningOnMainThread(routine);
        Engine.Frame();
        int stoppedAt = ticks;
        Engine.Frames(3);
        // The coroutine ticked at least three times before it was stopped, and made no further
        // ticks after that.
        Assert.Equal((true, stoppedAt), (stoppedAt >= 3, ticks));
    }
}

/// <summary>
/// The SDK layer over GameWorld: its process-wide singletons and event subscribers are forgotten,
/// as a new start of the app would have them, and the run's log lines are kept.
/// </summary>
static class Sdk
{
    /// <summary>
    /// Shared by every log event for the whole process. Every read and write takes a lock on this
    /// list.
    /// </summary>
    static readonly List<string> log = new List<string>();

    /// <summary>
    /// Subscribes once per process, so each later log line lands in the list until Forget clears
    /// it.
    /// </summary>
    static Sdk()
    {
        Debug.Logged += (type, text) => { lock (log) log.Add(text); };
    }

    public static string Clear(string dataFolder = null)
    {
        dataFolder = GameWorld.Clear(dataFolder);
        Forget();
        return dataFolder;
    }

    public static string Start(int seed, string dataFolder = null)
    {
        dataFolder = GameWorld.Start(seed, dataFolder);
        Forget();
        return dataFolder;
    }

    /// <summary>Runs the start-up as Loader does, and the frames that load the first ads.</summary>
    public static void Initialize()
    {
        QuaneRioDominoInitializer.Instance.Initialize();
        Engine.Frames(5);
    }

    /// <summary>
    /// Clears the log, then sets to null every static field of the listed types that is neither
    /// const nor readonly and holds a reference. Value-type fields keep their values.
    /// </summary>
    static void Forget()
    {
        lock (log) log.Clear();
        var types = new[] { typeof(QuaneRio), typeof(FMAdsManager), typeof(FMAdsStats), typeof(FMTAdmobRequestController),
            typeof(FMNotifications), typeof(FMRating), typeof(FMStoreManager), typeof(QuaneRioEventManager),
            typeof(Singleton<RemoteConfigSystem>), typeof(TalriLia.Analytics.Data), typeof(CustomEventLib), typeof(DefaultFrameworks) };
        foreach (var type in types)
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly && !field.FieldType.IsValueType) field.SetValue(null, null);
        // The current app screen goes back to its default value.
        typeof(Analytics).GetProperty("CurrentAppScreen").SetValue(null, default(TalriLia.Analytics.AppScreen));
        // After the reset, a new event manager object is created if none is found.
        if (QuaneRioEventManager.GetInstance() == null) new GameObject("QuaneRioEventManager").AddComponent<QuaneRioEventManager>();
    }

    /// <summary>
    /// Returns a copy made under the lock, so callers can enumerate it while lines keep arriving.
    /// </summary>
    public static List<string> Lines(Func<string, bool> match) { lock (log) return log.Where(match).ToList(); }

    public static bool Logged(Func<string, bool> match) { return Lines(match).Count > 0; }

    public static bool Logged(string part) { return Logged(l => l.Contains(part)); }

    /// <summary>The device's region (through its culture) until disposed.</summary>
    public static IDisposable Region(string culture)
    {
        // The culture at the time of the call is captured here and put back on Dispose.
        var old = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        return new Undo(() => CultureInfo.CurrentCulture = old);
    }

    /// <summary>
    /// Runs its action each time Dispose is called.
    /// </summary>
    sealed class Undo : IDisposable
    {
        readonly Action action;
        public Undo(Action action) { this.action = action; }
        public void Dispose() { action(); }
    }
}

/// <summary>Records the SDK-side game events the tests look at.</summary>
class SdkWatcher : MonoBehaviour, IMatchFinished, IActorSwapWithBoneyard, IAdsFullsceenBannerShown
{
    /// <summary>
    /// One entry per finished match, holding the better team.
    /// </summary>
    public readonly List<int> BetterTeams = new List<int>();
    /// <summary>
    /// Only the tile that left the hand is recorded, not the one taken from the boneyard.
    /// </summary>
    public readonly List<Tile> SwappedOut = new List<Tile>();
    public int FullscreenShown;

    /// <summary>
    /// The watcher is subscribed right after its component is added, so it receives events from the
    /// next one raised.
    /// </summary>
    public static SdkWatcher Create()
    {
        var watcher = new GameObject("SdkWatcher").AddComponent<SdkWatcher>();
        GameEventsDispatcher.Instance.Subscribe(watcher);
        return watcher;
    }

    void IMatchFinished.OnMatchFinished(int betterTeam) { BetterTeams.Add(betterTeam); }
    void IActorSwapWithBoneyard.OnSwapTileWithBoneyard(ActorController actor, Tile fromPlayerHand, Tile fromBoneyard) { SwappedOut.Add(fromPlayerHand); }
    void IAdsFullsceenBannerShown.OnAdsFullscreenBannerShown() { FullscreenShown++; }
}
