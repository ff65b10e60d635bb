/*
 * A simpler consent screen with one accept button. The heading, main text and hint come from
 * localized strings at start. Links in the text open the user agreement or privacy policy, and
 * accepting reports to GDPRProvider.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UiGDPRNew : MonoBehaviour
{
	[Header("Buttons")]
    public Button AcceptButton;
    public UiTMPLinks TextLinks;
	
	[Header("Texts")]
    public TextMeshProUGUI TextFirstThingsFirst;
    public TextMeshProUGUI TextMain;
    public TextMeshProUGUI TextHint;

    [Header("Localization")]
    public LocalizationString FirstThingsFirstLoc;
    public bool FirstThingsFirstUppercase;
    public LocalizationString MainLoc;
    public LocalizationString HintLoc;

    private void Awake()
    {
        if (TextLinks != null)
        {
            TextLinks.OnClickOnLink += OnClickLink;
        }
        
        AcceptButton.onClick.AddListener(OnAccept);
    }

    private void Start()
    {
        if (FirstThingsFirstUppercase)
        {
            // ToUpperInvariant uses culture-independent rules, so the result can differ from
            // language-specific casing such as the Turkish dotted i.
            TextFirstThingsFirst.text = FirstThingsFirstLoc.ToString().ToUpperInvariant();
        }
        else
        {
            TextFirstThingsFirst.text = FirstThingsFirstLoc;
        }
        TextMain.text = MainLoc;
        TextHint.text = HintLoc;
    }

    private void OnClickLink(string linkId)
    {
        // Uses the same link ids as the other consent screen; unknown ids do nothing.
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
