/*
 * Scene singleton behind the contact, remove-ads and restore-purchase actions, each calling a
 * platform service and mapping its outcome to a popup assigned in the inspector. An exception from
 * the service call is logged and handled like a reported failure, so the user sees the fail popup
 * in that case too.
 */
using UnityEngine;
using System;

public class QuaneRioDominoUtils : SingletonMonoBehaviour<QuaneRioDominoUtils>
{
	[Header("Contact Us")]
	public QuaneRioDominoPopup PopupContactUsFail;

	[Header ("Remove Ads")]
	public QuaneRioDominoPopup PopupRemoveAdsSuccess;
	public QuaneRioDominoPopup PopupRemoveAdsFail;

	[Header ("Restore Purchase")]
	public QuaneRioDominoPopup PopupRestorePurchaseSuccess;
	public QuaneRioDominoPopup PopupRestorePurchaseFail;

	public void ContactCompany()
	{
		try
		{
			// Open Native Email
			AppDeclination declination = SingletonMonoBehaviour<AppDeclinationManager>.Instance.GetDeclinationForCurrentPlatform();
			// ContactUsSubject is a format string: {0} becomes the app version, and a subject
			// without a placeholder is used unchanged.
			string subject = string.Format(declination.ContactUsSubject, Application.version);
			string email = declination.ContactUsEmail;

			bool emailOpened = FMUtils.openNativeEmailComposer(email, subject, string.Empty);

			// A false result means no composer opened, and shows the same popup as an exception.
			if (!emailOpened)
			{
				PopupContactUsFail.Show();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Contact Company Error: " + e);
			PopupContactUsFail.Show();
		}
	}

	public void RemoveAds()
	{
		try
		{
			// The store reports through the two callbacks; a synchronous exception goes to the
			// fail path as well.
			FMAdsManager.GetInstance().tryPurchaseRemoveAds(OnRemoveAdsSuccess, OnRemoveAdsFail);
		}
		catch (Exception e)
		{
			Debug.LogError("Remove Ads Error: " + e);
			OnRemoveAdsFail();
		}
	}

	private void OnRemoveAdsSuccess()
	{
		PopupRemoveAdsSuccess.Show();
	}

	private void OnRemoveAdsFail()
	{
		PopupRemoveAdsFail.Show();
	}

	public void RestorePurchase()
	{
		try
		{
			FMStoreManager.GetInstance().restorePurchases(OnRestorePurchaseSuccess, OnRestorePurchaseFail);
		}
		catch (Exception e)
		{
			Debug.LogError("Restore Purcheses Error: " + e);
			OnRestorePurchaseFail();
		}
	}

	private void OnRestorePurchaseSuccess()
	{
		PopupRestorePurchaseSuccess.Show();
	}

	private void OnRestorePurchaseFail()
	{
		PopupRestorePurchaseFail.Show();
	}
}
