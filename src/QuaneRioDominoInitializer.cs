/*
 * Starts the app's SDKs in two phases. Initialize runs once: it sets the frame rate and sets up
 * AppsFlyer, DefaultFrameworks, RemoteConfigSystem, CustomEventLib, the Google Analytics tracking
 * codes and Analytics, logging each step to Crashlytics. When remote config is ready,
 * OnRemoteConfigReady copies config values into the platform declarations, starts QuaneRio, marks
 * the state Initialized, shows the footer banner and then applies the ads custom parameters. Until
 * then the state is IsInitializing, which blocks repeat calls and keeps Initialized false.
 */
using CustomEvents;
using Fabric.Crashlytics;
using TalriLia.Analytics;
using UnityEngine;

public class QuaneRioDominoInitializer : SingletonMonoBehaviour<QuaneRioDominoInitializer>
{
	public bool Initialized
	{
		get
		{
			return state == InitializingState.Initialized;
		}
	}

	enum InitializingState
	{
		NotInitialized = 0,
		Initialized = 1,
		IsInitializing = 2
	}

	InitializingState state = InitializingState.NotInitialized;

	public void Initialize()
	{
		// Any later call returns here, including calls made while still waiting for remote config.
		if (state != InitializingState.NotInitialized)
		{
			return;
		}

		state = InitializingState.IsInitializing;

		Application.targetFrameRate = 60;

		 // Init analytics
		AppDeclinationAndroid android = SingletonMonoBehaviour<AppDeclinationManager>.Instance.Android;
		AppDeclinationIOS ios = SingletonMonoBehaviour<AppDeclinationManager>.Instance.IOS;
		AppsFlyer.setAppsFlyerKey(android.AppsFlyerTracker);
		AppsFlyer.setAppID(android.BundleId);
		AppsFlyer.init(android.AppsFlyerTracker);
		AppsFlyer.trackAppLaunch();
		Crashlytics.Log("Apfl init");

		DefaultFrameworks.CreateInstance().Initialize();
		Crashlytics.Log("Dtf init");

		// The handler is attached before Initialize, so a ready event raised during Initialize is
		// not missed.
		RemoteConfigSystem.Instance.OnConfigReady += OnRemoteConfigReady;
		RemoteConfigSystem.Instance.Initialize();
		Crashlytics.Log("Rcs init");

		CustomEventLib.CreateInstance();
		// This needs the RemoteConfigSystem and DefaultFrameworks instances set up above, so their
		// order matters.
		CustomEventLib.Instance.Initialize(RemoteConfigSystem.Instance, new QuaneRioDominoCustomEventsDataProvider(), DefaultFrameworks.Instance);
		Crashlytics.Log("Cel init");

		GoogleAnalyticsV4.Instance.IpadTrackingCode = ios.IPadGoogleAnalytics;
		GoogleAnalyticsV4.Instance.IphoneTrackingCode = ios.IPhoneGoogleAnalytics;
		GoogleAnalyticsV4.Instance.androidTrackingCode = android.GoogleAnalyticsId;
		Crashlytics.Log("Ga init");

		AnalyticsConfig config = new AnalyticsConfig()
		{
			UseGoogleAnalyticsProvider = false
		};
		global::Analytics.Initialize(RemoteConfigSystem.Instance, config);
		Crashlytics.Log("Anltcs init");
	}

	private void OnRemoteConfigReady()
	{
		InitQuaneRio();
		InitCustomParams();
	}

	private void InitQuaneRio()
	{
		AppDeclinationAndroid android = SingletonMonoBehaviour<AppDeclinationManager>.Instance.Android;
		AppDeclinationIOS ios = SingletonMonoBehaviour<AppDeclinationManager>.Instance.IOS;

		//-------QUANERIO-INIT-CONFIGS-BEGIN-------
		string jsonTomilho = RemoteConfigSystem.Instance.GetTomilhoJson();
		// The same remote JSON is used for Android and for both iOS device types.
		android.TomilhoJson = jsonTomilho;
		ios.IPadTomilhoJson = jsonTomilho;
		ios.IPhoneTomilhoJson = jsonTomilho;

		RcdGameConfig gameConfig = RemoteConfigSystem.Instance.GetGameConfig();
		// If there is no game config, the rewarded video settings are left unchanged.
		if (gameConfig != null)
		{
			bool useRewardedVideo = gameConfig.RewardedVideoByDefault;
			ios.IsRewardedVideoEnabled = useRewardedVideo;
			android.IsRewardedVideoEnabled = useRewardedVideo;
			SingletonMonoBehaviour<RewardedVideo.QuaneRioDominoRewardedVideo>.Instance.SetEnabled(useRewardedVideo);
		}

		RcdAdsConfig adsConfig = RemoteConfigSystem.Instance.GetAdsConfig();
		if (adsConfig != null)
		{
			FMAdsManager.InterstitialProbability = adsConfig.InterstitialProbability;
		}

		//-------QUANERIO-INIT-CONFIGS-END-------
		try
		{
			// If this throws, the error is only logged and the state still becomes Initialized
			// below, so waiting objects are activated anyway.
			QuaneRio.GetInstance().init(android, ios);
			Crashlytics.Log("QuaneRio init");
		}
		catch (System.Exception exc)
		{
			Crashlytics.Log("QuaneRio init error: " + exc);
		}

		// From here on Initialized is true, and QuaneRioDominoCheckInitializer activates its
		// pending objects on its next check.
		state = InitializingState.Initialized;
		SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBanner();
	}

	private void InitCustomParams()
	{
		RcdAdsConfig adsConfig = RemoteConfigSystem.Instance.GetAdsConfig();
		if (adsConfig != null && adsConfig.CustomParameters != null)
		{
			// Each custom key-value pair from the ads config is passed to the ads manager in turn.
			foreach (var kpv in adsConfig.CustomParameters)
			{
				FMAdsManager.GetInstance().setCustomKeyValue(kpv.Key, kpv.Value);
			}
		}
	}
}
