/*
 * A debug tab whose single button asks the Settings singleton to clear its saved data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiDebugWipeSettings : UiDebugPanelContent
{
    public Button Wipe;

    private void Awake()
    {
        Wipe.onClick.AddListener(OnWipe);
    }

    private void OnWipe()
    {
        Settings.Instance.ClearSettingsData();
    }
}
