/*
 * Reports app minimize and resume through the shared manager, and on minimize adds a background
 * event naming where the player was. It keeps that location current by listening to Analytics
 * screen and game events and to interstitial impression and close events from
 * QuaneRioEventManager. It subscribes in Start and unsubscribes in OnDestroy. InjectDependencies
 * must run before the app first pauses, because every send uses the injected manager.
 */
using UnityEngine;

namespace TalriLia.Analytics
{
	public class AppFocusTracker : MonoBehaviour
	{
		private Manager manager;

		private AppScreen screen;
		
		private GameEvent gameEvent;

		/// <summary>
		/// Set on an interstitial impression and cleared when a full-screen banner closes; while
		/// set, the pause event names an interstitial instead of the screen.
		/// </summary>
		private bool isInterstitialScren;
		
		private const string eventAppMinimize = "fm_app_minimize";

		private const string eventAppResume = "fm_app_resume";

		private const string eventPause = "evt_sent_background";

		private const string paramPauseScreen = "screen";
		
		private const string paramPauseInterstitialNetwork = "ad_network";
		
		private const string valueEndGameInterstitial = "end_game_interstitial";
		
		private const string valueStartGameInterstitial = "start_game_interstitial";
		
		public void InjectDependencies(Manager manager)
		{
			this.manager = manager;
		}
		
		private void Start()
		{
			// Seeds the screen from the last ShowScreen call made before this component started
			// listening.
			screen = global::Analytics.CurrentAppScreen;
			global::Analytics.OnShowScreen += OnShowScreen;
			global::Analytics.OnGame += OnGame;
			QuaneRioEventManager.onImpressionInterstitial += OnImpressionInterstitial;
			QuaneRioEventManager.onCloseFullScreenBanner += OnCloseFullScreenBanner;
		}

		private void OnDestroy()
		{
			global::Analytics.OnShowScreen -= OnShowScreen;
			global::Analytics.OnGame -= OnGame;
			QuaneRioEventManager.onImpressionInterstitial -= OnImpressionInterstitial;
			QuaneRioEventManager.onCloseFullScreenBanner -= OnCloseFullScreenBanner;
		}
		
		private void OnApplicationPause(bool pause)
		{
			// On pause the minimize event is sent first, then the background event; resuming sends
			// only fm_app_resume.
			if (pause)
			{
				manager.SendEvent(PlaytimeTracker.GroupAutoTracker, eventAppMinimize);
			}
			else
			{
				manager.SendEvent(PlaytimeTracker.GroupAutoTracker, eventAppResume);
			}

			if (pause)
			{
				SendPauseEvent();
			}
		}

		private void SendPauseEvent()
		{
			if (isInterstitialScren)
			{
				// The last game event chooses the interstitial label: Finish gives
				// end_game_interstitial, and any other value gives start_game_interstitial.
				if (gameEvent == GameEvent.Finish)
				{
					manager.SendEvent(PlaytimeTracker.GroupAutoTracker, eventPause,
						new Parameter(paramPauseScreen, valueEndGameInterstitial)
					);
				}
				else
				{
					manager.SendEvent(PlaytimeTracker.GroupAutoTracker, eventPause,
						new Parameter(paramPauseScreen, valueStartGameInterstitial)
					);
				}
			}
			else
			{
				manager.SendEvent(PlaytimeTracker.GroupAutoTracker, eventPause,
					new Parameter(paramPauseScreen, screen.GetAnalyticsName())
				);
			}
		}

		private void OnShowScreen(AppScreen screen)
		{
			this.screen = screen;
		}
		
		private void OnGame(GameEvent gameEvent)
		{
			this.gameEvent = gameEvent;
		}

		private void OnImpressionInterstitial()
		{
			isInterstitialScren = true;
		}

		private void OnCloseFullScreenBanner()
		{
			isInterstitialScren = false;
		}

		/// <summary>
		/// Maps Unity reachability to mobile or wifi; any other state is reported as offline.
		/// </summary>
		private static string GetInternetName()
		{
			switch (Application.internetReachability)
			{
				case NetworkReachability.ReachableViaCarrierDataNetwork:
					return "mobile";
				case NetworkReachability.ReachableViaLocalAreaNetwork:
					return "wifi";
				default:
					return "offline";
			}
		}
	}
}
