/*
 * The base for UI components owned by a BasePanel. It maps Unity's lifecycle callbacks onto OnCmp
 * hooks, but only between Initialize and Dispose. Before Initialize, Unity's enable, disable and
 * update events are ignored. Initialize and Dispose replay the enable and disable hooks when the
 * object is already active, so the hooks stay paired. Creating child components is handed to the
 * owning panel, so it works only after Initialize.
 */
using System;
using GardeRen.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GardeRen4unity.UI
{
    /// <summary>
    /// 所有UI组件的基类。面板OnStart时Initialize(调用OnCmpAwake)，面板OnDispose时Dispose(调用OnCmpDestroy)；
    /// 初始化后Unity的OnEnable/OnDisable/Update转为OnCmpEnable/OnCmpDisable/OnCmpUpdate
    /// </summary>
    public class BaseUIComponentBhv<T> : UIBehaviour, BaseComponent<T> where T : Enum
    {
        private BasePanel<T> _panel;
        private bool _initialized;

        public BasePanel<T> Panel => _panel;

        public void Initialize(BasePanel<T> basePanel)
        {
            // Calling Initialize again with the same panel does nothing. Passing a different panel
            // runs OnCmpAwake again without a Dispose first.
            if (_initialized && _panel == basePanel) return;
            _panel = basePanel;
            _initialized = true;
            OnCmpAwake();
            // Unity's OnEnable may have fired before initialization, when it was ignored, so the
            // enable hook is sent here instead.
            if (isActiveAndEnabled) OnCmpEnable();
        }

        public void Dispose()
        {
            if (!_initialized) return;
            // 面板销毁时先Disable再Destroy，与Initialize时的OnCmpEnable对称
            if (isActiveAndEnabled) OnCmpDisable();
            // _initialized is cleared before OnCmpDestroy, so a repeated Dispose returns early,
            // and Unity events raised during teardown are ignored.
            _initialized = false;
            OnCmpDestroy();
            _panel = null;
        }

        public BaseComponent<T> CreateComponent(GameObject prefab, Transform parent)
        {
            // Needs Initialize first, because _panel is null until then.
            return _panel.CreateComponent(prefab, parent);
        }

        public T2 CreateComponent<T2>(T2 prefab, Transform parent) where T2 : MonoBehaviour, BaseComponent<T>
        {
            return _panel.CreateComponent(prefab, parent);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_initialized) OnCmpEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_initialized) OnCmpDisable();
        }

        protected virtual void Update()
        {
            if (_initialized) OnCmpUpdate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unity calls OnDisable before OnDestroy, so OnCmpDisable has already run. In Dispose,
            // isActiveAndEnabled is then false, so the disable hook is not sent twice.
            if (!_initialized) return;
            _panel.RemoveComponent(this);
            Dispose();
        }

        public virtual void OnCmpAwake()
        {
        }

        public virtual void OnCmpEnable()
        {
        }

        public virtual void OnCmpDisable()
        {
        }

        public virtual void OnCmpUpdate()
        {
        }

        public virtual void OnCmpDestroy()
        {
        }
    }
}
