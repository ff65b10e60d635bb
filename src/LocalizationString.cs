using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text per language, picked by Localization.Instance.GetLanguage(); English stands in for a
/// language without a text, then the first text.
/// </summary>
[Serializable]
public class LocalizationString
{
    [Serializable]
    public class LocalizedText
    {
        public SystemLanguage Language;
        public string Text;
    }

    public List<LocalizedText> Texts = new List<LocalizedText>();

    public override string ToString()
    {
        var language = Localization.Instance.GetLanguage();
        var found = Texts.Find(i => i.Language == language) ?? Texts.Find(i => i.Language == SystemLanguage.English);
        if (found == null && Texts.Count > 0)
        {
            found = Texts[0];
        }
        return found != null ? found.Text : string.Empty;
    }

    public static implicit operator string(LocalizationString localizationString)
    {
        return localizationString != null ? localizationString.ToString() : null;
    }
}
