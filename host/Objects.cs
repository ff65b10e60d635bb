// Does the part of Unity's scene files: creates objects with their components and sets the
// fields the code reads before Awake runs, as a loaded scene does.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Objects
    {
        /// <summary>A new object with one component; setup runs before the component's Awake.</summary>
        public static T Create<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            var component = go.AddComponent<T>();
            setup?.Invoke(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>Like Create, for an object that lives for the whole run.</summary>
        public static T CreatePersistent<T>(string name, Action<T> setup = null) where T : Component
        {
            var component = Create(name, setup);
            UnityEngine.Object.DontDestroyOnLoad(component.gameObject);
            return component;
        }

        /// <summary>Sets a serialized field, private ones too, as a scene file does.</summary>
        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>A localized text with the English one only.</summary>
        public static LocalizationString Text(string english)
        {
            var text = new LocalizationString();
            text.Texts.Add(new LocalizationString.LocalizedText { Language = SystemLanguage.English, Text = english });
            return text;
        }

        /// <summary>A child object under parent, added before any component so none wakes early.</summary>
        public static GameObject Child(Transform parent, string name, Vector3 localPosition = default(Vector3), float eulerZ = 0f)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            go.transform.localRotation = Quaternion.Euler(0, 0, eulerZ);
            return go;
        }
    }
}
