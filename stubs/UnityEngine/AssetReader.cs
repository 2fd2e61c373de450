// Stand-in for Unity's asset database: reads every asset from JSON under Application.dataPath and fills
// it as Unity's serializer would (serialized fields, inherited too; lists, arrays, nested
// [Serializable] classes, "$type" for [SerializeReference] and subclasses, enums by name).
//   ScriptableObject: {"$type": "Full.Type.Name", "name": "...", ...fields}
//   prefab:           {"name": "...", "active": true, "components": [{"$type": "...", ...}], "children": [...]}
//   text:             a TextAsset is the file's text, unparsed.
//   references:       "#Child/Grandchild" into the same prefab ("#" is its root), "@folder/name" to another
//                     asset; any other string for an art type (Sprite, AudioClip, ...) is a blank placeholder.
//   in place:         a JSON object where an Object is expected (e.g. a graph's nodes) is made there, filled
//                     like an asset; an ISerializationCallbackReceiver is told once it is filled.
// A field that is missing keeps its initial value; a public settable property may stand for a field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>Told after the reader has filled the object.</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnAfterDeserialize();
    }

    public static class AssetReader
    {
        private static readonly Dictionary<string, Object> s_cache = new(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Type> s_types = new();

        public static Object Load(string path, Type type)
        {
            path = path.Replace('\\', '/').TrimStart('/');
            if (path.EndsWith(".json")) path = path[..^5];
            if (s_cache.TryGetValue(path, out var cached))
                return As(cached, type);
            string file = Path.Combine(Application.dataPath, path + ".json");
            if (!File.Exists(file))
                return IsArt(type) ? Placeholder(type, Path.GetFileName(path)) : null;
            if (type == typeof(TextAsset))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            var json = JObject.Parse(File.ReadAllText(file));
            return As(Read(json, type, path), type);
        }

        /// <summary>The asset as the type asked for: a prefab stands for its root's component of that type.</summary>
        private static Object As(Object asset, Type type) =>
            type.IsInstanceOfType(asset) ? asset : asset is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Every asset of type T in the folder under dataPath, sub-folders too, in path order.</summary>
        public static List<T> LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(Application.dataPath, folder);
            if (!Directory.Exists(dir)) return new List<T>();
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.GetRelativePath(Application.dataPath, f), typeof(T)))
                .OfType<T>().ToList();
        }

        /// <summary>Forgets what was read, so the next Load reads the files again.</summary>
        public static void ClearCache() => s_cache.Clear();

        private static Object Read(JObject json, Type requested, string path)
        {
            string name = (string)json["name"] ?? Path.GetFileName(path);
            if (json["components"] != null || json["children"] != null)
            {
                var refs = new List<Action<GameObject>>();
                var root = BuildPrefab(json, refs);
                root.name = name;
                s_cache[path] = root;
                foreach (var resolve in refs) resolve(root);
                return root;
            }
            var type = json["$type"] != null ? ResolveType((string)json["$type"]) : requested;
            if (IsArt(type)) return s_cache[path] = Placeholder(type, name);
            var asset = (Object)SerializedFields.NewInstance(type);
            asset.name = name;
            s_cache[path] = asset;
            Fill(asset, json, null);
            return asset;
        }

        private static GameObject BuildPrefab(JObject json, List<Action<GameObject>> refs)
        {
            var go = new GameObject((string)json["name"] ?? "GameObject", true, typeof(RectTransform));
            go.SetActiveSilently((bool?)json["active"] ?? true);
            foreach (JObject entry in json["components"] ?? new JArray())
            {
                var type = ResolveType((string)entry["$type"]);
                Component c;
                if (typeof(Transform).IsAssignableFrom(type)) c = go.transform;
                else
                {
                    c = (Component)SerializedFields.NewInstance(type);
                    go.AttachComponent(c);
                }
                if (c is Behaviour b && entry["enabled"] != null) b.SetEnabledSilently((bool)entry["enabled"]);
                Fill(c, entry, refs);
            }
            foreach (var c in go.components.ToArray())
                foreach (var required in RequireComponent.Of(c.GetType()))
                    if (go.GetComponent(required) == null && !typeof(Transform).IsAssignableFrom(required))
                        go.AttachComponent((Component)SerializedFields.NewInstance(required));
            foreach (JObject child in json["children"] ?? new JArray())
                BuildPrefab(child, refs).transform.SetParentSilently(go.transform);
            return go;
        }

        private static void Fill(object target, JObject json, List<Action<GameObject>> refs)
        {
            var type = target.GetType();
            var fields = SerializedFields.Of(type);
            foreach (var prop in json.Properties())
            {
                if (prop.Name is "$type" or "enabled" || prop.Name == "name" && target is Object) continue;
                var field = fields.FirstOrDefault(f => f.Name == prop.Name);
                if (field != null)
                {
                    var value = Convert(prop.Value, field.FieldType, refs, v => field.SetValue(target, v));
                    if (value is not Deferred) field.SetValue(target, value);
                    continue;
                }
                var property = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (property != null && property.CanWrite)
                {
                    var value = Convert(prop.Value, property.PropertyType, refs, v => property.SetValue(target, v));
                    if (value is not Deferred) property.SetValue(target, value);
                    continue;
                }
                Debug.LogWarning($"AssetReader: {type.FullName} has no serialized field '{prop.Name}'");
            }
            Defaults(target, 0);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        /// <summary>As Unity's serializer leaves them: no null list, array, string or nested serializable class.</summary>
        private static void Defaults(object target, int depth)
        {
            // Filling nested classes with defaults stops past a depth of 7 here, while Unity's
            // serializer goes to a depth of 10.
            if (depth > 7) return;
            foreach (var f in SerializedFields.Of(target.GetType()))
            {
                if (f.GetValue(target) != null || f.IsDefined(typeof(SerializeReference))) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericType && SerializedFields.IsSerializable(t))
                {
                    var value = SerializedFields.NewInstance(t);
                    Defaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        private sealed class Deferred { }

        private static object Convert(JToken token, Type type, List<Action<GameObject>> refs, Action<object> setLater)
        {
            if (token == null || token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (token is JObject inline)
                {
                    var o = (Object)SerializedFields.NewInstance(inline["$type"] != null ? ResolveType((string)inline["$type"]) : type);
                    o.name = (string)inline["name"];
                    Fill(o, inline, refs);
                    return o;
                }
                string s = (string)token;
                if (s.StartsWith("#"))
                {
                    if (refs == null) throw new FormatException($"'{s}' refers into a prefab outside of one");
                    refs.Add(root => setLater(FindInPrefab(root, s, type)));
                    return new Deferred();
                }
                if (s.StartsWith("@")) return Load(s[1..], type);
                return IsArt(type) ? Placeholder(type, s) : throw new FormatException($"'{s}' is not a reference for {type.Name}");
            }
            if (type.IsEnum)
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            if (type == typeof(Type)) return ResolveType((string)token);
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return token.ToObject(type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = (JArray)token;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    var v = Convert(items[i], element, refs, x => list[index] = x);
                    list.Add(v is Deferred ? null : v);
                }
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                if (refs != null && element.IsSubclassOf(typeof(Object)))
                    refs.Add(_ => list.CopyTo(array, 0));
                return array;
            }
            // Dictionaries are read from a JSON object, with each key converted from a property
            // name, while Unity's serializer does not serialize Dictionary fields.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var args = type.GetGenericArguments();
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (var p in ((JObject)token).Properties())
                    dict[Convert(new JValue(p.Name), args[0], refs, null)] = Convert(p.Value, args[1], refs, null);
                return dict;
            }
            if (token is JObject obj)
            {
                var actual = obj["$type"] != null ? ResolveType((string)obj["$type"]) : type;
                var instance = SerializedFields.NewInstance(actual);
                Fill(instance, obj, refs);
                return instance;
            }
            return token.ToObject(type);
        }

        private static Object FindInPrefab(GameObject root, string reference, Type type)
        {
            string path = reference[1..];
            var t = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t == null) throw new FormatException($"'{reference}' is not in prefab {root.name}");
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            return t.gameObject.GetComponent(type) ?? throw new FormatException($"'{reference}' has no {type.Name}");
        }

        private static bool IsArt(Type type) =>
            typeof(Object).IsAssignableFrom(type) && !typeof(GameObject).IsAssignableFrom(type) &&
            !typeof(Component).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(Object);

        private static Object Placeholder(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static Type ResolveType(string name)
        {
            if (s_types.TryGetValue(name, out var t)) return t;
            t = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            return s_types[name] = t ?? throw new TypeLoadException($"AssetReader: no type {name}");
        }
    }
}
