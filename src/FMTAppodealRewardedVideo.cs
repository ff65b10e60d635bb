using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Wraps the Appodeal rewarded video and raises the event manager's ready, reward and cancel
/// events on the main thread. A video closed before it finished cancels.
/// </summary>
public class FMTAppodealRewardedVideo : IRewardedVideoAdListener
{
    private readonly bool isEnabled;
    private bool rewarded;

    public FMTAppodealRewardedVideo(bool isRewardedVideoEnabled)
    {
        isEnabled = isRewardedVideoEnabled;
        // A disabled instance registers no callbacks and so raises none of the events below.
        if (isEnabled)
        {
            Appodeal.setRewardedVideoCallbacks(this);
        }
    }

    public bool IsAvailable()
    {
        return isEnabled && Appodeal.canShow(Appodeal.REWARDED_VIDEO);
    }

    public bool Show()
    {
        if (!isEnabled)
        {
            return false;
        }
        // Raised before the availability check, so it fires even when no video is loaded.
        QuaneRioEventManager.GetInstance().oDIRv();
        if (!Appodeal.canShow(Appodeal.REWARDED_VIDEO))
        {
            return false;
        }
        // Cleared before each show, so the cancel decision covers this show only.
        rewarded = false;
        return Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    #region IRewardedVideoAdListener implementation

    void IRewardedVideoAdListener.onRewardedVideoLoaded(bool isPrecache)
    {
        FMThreadManager.RunOnMainThread(() => QuaneRioEventManager.GetInstance().oRVR());
    }

    void IRewardedVideoAdListener.onRewardedVideoFailedToLoad()
    {
    }

    void IRewardedVideoAdListener.onRewardedVideoShown()
    {
        FMThreadManager.RunOnMainThread(() => QuaneRioEventManager.GetInstance().oIRv());
    }

    void IRewardedVideoAdListener.onRewardedVideoFinished(double amount, string name)
    {
        rewarded = true;
        FMThreadManager.RunOnMainThread(() => QuaneRioEventManager.GetInstance().oRU());
    }

    void IRewardedVideoAdListener.onRewardedVideoClosed(bool finished)
    {
        // Cancel only when no finish came since Show; a finished video raises the reward event and
        // nothing on close.
        if (!rewarded)
        {
            FMThreadManager.RunOnMainThread(() => QuaneRioEventManager.GetInstance().oRC());
        }
    }

    void IRewardedVideoAdListener.onRewardedVideoExpired()
    {
    }

    void IRewardedVideoAdListener.onRewardedVideoClicked()
    {
        FMThreadManager.RunOnMainThread(() => QuaneRioEventManager.GetInstance().oCRv());
    }

    #endregion
}
