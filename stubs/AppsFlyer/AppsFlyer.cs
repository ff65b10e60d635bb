// Stand-in for the AppsFlyer Unity plugin's static AppsFlyer class: each call is recorded in AppsFlyer.Calls and logged as [analytics]; nothing is sent.
using System.Collections.Generic;
using StandIns;

public static class AppsFlyer
{
    static readonly AnalyticsRecord record = new AnalyticsRecord();

    /// <summary>Stand-in's own: every call so far as "name {parameters}", oldest first.</summary>
    public static List<string> Calls { get { return record.Lines; } }

    public static void setAppsFlyerKey(string key) { record.Add("appsflyer.set_key", "key", key); }

    public static void setAppID(string appID) { record.Add("appsflyer.set_app_id", "app_id", appID); }

    public static void init(string devKey) { record.Add("appsflyer.init", "dev_key", devKey); }

    public static void trackAppLaunch() { record.Add("appsflyer.app_launch"); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        record.Add("appsflyer." + eventName, AnalyticsRecord.Pairs(eventValues));
    }
}
