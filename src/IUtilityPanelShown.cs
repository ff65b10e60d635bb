/// <summary>
/// A GameEvent contract whose OnUtilitySettingsShown receives a UtilityPanelType.
/// </summary>
[GameEvent]
public interface IUtilityPanelShown
{
    void OnUtilitySettingsShown(UtilityPanelType panelType);
}
