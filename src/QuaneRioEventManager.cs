/*
 * Turns callbacks into static C# events. A single GameObject with this component is created the
 * first time the type is used, and it is kept across scene loads. Listeners subscribe to the
 * static events without holding a reference to the component. Code that has the component, for
 * example through GetInstance, triggers the events by calling the short-named methods, and each
 * one raises its event only if it has subscribers. The four error methods first copy their message
 * into a matching static string, so handlers read the text from that field instead of from an
 * event argument.
 */
using System;
using UnityEngine;

public class QuaneRioEventManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake, so GetInstance returns null until a component of this type has woken
    /// up.
    /// </summary>
    private static QuaneRioEventManager instance;

    /// <summary>
    /// Runs once, before the first access to a static member of this type or the first instance of
    /// it, so subscribing to any event below sets up the GameObject.
    /// </summary>
    static QuaneRioEventManager()
    {
        var type = typeof(QuaneRioEventManager);

        try
        {
            // FindObjectOfType only sees loaded, active objects, so a component already placed in
            // the scene stops a second one from being created here.
            if (FindObjectOfType(type) != null)
            {
                return;
            }

            var gameObject = new GameObject(type.ToString());
            gameObject.AddComponent(type);
            // DontDestroyOnLoad keeps the new object alive across scene loads, so events raised
            // later still have a sender.
            DontDestroyOnLoad(gameObject);
        }
        catch (UnityException)
        {
           // Any UnityException from the calls above ends up here and is only logged, so no object
           // is created and instance stays null.
           Debug.LogWarning("ERROR: There can be only one " + type + " GameObject. Please remove it from your scene");
        }
    }
        
    // Public events that users of library can subscribe
    public static event Action onRemoteConfigurationReady;

    public static event Action onShowFullScreenBanner;

    public static event Action onCloseFullScreenBanner;

    public static event Action onClickAlertPositiveButton;

    public static event Action onClickAlertNegativeButton;

    public static event Action onAdRemoved;

    public static event Action onAdShowAgain;

    public static event Action onRewardedVideoReady;

    public static event Action onRewardUser;

    public static event Action onRewardCancelled;

    public static event Action onStoreReady;
    public static event Action onStoreRedeemSuccessfully;
    public static event Action onStoreRedeemError;
    public static event Action onStoreInAppPurchaseSuccessfully;
    public static event Action onStoreInAppPurchaseError;
    public static event Action onStoreRemoveAdsPurchaseSuccessfully;
    public static event Action onStoreRemoveAdsPurchaseError;
    public static event Action onRestorePurchasesSuccessfully;
    public static event Action onRestorePurchasesError;
    //Purchase error description
    public static string redeemErrorDescription;
    public static string removeAdsPurchaseErrorDescription;
    public static string inAppPurchaseErrorDescription;
    public static string restorePurchasesErrorDescription;
    
    public static event Action onNotificationAction;
    
    // Advertisment events
    public static event Action onDesiredImpressionInterstitial;

    public static event Action onDesiredImpressionRewardedVideo;

    public static event Action onImpressionInterstitial;

    public static event Action onImpressionRewardedVideo;

    public static event Action onImpressionBanner;

    public static event Action onImpressionMrec;

    public static event Action onImpressionNative;

    public static event Action onClickInterstitial;

    public static event Action onClickRewardedVideo;

    public static event Action onClickBanner;

    public static event Action onClickMrec;

    public static event Action onClickNative;
    
    // GDPR Events
    public static event Action onEndGameScreenPresented;
    
    public static event Action onGDPRConsentGiven;

    public static event Action onGDPRConsentRemoved;
    
    

    private void Awake()
    {
        // The name is reset to the exact string that GameObject.Find uses below; without it, an
        // object placed in the scene under another name would not be found.
        name = GetType().ToString();
        // Passing the component marks its whole GameObject to survive scene loads, just as the
        // static constructor does for the object it creates.
        DontDestroyOnLoad(this);
        // The instance is looked up by name rather than set to this, so it refers to whichever
        // active object with that name Find returns first.
        instance = GameObject.Find("QuaneRioEventManager").GetComponent<QuaneRioEventManager>();
    }

    public static QuaneRioEventManager GetInstance()
    {
        return instance;
    }


    /// <summary>
    /// An event with no subscribers is null, and invoking it would throw NullReferenceException;
    /// every raiser in this class uses the same guard.
    /// </summary>
    private void oFMRCR()
    {
        if (onRemoteConfigurationReady != null)
        {
            onRemoteConfigurationReady();
        }
    }

    /// <summary>
    /// Public, unlike some raisers, so any script holding the instance can trigger it directly.
    /// </summary>
    public void oSFSB()
    {
        if(onShowFullScreenBanner != null)
        {
            onShowFullScreenBanner();
        }
    }

    public void oCFSB()
    {
        if(onCloseFullScreenBanner != null)
        {
            onCloseFullScreenBanner();
        }
    }

    private void oAR()
    {
        if (onAdRemoved != null)
        {
            onAdRemoved();
        }
    }

    private void oASA()
    {
        if(onAdShowAgain != null)
        {
            onAdShowAgain();
        }
    }

    public void oRVR()
    {
        if (onRewardedVideoReady != null)
        {
            onRewardedVideoReady();
        }
    }

    /// <summary>
    /// Handlers run one after another on the calling thread; an exception in one stops the handlers
    /// after it.
    /// </summary>
    public void oRU()
    {
        if (onRewardUser != null)
        {
            onRewardUser();
        }
    }

    public void oRC()
    {
        if (onRewardCancelled != null)
        {
            onRewardCancelled();
        }
    }

    public void oDII(){
        if(onDesiredImpressionInterstitial != null)
        {
            onDesiredImpressionInterstitial();
        }
    }

    public void oDIRv(){
        if(onDesiredImpressionRewardedVideo != null)
        {
            onDesiredImpressionRewardedVideo();
        }
    }

    public void oII(){
        if(onImpressionInterstitial != null)
        {
            onImpressionInterstitial();
        }
    }

    public void oIB(){
        if(onImpressionBanner != null)
        {
            onImpressionBanner();
        }
    }

    public void oIMr(){
        if(onImpressionMrec != null)
        {
            onImpressionMrec();
        }
    }

    public void oIRv(){
        if(onImpressionRewardedVideo != null)
        {
            onImpressionRewardedVideo();
        }
    }

    public void oIN(){
        if(onImpressionNative != null)
        {
            onImpressionNative();
        }
    }

    public void oCI(){
        if(onClickInterstitial != null)
        {
            onClickInterstitial();
        }
    }

    public void oCB(){
        if(onClickBanner != null)
        {
            onClickBanner();
        }
    }

    public void oCMr(){
        if(onClickMrec != null)
        {
            onClickMrec();
        }
    }

    public void oCRv(){
        if(onClickRewardedVideo != null)
        {
            onClickRewardedVideo();
        }
    }

    public void oCN(){
        if(onClickNative != null)
        {
            onClickNative();
        }
    }

    private void oIASR()
    {
        if(onStoreReady != null)
        {
            onStoreReady();
        }
    }

    private void oIARS()
    {
        if(onStoreRedeemSuccessfully != null)
        {
            onStoreRedeemSuccessfully();
        }
    }

    /// <summary>
    /// The field is set before the event is raised, so handlers read this message; a null
    /// description is stored as given.
    /// </summary>
    private void oIARE(string errorDescription)
    {
        redeemErrorDescription = errorDescription;
        if(onStoreRedeemError != null)
        {
            onStoreRedeemError();
        }
    }

    private void oIAPS()
    {
        if(onStoreInAppPurchaseSuccessfully != null)
        {
            onStoreInAppPurchaseSuccessfully();
        }
    }

    /// <summary>
    /// Same order as the redeem error: the message is stored first, then the event is raised with
    /// no arguments.
    /// </summary>
    private void oIAPE(string errorDescription)
    {
        inAppPurchaseErrorDescription = errorDescription;
        if(onStoreInAppPurchaseError != null)
        {
            onStoreInAppPurchaseError();
        }
    }

    private void oIARAS()
    {
        if(onStoreRemoveAdsPurchaseSuccessfully != null)
        {
            onStoreRemoveAdsPurchaseSuccessfully();
        }
    }

    private void oIARAE(string errorDescription)
    {
        removeAdsPurchaseErrorDescription = errorDescription;
        if(onStoreRemoveAdsPurchaseError != null)
        {
            onStoreRemoveAdsPurchaseError();
        }
    }

    private void oIAReS()
    {
        if(onRestorePurchasesSuccessfully!= null)
        {
            onRestorePurchasesSuccessfully();
        }
    }

    /// <summary>
    /// The message overwrites restorePurchasesErrorDescription even when nobody is subscribed, so
    /// later readers see it.
    /// </summary>
    private void oIAReE(string errorDescription)
    {
        restorePurchasesErrorDescription = errorDescription;
        if(onRestorePurchasesError != null)
        {
            onRestorePurchasesError();
        }
    }

    /// <summary>
    /// Positive and negative alert clicks go to separate events, so one handler cannot tell which
    /// button was pressed unless it subscribes to both.
    /// </summary>
    private void oCAPB()
    {
        if(onClickAlertPositiveButton != null)
        {
            onClickAlertPositiveButton();
        }
    }

    private void oCANB()
    {
        if(onClickAlertNegativeButton != null)
        {
            onClickAlertNegativeButton();
        }
    }

    /// <summary>
    /// Raised with no arguments, so handlers get no details about the notification action.
    /// </summary>
    private void oLNA()
    {
        if (onNotificationAction != null)
        {
            onNotificationAction();
        }
    }
    
    public void oEGSp()
    {
        if(onEndGameScreenPresented != null)
        {
            onEndGameScreenPresented();
        }
    }
    
    /// <summary>
    /// Consent given and consent removed are separate events; a listener tracking consent state
    /// must subscribe to both.
    /// </summary>
    public void oGDPRCg()
    {
        if(onGDPRConsentGiven != null)
        {
            onGDPRConsentGiven();
        }
    }

    public void oGDPRCr()
    {
        if(onGDPRConsentRemoved != null)
        {
            onGDPRConsentRemoved();
        }
    }
}
