// Stand-in for Unity's Instantiate: a deep clone of a GameObject with its children and
// components. Serialized fields (public or [SerializeField]) are copied; references to objects
// inside the clone point at the cloned parts, others keep pointing at the original targets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays = false)
        {
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var cloneGo = CloneTree(sourceGo, map);
            cloneGo.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, typeof(Component));
            }
            var t = cloneGo.transform;
            if (parent != null)
            {
                if (position.HasValue || worldPositionStays)
                {
                    t.SetParent(parent, true);
                    if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                }
                else t.SetParent(parent, false);
            }
            else if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            Engine.CloneAdded(cloneGo);
            return original is GameObject ? cloneGo : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, true);
            map[source] = clone;
            map[source.transform] = clone.transform;
            CopyTransform(source.transform, clone.transform);
            if (!source.activeSelf) clone.SetActiveSilently(false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            foreach (var component in source.components.Where(c => c && !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.AttachClone(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        static void CopyTransform(Transform from, Transform to)
        {
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform a && to is RectTransform b)
            {
                b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot;
                b.sizeDelta = a.sizeDelta;
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, Type stopAt)
        {
            for (var type = from.GetType(); type != null && type != stopAt && type != typeof(object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class, array or List type stays null on the clone,
            // whereas Unity's serializer gives the clone an empty instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object obj)
            {
                object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            // A struct is returned as one boxed value, so object references inside it keep
            // pointing at the original's parts. Unity copies a serializable struct field by field
            // and remaps those references into the clone.
            if (type.IsValueType) return value;
            if (type.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, typeof(object));
                return copy;
            }
            // A field of a class without [Serializable] ends up sharing the original's object
            // here. Unity does not serialize such a field, so its clone keeps its own initial
            // value.
            return value;
        }
    }
}
