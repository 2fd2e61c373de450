/*
 * Generic panel contract keyed by an enum panel type. It exposes the panel's canvas and dispose
 * flag, and creates, adds and removes child components from prefabs, optionally under a given
 * parent transform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GardeRen.UI
{
    public interface BasePanel<T> where T : Enum
    {
        T PanelType { get; set; }
        RenderMode CanvasRenderMode { get; }

        GameObject CanvasGameObject { get; set; }

        bool IsDispose { get; set; }

        /// <summary>
        /// The prefab-typed overloads return the created component already typed as its concrete
        /// class.
        /// </summary>
        T2 CreateComponent<T2>(T2 prefab) where T2 : MonoBehaviour, BaseComponent<T>;

        T2 CreateComponent<T2>(T2 prefab, Transform parent) where T2 : MonoBehaviour, BaseComponent<T>;

        BaseComponent<T> CreateComponent(GameObject prefab, Transform parent);

        BaseComponent<T> CreateComponent(GameObject prefab);

        void RemoveComponent(BaseComponent<T> component);

        void AddComponent(BaseComponent<T> component);

        void OnStart();

        void OnUpdate();

        void OnEnter(params object[] list);

        void OnExit();

        void OnDispose();
    }
}
