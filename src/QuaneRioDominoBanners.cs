/*
 * Wraps FMAdsManager calls for the footer banner, the medium-rectangle (MREC) banner and
 * fullscreen interstitials. Ad calls sit in try/catch blocks that log the error, so an ad failure
 * does not break gameplay. IsFooterVisible and IsMiddleRectVisible record what this class last
 * turned on. MREC show and hide are queued through FMThreadManager and check those flags only when
 * they run, so a repeated call does nothing. Successful shows, and MREC hides, emit dispatcher
 * events that the analytics handler forwards. In the editor no ad calls are made. Each match
 * finish tells the ads manager that an end-game screen was presented.
 */
using System;
using System.Collections;
using UnityEngine;

public class QuaneRioDominoBanners : SingletonMonoBehaviour<QuaneRioDominoBanners>, IMatchFinished
{
	public enum BannerMode
	{
		None,
		Bottom,
		Middle,
		FullscreenStartGame,
		FullscreenEndGame
	}

	/// <summary>
	/// MREC size in density-independent units; FMUtils converts it to pixels for placement.
	/// </summary>
	public const float MRECWidthDP  = 300f;
	public const float MRECHeightDP = 250f;

	private Action         fullscreenOnClose;
	private Coroutine      fullscreenAutoCloseTriggerRoutine;
	private Coroutine      footerBannerDelayedRoutine;

	//---------------------------------------------------------------------------

	public static Vector2 GetMRECSizeDP()
	{
		return new Vector2(MRECWidthDP, MRECHeightDP);
	}

	public static Vector2 GetMRECSizePixels()
	{
		return new Vector2(FMUtils.convertDPToPixels(MRECWidthDP), FMUtils.convertDPToPixels(MRECHeightDP));
	}

	public static Vector2 GetMRECSizeUI(Canvas canvas)
	{
		RectTransform canvasRect = canvas.transform as RectTransform;
		Vector2 mrecInPixels = GetMRECSizePixels();
		// Pixels are scaled by the canvas-to-screen ratio. For example, a 1080-wide canvas on a
		// 540-pixel screen doubles the pixel width into UI units.
		return new Vector2(mrecInPixels.x * canvasRect.rect.width / Screen.width, mrecInPixels.y * canvasRect.rect.height / Screen.height);
	}

	public static Vector2 GetFooterBannerSize()
	{
		try
		{
			return new Vector2(Screen.width, FMAdsManager.GetInstance().getBannerHeightInPixels());
		}
		catch (Exception exc)
		{
			Debug.LogError("Banners exception: " + exc);
			// If the ads manager throws, a fallback height of 100 pixels is returned.
			return new Vector2(Screen.width, 100);
		}
	}

	/// <summary>
	/// These flags change only through this class, so they show the requests made here, not what
	/// the ad SDK is actually displaying.
	/// </summary>
	public bool IsFooterVisible { get; private set; }
	public bool IsMiddleRectVisible { get; private set; }

	//---------------------------------------------------------------------------

	void Start()
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

