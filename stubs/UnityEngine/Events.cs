// Stand-in for the Unity engine: UnityEvent. Listeners wired in a scene (persistent ones) are kept by
// Instantiate and pointed into the clone; listeners added by scripts at run time are not.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    /// <summary>
    /// Unity also declares UnityAction and UnityEvent forms that take three and four arguments, but
    /// this stub stops at two, so listeners and events of those arities cannot be declared against
    /// it.
    /// </summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        class PersistentCall { public Object target; public string method; public object[] args; }
        [NonSerialized] List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] protected List<Delegate> runtime = new List<Delegate>();

        /// <summary>The host's call: a listener as the scene's inspector would wire it (method by name, optional fixed arguments).</summary>
        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            persistent.Add(new PersistentCall { target = target, method = method, args = args });
        }
        public int GetPersistentEventCount() { return persistent.Count; }
        public void RemoveAllListeners() { runtime.Clear(); }

        internal void copyPersistent(UnityEventBase source, Dictionary<object, object> map)
        {
            persistent = source.persistent.Select(p => new PersistentCall
            {
                target = map.TryGetValue(p.target, out object mapped) ? (Object)mapped : p.target,
                method = p.method,
                args = p.args.Select(a => a is Object o && map.TryGetValue(o, out object m) ? m : a).ToArray()
            }).ToList();
            runtime = new List<Delegate>();
        }

        protected void invokeAll(object[] eventArgs)
        {
            foreach (PersistentCall call in persistent.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.args.Length > 0 ? call.args : eventArgs;
                MethodInfo m = Engine.findMethod(call.target.GetType(), call.method, args.Length);
                if (m == null && args.Length > 0) { args = new object[0]; m = Engine.findMethod(call.target.GetType(), call.method, 0); }
                if (m == null) { Debug.LogError("Missing method " + call.method + " on " + call.target); continue; }
                invokeUnwrapped(() => m.Invoke(call.target, args));
            }
            foreach (Delegate d in runtime.ToArray()) invokeUnwrapped(() => d.DynamicInvoke(eventArgs));
        }
        static void invokeUnwrapped(Action a)
        {
            try { a(); }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void Invoke() { invokeAll(new object[0]); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0) { invokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { invokeAll(new object[] { arg0, arg1 }); }
    }
}
