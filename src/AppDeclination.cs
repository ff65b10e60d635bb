using System;
using System.Collections.Generic;

/// <summary>
/// What one platform's build of the app is told about itself: contact, ad, tracking and
/// notification settings.
/// </summary>
[Serializable]
public class AppDeclination
{
	/// <summary>
	/// A format string; {0} is the app version.
	/// </summary>
	public string ContactUsSubject;
	public string ContactUsEmail;
}

[Serializable]
public class AppDeclinationAndroid : AppDeclination
{
	public string BundleId;
	public string AppodealAppId;
	public string TomilhoJson;
	public bool IsRewardedVideoEnabled;
	public string AppsFlyerTracker;
	public string GoogleAnalyticsId;
	public string NotificationTitle;
	public List<string> NotificationMessages = new List<string>();
}

[Serializable]
public class AppDeclinationIOS : AppDeclination
{
	public string IPadTomilhoJson;
	public string IPhoneTomilhoJson;
	public bool IsRewardedVideoEnabled;
	public string IPadGoogleAnalytics;
	public string IPhoneGoogleAnalytics;
}
