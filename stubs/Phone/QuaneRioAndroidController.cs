// Stand-in for the maker's native Android bridge QuaneRioAndroidController (rating prompt, local notifications, banner height): no native side, calls are logged as [phone].
using System.Collections.Generic;
using UnityEngine;

public static class QuaneRioAndroidController
{
    public static void initRating(string contactEmail) { Debug.Log("[phone] initRating " + contactEmail); }

    public static void initLocalNotifications(string title, IEnumerable<string> messages)
    {
        Debug.Log("[phone] initLocalNotifications " + title + " (" + (messages == null ? "" : string.Join(" | ", messages)) + ")");
    }

    /// <summary>No banner is drawn over the screen here: 0.</summary>
    public static float getBannerHeightInPixels() { return 0f; }

    /// <summary>The rating prompt never shows.</summary>
    public static bool willShowRatingOnNextEvent() { return false; }

    public static void registerRatingEventAndTryToShow() { Debug.Log("[phone] registerRatingEventAndTryToShow"); }
}
