// Stand-in for UnityEngine.SceneManagement: a scene is a builder that the host registers under
// the scene's name (SceneManager.RegisterScene, the stand-in's own call). LoadScene takes effect
// at the end of the frame: objects not marked DontDestroyOnLoad are destroyed, sceneUnloaded is
// raised, the builder runs and sceneLoaded is raised.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static Scene active;
        static string pending;
        static AsyncOperation pendingOperation;

        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in call: registers the code that builds a scene's objects.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            builders[name] = builder;
            if (!order.Contains(name)) order.Add(name);
        }

        public static int sceneCountInBuildSettings { get { return order.Count; } }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(order[sceneBuildIndex]); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            var operation = pendingOperation;
            pendingOperation = null;
            var old = active;
            Engine.DestroyForSceneLoad();
            if (old.isLoaded) sceneUnloaded?.Invoke(old);
            active = new Scene { name = name, buildIndex = order.IndexOf(name) };
            Console.WriteLine("[scene] " + name);
            builders[name]();
            if (operation != null) operation.isDone = true;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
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
            pendingOperation = null;
            active = new Scene();
            sceneUnloaded = null;
            sceneLoaded = null;
        }
    }
}
