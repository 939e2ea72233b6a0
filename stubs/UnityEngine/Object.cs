// Stand-in for Unity's object model: UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and the scripting attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int m_id = --s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal bool m_pendingDestroy;
        [NonSerialized] internal string m_name = "";
        [NonSerialized] HideFlags m_hideFlags;

        public string name
        {
            get { return this is Component c ? (c.m_gameObject != null ? c.m_gameObject.m_name : "") : m_name; }
            set { if (this is Component c) { if (c.m_gameObject != null) c.m_gameObject.m_name = value; } else m_name = value; }
        }
        public HideFlags hideFlags { get { return m_hideFlags; } set { m_hideFlags = value; } }
        public int GetInstanceID() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            var o = other as Object;
            return o != null && ReferenceEquals(this, o);
        }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- destruction
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// The stub ignores allowDestroyingAssets and destroys the object in every case; Unity
        /// refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Engine.DestroyNow(obj, true); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var root = go.transform.root.gameObject;
            root.m_ddol = true;
            root.m_scene = SceneManager.s_ddolScene;
        }

        // ---- instantiate
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        // ---- find
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive) { return Engine.FindObjects(type, includeInactive).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return Engine.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false).ToArray(); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) { return Engine.FindObjects(type, includeInactive).ToArray(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal string m_tag = "Untagged";
        [NonSerialized] internal int m_layer;
        [NonSerialized] internal bool m_isAsset;           // a Resources template: in no scene, never gets messages
        [NonSerialized] internal bool m_ddol;
        [NonSerialized] internal Scene m_scene;
        [NonSerialized] internal bool m_placeholderScope;  // built by a scene build or a view file
        [NonSerialized] internal bool m_blank;             // made by the placeholder rule itself

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            m_name = name ?? "";
            // The stub gives every new GameObject a RectTransform. Unity gives a plain Transform,
            // so a type check such as "transform is RectTransform" is true here where Unity gives
            // false.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.OnGameObjectCreated(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_isAsset || m_destroyed) return false;
                for (var t = m_transform; t != null; t = t.m_parent) if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public int layer { get { return m_layer; } set { m_layer = value; } }
        public bool isStatic { get; set; }
        public Scene scene { get { var r = m_transform.root.gameObject; return r.m_scene; } }
        public bool CompareTag(string tag) { return m_tag == tag; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) { if (now) Engine.Activate(this); else Engine.Deactivate(this); }
        }

        // ---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, false); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            // On an object marked blank, a lookup that finds nothing adds and returns a
            // placeholder component through Placeholders.AddForBlank. Unity returns null when no
            // component matches.
            if (m_blank && !m_destroyed) return Placeholders.AddForBlank(this, type);
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !(component is Object o && IsNull(o)); }
        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return Engine.Subtree(this, includeInactive).SelectMany(g => g.m_components).FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Engine.Subtree(this, includeInactive).SelectMany(g => g.m_components).Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Engine.Subtree(this, includeInactive).SelectMany(g => g.m_components).Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy && t.m_gameObject != this) continue;
                foreach (var c in t.m_gameObject.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                    list.AddRange(t.m_gameObject.m_components.Where(c => !c.m_destroyed && c is T).Cast<T>());
            return list.ToArray();
        }

        // ---- messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) any |= Messages.SendWithArg(mb, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // Every object in the subtree is sent the message with DontRequireReceiver, so the
            // options argument is ignored and no error is logged when nothing receives it. Unity
            // honours RequireReceiver here and logs an error.
            foreach (var g in Engine.Subtree(this, false).ToList()) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // As in BroadcastMessage, the options argument is ignored and no error is logged when
            // no receiver exists, unlike Unity.
            for (var t = m_transform; t != null; t = t.m_parent) t.m_gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        // ---- static lookups (existing, active objects only)
        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
        /// <summary>
        /// The stub has no tag table, so an undefined tag just finds nothing; Unity throws a
        /// UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.LiveObjects().FirstOrDefault(g => g.m_tag == tag && g.activeInHierarchy); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.LiveObjects().Where(g => g.m_tag == tag && g.activeInHierarchy).ToArray(); }
        /// <summary>
        /// The stub makes only an empty object named after the primitive type. Unity also adds a
        /// MeshFilter, a MeshRenderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken, m_enabledCalled, m_started, m_deferred, m_destroySent;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.m_transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return m_gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { m_gameObject.GetComponents(results); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return m_gameObject.GetComponentInChildren(t); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return m_gameObject.GetComponentInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_gameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return m_gameObject.GetComponentsInChildren(t, includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type t) { return m_gameObject.GetComponentInParent(t); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }
        // As Unity's (IsAddedToManager): a script turns true only once its OnEnable is sent, so
        // while a hierarchy activates, those not reached yet read false.
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy && !m_destroyed && (!(this is MonoBehaviour) || m_enabledCalled); } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> m_coroutines = new List<Coroutine>();
        [NonSerialized] internal List<Engine.InvokeEntry> m_invokes = new List<Engine.InvokeEntry>();
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f && repeatRate != 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking() { return m_invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Messages.FindMethod(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            var routine = m.Invoke(this, args) as IEnumerator;
            if (routine == null) return null;
            return Coroutines.Start(this, routine, methodName);
        }
        [Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_methodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
        public static ScriptableObject CreateInstance(string className)
        {
            var t = TypeFinder.Find(className);
            return t == null ? null : CreateInstance(t);
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.m_name = "";
            Messages.SendPlain(so, "Awake");
            Messages.SendPlain(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }
    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
    public class MissingComponentException : Exception { public MissingComponentException(string m) : base(m) { } }

    // ---- attributes
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
    public class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    /// <summary>
    /// The height argument is dropped here; Unity's SpaceAttribute keeps it in a public height
    /// field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    /// <summary>
    /// The line counts are dropped here; Unity's TextAreaAttribute keeps them in public minLines
    /// and maxLines fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    /// <summary>
    /// The stub drops min; Unity's MinAttribute keeps it in a public min field that the inspector
    /// uses to clamp values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad, AfterAssembliesLoaded, BeforeSplashScreen, SubsystemRegistration }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; private set; }
        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)] public sealed class PreserveAttribute : Attribute { }
}
