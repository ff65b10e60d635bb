/*
 * A utility panel with links to the privacy policy and user agreement. For users FMGDPRManager
 * reports as European, it also shows a consent description and a withdraw-consent button. Texts
 * are filled once in Awake, and the links open URLs from the game config. Withdrawing goes through
 * a confirmation popup whose OK calls RemoveGDPR on GDPRProvider.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiUtilityPolicy : UiUtilityPanel
{
	public UiPanelSliding Sliding;
	public Button CookiePolicyButton;
	public Button UserAgreementButton;
	public Button WithdrawConsentButton;
	public QuaneRioDominoPopupQuestion PopupConfirmWithdraw;
	[Header("Localizations")]
	public LocalizationString PrivacyAndPolicy;
	public LocalizationString UserAgreement;
	public LocalizationString WithdrawConsent;
	public LocalizationString ConsentGivenDesc;
	public LocalizationString ConsentInfoDesc;
	public LocalizationString ConsentWithdrawLicence;
	[Header("Texts")]
	public Text TextPrivacyAndPolicy;
	public Text TextUserAgreement;
	public Text TextWithdrawConsent;
	public Text TextConsentDesc;
	private string Doublebreakline = "\n\n";

	protected override void Awake()
	{
		CookiePolicyButton.onClick.AddListener(OnCookiePolicy);
		UserAgreementButton.onClick.AddListener(OnUserAgreement);
		WithdrawConsentButton.onClick.AddListener(OnWithdrawConsent);
		PopupConfirmWithdraw.OnOk.AddListener(OnPopupConfirmWithdrawYes);
		// The region check runs only once, in Awake, so the button and description keep this
		// visibility for the panel's lifetime.
		bool isEuropeanUser = FMGDPRManager.IsEuropeanUser();
		WithdrawConsentButton.gameObject.SetActive(isEuropeanUser);
		TextConsentDesc.gameObject.SetActive(isEuropeanUser);
		TextPrivacyAndPolicy.text = PrivacyAndPolicy;
		TextUserAgreement.text = UserAgreement;
		TextWithdrawConsent.text = WithdrawConsent;
		// Three paragraphs joined by blank lines, giving "A\n\nB\n\nC".
		TextConsentDesc.text = ConsentGivenDesc + Doublebreakline + ConsentInfoDesc + Doublebreakline + ConsentWithdrawLicence;
		// base.Awake runs last and adds the close-button listener.
		base.Awake();
	}

	public override void Show()
	{
		// Checked before base.Show sets IsVisible, so the slide runs only when the panel was
		// hidden.
		if (!IsVisible)
		{
			Sliding.SlideIn();
		}
		base.Show();
	}

	public override void Hide()
	{
		if (IsVisible)
		{
			// Same order as Show: IsVisible is still true here, so the slide runs only when the
			// panel was shown.
			Sliding.SlideOut();
		}
		base.Hide();
	}

	public override UtilityPanelType GetPanelType()
	{
		return UtilityPanelType.Policy;
	}

	private void OnCookiePolicy()
	{
		Application.OpenURL(SingletonMonoBehaviour<GameData>.Instance.Config.PrivacyAndPolicyLink);
	}

	private void OnUserAgreement()
	{
		Application.OpenURL(SingletonMonoBehaviour<GameData>.Instance.Config.UserAgreementLink);
	}

	private void OnWithdrawConsent()
	{
		PopupConfirmWithdraw.Show();
	}

	private void OnPopupConfirmWithdrawYes()
	{
		SingletonMonoBehaviour<GDPRProvider>.Instance.RemoveGDPR();
	}
}
