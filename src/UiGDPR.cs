/*
 * A consent screen that fills its texts from localized strings at start and reports acceptance to
 * GDPRProvider. The privacy policy and user agreement pages open from buttons or from links in the
 * text. Both link buttons and the link text are optional, but the accept button is required.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UiGDPR : MonoBehaviour
{
    [Header("Buttons")]
    public Button PrivacyAndPolicyButton;
    public Button UserAgreementButton;
    public Button AcceptButton;
    public UiTMPLinks TextLinks;
	
	[Header("Texts")]
	public TextMeshProUGUI TextPrivacyAndPolicy;
	public TextMeshProUGUI TextUserAgreement;
	public TextMeshProUGUI TextConsentDesc;
    public TextMeshProUGUI TextConsentInstruction;
    public TextMeshProUGUI TextAccept;

    [Header("Localization")]
    public LocalizationString PrivacyAndPolicy;
    public LocalizationString UserAgreement;
    public LocalizationString ConsentDesc;
    public LocalizationString ConsentAge;
    public LocalizationString ConsentInstruction;
    public LocalizationString Accept;

    private void Awake()
    {
        if (PrivacyAndPolicyButton != null)
        {
            PrivacyAndPolicyButton.onClick.AddListener(OnPrivacyAndPolicy);
        }

        if (UserAgreementButton != null)
        {
            UserAgreementButton.onClick.AddListener(OnUserAgreement);
        }

        if (TextLinks != null)
        {
            TextLinks.OnClickOnLink += OnClickLink;
        }
        AcceptButton.onClick.AddListener(OnAccept);
    }

    private void Start()
    {
        // LocalizationString values are assigned straight to text, so the type converts to string.
        // The text is read once here, so a later language change does not update these labels.
        TextPrivacyAndPolicy.text = PrivacyAndPolicy;
        TextUserAgreement.text = UserAgreement;
        // The age notice goes after a blank line below the description.
        TextConsentDesc.text = ConsentDesc + "\n\n" + ConsentAge;
        TextAccept.text = Accept;
		TextConsentInstruction.text = ConsentInstruction;
    }

    private void OnClickLink(string linkId)
    {
        // Link ids come from the text: "terms" and "privacy"; any other id is ignored.
        switch (linkId)
        {
            case "terms": OnUserAgreement(); break;
            case "privacy": OnPrivacyAndPolicy(); break;
        }
    }

    private void OnPrivacyAndPolicy()
    {
        Application.OpenURL(GameData.Instance.Config.PrivacyAndPolicyLink);
    }
    
    private void OnUserAgreement()
    {
        Application.OpenURL(GameData.Instance.Config.UserAgreementLink);
    }

    private void OnAccept()
    {
        GDPRProvider.Instance.AcceptGDPR();
    }
}
