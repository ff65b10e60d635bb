/*
 * A static front for game telemetry. Initialize builds a remote config wrapper, a Manager holding
 * the chosen Firebase and Google Analytics providers, and three persistent tracker objects. Every
 * public reporting method then forwards to that shared manager. Most reporting calls send one
 * grouped event with named parameters and, when Config.SendDuplicatedSingleEvents is on, also a
 * parameterless event whose name folds those values in. ShowScreen and Game also raise static
 * events that AppFocusTracker listens to, and reporting methods read manager directly, so they
 * throw NullReferenceException before Initialize or after Dispose.
 */
using System;
using TalriLia.Analytics;
using UnityEngine;

public static class Analytics
{
	/// <summary>
	/// Shared by every reporting method; Initialize sets it, Dispose clears it, and IsReady reads
	/// it.
	/// </summary>
	private static Manager manager;
	private static RemoteConfig remoteConfig;
	/// <summary>
	/// Each tracker component lives on its own GameObject, created in Initialize and destroyed in
	/// Dispose.
	/// </summary>
	private static PlaytimeTracker playtimeTracker;
	private static AppFocusTracker appFocusTracker;
	private static RemoteConfigVariation remoteConfigVariation;
	
	/// <summary>
	/// Constants come in sets per area: a group passed to the manager, event names and parameter
	/// keys; the event names also prefix the duplicated single-event names built below.
	/// </summary>
	private const string groupAdvertisement = "ads";
	
	private const string eventAdvertisement = "fm_ads";
	
	private const string paramAdvertisementType = "type";
	
	private const string paramAdvertisementEvent = "event";
	
	private const string groupGame = "game";
	
	private const string eventScreenShow = "fm_screen_show";
	
	private const string paramScreen = "screen";
	
	private const string eventGame = "fm_game";
	
	private const string paramGameEvent = "event";
	
	private const string paramGameScore = "score";
	
	private const string eventRound = "fm_round";
	
	private const string eventGameMode = "fm_game_mode";
	
	private const string paramGameMode = "mode";
	
	private const string eventRoundMode = "fm_round_mode";
	
	private const string eventThemePattern = "fm_theme";
	
	private const string groupInAppPurchase = "iap";
	
	private const string eventInAppPurchase = "fm_iap";
	
	private const string paramInAppPurchaseItem = "item";
	
	private const string paramInAppPurchaseEvent = "event";
	
	private const string eventPaidItemUsed = "fm_paying_or_rewarded_option_use";
	
	private const string paramPaidItemUsedOption = "option";
	
	private const string eventNonPaidItemUsed = "fm_non_paying_option_use";
	
	private const string paramNonPaidItemUsedOption = "option";
	
	private const string groupInAppOptions = "options";
	
	private const string propertyExtraRollEnabled = "fm_extra_roll_enabled";
	
	private const string eventExtraRollEnable = "fm_extra_roll_enable";
	
	private const string eventExtraRollDisable = "fm_extra_roll_disable";
	
	private const string groupInAppTutorial = "tutorial";
	
	private const string eventTutorial = "fm_tutorial";
	
	private const string paramTutorialAction = "action";
	
	private const string paramTutorialSource = "source";
	
	private const string paramTutorialScreen = "screen";
	
	/// <summary>
	/// Each value carries its AanalyticsName text, which GetAnalyticsName returns when building
	/// tutorial parameters and event names.
	/// </summary>
	private enum TutorialAction
	{
		[AanalyticsName("open")]
		Open,
		[AanalyticsName("finish")]
		Finish,
		[AanalyticsName("skip")]
		Skip
	}

	/// <summary>
	/// False before Initialize, after Dispose, and while manager.Inited is false.
	/// </summary>
	public static bool IsReady => manager != null && manager.Inited;

	/// <summary>
	/// Each event starts with an empty delegate, so raising it needs no null check when nothing is
	/// subscribed.
	/// </summary>
	public static event Action OnDispose = delegate
	{
	};

	public static event Action<AppScreen> OnShowScreen = delegate
	{
	};

	public static event Action<GameEvent> OnGame = delegate
	{
	};

	/// <summary>
	/// ShowScreen sets this before sending anything; AppFocusTracker copies it at Start as its
	/// starting screen.
	/// </summary>
	public static AppScreen CurrentAppScreen { get; private set; }
	
