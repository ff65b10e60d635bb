// Stand-in for Fabric.Crashlytics of the Fabric Unity plugin: each breadcrumb is recorded in Crashlytics.Calls and logged as [analytics]; nothing is sent.
using System.Collections.Generic;
using StandIns;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        static readonly AnalyticsRecord record = new AnalyticsRecord();

        /// <summary>Stand-in's own: every call so far as "name {parameters}", oldest first.</summary>
        public static List<string> Calls { get { return record.Lines; } }

        public static void Log(string message) { record.Add("crashlytics.log", "message", message); }
    }
}
