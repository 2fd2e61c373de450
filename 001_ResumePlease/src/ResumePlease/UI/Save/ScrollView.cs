/*
 * Builds a vertical list of row prefabs from data and, while a gamepad is the current input
 * device, scrolls the content so the selected row stays inside the viewport. Refresh replaces
 * every row and records the content's anchored Y at the top, which EnsureVisible later uses as the
 * lower clamp bound. LateUpdate reacts only when the selection changes: it finds the row holding
 * the selected object and shifts the content by however much that row overflows the viewport.
 * RemoveItem deletes a slot row and, for gamepad input, first moves the selection to a selectable
 * in the next or previous row.
 */
using System;
using System.Collections.Generic;
using GardeRen4unity.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen;
using GardeRen4unity;

namespace ResumePlease.UI.Save
{
    public class ScrollView : MonoBehaviour
    {
        [SerializeField] private Transform content;

        [SerializeField] private GameObject soltLinePrefab;
        [SerializeField] private ScrollRect scrollRect;

        /// <summary>
        /// Row objects in creation order; the neighbour lookup in RemoveItem depends on this index
        /// order.
        /// </summary>
        private List<GameObject> _lineList = new List<GameObject>();
        /// <summary>
        /// Last selection handled by LateUpdate. It is cleared on refresh and on removal, so the
        /// next selection is always processed.
        /// </summary>
        private GameObject _lastSelectedGameObject;
        /// <summary>
        /// Anchored Y captured right after a Refresh layout pass; _hasTopAnchoredPositionY tells
        /// EnsureVisible whether it is valid.
        /// </summary>
        private float _topAnchoredPositionY;
        private bool _hasTopAnchoredPositionY;

        /// <summary>
        /// Returns the list object itself, so changes made by callers affect this view's
        /// bookkeeping.
        /// </summary>
        public List<GameObject> LineListUnsafe => _lineList;

        private void Start()
        {
        }

        private void LateUpdate()
        {
            if (scrollRect == null || content == null)
            {
                return;
            }

            if (!SingletonGlobalBehaviour<GameInputController>.HasInstance()
                || SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind != InputDeviceKind.Gamepad)
            {
                return;
            }

            if (EventSystem.current == null)
            {
                return;
            }

            GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
            // Work is done once per selection change, so holding one selection does not keep
            // scrolling.
            if (selectedObject == null || selectedObject == _lastSelectedGameObject)
            {
                return;
            }

            _lastSelectedGameObject = selectedObject;

            RectTransform targetRect;
            if (TryGetTrackedRect(selectedObject, out targetRect))
            {
                EnsureVisible(targetRect);
            }
        }

        /// <summary>
        /// Rows get their data through an XDataBinder&lt;T&gt; when the prefab has one;
        /// onInstantiate then sees each row.
        /// </summary>
        public void Refresh<T>(List<T> datas, Action<GameObject> onInstantiate) where T : class
        {
            var length = datas.Count;
            content.DestroyChildren();
            _lineList.Clear();
            _lastSelectedGameObject = null;

            for (var i = 0; i < length; i++)
            {
                var soltObj = Instantiate(soltLinePrefab, content);
                soltObj.GetComponent<XDataBinder<T>>()?.SetData(datas[i]);
                onInstantiate?.Invoke(soltObj);
                _lineList.Add(soltObj);
            }

            RectTransform contentRect = content as RectTransform;
            if (contentRect != null)
            {
                // Forces layout so that the recorded anchored Y reflects the rebuilt content, not
                // the layout from before the refresh.
                Canvas.ForceUpdateCanvases();
                LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
                // This position is treated as the top of the list for later clamping.
                _topAnchoredPositionY = contentRect.anchoredPosition.y;
                _hasTopAnchoredPositionY = true;
            }
        }

        public void RemoveItem(SoltHeadData soltData)
        {
            for (int i = 0; i < _lineList.Count; i++)
            {
                var gameObject = _lineList[i];
                var lineUI = gameObject.GetComponent<SoltLineUI>();
                // Matches rows by slot id through the row's data binder; rows without a SoltLineUI
                // are skipped.
                if (lineUI != null && lineUI.dataBinder.Value.id == soltData.id)
                {
                    Debug.Log("删除行，"+ i);
                    // Focus moves before the row is destroyed, while neighbours still have their
                    // old indices. For example, removing index 2 of 4 tries index 3, then index 1.
                    if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
                    {
                        var fallbackSelectedObject = FindSelectableGameObjectAroundLine(i);
                        EventSystem.current.SetSelectedGameObject(fallbackSelectedObject);
                    }

                    // Clearing this lets LateUpdate scroll to the fallback selection.
                    _lastSelectedGameObject = null;
                    Destroy(gameObject.gameObject);
                    // Only the first matching row is removed.
                    _lineList.RemoveAt(i);
                    break;
                }
            }
        }

