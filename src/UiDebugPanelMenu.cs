/*
 * A debug menu whose tabs each pair a button with a content panel. Clicking a tab shows its panel
 * and disables its button. It also hides every other tab's panel and re-enables their buttons.
 * Close only hides the menu's Content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiDebugPanelMenu : MonoBehaviour
{
    [System.Serializable]
    public class Tab
    {
        public Button Btn;
        public UiDebugPanelContent Content;
    }

    public GameObject Content;
    public Button Close;

    public List<Tab> Tabs = new List<Tab>();

    private void Awake()
    {
        foreach (var i in Tabs)
        {
            // Each listener captures its own tab, since a foreach variable is fresh on each
            // iteration.
            i.Btn.onClick.AddListener( () => { OnClickTab(i); });
        }
        Close.onClick.AddListener(OnClose);
    }

    private void OnClickTab(Tab t)
    {
        t.Content.Show();
        t.Btn.interactable = false;
        foreach (var i in Tabs)
        {
            if (i == t) { continue; }
            i.Content.Hide();
            i.Btn.interactable = true;
        }
    }

    private void OnClose()
    {
        Hide();
    }

    public void Show()
    {
        Content.SetActive(true);
    }

    public void Hide()
    {
        Content.SetActive(false);
    }
}
