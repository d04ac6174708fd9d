// Stand-in for UnityEngine.Resources and the asset types: loads the game's text assets from Resources/ beside the
// program (.prefab -> GameObject template, .asset -> ScriptableObject, other files -> TextAsset); art loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Maps case-folded, extensionless Resources paths to files under a Resources folder beside the
    /// program. Load picks a prefab, a JSON data asset or a text file by the requested type and
    /// caches each result, so repeat loads return one object until Reset marks them destroyed.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, List<string>> index;
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset()
        {
            index = null;
            foreach (var obj in cache.Values.Where(o => o is not null))
            {
                EngineLoop.MarkDestroyed(obj);
            }
            cache.Clear();
        }

        /// <summary>Resources paths (lower case, no extension) to files; Unity's lookup ignores case.</summary>
        private static Dictionary<string, List<string>> Index
        {
            get
            {
                if (index == null)
                {
                    index = new Dictionary<string, List<string>>();
                    if (Directory.Exists(Root))
                    {
                        foreach (var file in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                        {
                            string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                            string key = Key(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                            if (!index.TryGetValue(key, out var list))
                            {
                                index[key] = list = new List<string>();
                            }
                            list.Add(file);
                        }
                    }
                }
                return index;
            }
        }

        private static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        private static bool IsArt(Type t) =>
            typeof(Texture).IsAssignableFrom(t) || t == typeof(Sprite) || t == typeof(Font) || t == typeof(AudioClip)
            || t == typeof(Material) || t == typeof(Shader);

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            var type = systemTypeInstance;
            Index.TryGetValue(Key(path), out var files);
            files = files ?? new List<string>();
            string prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
            string asset = files.FirstOrDefault(f => f.EndsWith(".asset"));
            string text = files.FirstOrDefault(f => f != prefab && f != asset);
            if (prefab != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                var template = (GameObject)Cached(prefab, () => PrefabLoader.Load(prefab, Path.GetFileNameWithoutExtension(prefab), go => cache[prefab] = go));
                return typeof(Component).IsAssignableFrom(type) ? template.GetComponent(type) : template;
            }
            if (asset != null && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
            {
                var so = Cached(asset, () => LoadAsset(asset));
                return type.IsInstanceOfType(so) ? so : null;
            }
            if (text != null && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                return Cached(text, () => new TextAsset(File.ReadAllText(text)) { name = Path.GetFileNameWithoutExtension(text) });
            }
            // Art types never read a file here: each path and type gets one empty placeholder
            // object, unlike Unity, which loads the imported texture, sprite, font, clip, material
            // or shader.
            if (IsArt(type))
            {
                return Cached(Key(path) + "|" + type.Name, () =>
                {
                    var placeholder = (Object)Activator.CreateInstance(type, true);
                    placeholder.name = path;
                    return placeholder;
                });
            }
            return null;
        }

        private static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out var obj))
            {
                obj = make();
                cache[key] = obj;
            }
            return obj;
        }

        /// <summary>Completes on the next frame.</summary>
        public static ResourceRequest LoadAsync(string path) =>
            new ResourceRequest { loaded = Load(path), doneFrame = Time.frameCount + 1 };

        /// <summary>
        /// Unloads nothing and returns a fresh operation, unlike Unity, which frees assets no
        /// longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        /// <summary>Forgets a loaded asset: the next Load reads its file afresh.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList())
            {
                cache.Remove(key);
            }
        }

        /// <summary>The Resources paths of the prefabs that make up a scene (Resources/Scenes/&lt;name&gt;/).</summary>
        internal static IEnumerable<string> ScenePrefabs(string scene)
        {
            string dir = Path.Combine(Root, "Scenes", scene);
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*.prefab").OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => "Scenes/" + scene + "/" + Path.GetFileNameWithoutExtension(f))
                : Enumerable.Empty<string>();
        }

        /// <summary>A data asset: JSON whose "script" names the ScriptableObject class; the rest are its fields.</summary>
        private static Object LoadAsset(string file)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            var type = FindType((string)json["script"], typeof(ScriptableObject));
            if (type == null)
            {
                Debug.LogError($"{file}: no ScriptableObject class '{json["script"]}'");
                return null;
            }
            var so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileNameWithoutExtension(file);
            Serial.Populate(so, json, (t, s) => Load(s, t), true);
            EngineLoop.Send(so, "OnEnable");
            return so;
        }

        /// <summary>Finds a class derived from baseType by full or short name in the loaded assemblies (and the game's).</summary>
        internal static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (types)
            {
                if (!types.TryGetValue(baseType.Name + ":" + name, out var found))
                {
                    try
                    {
                        Assembly.Load("Game");
                    }
                    catch (Exception)
                    {
                        // no game assembly beside the engine: engine types only
                    }
                    var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                    {
                        try
                        {
                            return a.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            return e.Types.Where(t => t != null).ToArray();
                        }
                    }).Where(t => t.IsClass && !t.IsAbstract && baseType.IsAssignableFrom(t)).ToList();
                    found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
                    if (found != null)
                    {
                        types[baseType.Name + ":" + name] = found;
                    }
                }
                return found;
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serial.ApplyDefaults(so, 0);
            return so;
        }

    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text) { content = text; }

        public string text => content;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        private Texture2D() { }

        public Texture2D(int width, int height) { }

        /// <summary>
        /// ReadPixels and Apply do nothing here, unlike Unity, which copies pixels from the active
        /// render target and uploads them to the GPU.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        private RenderTexture() { }

        public RenderTexture(int width, int height, int depth) { }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, unlike Unity, which returns null when
        /// no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        private Material() { }

        /// <summary>
        /// The shader argument is dropped, unlike Unity, where the material renders with it.
        /// </summary>
        public Material(Shader shader) { }

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Canvas : Behaviour { }

    /// <summary>Orthographic; Camera.main is the enabled camera on the active object named "Main Camera".</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var root in EngineLoop.RootObjects)
                {
                    // Matched by name here, unlike Unity, which finds the main camera by its
                    // MainCamera tag.
                    var cam = root.GetComponentsInChildren<Camera>().FirstOrDefault(c => c.enabled && c.name == "Main Camera");
                    if (cam is not null)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public void Render() { }

        /// <summary>Orthographic projection onto the 1280x720 screen (pixels, origin bottom left).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Camera rotation is ignored here, unlike Unity, whose projection follows the camera's
            // orientation.
            var d = position - transform.position;
            return new Vector3((d.x / (orthographicSize * aspect) + 1) * 0.5f * Screen.width, (d.y / orthographicSize + 1) * 0.5f * Screen.height, d.z);
        }
    }
}
