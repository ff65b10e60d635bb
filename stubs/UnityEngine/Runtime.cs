// Stand-ins for Unity's runtime services: Time (fixed per frame), Random (seedable), Debug (to
// the console), Application (persistentDataPath from UNITY_PERSISTENT_DATA_PATH), PlayerPrefs
// (kept in a file under persistentDataPath), Screen and Input (no keys pressed).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        /// <summary>
        /// There is no timeScale here, unlike Unity, so unscaled time always equals deltaTime.
        /// </summary>
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>Integer range: max is exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>
        /// Here this is below 1. Unity's value can return 1.0.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Stand-in hook: every message, for tests that watch the log.</summary>
        public static event Action<LogType, string> Logged;

        static void Write(LogType type, string message)
        {
            var line = type == LogType.Log ? message : "[" + type.ToString().ToLower() + "] " + message;
            Console.WriteLine(line);
            Logged?.Invoke(type, message);
        }

        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message)); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message)); }
        /// <summary>
        /// The context is ignored here. Unity uses it to point at the object in the editor.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
    }

    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        /// <summary>
        /// These values are fixed in this stub, whatever the device.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>A folder under the temp dir, or the one UNITY_PERSISTENT_DATA_PATH names.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "dominoes-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This only sets a flag. Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }

        /// <summary>
        /// This only logs the URL and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[url] " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        /// <summary>
        /// Every set writes the whole file at once. Unity's PlayerPrefs writes on Save or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get { return 320f; } }
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>No key is pressed unless the host or a test presses one with PressKey.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Stand-in call: the key counts as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        internal static void EndFrame() { pressed.Clear(); }

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
