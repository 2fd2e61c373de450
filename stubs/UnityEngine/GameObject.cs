// Stand-in for UnityEngine.GameObject: a named node with a Transform and components; SetActive
// cascades to children and drives Awake/OnEnable/OnDisable as Unity does. Objects read from data
// files are assets: they never receive messages until they are instantiated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> s_roots = new();

        internal readonly List<Component> components = new();
        private bool _activeSelf = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// Any string is stored as the tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity rejects a layer outside 0 to 31 with an error and
        /// leaves the layer unchanged.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        internal GameObject(string name, bool asset, params Type[] componentTypes)
        {
            this.name = name;
            isAsset = asset;
            bool rect = componentTypes.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            AttachComponent(rect ? new RectTransform() : new Transform());
            if (!asset) s_roots.Add(this);
            foreach (var type in componentTypes)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !destroyed && !isAsset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var root in s_roots.ToArray())
                foreach (var go in root.SelfAndDescendants())
                    yield return go;
        }

        internal static void OnParentChanged(GameObject go, Transform oldParent)
        {
            if (go.isAsset) return;
            if (go.transform.parent == null) { if (!s_roots.Contains(go)) s_roots.Add(go); }
            else s_roots.Remove(go);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var go in child.gameObject.SelfAndDescendants())
                    yield return go;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            RefreshTree();
        }

        /// <summary>Sends Awake/OnEnable/OnDisable to every behaviour in this tree whose state changed.</summary>
        internal void RefreshTree()
        {
            if (isAsset) return;
            foreach (var go in SelfAndDescendants().ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b) b.RefreshState();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(transform)) return transform;
                var rect = new RectTransform();
                transform.MoveTo(rect);
                components[0] = rect;
                rect.gameObject = this;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            foreach (var required in RequireComponent.Of(componentType))
                if (GetComponent(required) == null) AddComponent(required);
            if (c is Behaviour b) b.RefreshState();
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset) EngineLoop.Register(mb);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        private IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !isAsset && !activeInHierarchy) yield break;
            foreach (var c in GetComponents(type)) yield return c;
            foreach (var child in transform.children.ToArray())
            {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                foreach (var c in child.gameObject.InChildren(type, includeInactive)) yield return c;
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.isAsset)
                    result.AddRange(t.gameObject.GetComponents<T>());
            return result.ToArray();
        }

        internal void SetActiveSilently(bool value) => _activeSelf = value;

        /// <summary>Turns a tree built as an asset into scene objects (their messages start with RefreshTree).</summary>
        internal void Materialize()
        {
            foreach (var go in SelfAndDescendants())
            {
                go.isAsset = false;
                foreach (var c in go.components)
                    if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            }
            if (transform.parent == null) s_roots.Add(this);
        }

        /// <summary>OnDisable then OnDestroy for every behaviour of the tree, children first; then the tree is gone.</summary>
        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray().Reverse()) c.DestroyComponent(true);
            destroyed = true;
            var parent = transform.parent;
            if (parent != null) parent.children.Remove(transform);
            s_roots.Remove(this);
        }

        internal void RemoveComponent(Component c) => components.Remove(c);

        /// <summary>Destroys every scene object at once (used when the program's world is reset).</summary>
        internal static void DestroyAll(bool keepDontDestroyOnLoad)
        {
            foreach (var root in s_roots.ToArray())
                if (!keepDontDestroyOnLoad || !root.dontDestroyOnLoad) root.DestroyTree();
        }
    }
}