	public static System.Collections.Generic.List<IProvider> NotInitializedProviders
	{
		get
		{
			// Read straight from the manager, so this throws before Initialize or after Dispose.
			return manager.NotInitializedProviders;
		}
	}
	public static void Initialize(IRemoteConfigSystem remoteConfigSystem, AnalyticsConfig config = null)
	{
		// A missing config falls back to AnalyticsConfig's all-true defaults, so both providers
		// are created unless a flag is cleared.
		if (config == null)
		{
			config = new AnalyticsConfig();
		}
		
		remoteConfig = new RemoteConfig(remoteConfigSystem);
		
		System.Collections.Generic.List<IProvider> providers = new System.Collections.Generic.List<IProvider>();
		// Providers are added Firebase first, then Google Analytics; with both flags off the array
		// passed on is empty.
		if (config.InitializeFirebaseProvider)
		{
			providers.Add(new FirebaseProvider());
		}
		if (config.InitializeGoogleAnalyticsProvider)
		{
			providers.Add(new GoogleAnalyticsProvider());
		}
		// The whole config goes to the manager, not only the two Initialize flags read here.
		manager = new Manager(Config.DefaultUserId, config, remoteConfig, providers.ToArray());
		
		// Each tracker is marked DontDestroyOnLoad so it outlives scene changes, and it receives
		// the manager in the same frame, before its Start runs.
		playtimeTracker = new GameObject("Analytics Auto Tracker").AddComponent<PlaytimeTracker>();
		UnityEngine.Object.DontDestroyOnLoad(playtimeTracker.gameObject);
		playtimeTracker.InjectDependencies(manager);
		
		appFocusTracker = new GameObject("Analytics App Focus Tracker").AddComponent<AppFocusTracker>();
		UnityEngine.Object.DontDestroyOnLoad(appFocusTracker.gameObject);
		appFocusTracker.InjectDependencies(manager);

		remoteConfigVariation = new GameObject("Analytics Remote Config Variation").AddComponent<RemoteConfigVariation>();
		UnityEngine.Object.DontDestroyOnLoad(remoteConfigVariation.gameObject);
		// Only this tracker also receives the raw remote config system.
		remoteConfigVariation.InjectDependencies(remoteConfigSystem, manager);

		Fabric.Crashlytics.Crashlytics.Log("Anltcs init");
	}

	public static void Dispose()
	{
		// Nulling manager first makes IsReady false at once. Unity defers Destroy to the end of
		// the frame, so tracker OnDestroy handlers, such as AppFocusTracker unsubscribing, run
		// after OnDispose is raised below.
		manager = null;

		remoteConfig = null;

		UnityEngine.Object.Destroy(playtimeTracker.gameObject);
		playtimeTracker = null;

		UnityEngine.Object.Destroy(appFocusTracker.gameObject);
		appFocusTracker = null;
		
		UnityEngine.Object.Destroy(remoteConfigVariation.gameObject);
		
		OnDispose();
	}
	
	public static void Advertisement(AdvertisementType ads, AdvertisementEvent adsEvent, AppScreen screen, GameMode mode)
	{
		// Example with analytics names a, b, g and m for type, event, screen and mode: this sends
		// one fm_ads event with those four parameters. When duplicates are on, it then sends
		// fm_ads_a_b and the longer name from GetEventAdvertisementLong.
		manager.SendEvent(groupAdvertisement, eventAdvertisement,
			new Parameter(paramAdvertisementType, ads.GetAnalyticsName()),
			new Parameter(paramAdvertisementEvent, adsEvent.GetAnalyticsName()),
			new Parameter(paramScreen, screen.GetAnalyticsName()),
			new Parameter(paramGameMode, mode.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupAdvertisement, GetEventAdvertisementShort(ads, adsEvent));
			manager.SendEvent(groupAdvertisement, GetEventAdvertisementLong(ads, adsEvent, screen, mode));
		}
	}

	private static string GetEventAdvertisementShort(AdvertisementType ads, AdvertisementEvent adsEvent)
	{
		return $"{eventAdvertisement}_{ads.GetAnalyticsName()}_{adsEvent.GetAnalyticsName()}";
	}