	protected override void OnDestruction()
	{
		if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	//---------------------------------------------------------------------------

	public bool IsMiddleBannerAvailable()
	{
		try
		{
			return FMAdsManager.GetInstance().isMediumRectBannerAvailable();
		}
		catch (Exception exc)
		{
			Debug.LogError("QuaneRio error: " + exc);
			return false;
		}
	}

	public bool ShowFullscreenStartGameBanner(Action callback)
	{
		bool isFullscreenBannerShown = false;

		if (Application.isEditor)
		{
			// In the editor the callback runs at once and false is returned.
			if (callback != null) { callback.Invoke(); }
			return isFullscreenBannerShown;
		}

		try
		{
			if (FMAdsManager.GetInstance().tryToShowStarGameFullScreenBanner(OnCloseFullscreenBanner))
			{
				fullscreenOnClose = null;
				isFullscreenBannerShown = true;
				// This event lets the analytics handler record the interstitial show.
				SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IAdsFullsceenBannerShown>((i) => i.OnAdsFullscreenBannerShown());
			}
		}
		catch (Exception exc)
		{
			Debug.LogError("Banners exception: " + exc);
		}
		// Runs whether or not an ad was shown, also when the ad call throws.
		if (callback != null) { callback.Invoke(); }

		return isFullscreenBannerShown;
	}

	public bool ShowFullscreenEndGameBanner()
	{
		bool isFullscreenBannerShown = false;

		if (Application.isEditor)
		{
			return isFullscreenBannerShown;
		}

		try
		{
			fullscreenOnClose = null;
			if (FMAdsManager.GetInstance().tryToShowEndGameFullScreenBanner(OnCloseFullscreenBanner))
			{
				isFullscreenBannerShown = true;
				SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IAdsFullsceenBannerShown>((i) => i.OnAdsFullscreenBannerShown());
			}
		}
		catch (Exception exc)
		{
			Debug.LogError("Banners exception: " + exc);
		}

		return isFullscreenBannerShown;
	}

	// https://developers.google.com/admob/unity/banner
	public void ShowFooterBannerWithDelay()
	{
		// Any pending delayed show is cancelled first, so a second call restarts the 3-second wait
		// instead of adding a second timer.
		StopDelayedFooterBanner();
		footerBannerDelayedRoutine = StartCoroutine(ShowFooterBannerDelayedRoutine());
	}
	// https://developers.google.com/admob/unity/banner
	private IEnumerator ShowFooterBannerDelayedRoutine()
	{
		yield return new WaitForSeconds(3f);
		ShowFooterBanner();
	}

	private void StopDelayedFooterBanner()
	{
		if (footerBannerDelayedRoutine != null)
		{
			StopCoroutine(footerBannerDelayedRoutine);
		}
	}

	public void ShowFooterBanner()
	{
		if (Application.isEditor)
		{
			return;
		}

		try
		{
			FMAdsManager.GetInstance().setBannerVisibility(true);
			// The flag is set only after the call returns without throwing.
			IsFooterVisible = true;
		}
		catch (Exception exc)
		{
			Debug.LogError("Banners exception: " + exc);
		}
	}

	public void HideFooterBanner()
	{
		if (Application.isEditor)
		{
			return;
		}
		try
		{
			// The pending delayed show is cancelled first; otherwise it could make the banner
			// visible again up to 3 seconds after this hide.
			StopDelayedFooterBanner();
			FMAdsManager.GetInstance().setBannerVisibility(false);
			IsFooterVisible = false;
		}
		catch (Exception exc)
		{
			Debug.LogError("Banners exception: " + exc);
		}
	}

	// https://developers.google.com/admob/unity/banner#banner_positioning
	public void ShowMiddleRectBanner(Transform placeholder)
	{
		// Converts the placeholder's world position to screen pixels using the main camera.
		Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, placeholder.position);
		// Unity screen y counts up from the bottom; flipping it gives a top-origin y for the ad
		// offset.
		screenPoint.y = Screen.height - screenPoint.y;
		// Subtracting half the MREC pixel size centres the banner on the placeholder. For example,
		// if the MREC is 600x500 pixels, the offset moves by (300, 250).
		screenPoint -= GetMRECSizePixels() / 2;
		ShowMiddleRectBanner(screenPoint);
	}

	// https://developers.google.com/admob/unity/banner
	// https://developers.google.com/admob/android/phone-sizes
	public void ShowMiddleRectBanner(Vector2 offset)
	{
		Action method = () =>
		{
			// The flag is checked when the queued action runs, not when this method is called, so
			// two quick calls show the banner only once.
			if (IsMiddleRectVisible || Application.isEditor)
			{
				return;
			}

			try
			{
				if (IsMiddleBannerAvailable())
				{
					// The offsets are truncated to whole pixels.
					FMAdsManager.GetInstance().showMediumRectBanner((int)offset.x, (int)offset.y);
					IsMiddleRectVisible = true;
					SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IAdsMediumRectBannerShown>((i) => i.OnAdsMediumRectBannerShown());
				}
			}
			catch (Exception exc)
			{
				Debug.LogError("Banners exception: " + exc);
			}
		};

		// The banner is shown, and the flag changes, only when the action runs through
		// FMThreadManager.RunOnMainThread.
		EnqueueOnMainThread(method);
	}

	public void HideMiddleRectBanner()
	{
		Action method = () =>
		{
			if (!IsMiddleRectVisible || Application.isEditor)
			{
				return;
			}

			try
			{
				FMAdsManager.GetInstance().hideMediumRectBanner();
				IsMiddleRectVisible = false;
				SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IAdsMediumRectBannerClosed>((i) => i.OnAdsMediumRectBannerClosed());
			}
			catch (Exception exc)
			{
				Debug.LogError("Banners exception: " + exc);
			}
		};

		EnqueueOnMainThread(method);
	}

	//---------------------------------------------------------------------------
	[Obsolete("We don't rely anymore on fullscreen close callback because it might cause ANRs")]
	private void OnCloseFullscreenBanner()
	{
		
	}

	private void EnqueueOnMainThread(Action method)
	{
		FMThreadManager.RunOnMainThread(method);
	}

	void IMatchFinished.OnMatchFinished(int betterTeam)
	{
		try
		{
			// This runs for every match finish, whether the match was won or lost.
			FMAdsManager.GetInstance().registerEndGameScreenPresented();
		}
		catch (Exception exc)
		{
			Debug.LogError(exc + " Not Registered End Game Screen Presented for some reason");
		}
	}
}
