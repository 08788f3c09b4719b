// Stand-in for the Unity engine: the player loop (frames, lifecycle messages, coroutines, invokes,
// destruction), scenes and instantiation. Engine.* members are the stand-in's own calls for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public bool loaded;
        public readonly List<Transform> roots = new List<Transform>();
        public SceneData(string name) { this.name = name; }
    }

    public static class Engine
    {
        static readonly SceneData assetScene = new SceneData("(assets)");
        static readonly SceneData persistentScene = new SceneData("DontDestroyOnLoad") { loaded = true };
        static SceneData currentScene = new SceneData("") { loaded = true };
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static string pendingScene;
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float rate; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static float fixedAccumulator;

        /// <summary>Called after the scripts' LateUpdate, where the UI's layout and input run.</summary>
        public static event Action onCanvasUpdate = delegate { };
        public static event Action onBeforeUpdate = delegate { };
        public static int frameCount { get; private set; }
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static SceneData activeSceneData { get { return currentScene; } }
        internal static List<Transform> rootList(SceneData s) { return (s ?? currentScene).roots; }
        internal static IEnumerable<Transform> liveRoots() { return persistentScene.roots.Concat(currentScene.loaded ? currentScene.roots : Enumerable.Empty<Transform>()).ToArray(); }
        static bool live(GameObject go) { return go.sceneData != null && go.sceneData.loaded && !go.destroyed; }

        // ---- host calls ----
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
        /// <summary>Marks a root object as an asset (a prefab): it takes no part in the scene and receives no messages.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            rootList(go.sceneData).Remove(go.transform);
            foreach (Transform t in go.transform.selfAndDescendants()) t.gameObject.sceneData = assetScene;
            assetScene.roots.Add(go.transform);
            return go;
        }
        public static void LoadSceneNow(string name) { pendingScene = name; performSceneLoad(); }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Step(); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / Time.frameTime - 0.001f)); }

        public static void Step()
        {
            frameCount++;
            Time.advance();
            Input.beginFrame();
            fixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (Behaviour b in behaviours()) if (b.started) callMessage(b, "FixedUpdate");
                Physics2D.step();
            }
            onBeforeUpdate();
            foreach (Behaviour b in behaviours()) startIfNeeded(b);
            foreach (Behaviour b in behaviours()) if (b.started) callMessage(b, "Update");
            runCoroutines(false);
            runInvokes();
            foreach (Behaviour b in behaviours()) if (b.started) callMessage(b, "LateUpdate");
            onCanvasUpdate();
            runCoroutines(true);
            foreach (KeyValuePair<float, Object> d in timedDestroy.ToArray())
                if (Time.time >= d.Key) { timedDestroy.Remove(d); destroy(d.Value, 0); }
            flushDestroy();
            if (pendingScene != null) performSceneLoad();
            Input.endFrame();
        }

        static void startIfNeeded(Behaviour b)
        {
            if (b.started || !b.isActiveAndEnabled) return;
            b.started = true;
            callMessage(b, "Start");
        }

        internal static IEnumerable<Behaviour> behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (Transform root in liveRoots()) collectBehaviours(root, list);
            return list.Where(b => !b.destroyed && b.isActiveAndEnabled && !doomed(b));
        }
        // What is to be destroyed at the end of the frame gets no more frame messages in it.
        static bool doomed(Component c)
        {
            if (pendingDestroy.Count == 0) return false;
            if (pendingDestroy.Contains(c)) return true;
            for (Transform t = c.transform; t != null; t = t.parentTransform) if (pendingDestroy.Contains(t.gameObject)) return true;
            return false;
        }
        static void collectBehaviours(Transform t, List<Behaviour> list)
        {
            if (t.destroyed || !t.gameObject.activeFlag) return;
            foreach (Component c in t.gameObject.components.ToArray()) if (c is Behaviour b) list.Add(b);
            foreach (Transform child in t.children.ToArray()) collectBehaviours(child, list);
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo findMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methodCache[key] = found;
            return found;
        }
        internal static void callMessage(Component c, string name, params object[] args)
        {
            if (c.destroyed) return;
            MethodInfo m = findMethod(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, args);
                // Any message whose method returns an IEnumerator is run as a coroutine here,
                // including Awake and Update. Unity accepts a coroutine only for some messages,
                // such as Start, and reports an error for Update.
                if (result is IEnumerator e && c is MonoBehaviour mb) startCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { report(ex.InnerException); }
        }
        internal static void report(Exception ex)
        {
            exceptions.Add(ex);
            Debug.LogException(ex);
        }
        /// <summary>Sends a message to the behaviours of a live, active object, as the engine does for physics and application events.</summary>
        public static void SendToObject(GameObject go, string name, params object[] args)
        {
            if (go == null || !live(go) || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b && b.enabled) callMessage(c, name, args);
        }
        public static void SendToAll(string name, params object[] args)
        {
            foreach (Behaviour b in behaviours()) callMessage(b, name, args);
        }

        // ---- components and activation ----
        internal static Component addComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) && !(go.transform is RectTransform))
            {
                Transform old = go.transform;
                RectTransform rt = new RectTransform();
                rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
                go.components.Remove(old);
                go.attachTransform(rt);
                rt.parentTransform = old.parentTransform;
                List<Transform> sibs = old.parentTransform != null ? old.parentTransform.children : rootList(go.sceneData);
                int idx = sibs.IndexOf(old);
                if (idx >= 0) sibs[idx] = rt;
                foreach (Transform c in old.children) { c.parentTransform = rt; rt.children.Add(c); }
                old.destroyed = true;
                return rt;
            }
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObjectRef = go;
            Serializer.fillDefaults(comp);
            go.components.Add(comp);
            if (live(go) && go.activeInHierarchy) awaken(comp);
            return comp;
        }
        static void awaken(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                callMessage(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !c.destroyed && c.gameObject.activeInHierarchy) callMessage(c, "OnEnable");
        }
        static void wake(Transform t)
        {
            if (t.destroyed || !t.gameObject.activeFlag) return;
            foreach (Component c in t.gameObject.components.ToArray()) if (c.gameObject.activeInHierarchy) awaken(c);
            foreach (Transform child in t.children.ToArray()) wake(child);
        }
        static void sleep(Transform t)
        {
            if (t.destroyed || !t.gameObject.activeFlag) return;
            foreach (Transform child in t.children.ToArray()) sleep(child);
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is Behaviour b && b.m_Enabled && c.awoken) callMessage(c, "OnDisable");
                if (c is MonoBehaviour mb) stopCoroutines(mb);
            }
        }
        internal static void setActive(GameObject go, bool value)
        {
            if (go.activeFlag == value) return;
            bool wasActive = go.activeInHierarchy;
            if (!value && wasActive && live(go)) sleep(go.transform);
            go.activeFlag = value;
            if (value && go.activeInHierarchy && live(go)) wake(go.transform);
        }
        internal static void setEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            if (!b.awoken || !live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            callMessage(b, value ? "OnEnable" : "OnDisable");
        }
        internal static void addRoot(Transform t) { rootList(t.gameObject.sceneData).Add(t); }
        internal static void setParent(Transform t, Transform newParent, bool worldPositionStays)
        {
            GameObject go = t.gameObject;
            bool wasLive = live(go) && go.activeInHierarchy;
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t); else rootList(go.sceneData).Remove(t);
            t.parentTransform = newParent;
            SceneData scene = newParent != null ? newParent.gameObject.sceneData : (go.sceneData == assetScene ? assetScene : go.sceneData);
            foreach (Transform d in t.selfAndDescendants()) d.gameObject.sceneData = scene;
            if (newParent != null) newParent.children.Add(t); else rootList(scene).Add(t);
            if (worldPositionStays)
            {
                t.position = pos;
                t.rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                t.m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            bool isLive = live(go) && go.activeInHierarchy;
            if (isLive && !wasLive) wake(t);
        }
        internal static void dimensionsChanged(RectTransform rt)
        {
            if (live(rt.gameObject) && rt.gameObject.activeInHierarchy) SendToObject(rt.gameObject, "OnRectTransformDimensionsChange");
        }

        // ---- destruction ----
        internal static void destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t > 0) { timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); return; }
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }
        static void flushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) destroyNow(o);
            }
        }
        internal static void destroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is Component c && !(obj is Transform))
            {
                if (c is Behaviour b && b.m_Enabled && c.awoken && c.gameObject.activeInHierarchy && live(c.gameObject)) callMessage(c, "OnDisable");
                if (c.awoken) callMessage(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                dropScheduled(c);
                c.destroyed = true;
            }
            else
            {
                // A Transform passed here destroys its whole GameObject. Unity refuses to destroy
                // a Transform component and logs an error instead.
                GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
                if (go.destroyed) return;
                bool wasLive = live(go) && go.activeInHierarchy;
                if (wasLive) sleep(go.transform);
                Transform[] all = go.transform.selfAndDescendants().ToArray();
                foreach (Transform t in all)
                    foreach (Component comp in t.gameObject.components.ToArray())
                        if (comp.awoken && !(comp is Transform)) callMessage(comp, "OnDestroy");
                Transform tr = go.transform;
                if (tr.parentTransform != null) tr.parentTransform.children.Remove(tr); else rootList(go.sceneData).Remove(tr);
                foreach (Transform t in all)
                {
                    foreach (Component comp in t.gameObject.components) { comp.destroyed = true; dropScheduled(comp); }
                    t.gameObject.destroyed = true;
                }
            }
        }
        static void dropScheduled(Component c)
        {
            coroutines.RemoveAll(co => co.owner == (object)c);
            invokes.RemoveAll(i => i.owner == (object)c);
        }
        internal static void dontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform.root;
            if (root.gameObject.sceneData == persistentScene) return;
            rootList(root.gameObject.sceneData).Remove(root);
            foreach (Transform t in root.selfAndDescendants()) t.gameObject.sceneData = persistentScene;
            persistentScene.roots.Add(root);
        }

        // ---- scenes ----
        internal static void loadScene(string name) { pendingScene = name; }
        static void performSceneLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!sceneBuilders.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (Transform root in currentScene.roots.ToArray()) destroyNow(root.gameObject);
            coroutines.RemoveAll(c => c.owner == null || c.owner.destroyed);
            currentScene = new SceneData(name);
            build();
            currentScene.loaded = true;
            foreach (Transform root in currentScene.roots.ToArray()) wake(root);
        }

        // ---- find ----
        internal static IEnumerable<Object> findObjects(Type type)
        {
            foreach (Transform root in liveRoots())
                foreach (Transform t in root.selfAndDescendants())
                {
                    if (!t.gameObject.activeInHierarchy || t.destroyed) continue;
                    if (type.IsInstanceOfType(t.gameObject)) yield return t.gameObject;
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
        }

        // ---- instantiation ----
        internal static Object instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return Serializer.cloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = cloneObject(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) Serializer.copyFields(from, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.sceneData = assetScene;
            if (parent != null)
            {
                assetScene.roots.Add(clone.transform);
                setParent(clone.transform, parent, worldPositionStays);
            }
            else
            {
                foreach (Transform t in clone.transform.selfAndDescendants()) t.gameObject.sceneData = currentScene;
                currentScene.roots.Add(clone.transform);
                if (live(clone) && clone.activeInHierarchy) wake(clone.transform);
            }
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            return original is GameObject ? clone : (Object)map[original];
        }
        static GameObject cloneObject(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            Transform tt = st is RectTransform srt
                ? new RectTransform { m_AnchorMin = srt.m_AnchorMin, m_AnchorMax = srt.m_AnchorMax, m_Pivot = srt.m_Pivot, m_SizeDelta = srt.m_SizeDelta }
                : new Transform();
            tt.m_LocalPosition = st.m_LocalPosition; tt.m_LocalRotation = st.m_LocalRotation; tt.m_LocalScale = st.m_LocalScale;
            GameObject go = new GameObject(source.name, tt) { activeFlag = source.activeFlag, tag = source.tag, layer = source.layer };
            go.sceneData = assetScene;
            map[source] = go;
            map[st] = tt;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                if (child.destroyed) continue;
                GameObject childCopy = cloneObject(child.gameObject, map);
                childCopy.transform.parentTransform = tt;
                tt.children.Add(childCopy.transform);
            }
            return go;
        }

        // ---- coroutines ----
        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        internal static void stopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
            coroutines.RemoveAll(c => c.owner == (object)owner);
        }
        static void advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception ex) { co.done = true; report(ex); return; }
            object y = co.routine.Current;
            co.waiting = y;
            co.yieldFrame = frameCount;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is WaitForSecondsRealtime wr) co.resumeAt = Time.realtimeSinceStartup + wr.seconds;
            else if (y is IEnumerator nested) co.waiting = co.owner.StartCoroutine(nested);
        }
        static bool ready(Coroutine co, bool endOfFrame)
        {
            object y = co.waiting;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.yieldFrame == frameCount && !(y is WaitForSeconds) && !(y is WaitForSecondsRealtime)) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.resumeAt;
            if (y is Coroutine other) return other.done;
            if (y is WWW www) return www.isDone;
            return true;
        }
        static void runCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (!ready(co, endOfFrame)) continue;
                advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- invokes ----
        internal static void invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });
        }
        internal static void cancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
        internal static bool isInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && i.method == method); }
        static void runInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (Time.time < e.at || !e.owner.gameObject.activeInHierarchy) continue;
                if (e.rate < 0) invokes.Remove(e); else e.at += Math.Max(e.rate, 1e-4f);
                // A method name that findMethod can't match with zero parameters makes callMessage
                // return without a sound here. Unity logs an error for an Invoke it can't call.
                callMessage(e.owner, e.method);
            }
        }

        // ---- application ----
        public static void ApplicationPause(bool pause) { SendToAll("OnApplicationPause", pause); SendToAll("OnApplicationFocus", !pause); }
    }
}
