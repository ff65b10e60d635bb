using UnityEngine;

/// <summary>
/// Holds the app's settings for each platform.
/// </summary>
public class AppDeclinationManager : SingletonMonoBehaviour<AppDeclinationManager>
{
	public AppDeclinationAndroid Android = new AppDeclinationAndroid();
	public AppDeclinationIOS IOS = new AppDeclinationIOS();

	public AppDeclination GetDeclinationForCurrentPlatform()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return IOS;
		}
		return Android;
	}
}
