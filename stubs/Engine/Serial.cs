// Stand-in for Unity's serialiser as the game meets it: Instantiate's field copy, the defaults a new component's
// fields get, UnityEngine.JsonUtility (over Newtonsoft.Json), PlayerPrefs and the community helper PlayerPrefsX.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>Which fields Unity serialises and how values are copied, defaulted and read from JSON.</summary>
    internal static class Serial
    {
        /// <summary>
        /// Chooses serialised fields by reflection and caches them per type. Cloner uses these
        /// fields to deep-copy a GameObject tree with inner references remapped, while Populate and
        /// Convert build values from JSON for prefabs, data assets and JsonUtility. PlayerPrefs
        /// keeps its values in a JSON file that is read on first use.
        /// </summary>
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField] instance fields of a serialisable type, base classes included.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (!fieldCache.TryGetValue(type, out var fields))
                {
                    var list = new List<FieldInfo>();
                    for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    {
                        list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly
                                && IsSerialisable(f.FieldType)));
                    }
                    fields = fieldCache[type] = list.ToArray();
                }
                return fields;
            }
        }

        private static bool IsSerialisable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType)
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerialisable(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsSerialisable(t.GetGenericArguments()[0]);
            }
            return IsSerialisableClass(t);
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsSerialisableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericTypeDefinition;

        /// <summary>Unity gives null array, List and [Serializable] class fields empty values.</summary>
        internal static void ApplyDefaults(object obj, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null || f.FieldType.IsValueType)
                {
                    continue;
                }
                var t = f.FieldType;
                if (t.IsArray)
                {
                    f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t))
                {
                    f.SetValue(obj, Activator.CreateInstance(t));
                }
                else if (t == typeof(string))
                {
                    f.SetValue(obj, "");
                }
                else if (IsSerialisableClass(t))
                {
                    var value = New(t);
                    ApplyDefaults(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>Copies the serialised fields of one object onto another, references remapped through map.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                f.SetValue(to, Clone(f.GetValue(from), map, 0));
            }
        }

        private static object Clone(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case string _:
                    return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(Clone(a.GetValue(i), map, depth), i);
                    }
                    return arr;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(Clone(item, map, depth));
                    }
                    return newList;
            }
            if (value.GetType().IsValueType || !IsSerialisableClass(value.GetType()) || depth > 7)
            {
                return value;
            }
            var obj = New(value.GetType());
            foreach (var f in Fields(value.GetType()))
            {
                f.SetValue(obj, Clone(f.GetValue(value), map, depth + 1));
            }
            return obj;
        }

        /// <summary>Sets fields from a JSON object as JsonUtility does; a string for a UnityEngine.Object field is
        /// handed to resolve (type, text). Public settable properties are accepted too (engine components).
        /// strict (prefab and asset files): unknown names are reported.</summary>
        internal static void Populate(object target, JObject json, Func<Type, string, object> resolve, bool strict = false)
        {
            var type = target.GetType();
            foreach (var prop in json.Properties())
            {
                var field = Fields(type).FirstOrDefault(f => f.Name == prop.Name);
                if (field != null)
                {
                    field.SetValue(target, Convert(prop.Value, field.FieldType, resolve, strict));
                    continue;
                }
                var property = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(prop.Value, property.PropertyType, resolve, strict));
                }
                else if (strict && prop.Name != "script")
                {
                    Debug.LogWarning($"{type.Name} has no serialised field '{prop.Name}'");
                }
            }
        }

        internal static object Convert(JToken token, Type t, Func<Type, string, object> resolve, bool strict = false)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return token.Type == JTokenType.String && resolve != null ? resolve(t, (string)token) : null;
            }
            if (t.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(t, (string)token, true) : Enum.ToObject(t, (long)token);
            }
            if (t == typeof(string))
            {
                return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                return token.ToObject(t);
            }
            if (t.IsArray || IsList(t))
            {
                var elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = (token as JArray ?? new JArray(token)).Select(i => Convert(i, elem, resolve, strict)).ToList();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        arr.SetValue(items[i], i);
                    }
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                items.ForEach(i => list.Add(i));
                return list;
            }
            var obj = t.IsValueType ? Activator.CreateInstance(t) : New(t);
            if (!t.IsValueType)
            {
                ApplyDefaults(obj, 1);
            }
            if (token is JObject jo)
            {
                Populate(obj, jo, resolve, strict);
            }
            return obj;
        }
    }

    /// <summary>Instantiate: a deep copy of the hierarchy, serialised fields copied, inner references remapped.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool activate)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo is null)
            {
                var asset = (Object)Serial.New(original.GetType());
                Serial.CopyFields(original, asset, new Dictionary<Object, Object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(sourceGo, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component)
                {
                    Serial.CopyFields(pair.Key, pair.Value, map);
                    Serial.ApplyDefaults(pair.Value, 0);
                }
            }
            copy.name = sourceGo.name + "(Clone)";
            if (parent is not null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                copy.transform.rotation = rotation.Value;
            }
            if (activate)
            {
                if (parent is null || parent.go.live)
                {
                    SetLive(copy);
                    if (parent is null)
                    {
                        EngineLoop.roots.Add(copy);
                    }
                }
                copy.RefreshTree();
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false, source.transform is RectTransform)
            {
                activeSelfValue = source.activeSelfValue,
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.go, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void SetLive(GameObject g)
        {
            g.live = true;
            foreach (var child in g.transform.children)
            {
                SetLive(child.go);
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Here a string for a UnityEngine.Object field loads that asset through Resources.Load,
        /// and the JSON may be an array or a bare value, unlike Unity's JsonUtility, which resolves
        /// no asset paths and needs a JSON object at the top level.
        /// </summary>
        public static object FromJson(string json, Type type) => Serial.Convert(JToken.Parse(json), type, (t, s) => Resources.Load(s, t));
    }

    /// <summary>Kept in playerprefs.json in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> values;

        /// <summary>
        /// Unity keeps preferences in the registry, a plist or a prefs file depending on platform,
        /// not in persistentDataPath.
        /// </summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, JToken> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JToken>();
                }
                return values;
            }
        }

        internal static void Reset() => values = null;

        private static void Set(string key, JToken value)
        {
            Values[key] = value;
            // Unity itself writes preferences to disk only on Save or when the application quits,
            // so a crash there can lose changes that this stub keeps.
            Save();
        }

        public static void Save()
        {
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(Values));
            File.Move(tmp, FilePath, true);
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}

/// <summary>Stand-in for the community PlayerPrefsX helper: int arrays kept in PlayerPrefs as strings.</summary>
public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        UnityEngine.PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    /// <summary>A missing key gives null (the game's candidate list relies on it).</summary>
    public static int[] GetIntArray(string key)
    {
        if (!UnityEngine.PlayerPrefs.HasKey(key))
        {
            return null;
        }
        string text = UnityEngine.PlayerPrefs.GetString(key);
        return text.Length == 0 ? new int[0] : text.Split(',').Select(int.Parse).ToArray();
    }
}
