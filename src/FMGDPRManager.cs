using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The user's consent to personalised ads and analytics, kept in PlayerPrefs. Consent is asked only
/// of users in the countries where the GDPR applies, judged by the device's region.
/// </summary>
public static class FMGDPRManager
{
    private const string ConsentKey = "fm_gdpr_consent";

    /// <summary>
    /// The EU, the rest of the European Economic Area, the United Kingdom and Switzerland.
    /// </summary>
    private static readonly HashSet<string> EuropeanRegions = new HashSet<string>
    {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV",
        "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB", "CH"
    };

    public static bool IsConsentGiven()
    {
        return PlayerPrefs.GetInt(ConsentKey, 0) == 1;
    }

    /// <summary>
    /// The region of the device's current culture; a culture without a region is not European.
    /// </summary>
    public static bool IsEuropeanUser()
    {
        string cultureName = CultureInfo.CurrentCulture.Name;
        if (string.IsNullOrEmpty(cultureName))
        {
            return false;
        }
        try
        {
            return EuropeanRegions.Contains(new RegionInfo(cultureName).TwoLetterISORegionName);
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    public static bool MustShowConsentPopup()
    {
        return IsEuropeanUser() && !IsConsentGiven();
    }

    public static void GiveConsent()
    {
        SetConsent(true);
        QuaneRioEventManager controller = QuaneRioEventManager.GetInstance();
        if (controller != null)
        {
            controller.oGDPRCg();
        }
    }

    public static void RemoveConsent()
    {
        SetConsent(false);
        QuaneRioEventManager controller = QuaneRioEventManager.GetInstance();
        if (controller != null)
        {
            controller.oGDPRCr();
        }
    }

    private static void SetConsent(bool given)
    {
        PlayerPrefs.SetInt(ConsentKey, given ? 1 : 0);
        PlayerPrefs.Save();
    }
}
