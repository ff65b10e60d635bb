/*
 * Gates startup on GDPR consent. When the consent popup must be shown, analytics collection is
 * switched off and the scene stays put until AcceptGDPR leads to the consent-given event, which
 * enables analytics and loads the Loader scene. Otherwise it goes straight to Loader. Removing
 * consent disables analytics and returns to the GDPR scene.
 */
using Firebase.Analytics;
using UnityEngine;

public class GDPRProvider : SingletonMonoBehaviour<GDPRProvider>
{
    void Start()
    {
        QuaneRioEventManager.GetInstance();
        // The handlers are attached before any consent call can happen, so a later AcceptGDPR or
        // RemoveGDPR reaches them.
        QuaneRioEventManager.onGDPRConsentGiven += OnGDPRConsentGiven;
        QuaneRioEventManager.onGDPRConsentRemoved += OnGDPRConsentRemoved;

        if (FMGDPRManager.MustShowConsentPopup())
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
        }
        else
        {
            SceneLoader.Instance.Load(SceneType.Loader);
        }
    }

    public void AcceptGDPR()
    {
        FMGDPRManager.GiveConsent();
    }

    public void RemoveGDPR()
    {
        FMGDPRManager.RemoveConsent();
    }

    private void OnGDPRConsentGiven()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        SceneLoader.Instance.Load(SceneType.Loader);
    }

    private void OnGDPRConsentRemoved()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
        SceneLoader.Instance.Load(SceneType.GDPR);   
    }
}
