/*
 * Unity layer over BaseUIManager that builds panels from prefabs and fits them to a 1920x1080
 * reference layout. GenerateNewPanel instantiates the prefab from GetPanelPrefab and requires a
 * PanelType component on it. Subclasses must override GetPanelPrefab, because the base returns
 * null and that throws. When the prefab root has no Canvas, it wraps the panel in a new hidden
 * overlay canvas with a width-matched scaler and a centered safe-area box, then hands the canvas
 * object to the panel. A shared black letterbox canvas shows behind pushed panels, and global
 * panels survive scene loads.
 */
using System;
using GardeRen.UI;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;

namespace GardeRen4unity.UI
{
    public class BaseUnityUIManager<PanelEnum,PanelType,T>: BaseUIManager<PanelEnum, PanelType, T> where PanelEnum : Enum where PanelType:class, BasePanel<PanelEnum> where T:Entity
    {
        public virtual GameObject GetPanelPrefab(PanelEnum panelEnum) {
            return null;
        }
        public override PanelType AddGlobalPanel(PanelEnum panelEnum)
        {
            PanelType panel = base.AddGlobalPanel(panelEnum);
            // Marks the canvas object persistent across scene loads, which carries the panel with
            // it.
            UnityEngine.Object.DontDestroyOnLoad(panel.CanvasGameObject.gameObject);
            return panel;
        }
        public override PanelType PushPanel(PanelEnum panelType, params object[] list) {
            PanelType currentPanel = base.PushPanel(panelType, list);
            // Camera-space panels hide the black letterbox; every other render mode shows it.
            if (currentPanel.CanvasRenderMode == RenderMode.ScreenSpaceCamera) {
                safeLetterBoxUI.SetActive(false);
                return currentPanel;
            }
            safeLetterBoxUI.SetActive(true);
            return currentPanel;
        }
        private GameObject safeLetterBoxUI;
        protected override PanelType GenerateNewPanel(PanelEnum panelEnum)
        {
            // The letterbox canvas is built lazily, once, on the first panel generated.
            if (safeLetterBoxUI == null) {
                GenerateSafeLetterBoxUI();
            }
            GameObject prefab = GetPanelPrefab(panelEnum);
            if (!prefab)
            {
                throw new Exception($"没有找到代表{panelEnum}的Prefab");
            }
            GameObject panelObject = UnityEngine.Object.Instantiate(prefab);
            PanelType panel = panelObject.GetComponent<PanelType>();

            if (panel == null)
            {
                throw new Exception($"Prefab({prefab.name}) 上找不到 " + typeof(PanelType).Name + " 组件");
            }
            GameObject canvasGameObject;
            Canvas canvas;
            // A prefab whose root already has a Canvas is used as is, without the scaler or safe
            // area added below.
            if (panelObject.TryGetComponent<Canvas>(out Canvas ca))
            {
                canvasGameObject = ca.gameObject;
                canvas = ca;
            }
            else
            {
                canvasGameObject = new GameObject($"UIPanelCanvas_{panelEnum}");
                canvas = canvasGameObject.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                CanvasScaler canvasScaler = canvasGameObject.AddComponent<CanvasScaler>();
                GraphicRaycaster raycaster = canvasGameObject.AddComponent<GraphicRaycaster>();
                ApplyCanvasScaler(canvasScaler);
                // Starts hidden; the panel's OnEnter activates it.
                canvasGameObject.SetActive(false);

                GameObject safeAreaGameObject = new GameObject("ResolutionSafeArea", typeof(RectTransform));
                safeAreaGameObject.transform.SetParent(canvasGameObject.transform, false);

                RectTransform safeAreaRect = safeAreaGameObject.GetComponent<RectTransform>();

                // 安全区尺寸必须等于参考分辨率，确保之后缩放到真实分辨率时不出现边界偏差
                safeAreaRect.anchorMin = new Vector2(0.5f, 0.5f);
                safeAreaRect.anchorMax = new Vector2(0.5f, 0.5f);
                safeAreaRect.pivot = new Vector2(0.5f, 0.5f);
                // Fixed 1920x1080 box centered in the canvas. Example with width matching: at
                // 1920x1200 the canvas is 1200 units tall, leaving 60-unit bars above and below
                // where the letterbox shows. At 2560x1080 the scale is 1.333, the canvas is 810
                // units tall and the box overflows vertically.
                safeAreaRect.sizeDelta = new Vector2(1920, 1080);
                safeAreaRect.anchoredPosition = Vector2.zero;

                panelObject.transform.SetParent(safeAreaGameObject.transform, false);
            }


            // The panel's render mode overrides the overlay mode set above; camera-space canvases
            // also get a CanvasAutoBindCamera.
            canvas.renderMode = panel.CanvasRenderMode;
            if (panel.CanvasRenderMode == RenderMode.ScreenSpaceCamera) {
                canvas.gameObject.AddComponent<CanvasAutoBindCamera>();
            }
            panel.CanvasGameObject = canvasGameObject;

            return panel;
        }

        private void GenerateSafeLetterBoxUI() {
            GameObject safeLetterBoxGameObject = new GameObject("SafeLetterBox");
            Canvas canvas = safeLetterBoxGameObject.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            CanvasScaler canvasScaler = safeLetterBoxGameObject.AddComponent<CanvasScaler>();
            GraphicRaycaster raycaster = safeLetterBoxGameObject.AddComponent<GraphicRaycaster>();
            ApplyCanvasScaler(canvasScaler);

            safeLetterBoxUI = safeLetterBoxGameObject;
            // Sort order -1 draws it behind canvases at the default order 0.
            canvas.sortingOrder = -1;
            GameObject blackBackgroundObject = new GameObject("BlackBackground", typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));
            blackBackgroundObject.transform.SetParent(safeLetterBoxGameObject.transform, false);

            RectTransform blackRect = blackBackgroundObject.GetComponent<RectTransform>();
            blackRect.anchorMin = Vector2.zero;
            // Anchors and zero offsets stretch the black image over the whole canvas.
            blackRect.anchorMax = Vector2.one;
            blackRect.offsetMin = Vector2.zero;
            blackRect.offsetMax = Vector2.zero;

            Image blackImage = blackBackgroundObject.GetComponent<Image>();
            blackImage.color = Color.black;
        }

        private void ApplyCanvasScaler(CanvasScaler canvasScaler)
        {
            // 以 1920x1080 作为参考分辨率，按宽度匹配，实现等比缩放并补充黑边
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.referenceResolution = new Vector2(1920, 1080);
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            canvasScaler.matchWidthOrHeight = 0f; // 宽度决定缩放
        }
    }
}
