// Stand-ins for Unity's assets and their loading: Resources.Load reads plain JSON from the
// Resources folder beside the program (a string naming another asset's path stands for a
// reference to it); JsonUtility hands on to Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Folder the assets are read from: Resources beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            Object asset;
            // The cache is keyed by path alone, so a later Load of the same path with another type
            // returns the first object, and Load<T> then throws on the cast, unlike Unity, which
            // returns only assets of the requested type and null otherwise.
            if (loaded.TryGetValue(path, out asset)) return asset;
            // Only a .json file is looked for, unlike Unity, where a TextAsset can also come from
            // .txt, .bytes and other text files.
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            if (type == typeof(TextAsset))
            {
                asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                loaded[path] = asset;
                return asset;
            }
            asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            JsonConvert.PopulateObject(File.ReadAllText(file), asset, JsonUtility.Settings);
            return asset;
        }

    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            Converters = { new AssetReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, Settings); }

        /// <summary>Unity's rules: public fields and [SerializeField] private ones, no properties.</summary>
        class UnityFieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        /// <summary>An engine object in an asset is written as the Resources path of another asset.</summary>
        class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.String ? Resources.Load((string)reader.Value, objectType) : null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var obj = value as Object;
                if (obj) writer.WriteValue(obj.name); else writer.WriteNull();
            }
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    /// <summary>Placeholder art: a sprite holds no image.</summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>A JSON file under Resources, as text.</summary>
    public class TextAsset : Object
    {
        /// <summary>
        /// Settable here, unlike Unity, where TextAsset.text is read-only.
        /// </summary>
        public string text { get; set; }
    }

    /// <summary>Plays nothing: PlayOneShot logs the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("[audio] " + (clip ? clip.name : "none")); }
    }

    /// <summary>An orthographic camera; Camera.main is the first active one tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Always computed from Screen and cannot be assigned, unlike Unity, where aspect has a
        /// setter.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get { return Engine.AllComponents().OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.isActiveAndEnabled); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize * 2f, w = h * aspect;
            var local = new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize * 2f, w = h * aspect;
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / w + 0.5f) * Screen.width, (local.y / h + 0.5f) * Screen.height, local.z);
        }

    }
}
