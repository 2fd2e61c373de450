/*
 * Game UI manager over the framework's generic one. Panel prefabs come from GameResourceManager's
 * uiPrefabDict, and Setup registers the Loading panel as a global panel.
 * PushPanelKeepCurrentAsBackground pushes a panel while leaving the one beneath it visible and
 * sorted behind.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen4unity.UI;
using ResumePlease.UI;

namespace ResumePlease
{
    public class GameUIManager : BaseUnityUIManager<UIPanelEnum, GameUIPanelBhv, GameUIManager>
    {
        public override GameObject GetPanelPrefab(UIPanelEnum panelEnum)
        {
            return SingletonEntity<GameResourceManager>.Instance.uiPrefabDict[panelEnum];
        }

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        /// <summary>
        /// 推入一个 Panel 作为“当前界面”，同时保持上一个 Panel 也可见（例如作为背景）。
        /// 推入的 Panel 会尽量保证它的 Canvas 排序比上一个更靠后。
        /// </summary>
        public GameUIPanelBhv PushPanelKeepCurrentAsBackground(UIPanelEnum panelEnum, params object[] list)
        {
            // Captured before the push, since afterwards the topmost panel is the pushed one.
            var previousTopPanel = GetTopmostPanel();
            var pushedPanel = PushPanel(panelEnum, list);
            KeepPanelVisibleAsBackground(previousTopPanel, pushedPanel);
            return pushedPanel;
        }

        private void KeepPanelVisibleAsBackground(GameUIPanelBhv previousTopPanel, GameUIPanelBhv pushedPanel)
        {
            // A missing panel or canvas, or pushing the panel that is already on top, leaves
            // visibility and sorting untouched.
            if (previousTopPanel == null) return;
            if (pushedPanel == null) return;
            if (previousTopPanel == pushedPanel) return;
            if (previousTopPanel.CanvasGameObject == null) return;
            if (pushedPanel.CanvasGameObject == null) return;

            // 恢复背景界面（常见场景：下层事件界面在 Panel 层被隐藏了）
            previousTopPanel.CanvasGameObject.SetActive(true);

            // 同时确保：上一个界面在下面
            var previousCanvas = previousTopPanel.CanvasGameObject.GetComponent<Canvas>();
            var pushedCanvas = pushedPanel.CanvasGameObject.GetComponent<Canvas>();
            if (previousCanvas != null && pushedCanvas != null)
            {
                // Both canvases need overrideSorting so their own sortingOrder applies instead of
                // the parent's.
                previousCanvas.overrideSorting = true;
                pushedCanvas.overrideSorting = true;
                // Example: a pushed order of 0 becomes 1, with the previous canvas at 0. A pushed
                // order of 5 stays 5, with the previous canvas at 4.
                var targetOrder = Mathf.Max(pushedCanvas.sortingOrder, 1);
                pushedCanvas.sortingOrder = targetOrder;
                previousCanvas.sortingOrder = targetOrder - 1;
            }
        }

        public void Setup()
        {
            _loadingPanel = SingletonEntity<GameUIManager>.Instance.AddGlobalPanel(UIPanelEnum.Loading) as LoadingPanel;
        }

        private LoadingPanel _loadingPanel;
    }
}