	private static string GetEventAdvertisementLong(AdvertisementType ads, AdvertisementEvent adsEvent, AppScreen screen, GameMode mode)
	{
		// Mode is appended only on the Game screen: fm_ads_a_b_g_m there, fm_ads_a_b_s on another
		// screen named s.
		if (screen == AppScreen.Game)
		{
			return $"{eventAdvertisement}_{ads.GetAnalyticsName()}_{adsEvent.GetAnalyticsName()}_{screen.GetAnalyticsName()}_{mode.GetAnalyticsName()}";
		}

		return $"{eventAdvertisement}_{ads.GetAnalyticsName()}_{adsEvent.GetAnalyticsName()}_{screen.GetAnalyticsName()}";
	}

	public static void ShowScreen(AppScreen screen)
	{
		// The screen is recorded before anything is sent, so CurrentAppScreen is updated even if a
		// send throws.
		CurrentAppScreen = screen;

		manager.SendEvent(groupGame, eventScreenShow,
			new Parameter(paramScreen, screen.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupGame, GetEventScreenShow(screen));
		}

		// Subscriber exceptions are logged and swallowed, so a failing listener does not reach the
		// caller; the events have already been sent by then.
		try
		{
			OnShowScreen(screen);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	public static void Game(GameEvent gameEvent, int score)
	{
		// Score goes only into the parameterised event; the duplicate name carries just the game
		// event, as fm_game_<event>.
		manager.SendEvent(groupGame, eventGame,
			new Parameter(paramGameEvent, gameEvent.GetAnalyticsName()),
			new Parameter(paramGameScore, score)
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupGame, GetEventGame(gameEvent));
		}

		try
		{
			OnGame(gameEvent);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Unlike Game, this does not raise OnGame, so AppFocusTracker does not see mode-specific game
	/// events.
	/// </summary>
	public static void GameMode(GameMode mode, GameEvent gameEvent, int score)
	{
		manager.SendEvent(groupGame, eventGameMode,
			new Parameter(paramGameMode, mode.GetAnalyticsName()),
			new Parameter(paramGameEvent, gameEvent.GetAnalyticsName()),
			new Parameter(paramGameScore, score)
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupGame, GetEventGameMode(mode, gameEvent));
		}
	}
	
	/// <summary>
	/// Uses the fm_round prefix and, like GameMode, does not raise OnGame.
	/// </summary>
	public static void Round(GameEvent gameEvent, int score)
	{
		manager.SendEvent(groupGame, eventRound,
			new Parameter(paramGameEvent, gameEvent.GetAnalyticsName()),
			new Parameter(paramGameScore, score)
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupGame, GetEventRound(gameEvent));
		}
	}

	public static void RoundMode(GameMode mode, GameEvent gameEvent, int score)
	{
		manager.SendEvent(groupGame, eventRoundMode,
			new Parameter(paramGameMode, mode.GetAnalyticsName()),
			new Parameter(paramGameEvent, gameEvent.GetAnalyticsName()),
			new Parameter(paramGameScore, score)
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupGame, GetEventRoundMode(mode, gameEvent));
		}
	}

	public static void UseTheme(ThemeItem item, int value)
	{
		// Stored as a user property keyed fm_theme_<item>, not as an event. Value 3 is stored as
		// "3", and the duplicate event is then fm_theme_<item>_3.
		manager.SetUserProperty(GetPropertyTheme(item), value.ToString());

		if (Config.SendDuplicatedSingleEvents)
		{
			string eventName = eventThemePattern + $"_{item.GetAnalyticsName()}_{value.ToString()}";
			manager.SendEvent(groupGame, eventName);
		}
	}

	private static string GetEventScreenShow(AppScreen screen)
	{
		return $"fm_screen_{screen.GetAnalyticsName()}_show";
	}

	private static string GetEventGame(GameEvent gameEvent)
	{
		return $"fm_game_{gameEvent.GetAnalyticsName()}";
	}

	private static string GetEventRound(GameEvent gameEvent)
	{
		return $"fm_round_{gameEvent.GetAnalyticsName()}";
	}

	private static string GetEventGameMode(GameMode mode, GameEvent gameEvent)
	{
		return $"fm_game_{mode.GetAnalyticsName()}_{gameEvent.GetAnalyticsName()}";
	}

	private static string GetEventRoundMode(GameMode mode, GameEvent gameEvent)
	{
		return $"fm_round_{mode.GetAnalyticsName()}_{gameEvent.GetAnalyticsName()}";
	}

	private static string GetPropertyTheme(ThemeItem item)
	{
		return "fm_theme_" + item.GetAnalyticsName();
	}

