/*
 * Entity tree with attached components and an event component created on demand. Creation
 * instantiates the type, links it under its parent, runs Awake and then enables it. Destruction
 * tears down the children first, then the components, and finally unlinks the entity from its
 * parent. Components whose type carries EnableUpdate go into one static list shared by all
 * entities, and the static UpdateAll and LateUpdateAll walk that list each frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GardeRen.Core;

namespace GardeRen.Core
{
    public delegate void EntityEvent(Entity entity);

    /// <summary>
    /// 所有管理器与游戏对象模型的根。实体可以有父实体和组件，自带事件总线(EventComponent)。
    /// 带[EnableUpdate]的组件由Unity端每帧调用UpdateAll/LateUpdateAll驱动。
    /// </summary>
    public class Entity
    {
        /// <summary>
        /// Shared across every entity; a component joins in AddComponent and leaves only when its
        /// entity is destroyed.
        /// </summary>
        private static readonly List<Component> s_updateComponents = new List<Component>();

        private readonly List<Entity> _children = new List<Entity>();
        private readonly List<Component> _components = new List<Component>();
        private EventComponent _eventComponent;

        /// <summary>
        /// Assigned once per instance at construction from IdFactory.
        /// </summary>
        public int Id { get; } = IdFactory.NewInstanceId();

        public Entity Parent { get; private set; }

        public bool Enable { get; private set; }

        public bool IsDisposed { get; private set; }

        public static Entity Create(Type type, params object[] initData)
        {
            return CreateWithParent(type, null, initData);
        }

        public static T CreateWithParent<T>(Entity parent, params object[] initData) where T : Entity
        {
            return (T)CreateWithParent(typeof(T), parent, initData);
        }

        public static Entity CreateWithParent(Type type, Entity parent, params object[] initData)
        {
            // Activator is called with nonPublic true, so types with a private parameterless
            // constructor can still be created.
            var entity = CreateWithoutAwake(type);
            entity.Parent = parent;
            parent?._children.Add(entity);
            // Awake runs with Parent already set and before the entity is enabled, so OnEnable
            // always follows Awake.
            entity.Awake(initData);
            entity.SetEnable(true);
            return entity;
        }

        public static Entity CreateWithoutAwake(Type type)
        {
            return (Entity)Activator.CreateInstance(type, true);
        }

        public static void Destroy(Entity entity)
        {
            entity?.Destroy();
        }

        public virtual void Awake(params object[] initData)
        {
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        /// <summary>
        /// 先销毁子实体，再销毁组件，最后从父实体中移除
        /// </summary>
        public virtual void Destroy()
        {
            // This guard makes repeated Destroy calls do nothing.
            if (IsDisposed) return;
            // Iterates a copy because each child removes itself from this list while it is being
            // destroyed.
            foreach (var child in _children.ToArray())
            {
                child.Destroy();
            }
            // OnDisable runs after the children are gone but while the components are still
            // attached.
            SetEnable(false);
            foreach (var component in _components.ToArray())
            {
                s_updateComponents.Remove(component);
                component.OnDestroy();
            }
            _components.Clear();
            Parent?._children.Remove(this);
            IsDisposed = true;
        }

        public void SetEnable(bool enable)
        {
            // Only a real change of state fires OnEnable or OnDisable.
            if (Enable == enable) return;
            Enable = enable;
            if (enable) OnEnable();
            else OnDisable();
        }

        public T GetParent<T>() where T : Entity
        {
            return Parent as T;
        }

        public T AddComponent<T>(params object[] initData) where T : Component
        {
            return (T)AddComponent(typeof(T), initData);
        }

        public Component AddComponent(Type type, params object[] initData)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            // Attached before Setup so that Setup can reach its entity; IsDefined with inherit
            // true also registers subclasses of marked types.
            component.Attach(this);
            _components.Add(component);
            if (type.IsDefined(typeof(EnableUpdateAttribute), true))
            {
                s_updateComponents.Add(component);
            }
            component.Setup(initData);
            return component;
        }

        public T Publish<T>(T e) where T : class
        {
            // If nothing has ever subscribed, the event is returned unchanged.
            return _eventComponent == null ? e : _eventComponent.Publish(e);
        }

        public void Subscribe<T>(Action<T> action) where T : class
        {
            Subscribe(action, 0);
        }

        public void Subscribe<T>(Action<T> action, int weight) where T : class
        {
            // The event component is created on the first subscription.
            _eventComponent ??= AddComponent<EventComponent>();
            _eventComponent.Subscribe(action, weight);
        }

        public void UnSubscribe<T>(Action<T> action) where T : class
        {
            _eventComponent?.UnSubscribe(action);
        }

        /// <summary>
        /// 每帧调用所有启用的[EnableUpdate]组件的Update
        /// </summary>
        public static void UpdateAll()
        {
            // Iterates a copy so that components added or destroyed during an update don't break
            // enumeration; disabled components, disabled entities and disposed entities are
            // skipped.
            foreach (var component in s_updateComponents.ToArray())
            {
                if (component.Enable && component.Entity.Enable && !component.Entity.IsDisposed)
                    component.Update();
            }
        }

        /// <summary>
        /// Uses the same filtering as UpdateAll but calls LateUpdate.
        /// </summary>
        public static void LateUpdateAll()
        {
            foreach (var component in s_updateComponents.ToArray())
            {
                if (component.Enable && component.Entity.Enable && !component.Entity.IsDisposed)
                    component.LateUpdate();
            }
        }
    }

    /// <summary>
    /// 组件基类，挂在Entity上
    /// </summary>
    public abstract class Component
    {
        public Entity Entity { get; private set; }

        /// <summary>
        /// Starts enabled; SetEnable only flips this flag and fires no callback.
        /// </summary>
        public bool Enable { get; private set; } = true;

        internal void Attach(Entity entity)
        {
            Entity = entity;
        }

        public T GetEntity<T>() where T : Entity
        {
            return Entity as T;
        }

        public virtual void Setup(params object[] initData)
        {
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void SetEnable(bool enable)
        {
            Enable = enable;
        }

        public T Publish<T>(T e) where T : class
        {
            // Forwards the event to the owning entity's event bus.
            return Entity.Publish(e);
        }
    }

    /// <summary>
    /// 标记需要每帧Update的组件类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EnableUpdateAttribute : Attribute
    {
    }
}
