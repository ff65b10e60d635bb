/// <summary>
/// Whose old settings keys a first run takes over.
/// </summary>
public enum SettingsMigrationCompany
{
    None,
    Altetia,
    Ellavio
}
