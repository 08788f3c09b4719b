// Stand-in for the Unity engine: objects, game objects, components, behaviours and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The required type is thrown away, so nothing can add it the way Unity's AddComponent adds a
    /// required component.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    public enum Space { World, Self }
    public enum PrimitiveType { Cube }

    public class Object
    {
        static int nextID;
        internal bool destroyed;
        readonly int id = ++nextID;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }

        static bool isNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !isNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.destroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.dontDestroyOnLoad(target); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.instantiate(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.instantiate(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.instantiate(original, parent, true, position, rotation); }
        public static Object Instantiate(Object original) { return Engine.instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Engine.instantiate(original, parent, worldPositionStays, null, null); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return Engine.findObjects(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.findObjects(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.findObjects(type).ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeFlag = true;
        internal SceneData sceneData;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            attachTransform(t);
            sceneData = Engine.activeSceneData;
            Engine.addRoot(transformComponent);
            foreach (Type c in components) if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
        }
        internal GameObject(string name, Transform t) { this.name = name; attachTransform(t); }
        internal void attachTransform(Transform t)
        {
            t.gameObjectRef = this;
            transformComponent = t;
            components.Insert(0, t);
        }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeInHierarchy); } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(sceneData); } }

        public void SetActive(bool value) { Engine.setActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.addComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transformComponent.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transformComponent.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transformComponent.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return tag == t; }
        public void SendMessage(string methodName) { foreach (Component c in components.ToArray()) Engine.callMessage(c, methodName); }

        /// <summary>
        /// A path starting with a slash is not split here, since the split needs a slash after its
        /// first character; Unity reads such a name as a path from a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (Transform root in Engine.liveRoots())
            {
                if (!root.gameObject.activeSelf) continue;
                if (root.name == name) return root.gameObject;
                foreach (Transform t in root.descendants())
                    if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
                int slash = name.IndexOf('/');
                if (slash > 0 && root.name == name.Substring(0, slash))
                {
                    Transform found = root.Find(name.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken, started;
        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transformComponent; } }
        public override string name { get { return gameObjectRef != null ? gameObjectRef.name : base.name; } set { if (gameObjectRef != null) gameObjectRef.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { Engine.setEnabled(this, value); } }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy && awoken; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { Engine.stopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.invoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.cancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.cancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.isInvoking(this, methodName); }
    }

    public class ScriptableObject : Object { }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waiting;
        internal float resumeAt;
        internal int yieldFrame;
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// The old name is thrown away, unlike Unity, which uses it to load data saved under that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
