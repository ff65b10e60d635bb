/*
 * Draws a column of debug buttons with OnGUI each frame; each button calls the ad or alert library
 * once when clicked. Callbacks append lines to the log string, which is shown in a text area under
 * the buttons.
 */
using UnityEngine;

/// <summary>
/// Debug panel that calls the ad and alert libraries directly, bypassing QuaneRioDominoBanners and its
/// events.
/// </summary>
public class QuaneRioDominoTesting : MonoBehaviour
{
	/// <summary>
	/// Starts as true and is changed only by this panel, so it can differ from the real banner
	/// state if other code changes it.
	/// </summary>
	private bool isBannerVisible = true;
	private string log = string.Empty;

	private void OnGUI()
	{
		if (GUILayout.Button("Show Alert"))
		{
			FMAlert.GetInstance().showAlert("Success", "Cool! Restored", "OK", OnAlertClick);
		}

		if (GUILayout.Button("Show Question"))
		{
			FMAlert.GetInstance().showQuestionAlert("Title", "Question?", "OK", OnAlertOk, "Cancel", OnAlertCancel);
		}

		if (GUILayout.Button("Banner Visibility " + isBannerVisible))
		{
			FMAdsManager.GetInstance().setBannerVisibility(!isBannerVisible);
			// The flag is flipped after the call, so a call that throws leaves it unchanged.
			isBannerVisible = !isBannerVisible;
		}

		if (GUILayout.Button("Show medium banner"))
		{
			FMAdsManager.GetInstance().showMediumRectBanner(0, 0);
		}

		if (GUILayout.Button("Hide medium banner"))
		{
			FMAdsManager.GetInstance().hideMediumRectBanner();
		}

		if (GUILayout.Button("Full screen banner"))
		{
            if (FMAdsManager.GetInstance().tryToShowEndGameFullScreenBanner(OnCloseFullScreenBanner))
            {
                // Only success is logged; a failed attempt writes nothing.
                AddLog("Full banner success");
            }
        }

		if (GUILayout.Button("Remove Ads"))
		{
			FMAdsManager.GetInstance().tryPurchaseRemoveAds(OnRemoveAdsSuccessTest, OnRemoveAdsFailTest);
		}

		GUILayout.TextArea(log);
	}

	private void OnAlertClick()
	{
		AddLog("Alert Click");
	}

	private void OnAlertOk()
	{
		AddLog("Alert ok");
	}

	private void OnAlertCancel()
	{
		AddLog("Alert cancel");
	}

	private void OnCloseFullScreenBanner()
	{
		AddLog("Full banner hide");
	}

	private void OnRemoveAdsSuccessTest()
	{
		AddLog("OnRemoveAdsSuccessTest");
	}

	private void OnRemoveAdsFailTest()
	{
		AddLog("OnRemoveAdsFailTest");
	}

	private void AddLog(string message)
	{
		// Each message adds a line and the log is never trimmed.
		log += message + '\n';
	}
}
