/// <summary>
/// Panel kinds passed to IUtilityPanelShown.OnUtilitySettingsShown; Scores is member zero.
/// </summary>
public enum UtilityPanelType
{
    Scores,
    Settings,
    Policy,
    Tutorial
}
