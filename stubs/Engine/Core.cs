// Stand-in for Unity's object model: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform and the scripting attributes. Lifecycle messages are sent by reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>Unity's "fake null": a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) => EngineLoop.ScheduleDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null)
            {
                // Marks the root of whatever object is passed in. Unity honours DontDestroyOnLoad
                // only for root objects or components on them, and ignores any other object with a
                // warning.
                go.transform.root.gameObject.dontDestroy = true;
            }
        }

        /// <summary>The first live, active component of the type (engine order).</summary>
        public static Object FindObjectOfType(Type type) =>
            EngineLoop.RootObjects.SelectMany(r => r.GetComponentsInChildren<Component>()).FirstOrDefault(type.IsInstanceOfType);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null, null, true);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Instantiate(original, null, position, rotation, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)Cloner.Instantiate(original, parent, null, null, true);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                (this as MonoBehaviour)?.UpdateState();
            }
        }

        public bool isActiveAndEnabled => m_Enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        /// <summary>Whether OnEnable was the last of OnEnable/OnDisable sent.</summary>
        internal bool enabledSent;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Sends Awake / OnEnable / OnDisable as the object's live and active state requires.</summary>
        internal void UpdateState()
        {
            if (destroyed || go is null)
            {
                return;
            }
            bool active = go.live && go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                EngineLoop.Register(this);
                EngineLoop.Send(this, "Awake");
                if (destroyed)
                {
                    return;
                }
            }
            bool shouldEnable = active && enabled;
            if (shouldEnable != enabledSent)
            {
                enabledSent = shouldEnable;
                EngineLoop.Send(this, shouldEnable ? "OnEnable" : "OnDisable");
            }
            if (!go.live || !go.activeInHierarchy)
            {
                StopAllCoroutines();
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1)
                ?? EngineLoop.FindMethod(GetType(), methodName, 1);
            if (method == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}");
                return null;
            }
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return EngineLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList())
            {
                c.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.root == routine).ToList())
            {
                c.Stop();
            }
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);
        public void CancelInvoke() => EngineLoop.CancelInvoke(this, null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>True for objects of the running game; false for prefab templates loaded by Resources.</summary>
        internal bool live;
        internal bool dontDestroy;

        public GameObject(string name) : this(name, true, false) { }

        internal GameObject(string name, bool live, bool rect)
        {
            this.name = name;
            this.live = live;
            components.Add(rect ? new RectTransform { go = this } : new Transform { go = this });
            if (live)
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            RefreshTree();
        }

        /// <summary>Re-evaluates the lifecycle state of every behaviour in this object and below.</summary>
        internal void RefreshTree()
        {
            foreach (var c in components.ToArray())
            {
                (c as MonoBehaviour)?.UpdateState();
            }
            foreach (var child in transform.children.ToArray())
            {
                child.go.RefreshTree();
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject g, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return;
            }
            result.AddRange(g.components.OfType<T>());
            foreach (var child in g.transform.children)
            {
                Collect(child.go, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
            {
                var c = t.go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas) || type == typeof(RectTransform))
            {
                EnsureRectTransform();
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Serial.ApplyDefaults(c, 0);
            components.Add(c);
            (c as MonoBehaviour)?.UpdateState();
            return c;
        }

        /// <summary>UI components need a RectTransform; Unity swaps the Transform for one.</summary>
        internal void EnsureRectTransform()
        {
            var old = transform;
            if (old is RectTransform)
            {
                return;
            }
            var rt = new RectTransform { go = this };
            rt.CopyFrom(old);
            components[0] = rt;
        }

        /// <summary>Finds an active object by name, or by path from a root object ("a/b").</summary>
        public static GameObject Find(string name)
        {
            foreach (var root in EngineLoop.roots.ToArray())
            {
                if (!root.activeSelfValue || root.destroyed)
                {
                    continue;
                }
                if (name.Contains('/'))
                {
                    int slash = name.IndexOf('/');
                    if (root.name == name.Substring(0, slash))
                    {
                        var t = root.transform.Find(name.Substring(slash + 1));
                        if (t is not null && t.go.activeInHierarchy)
                        {
                            return t.go;
                        }
                    }
                    continue;
                }
                var found = FindActive(root, name);
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject g, string name)
        {
            if (!g.activeSelfValue)
            {
                return null;
            }
            if (g.name == name)
            {
                return g;
            }
            foreach (var child in g.transform.children)
            {
                var found = FindActive(child.go, name);
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        /// <summary>World position: the parents' positions and scales applied (rotation is not modelled).</summary>
        public Vector3 position
        {
            get => parentValue is null ? m_LocalPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, m_LocalPosition);
            set => m_LocalPosition = parentValue is null ? value : Divide(value - parentValue.position, parentValue.lossyScale);
        }

        public Vector3 lossyScale => parentValue is null ? m_LocalScale : Vector3.Scale(parentValue.lossyScale, m_LocalScale);

        /// <summary>World rotation; kept as a value, not composed with the parents'.</summary>
        public Quaternion rotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public Transform root => parentValue is null ? this : parentValue.root;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>Finds a descendant by a relative path "a/b/c"; null when absent.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetAsLastSibling()
        {
            // In this stub a root object, which has no parent, stays where it is. Unity moves a
            // root object to the end of the scene's root order.
            parentValue?.children.Remove(this);
            parentValue?.children.Add(this);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentValue))
            {
                return;
            }
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            if (parentValue is null)
            {
                EngineLoop.roots.Remove(go);
            }
            else
            {
                parentValue.children.Remove(this);
            }
            parentValue = p;
            if (p is null)
            {
                if (go.live)
                {
                    EngineLoop.roots.Add(go);
                }
            }
            else
            {
                p.children.Add(this);
                if (p.go.live && !go.live)
                {
                    Cloner.SetLive(go);
                }
            }
            if (worldPositionStays)
            {
                position = worldPos;
                m_LocalScale = p is null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            go.RefreshTree();
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

        internal virtual void CopyFrom(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
            parentValue = other.parentValue;
            children.AddRange(other.children);
            foreach (var child in children)
            {
                child.parentValue = this;
            }
            if (parentValue is not null)
            {
                parentValue.children[parentValue.children.IndexOf(other)] = this;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// These are plain fields in this stub, so setting offsetMin, offsetMax or sizeDelta
        /// changes none of the others. In Unity they describe the same rectangle and change
        /// together.
        /// </summary>
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;

        internal void Stop()
        {
            done = true;
            owner?.coroutines.Remove(this);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame;

        public bool isDone => Time.frameCount >= doneFrame;
        /// <summary>
        /// In this stub progress is 0 until the finishing frame and then 1. Unity reports values in
        /// between while the operation runs.
        /// </summary>
        public float progress => isDone ? 1 : 0;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset => loaded;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