	public static void InAppPurchase(InAppPurchaseItem item, InAppPurchaseEvent iapEvent)
	{
		// Item and event go into the parameterised fm_iap event and, when duplicates are on, into
		// the name fm_iap_<item>_<event>.
		manager.SendEvent(groupInAppPurchase, eventInAppPurchase,
			new Parameter(paramInAppPurchaseItem, item.GetAnalyticsName()),
			new Parameter(paramInAppPurchaseEvent, iapEvent.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupInAppPurchase, GetEventInAppPurchase(item, iapEvent));
		}
	}

	/// <summary>
	/// Paid and non-paid use share the iap group but take different item enums and event names;
	/// both put the item under the key option.
	/// </summary>
	public static void PaidItemUsed(InAppPurchaseItem item)
	{
		manager.SendEvent(groupInAppPurchase, eventPaidItemUsed,
			new Parameter(paramPaidItemUsedOption, item.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupInAppPurchase, GetEventPaidItemUsed(item));
		}
	}
	
	public static void NonPaidItemUsed(NonPaidItem item)
	{
		manager.SendEvent(groupInAppPurchase, eventNonPaidItemUsed,
			new Parameter(paramNonPaidItemUsedOption, item.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupInAppPurchase, GetEventNonPaidItemUsed(item));
		}
	}

	private static string GetEventInAppPurchase(InAppPurchaseItem item, InAppPurchaseEvent iapEvent)
	{
		return $"{eventInAppPurchase}_{item.GetAnalyticsName()}_{iapEvent.GetAnalyticsName()}";
	}

	private static string GetEventPaidItemUsed(InAppPurchaseItem item)
	{
		return $"{eventPaidItemUsed}_{item.GetAnalyticsName()}";
	}
	
	private static string GetEventNonPaidItemUsed(NonPaidItem item)
	{
		return $"{eventNonPaidItemUsed}_{item.GetAnalyticsName()}";
	}

	public static void ExtraRoll(bool isEnabled)
	{
		// bool.ToString stores the property as True or False. The extra single event is sent only
		// when the option is turned off.
		manager.SetUserProperty(propertyExtraRollEnabled, isEnabled.ToString());

		if (Config.SendDuplicatedSingleEvents && !isEnabled)
		{
			manager.SendEvent(groupInAppOptions, eventExtraRollDisable);
		}
	}

	public static void TutorialOpen(TutorialSource source)
	{
		// All three tutorial calls share fm_tutorial and differ by the action parameter: open with
		// a source, finish alone, and skip with a screen.
		manager.SendEvent(groupInAppTutorial, eventTutorial,
			new Parameter(paramTutorialAction, TutorialAction.Open.GetAnalyticsName()),
			new Parameter(paramTutorialSource, source.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupInAppTutorial, GetEventTutorialOpen(source));
		}
	}

	public static void TutorialFinish()
	{
		manager.SendEvent(groupInAppTutorial, eventTutorial,
			new Parameter(paramTutorialAction, TutorialAction.Finish.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupInAppTutorial, GetEventTutorialFinish());
		}
	}

	public static void TutorialSkip(TutorialScreen screen)
	{
		manager.SendEvent(groupInAppTutorial, eventTutorial,
			new Parameter(paramTutorialAction, TutorialAction.Skip.GetAnalyticsName()),
			new Parameter(paramTutorialScreen, screen.GetAnalyticsName())
		);

		if (Config.SendDuplicatedSingleEvents)
		{
			manager.SendEvent(groupInAppTutorial, GetEventTutorialSkip(screen));
		}
	}

	private static string GetEventTutorialOpen(TutorialSource source)
	{
		return $"{eventTutorial}_{TutorialAction.Open.GetAnalyticsName()}_{source.GetAnalyticsName()}";
	}

	private static string GetEventTutorialFinish()
	{
		// Gives fm_tutorial_finish.
		return $"{eventTutorial}_{TutorialAction.Finish.GetAnalyticsName()}";
	}

	private static string GetEventTutorialSkip(TutorialScreen screen)
	{
		return $"{eventTutorial}_{TutorialAction.Skip.GetAnalyticsName()}_{screen.GetAnalyticsName()}";
	}
	
	public static void TestGA(string category, string eventAction, string eventLabel)
	{
		// Passes the three strings unchanged to the manager's SendGACustomEvent instead of the
		// grouped SendEvent path.
		manager.SendGACustomEvent(category, eventAction, eventLabel);
	}
}
