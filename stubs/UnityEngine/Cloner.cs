// Stand-in for Unity's serializer as Instantiate uses it: a clone gets fresh components whose
// serialized fields (public, or [SerializeField]/[SerializeReference], inherited too) are copied;
// references into the cloned tree point at the clones, plain [Serializable] values are copied deep.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> s_cache = new();

        /// <summary>The fields Unity would serialize on this type, base classes included.</summary>
        internal static FieldInfo[] Of(Type type) => s_cache.GetOrAdd(type, t =>
        {
            var result = new List<FieldInfo>();
            for (var cur = t; cur != null && !s_stop.Contains(cur); cur = cur.BaseType)
            {
                foreach (var f in cur.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.Name.Contains('<')) continue;
                    bool marked = f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference));
                    if ((f.IsPublic || marked) && IsSerializable(f.FieldType, f.IsDefined(typeof(SerializeReference))))
                        result.Add(f);
                }
            }
            return result.ToArray();
        });

        private static readonly HashSet<Type> s_stop = new()
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform)
        };

        internal static bool IsSerializable(Type t, bool byReference = false)
        {
            if (byReference) return true;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // Dictionary fields count as serialized here, and their entries are copied to the
            // clone, unlike Unity, whose serializer skips dictionaries.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsSealed) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            switch (original)
            {
                case GameObject go:
                    return CloneTree(go, parent);
                case Component c:
                    var root = CloneTree(c.gameObject, parent, out var map);
                    return (Object)map[c];
                default:
                    var copy = (Object)SerializedFields.NewInstance(original.GetType());
                    CopyFields(original, copy, new Dictionary<object, object>());
                    copy.name = original.name + "(Clone)";
                    return copy;
            }
        }

        private static GameObject CloneTree(GameObject original, Transform parent) => CloneTree(original, parent, out _);

        private static GameObject CloneTree(GameObject original, Transform parent, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = Build(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && src is not Transform)
                    CopyFields(src, pair.Value, map);
            clone.Materialize();
            // The worldSpace argument is ignored, so the clone always keeps its local position,
            // rotation and scale under the parent, unlike Unity, where instantiating in world
            // space keeps the world pose.
            if (parent != null) clone.transform.SetParent(parent, false);
            else clone.RefreshTree();
            return clone;
        }

        private static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            bool rect = src.transform is RectTransform;
            var go = new GameObject(src.name, true, rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.SetActiveSilently(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            CopyTransform(src.transform, go.transform);
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)SerializedFields.NewInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var childGo = Build(child.gameObject, map);
                childGo.transform.SetParentSilently(go.transform);
            }
            return go;
        }

        private static void CopyTransform(Transform src, Transform dst)
        {
            dst.localPosition = src.localPosition;
            dst.localRotation = src.localRotation;
            dst.localScale = src.localScale;
            if (src is RectTransform a && dst is RectTransform b)
            {
                b.anchoredPosition = a.anchoredPosition;
                b.sizeDelta = a.sizeDelta;
                b.anchorMin = a.anchorMin;
                b.anchorMax = a.anchorMax;
                b.pivot = a.pivot;
                b.offsetMin = a.offsetMin;
                b.offsetMax = a.offsetMax;
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields.Of(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, f.IsDefined(typeof(SerializeReference)), 0));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool byReference, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string:
                    return value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 10) return value;
            if (byReference && map.TryGetValue(value, out var same)) return same;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, byReference, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map, byReference, depth + 1));
                return copy;
            }
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, byReference, depth + 1);
                return copy;
            }
            var result = SerializedFields.NewInstance(type);
            if (byReference) map[value] = result;
            foreach (var f in SerializedFields.Of(type))
                f.SetValue(result, CopyValue(f.GetValue(value), map, byReference || f.IsDefined(typeof(SerializeReference)), depth + 1));
            return result;
        }
    }
}
