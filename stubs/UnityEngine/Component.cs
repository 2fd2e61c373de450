// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: Unity's messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy) found by reflection, private ones too, coroutines
// and Invoke run by the EngineLoop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject?.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);

        internal virtual void DestroyComponent(bool withTree = false)
        {
            if (destroyed) return;
            destroyed = true;
            if (!withTree) gameObject.RemoveComponent(this);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken;
        internal bool enableCalled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                RefreshState();
            }
        }

        internal void SetEnabledSilently(bool value) => _enabled = value;

        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;

        internal void RefreshState()
        {
            if (destroyed || gameObject == null || gameObject.isAsset) return;
            bool live = gameObject.activeInHierarchy;
            if (live && !awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
                if (destroyed || gameObject == null) return;
            }
            bool shouldEnable = _enabled && gameObject.activeInHierarchy;
            if (shouldEnable && !enableCalled)
            {
                enableCalled = true;
                Messages.Send(this, "OnEnable");
            }
            else if (!shouldEnable && enableCalled)
            {
                enableCalled = false;
                Messages.Send(this, "OnDisable");
                if (!gameObject.activeInHierarchy && this is MonoBehaviour mb) EngineLoop.StopCoroutines(mb);
            }
        }

        internal override void DestroyComponent(bool withTree = false)
        {
            if (destroyed) return;
            if (enableCalled)
            {
                enableCalled = false;
                Messages.Send(this, "OnDisable");
            }
            if (awoken) Messages.Send(this, "OnDestroy");
            if (this is MonoBehaviour mb) EngineLoop.Unregister(mb);
            base.DestroyComponent(withTree);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

        public void Invoke(string methodName, float time)
        {
            // In this stub, a method name that is not found makes the Invoke do nothing, where
            // Unity logs an error that the method couldn't be called.
            EngineLoop.Schedule(time, false, () => { if (this) Messages.Send(this, methodName); }, this, methodName);
        }
    }

    /// <summary>Finds and calls Unity's message methods by name, as the engine does.</summary>
    internal static class Messages
    {
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_cache = new();

        internal static MethodInfo Find(Type type, string name)
        {
            return s_cache.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(key.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) return m;
                }
                return null;
            });
        }

        internal static void Send(Behaviour target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
