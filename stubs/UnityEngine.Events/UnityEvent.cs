// Stand-in for UnityEngine.Events: UnityEvent and its generic forms hold runtime listeners and call
// them in order on Invoke; a listener's exception is logged and the rest still run, as in Unity.
// Persistent calls (the inspector's list, "calls": [{"target": "#Path", "method": "Name"}]) run first:
// a public method without parameters on the target, or on the first of its components that has one; with
// "argument" (the inspector's object argument), a public method taking that object (or its component of the parameter's type).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public Object argument;

        internal void Invoke()
        {
            var targets = target is GameObject go ? go.GetComponents<Component>().Cast<object>() : new object[] { target };
            foreach (var t in targets)
            {
                if (argument == null && t?.GetType().GetMethod(method, Type.EmptyTypes) is { } m) { m.Invoke(t, null); return; }
                if (argument != null && t?.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1) is { } m1)
                {
                    var p = m1.GetParameters()[0].ParameterType;
                    m1.Invoke(t, new object[] { p.IsInstanceOfType(argument) ? argument : (argument as GameObject)?.GetComponent(p) });
                    return;
                }
            }
            Debug.LogError($"no method {method} on {target}");
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> calls = new();
        [NonSerialized] private List<Delegate> _listeners = new();

        protected void Add(Delegate d) => _listeners.Add(d);

        protected void Remove(Delegate d)
        {
            int i = _listeners.LastIndexOf(d);
            if (i >= 0) _listeners.RemoveAt(i);
        }

        public void RemoveAllListeners() => _listeners.Clear();

        protected void InvokeAll(params object[] args)
        {
            foreach (var call in calls)
            {
                try { call.Invoke(); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            foreach (var d in _listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}
