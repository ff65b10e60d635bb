// The stand-in engine's own control, in place of the Unity player: it keeps every live object,
// calls the MonoBehaviour messages, steps coroutines and runs one frame per Frame() call, with
// a fixed Time.deltaTime. Destroys and scene loads take effect at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Seconds of game time one frame advances.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Runs once a frame after the coroutines (the tween engine hooks in here).</summary>
        public static event Action FrameUpdate;

        /// <summary>True once Application.Quit has run OnApplicationQuit.</summary>
        public static bool HasQuit { get; private set; }
        internal static bool quitRequested;

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        public static IEnumerable<GameObject> AllGameObjects() { return gameObjects.Where(g => g).ToList(); }

        public static IEnumerable<Component> AllComponents()
        {
            return gameObjects.Where(g => g).SelectMany(g => g.components.Where(c => c)).ToList();
        }

        internal static bool IsAwake(MonoBehaviour mb) { return awoken.Contains(mb); }

        internal static void ComponentAdded(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (component.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void CloneAdded(GameObject root)
        {
            foreach (var go in root.AllInHierarchy().ToList())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) behaviours.Add(mb);
            foreach (var go in root.AllInHierarchy().ToList())
                if (go.activeInHierarchy) Activated(go);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!awoken.Add(mb)) return;
            Call(mb, "Awake");
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb) continue;
                if (!awoken.Contains(mb)) Wake(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb && awoken.Contains(mb) && mb.enabled) Call(mb, "OnDisable");
            coroutines.RemoveAll(c => c.owner.gameObject == go);
        }

        /// <summary>Calls a message by name, public or private, with the given arguments.</summary>
        public static object Call(MonoBehaviour target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsAbstract);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, root = routine };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && (routine == null || c == routine)
                && (enumerator == null || c.root == enumerator)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.ready = null;
            while (coroutine.stack.Count > 0)
            {
                if (coroutine.done || !coroutine.owner) { Finish(coroutine); return; }
                var top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(coroutine);
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is CustomYieldInstruction custom)
                {
                    coroutine.ready = () => !custom.keepWaiting;
                    return;
                }
                if (current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    float until = Time.time + wait.seconds;
                    coroutine.ready = () => Time.time >= until - 0.0001f;
                    return;
                }
                if (current is Coroutine other)
                {
                    coroutine.ready = () => other.done;
                    return;
                }
                return;
            }
            Finish(coroutine);
        }

        static void Finish(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var all = go.AllInHierarchy().ToList();
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) DestroyBehaviour(mb, g.activeInHierarchy);
                foreach (var g in all)
                {
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    gameObjects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                // Unity refuses to destroy a Transform component and logs an error, but here it
                // destroys the whole GameObject.
                if (component is Transform) { DestroyNow(component.gameObject); return; }
                if (component is MonoBehaviour mb) DestroyBehaviour(mb, mb.gameObject.activeInHierarchy);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyBehaviour(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed) return;
            if (awoken.Contains(mb))
            {
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            mb.destroyed = true;
            coroutines.RemoveAll(c => c.owner == (object)mb);
            behaviours.Remove(mb);
            awoken.Remove(mb);
            started.Remove(mb);
        }

        static bool Live(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy && awoken.Contains(mb); }

        /// <summary>Runs one frame: Start, Update, coroutines, tweens, LateUpdate, then destroys and scene loads.</summary>
        public static void Frame()
        {
            // Frame only ever sends Start, Update and LateUpdate, so FixedUpdate, physics, OnGUI
            // and rendering messages never run, unlike in Unity's player loop.
            Time.Advance(FrameTime);
            foreach (var mb in behaviours.ToList())
            {
                if (Live(mb) && !started.Contains(mb))
                {
                    started.Add(mb);
                    var result = Call(mb, "Start") as IEnumerator;
                    if (result != null && mb) mb.StartCoroutine(result);
                }
            }
            foreach (var mb in behaviours.ToList()) if (Live(mb) && started.Contains(mb)) Call(mb, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.done || !coroutines.Contains(coroutine)) continue;
                // A coroutine started earlier in this frame, in Start or Update, that then yielded
                // null is left with no ready test. It is stepped again here and resumes in the
                // same frame, where Unity would wait until after the next frame's Update.
                if (coroutine.ready == null || coroutine.ready()) Step(coroutine);
            }
            FrameUpdate?.Invoke();
            foreach (var mb in behaviours.ToList()) if (Live(mb) && started.Contains(mb)) Call(mb, "LateUpdate");
            Input.EndFrame();
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.time + 0.0001f).ToList();
            foreach (var d in due) destroyQueue.Remove(d);
            foreach (var d in due) DestroyNow(d.Key);
            if (quitRequested && !HasQuit)
            {
                Broadcast("OnApplicationQuit");
                HasQuit = true;
            }
            SceneManagement.SceneManager.LoadPending();
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>Runs frames until the condition holds; false when maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Sends a message with its arguments to every awake behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToList()) if (mb && awoken.Contains(mb)) Call(mb, message, args);
        }

        /// <summary>Closes the app as a phone does: OnApplicationPause(true), then OnApplicationQuit.</summary>
        public static void Close()
        {
            Broadcast("OnApplicationPause", true);
            if (!HasQuit) Broadcast("OnApplicationQuit");
            HasQuit = true;
        }

        /// <summary>Destroys every object at once and starts a new world (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.Where(g => g && g.transform.parent == null).ToList()) DestroyNow(go);
            gameObjects.Clear();
            behaviours.Clear();
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            HasQuit = false;
            quitRequested = false;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>
        /// Makes an object built while inactive a prefab asset: out of the scene, with no messages,
        /// active itself so that Instantiate gives active clones.
        /// </summary>
        public static GameObject AsPrefab(GameObject root)
        {
            foreach (var go in root.AllInHierarchy().ToList())
            {
                gameObjects.Remove(go);
                foreach (var mb in go.components.OfType<MonoBehaviour>()) behaviours.Remove(mb);
            }
            root.SetActiveSilently(true);
            return root;
        }

        internal static void DestroyForSceneLoad()
        {
            foreach (var go in gameObjects.Where(g => g && g.transform.parent == null && !g.dontDestroyOnLoad).ToList()) DestroyNow(go);
        }
    }
}
