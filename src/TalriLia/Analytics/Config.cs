/*
 * Static settings for analytics: the duplicate-event switch, session durations, the default user
 * id, and where analytics data is stored.
 */
using System;
using UnityEngine;

namespace TalriLia.Analytics
{
    public static class Config
    {
        /// <summary>
        /// Read by PlaytimeTracker; when false, it skips the per-network launch events and the
        /// stepped session and playtime events.
        /// </summary>
        public static bool SendDuplicatedSingleEvents = true;
        
        public static readonly TimeSpan MinimumSessionDuration = new TimeSpan(0, 0, 10);
        public static readonly TimeSpan SessionTimeoutDuration = new TimeSpan(0, 30, 0);
        
        public static string DefaultUserId => SystemInfo.deviceUniqueIdentifier;

        public const string DataPrefsName = "analytics_data";
        public const string DataFileName = "analytics-data.json";
        /// <summary>
        /// Full path of the JSON data file inside Unity's persistent data directory.
        /// </summary>
        public static string DataSavingPath => System.IO.Path.Combine(Application.persistentDataPath, DataFileName);
    }
}
