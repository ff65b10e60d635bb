// Stand-in for Fabric.Crashlytics of the Fabric Unity plugin: each breadcrumb is logged as [analytics]; nothing is sent.
using StandIns;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        static readonly AnalyticsRecord record = new AnalyticsRecord();

        public static void Log(string message) { record.Add("crashlytics.log", "message", message); }
    }
}
