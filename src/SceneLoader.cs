/*
 * Maps SceneType values to Unity scene names through the serialized SceneDescs list and loads
 * scenes by name, tracking the previous and current descriptors. A load also records the scene
 * type in GameData's LastScene when that type is listed in FirstLoadedScenes. Loader reads
 * LastScene to decide whether to resume a game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : SingletonMonoBehaviour<SceneLoader>
{
    [Serializable]
    public class SceneDesc
    {
        public SceneType Type;
        public string Name;
    }

    public List<SceneDesc> SceneDescs = new List<SceneDesc>();

    public List<SceneType> FirstLoadedScenes = new List<SceneType>();

    public SceneDesc PrevSceneDesc
    {
        get;
        private set;
    }

    public SceneDesc CurrentSceneDesc
    {
        get;
        private set;
    }

    public void Load(SceneType sceneType)
    {
        var sceneDesc = SceneDescs.Find(i => i.Type == sceneType);
        // An unlisted type throws before any state changes.
        if (sceneDesc != null)
        {
            if (IsLoadableScene(sceneType))
            {
                // Types missing from FirstLoadedScenes leave LastScene unchanged.
                GameData.Instance.State.LastScene = sceneType;
            }
            LoadSceneDesc(sceneDesc);
        }
        else
        {
            throw new Exception($"Scene type wasn't found: {sceneType}");
        }
    }

    private void LoadSceneDesc(SceneDesc desc)
    {
        // On the first load CurrentSceneDesc is still unset, so it is seeded from the active
        // scene's name. It stays null if that scene is not in SceneDescs, and PrevSceneDesc then
        // becomes null.
        if (CurrentSceneDesc == null)
        {
            CurrentSceneDesc = GetSceneDescBySceneName(SceneManager.GetActiveScene().name);
        }

        PrevSceneDesc = CurrentSceneDesc;
        CurrentSceneDesc = desc;
        SceneManager.LoadScene(CurrentSceneDesc.Name);
    }

    public SceneDesc GetSceneDescBySceneName(string sceneName)
    {
        // Returns the first match, or null when no descriptor has that name.
        return SceneDescs.Find(i => i.Name == sceneName);
    }

    private bool IsLoadableScene(SceneType sceneType)
    {
        return FirstLoadedScenes.Contains(sceneType);
    }
}
