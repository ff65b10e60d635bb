// Stand-in for the Google Analytics v4 Unity plugin (GoogleAnalyticsV4 component, EventHitBuilder): each call is logged as [analytics]; nothing is sent.
using System.Collections.Generic;
using StandIns;
using UnityEngine;

public class EventHitBuilder
{
    public string EventCategory { get; private set; }
    public string EventAction { get; private set; }
    public string EventLabel { get; private set; }

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        EventCategory = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        EventAction = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        EventLabel = eventLabel;
        return this;
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    static GoogleAnalyticsV4 instance;
    static readonly AnalyticsRecord record = new AnalyticsRecord();

    public string androidTrackingCode;
    public string IphoneTrackingCode;
    public string IpadTrackingCode;
    public bool sendLaunchEvent;

    /// <summary>The scene's component; one is made (kept across scene loads) when there is none.</summary>
    public static GoogleAnalyticsV4 Instance
    {
        get
        {
            if (!instance)
            {
                var go = new GameObject("GoogleAnalyticsV4");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GoogleAnalyticsV4>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (!instance) instance = this;
    }

    public void Initialize(string userId)
    {
        record.Add("ga.initialize", "user_id", userId, "tracking_code", androidTrackingCode);
        if (sendLaunchEvent) record.Add("ga.launch");
    }

    public void LogEvent(EventHitBuilder builder)
    {
        var pairs = new List<string> { "category: " + builder.EventCategory };
        if (builder.EventLabel != null) pairs.Add("label: " + builder.EventLabel);
        record.Add("ga." + builder.EventAction, pairs);
    }
}
