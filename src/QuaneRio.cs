using Firebase;
using Firebase.Analytics;

/// <summary>
/// Entry point that sets up the thread manager, event manager, ad mediation, rating and local
/// notifications from the Android app details.
/// </summary>
public class QuaneRio {
	private bool isInitialized;
	private static QuaneRio instance;

	public QuaneRio () {
	}

	public static QuaneRio GetInstance()
	{
		// Created on the first call; later calls return that same object.
		if (instance == null) instance = new QuaneRio();
		return instance;
	}

	public void init(AppDeclinationAndroid appDetailsAndroid, AppDeclinationIOS appDetailsIOS)
	{
		// Later calls return at once, so setup runs only once.
		if (isInitialized) return;

		PersistentSingletonMonoBehaviour<FMThreadManager>.Create();

		QuaneRioEventManager.GetInstance();
		QuaneRioEventManager.onRemoteConfigurationReady += onRemoteConfigurationReady;

		IFMAdsMediation adsManager = null;
		// Tomilho mediation is used only when its JSON is non-empty and parses to non-null data.
		if (!string.IsNullOrEmpty(appDetailsAndroid.TomilhoJson))
		{
			FMTConfigData data = FMTConfigData.CreateFromJSON(appDetailsAndroid.TomilhoJson);
			if (data != null)
			{
				adsManager = new FMTomilhoMediation(data, appDetailsAndroid.IsRewardedVideoEnabled);
			}
		}

		// Otherwise Appodeal is used.
		if (adsManager == null)
		{
			adsManager = new FMAppodealController(appDetailsAndroid.AppodealAppId, appDetailsAndroid.IsRewardedVideoEnabled);
		}

		FMAdsManager.GetInstance().init(adsManager);
		QuaneRioAndroidController.initRating(appDetailsAndroid.ContactUsEmail);
		QuaneRioAndroidController.initLocalNotifications(appDetailsAndroid.NotificationTitle, appDetailsAndroid.NotificationMessages);
		// Set only after every step has run.
		isInitialized = true;
	}

	/// <summary>
	/// Subscribed in init; the body is empty.
	/// </summary>
	private void onRemoteConfigurationReady() {
	}
}
