using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises OnClickOnLink with the id of the &lt;link&gt; tapped in the text on this object.
/// </summary>
public class UiTMPLinks : MonoBehaviour, IPointerClickHandler
{
    public TMP_Text Text;

    public event Action<string> OnClickOnLink;

    private void Awake()
    {
        if (Text == null)
        {
            Text = GetComponent<TMP_Text>();
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        int index = TMP_TextUtilities.FindIntersectingLink(Text, eventData.position, eventData.pressEventCamera);
        if (index >= 0 && OnClickOnLink != null)
        {
            OnClickOnLink(Text.textInfo.linkInfo[index].GetLinkID());
        }
    }
}
