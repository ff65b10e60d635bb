// Stand-in for Firebase.Analytics of the Firebase Unity SDK: each call is recorded in FirebaseAnalytics.Calls and logged as [analytics] name {parameters}; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue) : this(parameterName, (object)parameterValue) { }
        public Parameter(string parameterName, long parameterValue) : this(parameterName, (object)parameterValue) { }
        public Parameter(string parameterName, double parameterValue) : this(parameterName, (object)parameterValue) { }

        Parameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        static readonly AnalyticsRecord record = new AnalyticsRecord();

        /// <summary>Stand-in's own: every call so far as "name {parameters}", oldest first.</summary>
        public static List<string> Calls { get { return record.Lines; } }

        public static void LogEvent(string name) { record.Add(name); }

        /// <summary>
        /// This is only recorded and logged: nothing reaches Firebase, and no name or parameter is
        /// checked against its rules.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            record.Add(name, (parameters ?? new Parameter[0]).Select(p => p.Name + ": " + AnalyticsRecord.Text(p.Value)));
        }

        public static void SetUserProperty(string name, string property) { record.Add("user_property", name, property); }

        public static void SetUserId(string userId) { record.Add("user_id", "id", userId); }

        /// <summary>
        /// The flag is only recorded, and later calls are still recorded when it is false, unlike
        /// Firebase, which stops collecting.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled) { record.Add("analytics_collection", "enabled", enabled); }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan) { record.Add("minimum_session_duration", "seconds", timeSpan.TotalSeconds); }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan) { record.Add("session_timeout_duration", "seconds", timeSpan.TotalSeconds); }
    }
}
