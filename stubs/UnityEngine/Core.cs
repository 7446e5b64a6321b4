// Stand-in for Unity's object model (Object, GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour) and its player loop, plain, for the console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        readonly int m_InstanceID = ++s_NextId;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_Destroyed; }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            // Only a flag is set here. Unity also moves the object into its separate
            // DontDestroyOnLoad scene, so the object's scene changes there.
            go.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Engine.Clone(original, parent, instantiateInWorldSpace, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, null, true, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Engine.Clone(original, parent, true, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !m_Destroyed && gameObject.activeInHierarchy)
                    Engine.SendToBehaviour(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_Template, m_DontDestroy;
        internal Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Template = Engine.buildingTemplate;
            if (!m_Template) Engine.objects.Add(this);
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken here. Unity rejects, with an error, a tag that is not defined in its
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is taken here. Unity allows only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Template && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = Engine.ActiveStates(this);
            m_ActiveSelf = value;
            Engine.ApplyActiveStates(before);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            if (c is Transform) { m_Transform = (Transform)c; m_Components.Insert(0, c); }
            else m_Components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (type == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return m_Transform;
                var rt = new RectTransform();
                m_Transform.ReplaceWith(rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !m_Template)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy && Engine.deferDepth == 0) Engine.Wake(mb);
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T && !c.m_Destroyed) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(m_Transform, includeInactive, result);
            return result.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
            result.AddRange(t.m_GameObject.GetComponents<T>());
            foreach (Transform child in t.m_Children) Collect(child, includeInactive, result);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.activeInHierarchy && t.m_GameObject.GetComponent<T>() != null) return t.m_GameObject.GetComponent<T>();
            return default(T);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessageTo(m_Transform.SelfAndDescendants().Select(t => t.m_GameObject), methodName, parameter, options);
        }
        static void SendMessageTo(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    received |= Engine.SendToBehaviour(mb, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A name, or a path "a/b" matched from the object upward ("/a/b": a must be a root); active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.m_GameObject.name == parts[i]) { t = t.m_Parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal void ReplaceWith(Transform t)
        {
            t.m_LocalPosition = m_LocalPosition; t.m_LocalRotation = m_LocalRotation; t.m_LocalScale = m_LocalScale;
            t.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            foreach (Transform c in m_Children) { c.m_Parent = t; t.m_Children.Add(c); }
            m_Children.Clear();
            m_GameObject.m_Components.Remove(this);
            m_GameObject.Attach(t);
            m_Destroyed = true;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in m_Children.ToList())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // Unity refuses a parent that lies below this transform. Nothing here checks for that.
            if (ReferenceEquals(parent, m_Parent)) return;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            var before = Engine.ActiveStates(m_GameObject);
            bool dontDestroy = root.m_GameObject.m_DontDestroy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            m_GameObject.m_DontDestroy = parent == null && dontDestroy;
            if (worldPositionStays)
            {
                position = p; rotation = r;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(ps.x != 0 ? s.x / ps.x : 0, ps.y != 0 ? s.y / ps.y : 0, ps.z != 0 ? s.z / ps.z : 0);
            }
            Engine.ApplyActiveStates(before);
        }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.m_GameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        [Obsolete("FindChild has been deprecated. Use Find instead")]
        public Transform FindChild(string name) { return Find(name); }
        public void SetAsLastSibling()
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
            return new Vector3(m_LocalScale.x != 0 ? v.x / m_LocalScale.x : 0, m_LocalScale.y != 0 ? v.y / m_LocalScale.y : 0, m_LocalScale.z != 0 ? v.z / m_LocalScale.z : 0);
        }
        // Around the object's own axes, as Unity's default Space.Self.
        public void Rotate(Vector3 eulers) { localRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    // UI rectangle: anchors and pivot relative to the parent's rect; a root's parent rect is the screen,
    // (0, 0) to (Screen.width, Screen.height), so a stretched root canvas at anchoredPosition 0 has world = screen pixels.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        Rect ParentRect
        {
            get
            {
                var p = m_Parent as RectTransform;
                return p != null ? p.rect : new Rect(0, 0, Screen.width, Screen.height);
            }
        }
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                return new Vector2(pr.x + pr.width * Mathf.LerpUnclamped(anchorMin.x, anchorMax.x, pivot.x),
                    pr.y + pr.height * Mathf.LerpUnclamped(anchorMin.y, anchorMax.y, pivot.y));
            }
        }
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        public Vector2 anchoredPosition
        {
            get { return (Vector2)m_LocalPosition - AnchorReference; }
            set { Vector2 p = value + AnchorReference; m_LocalPosition = new Vector3(p.x, p.y, m_LocalPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_WaitUntil;
        public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // The registry of live objects and the player loop that EngineHost drives.
    internal static class Engine
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float time; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static int deferDepth;
        internal static bool buildingTemplate, inFrame;
        static readonly Dictionary<Type, Dictionary<string, KeyValuePair<MethodInfo, MethodInfo[]>>> s_Methods = new Dictionary<Type, Dictionary<string, KeyValuePair<MethodInfo, MethodInfo[]>>>();

        // ---- messages ----
        // The message method of that name without parameters, and those with one, the most derived first; private and inherited ones too.
        static KeyValuePair<MethodInfo, MethodInfo[]> FindMethods(Type type, string name)
        {
            Dictionary<string, KeyValuePair<MethodInfo, MethodInfo[]>> byName;
            if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, KeyValuePair<MethodInfo, MethodInfo[]>>();
            KeyValuePair<MethodInfo, MethodInfo[]> found;
            if (byName.TryGetValue(name, out found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition));
            return byName[name] = new KeyValuePair<MethodInfo, MethodInfo[]>(list.FirstOrDefault(x => x.GetParameters().Length == 0),
                list.Where(x => x.GetParameters().Length == 1).ToArray());
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        // Calls a message method on one behaviour; a method that returns IEnumerator runs as a coroutine.
        internal static bool SendToBehaviour(MonoBehaviour mb, string name, object arg = null)
        {
            var methods = FindMethods(mb.GetType(), name);
            MethodInfo none = methods.Key, m = arg == null ? null : methods.Value.FirstOrDefault(x => x.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
            m = m ?? none ?? methods.Value.FirstOrDefault();
            if (m == null) return false;
            Guard(() =>
            {
                object[] args = m == none ? null : new[] { arg };
                var routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            });
            return true;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            SendToBehaviour(mb, "Awake");
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) SendToBehaviour(mb, "OnEnable");
        }

        // ---- activation ----
        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject go)
        {
            return go.transform.SelfAndDescendants().Select(t => new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)).ToList();
        }

        internal static void ApplyActiveStates(List<KeyValuePair<GameObject, bool>> before)
        {
            if (deferDepth > 0) return;
            foreach (var entry in before)
            {
                GameObject go = entry.Key;
                bool now = go.activeInHierarchy;
                if (now == entry.Value) continue;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (now && !mb.m_Awoken) Wake(mb);
                    else if (mb.m_Awoken && mb.enabled && go.activeInHierarchy == now)
                        SendToBehaviour(mb, now ? "OnEnable" : "OnDisable");
                    if (!now) foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
                }
            }
        }

        // Awake/OnEnable for everything that became active while building (a scene builder runs deferred).
        internal static void WakePending()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList()) DestroyGameObject(t.gameObject);
                return;
            }
            var c = obj as Component;
            if (c == null) { obj.m_Destroyed = true; return; }
            if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            DestroyComponent(c);
            c.gameObject.m_Components.Remove(c);
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy) SendToBehaviour(mb, "OnDisable");
                if (mb.m_Awoken) SendToBehaviour(mb, "OnDestroy");
                behaviours.Remove(mb);
                foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToList()) if (!(c is Transform)) DestroyComponent(c);
            Transform tr = go.transform;
            if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
            tr.m_Parent = null;
            objects.Remove(go);
            tr.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        // ---- instantiation ----
        internal static Object Clone(Object original, Transform parent, bool worldSpace, KeyValuePair<Vector3, Quaternion>? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other assets, such as materials and
            // ScriptableObjects. This stub takes only GameObjects and components and throws for
            // anything else.
            if (srcGo == null) throw new ArgumentException("The stand-in instantiates GameObjects and Components only.");
            var map = new Dictionary<object, object>();
            GameObject copy;
            deferDepth++;
            try
            {
                copy = CloneHierarchy(srcGo.transform, map).gameObject;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                copy.name = srcGo.name + "(Clone)";
                Transform t = copy.transform;
                if (parent != null) t.SetParent(parent, worldSpace);
                if (pose.HasValue) { t.position = pose.Value.Key; t.rotation = pose.Value.Value; }
            }
            finally { deferDepth--; }
            if (deferDepth == 0)
                foreach (Transform t in copy.transform.SelfAndDescendants())
                    foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                        if (!mb.m_Awoken && !mb.m_Destroyed && t.gameObject.activeInHierarchy) Wake(mb);
            return original is GameObject ? copy : (Object)map[original];
        }

        static Transform CloneHierarchy(Transform src, Dictionary<object, object> map)
        {
            GameObject s = src.gameObject;
            var go = new GameObject(s.name, src is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_ActiveSelf = s.m_ActiveSelf; go.tag = s.tag; go.layer = s.layer;
            Transform t = go.transform;
            t.m_LocalPosition = src.m_LocalPosition; t.m_LocalRotation = src.m_LocalRotation; t.m_LocalScale = src.m_LocalScale;
            map[s] = go; map[src] = t;
            foreach (Component c in s.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                if (cc is MonoBehaviour && !go.m_Template) behaviours.Add((MonoBehaviour)cc);
                if (c is Behaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
                map[c] = cc;
            }
            foreach (Transform child in src.m_Children)
            {
                Transform ct = CloneHierarchy(child, map);
                ct.m_Parent = t; t.m_Children.Add(ct);
            }
            if (src is RectTransform) CopyFields(src, t, map, typeof(RectTransform));
            return t;
        }

        static readonly Type[] s_BaseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        // Copies what Unity would serialize: engine components' fields, and a script's public or [SerializeField] fields.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, Type only = null)
        {
            for (Type t = src.GetType(); t != null && Array.IndexOf(s_BaseTypes, t) < 0; t = t.BaseType)
            {
                if (only != null && t != only) continue;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    if (!engine && !ScriptSerializable(f.FieldType)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static bool ScriptSerializable(Type t)
        {
            if (t.IsArray) t = t.GetArrayRank() == 1 ? t.GetElementType() : typeof(Delegate);
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Serialized data is copied deep; references into the copied hierarchy point to the copies.
        static object CloneValue(object v, Dictionary<object, object> map)
        {
            // A null stays null here, even for a field of a [Serializable] class type. Unity's
            // serializer fills such a field with a new default instance when it copies.
            if (v == null) return null;
            object mapped;
            // Each copied plain object is recorded in map, so two fields that held one
            // [Serializable] object end up sharing one copy. Unity serializes such fields inline,
            // so its clone gives each field a separate copy.
            if (!(v is ValueType) && map.TryGetValue(v, out mapped)) return mapped;
            Type type = v.GetType();
            if (v is Object) return v;
            if (v is string || type.IsPrimitive || type.IsEnum || (type.IsValueType && type.Assembly == typeof(Object).Assembly)) return v;
            var d = v as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    object target = part.Target, copied;
                    if (target != null)
                        target = map.TryGetValue(target, out copied) ? copied
                            : target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) ? CopyObject(target, map) : target;
                    result = Delegate.Combine(result, target == part.Target ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method));
                }
                return result;
            }
            var array = v as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                map[v] = a;
                for (int i = 0; i < array.Length; i++) a.SetValue(CloneValue(array.GetValue(i), map), i);
                return a;
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                var list = (IEnumerable)v;
                object copy = Activator.CreateInstance(type);
                map[v] = copy;
                if (copy is IList) foreach (object item in list) ((IList)copy).Add(CloneValue(item, map));
                else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy)[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
                return copy;
            }
            // CopyObject keeps the value's runtime type. Without SerializeReference, Unity
            // serializes a plain class field as its declared type, so a derived instance comes
            // back as the base type there.
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly ? CopyObject(v, map) : v;
        }

        static object CopyObject(object v, Dictionary<object, object> map)
        {
            Type type = v.GetType();
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) map[v] = copy;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, CloneValue(f.GetValue(v), map));
            return copy;
        }

        // ---- coroutines ----
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                // Unity runs a yielded CustomYieldInstruction as a nested enumerator and resumes
                // at once when keepWaiting is already false. Here it becomes a wait, and the frame
                // check in Ready holds it for at least one frame.
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
                c.wait = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object y = c.wait;
            if (y is WaitForEndOfFrame) return false;
            if (Time.frameCount == c.yieldFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.resumeTime;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            if (y is Coroutine) return ((Coroutine)y).done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            return true;
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.m_Destroyed) { c.done = true; continue; }
                if (ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----
        static void Starts()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled) { mb.m_Started = true; SendToBehaviour(mb, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.m_Started && mb.isActiveAndEnabled) SendToBehaviour(mb, message);
        }

        static float s_FixedAccumulator;

        internal static void Step(float frameTime)
        {
            inFrame = true;
            Input.BeginFrame();
            Time.BeginFrame(frameTime);
            Starts();
            s_FixedAccumulator += Time.deltaTime;
            float dt = Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            Starts();
            Broadcast("Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.owner.m_Destroyed && !SendToBehaviour(i.owner, i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            RunCoroutines(Ready);
            NavMeshAgent.StepAll(Time.deltaTime);
            Broadcast("LateUpdate");
            RunCoroutines(c => c.wait is WaitForEndOfFrame);
            // Unity carries out pending destroys before rendering, so objects destroyed this frame
            // are already gone when its WaitForEndOfFrame coroutines run. Here those coroutines
            // still see them, and any destroys they request happen in this same frame.
            DestroyDue();
            inFrame = false;
            SceneManager.FrameEnd();
        }

        // Destroys what is due; also right after a scene load, so what the new scene destroys in Awake never starts.
        internal static void DestroyDue()
        {
            foreach (var d in pendingDestroy.Where(d => d.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            deferDepth = 0; buildingTemplate = false; inFrame = false; s_FixedAccumulator = 0;
        }
    }
}
