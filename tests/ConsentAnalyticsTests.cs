/*
 * Drives the host through its scenes and an analytics manager, then checks scene changes, consent
 * callbacks and the strings recorded in FirebaseAnalytics.Calls. Most tests note the count of
 * recorded calls before acting and compare only the calls after that index, so earlier startup
 * calls do not interfere. The consent test sets a region and reloads the same data folder to see
 * that consent is kept on disk. The last test builds a Manager over a remote config stub and
 * changes that stub's JSON mid-test.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using Host;
using TalriLia.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ConsentAnalyticsTests
{
    /// <summary>
    /// Remote config stub that answers only the "analytics_config" key, parsing the current Json
    /// into the requested type; every other key gives the type's default. Update swaps the JSON and
    /// raises ConfigUpdated so listeners re-read it.
    /// </summary>
    class RemoteConfigWithIgnoredGroups : IRemoteConfigSystem
    {
        public string Json;
        public event Action ConfigUpdated;
        public T GetValue<T>(string key) { return key == "analytics_config" ? JsonUtility.FromJson<T>(Json) : default(T); }
        public string GetValueString(string key) { return null; }
        public void Update(string json) { Json = json; ConfigUpdated(); }
    }

    static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void InEuropeTheGameWaitsForConsentWhichIsKeptAndWhoseChangesReloadTheScenes()
    {
        // The French region is what makes the consent popup required; the region applies only
        // inside this using block.
        using (Sdk.Region("fr-FR"))
        {
            // The returned data folder is kept so that the consent saved in it can be loaded again
            // after the world is cleared.
            var folder = Sdk.Clear();
            Scenes.Register();
            SceneManager.LoadFirstScene(Scenes.Names[SceneType.GDPR]);
            int given = 0, removed = 0;
            QuaneRioEventManager.onGDPRConsentGiven += () => given++;
            QuaneRioEventManager.onGDPRConsentRemoved += () => removed++;
            // After the first frames, and before any consent, the most recent analytics call must
            // be the one that turns collection off.
            Engine.Frames(3);
            Assert.Equal("GDPR", ActiveScene);
            Assert.True(FMGDPRManager.MustShowConsentPopup());
            Assert.Equal("analytics_collection {enabled: False}", FirebaseAnalytics.Calls.Last());

            // Accepting switches to Loader within one frame and fires onGDPRConsentGiven once;
            // Loader then has up to 100 frames to reach Menu.
            GDPRProvider.Instance.AcceptGDPR();
            Engine.Frame();
            Assert.Equal(("Loader", 1, true, false), (ActiveScene, given, FMGDPRManager.IsConsentGiven(), FMGDPRManager.MustShowConsentPopup()));
            Assert.True(Engine.RunUntil(() => ActiveScene == "Menu", 100));

            // Removing consent goes back to the GDPR scene within one frame, keeps GameData alive
            // and turns collection off again.
            GDPRProvider.Instance.RemoveGDPR();
            Engine.Frame();
            Assert.Equal(("GDPR", 1, false), (ActiveScene, removed, FMGDPRManager.IsConsentGiven()));
            Assert.NotNull(GameData.Instance);
            Assert.Equal("analytics_collection {enabled: False}", FirebaseAnalytics.Calls.Last());

            // Consent given through the manager, not the provider, also reloads Loader and raises
            // the given count to 2. Only one GDPRProvider exists after twice passing through the
            // GDPR scene.
            FMGDPRManager.GiveConsent();
            Engine.Frame();
            Assert.Equal(("Loader", 2), (ActiveScene, given));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GDPRProvider>());

            // Clearing without a folder starts a fresh one with no consent; passing the kept
            // folder back brings the saved consent back.
            GameWorld.Clear();
            Assert.False(FMGDPRManager.IsConsentGiven());
            GameWorld.Clear(folder);
            Assert.True(FMGDPRManager.IsConsentGiven());
        }
    }

    [Fact]
    public void FinishedMatchesAndTheGameSendRoundAndGameResultsForTheLocalTeam()
    {
        Sdk.Start(seed: 7);
        Sdk.Initialize();
        // Calls recorded before the game starts are skipped, so only this game's events are
        // compared.
        int from = FirebaseAnalytics.Calls.Count;
        var world = GameWorld.StartGame(GameModeType.Block);
        var watcher = SdkWatcher.Create();
        world.PlayToEnd();

        var myTeam = ActorControllerRegistry.Instance.MyPlayer.PlayerReference.Team;
        var calls = FirebaseAnalytics.Calls.Skip(from).ToList();
        // The round that ends the game is reported by the game events only.
        Assert.Equal(watcher.BetterTeams.Count + 1, calls.Count(c => c == "fm_round {event: start, score: 0}"));
        // A round result call is split on spaces and commas, so "fm_round {event: win, ..." gives
        // "win" at index 2. These must match the watcher's better teams in order, mapped to win or
        // lose for the local team.
        Assert.Equal(watcher.BetterTeams.Select(t => t == myTeam ? "win" : "lose"),
            calls.Where(c => c.StartsWith("fm_round {event: win") || c.StartsWith("fm_round {event: lose")).Select(c => c.Split(' ', ',')[2]));
        Assert.Contains(calls, c => c.StartsWith("fm_screen_show {screen: game}"));

        string result = world.GameWinner == myTeam ? "win" : "lose";
        // For a team score of 12 this gives "score: 12}", so the expected calls end as "fm_game
        // {event: finish, score: 12}" and then the result with the same score.
        string score = "score: " + GameController.Instance.Mode.GetTeamScore(myTeam) + "}";
        Assert.Equal(new[] { "fm_game {event: finish, " + score, "fm_game {event: " + result + ", " + score },
            calls.Where(c => c.StartsWith("fm_game {")));
        Assert.Contains("fm_game_mode {mode: blockplayers2, event: " + result + ", " + score, calls);
    }

    [Fact]
    public void LaunchesAreCountedAcrossRunsAndPlaytimeIsReportedByTheMinute()
    {
        var folder = Sdk.Start(seed: 1);
        int from = FirebaseAnalytics.Calls.Count;
        Sdk.Initialize();
        // The test expects exactly one played-minutes property and one played-minute event from
        // these 1830 frames.
        Engine.Frames(61 * 30);
        // Closing the engine ends the first run, so the next Start over the same folder acts as a
        // second launch.
        Engine.Close();
        var calls = FirebaseAnalytics.Calls.Skip(from).ToList();
        Assert.Contains("fm_app_launch {internet: wifi, number: 1}", calls);
        Assert.Contains("rcid_0 {}", calls);
        Assert.Equal(new[] { "user_property {fm_played_minutes: 1}", "fm_played_1_minutes {}" },
            calls.Where(c => c.Contains("played")));

        // Over the same folder the launch counter reads 2, a second-session event is sent, and
        // rcid_0 is not sent again.
        Sdk.Start(seed: 1, dataFolder: folder);
        from = FirebaseAnalytics.Calls.Count;
        Sdk.Initialize();
        calls = FirebaseAnalytics.Calls.Skip(from).ToList();
        Assert.Contains("fm_app_launch {internet: wifi, number: 2}", calls);
        Assert.Contains("fm_app_session_2 {}", calls);
        Assert.DoesNotContain("rcid_0 {}", calls);
    }

    [Fact]
    public void CategoriesListedInTheRemoteAnalyticsConfigAreDropped()
    {
        Sdk.Start(seed: 1);
        var remoteConfig = new RemoteConfigWithIgnoredGroups { Json = "{\"IgnoreGroups\":[\"unknown\"]}" };
        // Only the Firebase provider is used, so every event the manager sends shows up in
        // FirebaseAnalytics.Calls.
        var manager = new Manager("user", new AnalyticsConfig { InitializeGoogleAnalyticsProvider = false }, new RemoteConfig(remoteConfig), new FirebaseProvider());
        int from = FirebaseAnalytics.Calls.Count;

        // Trace: "unknown" is ignored at first, so "Dropped" is not sent; "Kept_Event" arrives
        // lowercased as "kept_event {}". After the update only "game" is ignored, so "dropped_now"
        // is not sent and "sent_now" is.
        manager.SendEvent("unknown", "Dropped");
        manager.SendEvent("game", "Kept_Event");
        remoteConfig.Update("{\"IgnoreGroups\":[\"game\"]}");
        manager.SendEvent("game", "dropped_now");
        manager.SendEvent("unknown", "sent_now");

        // Filtering on a trailing " {}" keeps only the calls without parameters, which are the
        // ones these sends produce.
        Assert.Equal(new[] { "kept_event {}", "sent_now {}" }, FirebaseAnalytics.Calls.Skip(from).Where(c => c.EndsWith(" {}")));
    }
}
