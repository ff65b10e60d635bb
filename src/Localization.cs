using UnityEngine;

/// <summary>
/// The language the texts are shown in: the device's language.
/// </summary>
public class Localization : Singleton<Localization>
{
    public SystemLanguage GetLanguage()
    {
        return Application.systemLanguage;
    }
}
