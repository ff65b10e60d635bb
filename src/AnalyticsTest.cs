/*
 * MonoBehaviour that sets up analytics step by step and shows how far it got in an on-screen
 * Status label. Start runs as a coroutine. It initializes logging, installs fresh analytics Data,
 * initializes the remote config system and hands it to Analytics.Initialize, then waits for
 * Analytics.IsReady. If any provider failed to initialize it stops at InitializingError; otherwise
 * it sends one Google Analytics test event and ends at Done. TestEvents calls each enum-driven
 * reporting method for every member or combination of members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalriLia.Analytics;
using UnityEngine;

using Data = TalriLia.Analytics.Data;

public class AnalyticsTest : MonoBehaviour
{
    /// <summary>
    /// Progress shown by OnGUI; each failure path leaves its matching error value on screen.
    /// </summary>
    enum Status
    {
        Initializing,
        InitializingError,
        TestingEvents,
        EventError,
        Done
    }
    
    Status status;
    /// <summary>
    /// Per-theme counter that TestEvents fills with zero for every ThemeItem; GetThemeItem throws
    /// KeyNotFoundException for a theme that has not been filled yet.
    /// </summary>
    private Dictionary<ThemeItem, int> theme = new Dictionary<ThemeItem, int>();

    /// <summary>
    /// The advertisement loop sends one event for every type, event, screen and mode combination,
    /// so the call count is the product of the four enum sizes.
    /// </summary>
    private void TestEvents()
    {
        foreach (NonPaidItem item in Enum.GetValues(typeof(NonPaidItem)))
        {
            Analytics.NonPaidItemUsed(item);
        }

        foreach (InAppPurchaseItem item in Enum.GetValues(typeof(InAppPurchaseItem)))
        {
            Analytics.PaidItemUsed(item);
        }

        foreach (AdvertisementType type in Enum.GetValues(typeof(AdvertisementType)))
        {
            foreach (AdvertisementEvent ev in Enum.GetValues(typeof(AdvertisementEvent)))
            {
                foreach (AppScreen ap in Enum.GetValues(typeof(AppScreen)))
                {
                    foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
                    {
                        Analytics.Advertisement(type, ev, ap, mode);
                    }
                }
            }
        }

        foreach (ThemeItem te in Enum.GetValues(typeof(ThemeItem)))
        {
            theme[te] = 0;
        }

        foreach (ThemeItem te in Enum.GetValues(typeof(ThemeItem)))
        {
            for (var i = 0; i < 3; i++)
            {
                Analytics.UseTheme(te, i);
            }
        }

        foreach (GameEvent e in Enum.GetValues(typeof(GameEvent)))
        {
            // Scores 0, 500, …, 9500, which is twenty values for each event.
            for (var i = 0; i < 10000; i += 500)
            {
                Analytics.Game(e, i);
            }
        }

        foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
        {
            foreach (GameEvent ev in Enum.GetValues(typeof(GameEvent)))
            {
                for (var i = 0; i < 10000; i += 500)
                {
                    Analytics.GameMode(mode, ev, i);
                }
            }
        }

        foreach (InAppPurchaseItem item in Enum.GetValues(typeof(InAppPurchaseItem)))
        {
            foreach (InAppPurchaseEvent ev in Enum.GetValues(typeof(InAppPurchaseEvent)))
            {
                Analytics.InAppPurchase(item, ev);
            }
        }

        foreach (AppScreen appScr in Enum.GetValues(typeof(AppScreen)))
        {
            Analytics.ShowScreen(appScr);
        }
    }

    private int GetThemeItem(ThemeItem t)
    {
        return theme[t];
    }

    private IEnumerator Start()
    {
        // Yielding null first delays all setup by one frame.
        yield return null;
        
        Debug.Log("AnalyticsTest.Start");
        status = Status.Initializing;
        Singleton<LogSystem>.Instance.Initialize(String.Empty);
        
        
        try
        {
            // A new, empty Data instance is installed before Analytics is initialized.
            Data.Set(new Data());

            Debug.Log("Analytics.Initialize");
            
            Singleton<RemoteConfigSystem>.Instance.Initialize();
            Analytics.Initialize(Singleton<RemoteConfigSystem>.Instance, null);

        }
        catch (Exception exception)
        {
            status = Status.InitializingError;
            Debug.LogException(exception);
            // Rethrowing ends the coroutine with InitializingError left on screen.
            throw exception;
        }

        Debug.Log("wait for Analytics.IsReady");
        // Checks once per frame until Analytics reports that it is ready.
        yield return new WaitUntil(() => Analytics.IsReady);
        
        // Any provider in the failed list stops the test before any event is sent.
        if(Analytics.NotInitializedProviders.Count > 0)
        {
            status = Status.InitializingError;
            yield break;
        }
              
        status = Status.TestingEvents;
        // Lets one frame pass so OnGUI can show TestingEvents before the test event is sent.
        yield return null;
        
        try
        {
            Debug.Log("testing");
            Analytics.TestGA("test", "test_ga_with_label", "test_label");
        }
        catch (Exception exception)
        {
            status = Status.EventError;
            throw exception;
        }

        status = Status.Done;
    }

    void OnGUI()
    {
        // Immediate-mode GUI, redrawn every frame with the current status.
        GUILayout.Label("Status "+status);
    }
}
