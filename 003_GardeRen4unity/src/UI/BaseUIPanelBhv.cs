/*
 * Unity base for UI panels, generic over the panel enum and the component type it registers
 * automatically. OnStart has to run first: it resolves the canvas object, reads its Canvas,
 * creates the component list and registers every matching component below the panel. Components
 * made through CreateComponent are registered the same way. OnEnter and OnExit toggle the canvas
 * object and Enable, and OnDispose disposes all registered components and destroys the canvas
 * object.
 */
using System;
using System.Collections.Generic;
using GardeRen.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GardeRen4unity.UI
{
    public class BaseUIPanelBhv<PanelEnum,CompoentType>:UIBehaviour,BasePanel<PanelEnum> where PanelEnum:Enum where CompoentType:BaseComponent<PanelEnum>
    {
        public GameObject CanvasGameObject { get => _canvasGameObject; set => _canvasGameObject = value; }

        [HideInInspector]
        public Canvas canvas;
        private bool _enable;

        private GameObject _canvasGameObject;
        [SerializeField] protected PanelEnum _panelType;

        public bool Enable => _enable;

        public virtual PanelEnum PanelType 
        {
            get => _panelType;
            set => _panelType = value;
        }

        private bool _isDispose;
        public bool IsDispose {
            get => _isDispose;
            set => _isDispose = value;
        }

        /// <summary>
        /// Returns a new copy on each call, so changing it does not touch the registered list.
        /// </summary>
        public List<BaseComponent<PanelEnum>> Componets => new List<BaseComponent<PanelEnum>>(_componets);

        [SerializeField] public RenderMode renderMode;
        public RenderMode CanvasRenderMode => renderMode;

        private List<BaseComponent<PanelEnum>> _componets;

        public BaseComponent<PanelEnum> Instantiate(GameObject prefab) {
            return CreateComponent(prefab);
        }

        public BaseComponent<PanelEnum> Instantiate(GameObject prefab, Transform parent)
        {
            return CreateComponent(prefab, parent);
        }

        public BaseComponent<PanelEnum> CreateComponent(GameObject prefab,Transform parent) {
            var instance = (GameObject)UnityEngine.Object.Instantiate(prefab, parent);

            // May be null if the prefab root lacks a BaseComponent; children of the configured
            // component type are registered either way.
            var component = instance.GetComponent<BaseComponent<PanelEnum>>();
            AddChildComponents(instance);
            return component;
        }

        public T2 CreateComponent<T2>(T2 prefab,Transform parent) where T2:MonoBehaviour,BaseComponent<PanelEnum> {
            var instance = (T2)UnityEngine.Object.Instantiate(prefab, parent);
            AddChildComponents(instance.gameObject);
            return instance;
        }

        public T2 CreateComponent<T2>(T2 prefab) where T2 : MonoBehaviour, BaseComponent<PanelEnum> {
            return CreateComponent(prefab, this.transform);
        }
        public BaseComponent<PanelEnum> CreateComponent(GameObject prefab)
        {
            return CreateComponent(prefab, this.transform);
        }
        public void RemoveComponent(BaseComponent<PanelEnum> component)
        {
            _componets.Remove(component);
        }
        public void AddComponent(BaseComponent<PanelEnum> component) {
            // Initialize runs before the component is added to the list, receiving this panel.
            component.Initialize(this);
            _componets.Add(component);
        }

        public virtual void OnStart() {
            if (!_canvasGameObject) {
                // Without an assigned canvas object the parent is used, so such a panel must sit
                // directly under its canvas.
                _canvasGameObject = this.transform.parent.gameObject;
            }
            canvas = _canvasGameObject.GetComponent<Canvas>();
            _componets = new List<BaseComponent<PanelEnum>>();
            AddChildComponents(this.gameObject);
        }

        void AddChildComponents(GameObject gameObject) {
            // Includes inactive objects and the root itself, so hidden components are registered
            // too.
            var children=gameObject.GetComponentsInChildren<CompoentType>(true);
            for (int index = 0; index < children.Length; index++)
            {
                AddComponent(children[index]);
            }
        }
        

        public virtual void OnUpdate()
        {

        }

        public virtual void OnEnter(params object[] list)
        {
            _enable = true;
            _canvasGameObject.SetActive(true);
        }

        public virtual void OnExit()
        {
            _enable = false;
            _canvasGameObject.SetActive(false);
        }

        public virtual void OnDispose()
        {
            _enable = false;
            _isDispose = true;
            // Iterates a copy so that a component removing itself through RemoveComponent during
            // Dispose cannot break the loop.
            var list = new List<BaseComponent<PanelEnum>>(_componets);
            foreach (var component in list)
            {
                component.Dispose();
            }

            // Destroying the canvas object also destroys the panel when the panel is its child, as
            // OnStart's default assumes.
            Destroy(_canvasGameObject);
            _canvasGameObject = null;
        }
    }
}
