// Stand-in for the maker's custom-event library (CustomEventLib, CustomEventTrigger, DefaultFrameworks, ICustomEventLibDataProvider): counts events per trigger, kept in PlayerPrefs; logged as [events].
using System.Collections.Generic;
using UnityEngine;

/// <summary>Ad and consent figures that the game gives the library (implemented by the game).</summary>
public interface ICustomEventLibDataProvider
{
    float AllAdsRatio();
    int DesiredImpressionsOfAllAds();
    int DesiredImpressionsOfIntertistial();
    int ImpressionsOfAllAds();
    int ImpressionsOfIntertistial();
    float IntertistialRatio();
    bool IsGDPRConsentGiven();
}

namespace CustomEvents
{
    public enum CustomEventTrigger
    {
        EndGame
    }

    public class DefaultFrameworks
    {
        public static DefaultFrameworks Instance { get; private set; }

        public static DefaultFrameworks CreateInstance()
        {
            if (Instance == null) Instance = new DefaultFrameworks();
            return Instance;
        }

        public void Initialize()
        {
            Debug.Log("[events] DefaultFrameworks initialized");
        }
    }

    public class CustomEventLib
    {
        const string KeyPrefix = "custom_event_count_";

        readonly Dictionary<CustomEventTrigger, int> counts = new Dictionary<CustomEventTrigger, int>();

        /// <summary>Null until CreateInstance.</summary>
        public static CustomEventLib Instance { get; private set; }

        public static CustomEventLib CreateInstance()
        {
            if (Instance == null) Instance = new CustomEventLib();
            return Instance;
        }

        /// <summary>remoteConfig is the game's remote-config system (its type belongs to the game).</summary>
        public void Initialize(object remoteConfig, ICustomEventLibDataProvider dataProvider, DefaultFrameworks frameworks)
        {
            Debug.Log("[events] CustomEventLib initialized");
        }

        /// <summary>The count of a trigger so far (the kept one when this run has not counted it yet).</summary>
        public int GetEventCount(CustomEventTrigger trigger)
        {
            int count;
            return counts.TryGetValue(trigger, out count) ? count : PlayerPrefs.GetInt(KeyPrefix + trigger, 0);
        }

        /// <summary>Adds amount to the trigger's count; save keeps the new count in PlayerPrefs.</summary>
        public void IncreaseEvent(CustomEventTrigger trigger, int amount, bool save)
        {
            int count = GetEventCount(trigger) + amount;
            counts[trigger] = count;
            if (save) PlayerPrefs.SetInt(KeyPrefix + trigger, count);
            Debug.Log("[events] " + trigger + " +" + amount + " = " + count);
        }
    }
}
