/*
 * Picks a GameConfig by system language, from a list of language filters paired with configs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Configs/List")]
public class GameConfigsList : ScriptableObject
{
    [System.Serializable]
    public class GameConfigFilter
    {
        public SystemLanguage[] Language;
    }

    [System.Serializable]
    public class GameConfigContainer
    {
        public GameConfigFilter Filter;
        public GameConfig Config;
    }

    public GameConfigContainer[] Configs;
    public GameConfig FallbackConfig;

    public GameConfig GetGameConfig(SystemLanguage lang)
    {
        // The first container whose filter lists the language wins; when none does, the fallback
        // config is returned.
        var container = Configs.FirstOrDefault(i => i.Filter.Language.Contains(lang));
        if (container != null)
        {
            return container.Config;
        }

        return FallbackConfig;
    }
}