        public void ForeachItem(Action<GameObject> action)
        {
            foreach (var VARIABLE in _lineList)
            {
                action?.Invoke(VARIABLE);
            }
        }

        private bool TryGetTrackedRect(GameObject selectedObject, out RectTransform targetRect)
        {
            targetRect = null;

            for (int i = 0; i < _lineList.Count; i++)
            {
                GameObject lineObject = _lineList[i];
                if (lineObject == null)
                {
                    continue;
                }

                // The selection counts if it is the row itself or any descendant, such as a button
                // inside the row.
                if (selectedObject != lineObject && !selectedObject.transform.IsChildOf(lineObject.transform))
                {
                    continue;
                }

                targetRect = lineObject.GetComponent<RectTransform>();
                // Stops at the first containing row, returning false if that row has no
                // RectTransform.
                return targetRect != null;
            }

            return false;
        }

        private GameObject FindSelectableGameObjectAroundLine(int removedLineIndex)
        {
            GameObject nextLineSelectable = FindFirstSelectableGameObjectInLine(removedLineIndex + 1);
            if (nextLineSelectable != null)
            {
                return nextLineSelectable;
            }

            // Falls back to the previous row when there is no next row or it has nothing
            // selectable; returns null if neither row does.
            return FindFirstSelectableGameObjectInLine(removedLineIndex - 1);
        }

        private GameObject FindFirstSelectableGameObjectInLine(int lineIndex)
        {
            if (lineIndex < 0 || lineIndex >= _lineList.Count)
            {
                return null;
            }

            GameObject lineObject = _lineList[lineIndex];
            if (lineObject == null)
            {
                return null;
            }

            // Inactive children are included, so each candidate's interactable and active state is
            // checked below.
            Selectable[] selectables = lineObject.GetComponentsInChildren<Selectable>(true);
            for (int i = 0; i < selectables.Length; i++)
            {
                Selectable selectable = selectables[i];
                if (selectable == null || !selectable.IsInteractable())
                {
                    continue;
                }

                GameObject selectableObject = selectable.gameObject;
                if (!selectableObject.activeInHierarchy)
                {
                    continue;
                }

                return selectableObject;
            }

            return null;
        }

        private void EnsureVisible(RectTransform targetRect)
        {
            // Only vertical scrolling is handled.
            if (targetRect == null || !scrollRect.vertical)
            {
                return;
            }

            // Uses the scroll rect's own rect when no viewport is assigned.
            RectTransform viewport = scrollRect.viewport != null
                ? scrollRect.viewport
                : scrollRect.GetComponent<RectTransform>();
            RectTransform contentRect = content as RectTransform;
            if (viewport == null || contentRect == null)
            {
                return;
            }

            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);

            // Target bounds in viewport space, so they compare directly with viewport.rect.
            Bounds targetBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(viewport,
                targetRect);
            Rect viewportRect = viewport.rect;

            float deltaY = 0f;
            // Example: a viewport yMax of 200 and a target top of 260 give deltaY −60, moving the
            // content down 60 so the row's top meets the viewport top. A row below yMin gives a
            // positive delta instead.
            if (targetBounds.max.y > viewportRect.yMax)
            {
                deltaY = viewportRect.yMax - targetBounds.max.y;
            }
            else if (targetBounds.min.y < viewportRect.yMin)
            {
                deltaY = viewportRect.yMin - targetBounds.min.y;
            }

            if (Mathf.Approximately(deltaY, 0f))
            {
                return;
            }

            Vector2 anchoredPosition = contentRect.anchoredPosition;
            anchoredPosition.y += deltaY;

            Bounds contentBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(viewport, contentRect);
            // The scroll range is content height minus viewport height, or zero when the content
            // fits.
            float maxUpwardOffset = Mathf.Max(0f, contentBounds.size.y - viewportRect.height);

            // The clamp runs from the recorded top to the top plus that range. For example, top 0,
            // content 900 and viewport 500 allow 0 to 400.
            float minAllowedAnchoredPositionY = _hasTopAnchoredPositionY
                ? _topAnchoredPositionY
                : contentRect.anchoredPosition.y;
            float maxAllowedAnchoredPositionY = minAllowedAnchoredPositionY + maxUpwardOffset;

            anchoredPosition.y = Mathf.Clamp(anchoredPosition.y, minAllowedAnchoredPositionY,
                maxAllowedAnchoredPositionY);
            contentRect.anchoredPosition = anchoredPosition;
            // Stops inertia so the scroll rect does not carry the content past the placed
            // position.
            scrollRect.StopMovement();
        }
    }
}
