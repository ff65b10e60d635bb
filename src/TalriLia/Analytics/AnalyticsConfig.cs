/*
 * Four flags that default to true; Analytics.Initialize reads the two Initialize flags to choose
 * providers.
 */
using UnityEngine;

namespace TalriLia.Analytics
{
	public class AnalyticsConfig
	{
		public bool InitializeFirebaseProvider = true;
		public bool UseFirebaseProvider = true;
		public bool InitializeGoogleAnalyticsProvider = true;
		public bool UseGoogleAnalyticsProvider = true;
	}
}
