// Stand-in for Unity's prefab assets: reads the plain-text prefab format of DESIGN.md ("Prefab files") into an
// inactive-template GameObject hierarchy (no Awake until instantiated).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        /// <summary>One line per object: "[!]path : Component {json}, Component, ..."; "." is the root.</summary>
        /// <param name="register">Caches the root before references are resolved, so a prefab may name itself.</param>
        internal static GameObject Load(string file, string rootName, Action<GameObject> register)
        {
            var root = new GameObject(rootName, false, true);
            register(root);
            var pending = new List<(Component component, JObject json)>();
            foreach (var line in Lines(file))
            {
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                bool inactive = path.StartsWith("!");
                path = path.TrimStart('!').Trim();
                var go = path == "." || path.Length == 0 ? root : Ensure(root, path);
                if (inactive)
                {
                    go.activeSelfValue = false;
                }
                if (colon < 0)
                {
                    continue;
                }
                foreach (var part in SplitTop(line.Substring(colon + 1)))
                {
                    int brace = part.IndexOf('{');
                    string typeName = (brace < 0 ? part : part.Substring(0, brace)).Trim();
                    var type = Resources.FindType(typeName, typeof(Component));
                    if (type == null)
                    {
                        Debug.LogError($"{file}: unknown component '{typeName}' on '{path}'");
                        continue;
                    }
                    var component = go.AddComponent(type);
                    if (brace >= 0)
                    {
                        pending.Add((component, JObject.Parse(part.Substring(brace))));
                    }
                }
            }
            // Unity prefabs link objects through serialized file IDs; here each field names its
            // target by a path from the prefab root or by a Resources path. These are resolved
            // only after every line has been read, so a field may name an object declared further
            // down.
            foreach (var (component, json) in pending)
            {
                Serial.Populate(component, json, (type, text) => Resolve(root, type, text), true);
            }
            return root;
        }

        /// <summary>A reference string: a path inside the prefab, else a Resources path.</summary>
        private static object Resolve(GameObject root, Type type, string text)
        {
            bool sceneType = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
            if (sceneType)
            {
                var t = text == "." ? root.transform : root.transform.Find(text);
                if (t is not null)
                {
                    return type == typeof(GameObject) || type == typeof(Object) ? t.gameObject : (object)t.go.GetComponent(type);
                }
            }
            var loaded = Resources.Load(text, type);
            if (loaded is null)
            {
                Debug.LogWarning($"prefab {root.name}: nothing at '{text}' for a {type.Name} field");
            }
            return loaded;
        }

        private static GameObject Ensure(GameObject root, string path)
        {
            var t = root.transform;
            foreach (var part in path.Split('/'))
            {
                var next = t.Find(part);
                if (next is null)
                {
                    var child = new GameObject(part, false, true);
                    child.transform.parentValue = t;
                    t.children.Add(child.transform);
                    next = child.transform;
                }
                t = next;
            }
            return t.go;
        }

        /// <summary>Non-empty, non-comment lines; a line whose braces are open continues on the next.</summary>
        private static IEnumerable<string> Lines(string file)
        {
            var current = new StringBuilder();
            int depth = 0;
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (current.Length == 0 && (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//")))
                {
                    continue;
                }
                current.Append(line).Append(' ');
                depth += Depth(line);
                if (depth <= 0)
                {
                    yield return current.ToString().Trim();
                    current.Clear();
                    depth = 0;
                }
            }
            if (current.Length > 0)
            {
                yield return current.ToString().Trim();
            }
        }

        private static int Depth(string text)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && quoted)
                {
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == '{' || c == '['))
                {
                    depth++;
                }
                else if (!quoted && (c == '}' || c == ']'))
                {
                    depth--;
                }
            }
            return depth;
        }

        /// <summary>Splits "A {..}, B" at the commas outside braces, brackets and strings.</summary>
        private static IEnumerable<string> SplitTop(string text)
        {
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && Depth(text.Substring(start, i - start)) == 0 && Quotes(text.Substring(start, i - start)) % 2 == 0))
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                    {
                        yield return part;
                    }
                    start = i + 1;
                }
            }
        }

        private static int Quotes(string text) => text.Count(c => c == '"') - text.Split("\\\"").Length + 1;
    }
}
