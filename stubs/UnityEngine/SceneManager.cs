// Stand-in for UnityEngine.SceneManagement: a scene is a builder that the host registers under
// the scene's name (SceneManager.RegisterScene, the stand-in's own call). LoadScene takes effect
// at the end of the frame: objects not marked DontDestroyOnLoad are destroyed, sceneUnloaded is
// raised and the builder runs.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string pending;

        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>Stand-in call: registers the code that builds a scene's objects.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            builders[name] = builder;
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            var old = active;
            Engine.DestroyForSceneLoad();
            if (old.isLoaded) sceneUnloaded?.Invoke(old);
            active = new Scene { name = name };
            Console.WriteLine("[scene] " + name);
            builders[name]();
        }

        /// <summary>Stand-in call: loads a scene at once, as the player does for the first one.</summary>
        public static void LoadFirstScene(string sceneName)
        {
            LoadScene(sceneName);
            LoadPending();
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene();
            sceneUnloaded = null;
        }
    }
}
