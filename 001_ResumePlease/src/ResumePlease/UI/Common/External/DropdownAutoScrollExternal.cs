/*
 * Keeps the item selected by a gamepad inside its scroll list's viewport by shifting the list
 * content whenever the EventSystem selection moves to a new object. LateUpdate skips items outside
 * a ScrollRect's content. By default it also skips lists with no ancestor whose name holds the
 * keyword, and any device other than a gamepad. It then forces a canvas layout pass and calls
 * ScrollToVisible. _lastSelected limits this work to one run per selection change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Common.External
{
    public class DropdownAutoScrollExternal : MonoBehaviour
    {
        [Header("Dropdown")]
        [SerializeField]
        private Selectable dropdown;

        [Header("设置")]
        [SerializeField]
        private float padding = 8f;

        [SerializeField]
        private bool onlyAffectDropdownList = true;

        /// <summary>
        /// Matched as a substring against each name from the ScrollRect's object up to the root.
        /// </summary>
        [SerializeField]
        private string dropdownListNameKeyword = "Dropdown List";

        [SerializeField]
        private bool onlyActiveInGamepad = true;

        private GameObject _lastSelected;

        private void LateUpdate()
        {
            if (EventSystem.current == null)
                return;

            if (onlyActiveInGamepad)
            {
                if (!GardeRen4unity.SingletonGlobalBehaviour<GameInputController>.HasInstance())
                    return;

                if (GardeRen4unity.SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind != InputDeviceKind.Gamepad)
                    return;
            }

            GameObject current = EventSystem.current.currentSelectedGameObject;

            if (current == null)
                return;

            // _lastSelected is set only after an item passes every check below, so a rejected
            // selection is examined again on later frames.
            if (current == _lastSelected)
                return;

            RectTransform target = current.GetComponent<RectTransform>();

            if (target == null)
                return;

            ScrollRect scrollRect = FindParentScrollRect(target);

            if (scrollRect == null)
                return;

            if (scrollRect.content == null)
                return;

            if (!target.IsChildOf(scrollRect.content))
                return;

            if (onlyAffectDropdownList && !IsDropdownRuntimeList(scrollRect))
                return;

            _lastSelected = current;

            // Forces layout so the bounds read below include items created or resized this frame.
            Canvas.ForceUpdateCanvases();

            ScrollToVisible(scrollRect, target);
        }

        private ScrollRect FindParentScrollRect(Transform child)
        {
            Transform current = child;

            while (current != null)
            {
                ScrollRect scrollRect = current.GetComponent<ScrollRect>();

                if (scrollRect != null)
                    return scrollRect;

                current = current.parent;
            }

            return null;
        }

        private bool IsDropdownRuntimeList(ScrollRect scrollRect)
        {
            Transform current = scrollRect.transform;

            while (current != null)
            {
                if (current.name.Contains(dropdownListNameKeyword))
                    return true;

                current = current.parent;
            }

            return false;
        }

        private void ScrollToVisible(ScrollRect scrollRect, RectTransform target)
        {
            RectTransform viewport =
                scrollRect.viewport != null ? scrollRect.viewport : scrollRect.transform as RectTransform;

            RectTransform content = scrollRect.content;

            Bounds targetBounds =
                RectTransformUtility.CalculateRelativeRectTransformBounds(viewport, target);

            Rect viewportRect = viewport.rect;

            Vector2 moveViewport = Vector2.zero;

            if (scrollRect.vertical)
            {
                // The top is checked before the bottom, so an item taller than the viewport is
                // aligned by its top. Example: viewport yMax 100, item max.y 110, padding 8 gives
                // moveViewport.y = 100 - 118 = -18, which brings the item's top to 92.
                if (targetBounds.max.y + padding > viewportRect.yMax)
                {
                    moveViewport.y = viewportRect.yMax - (targetBounds.max.y + padding);
                }
                else if (targetBounds.min.y - padding < viewportRect.yMin)
                {
                    moveViewport.y = viewportRect.yMin - (targetBounds.min.y - padding);
                }
            }

            if (scrollRect.horizontal)
            {
                if (targetBounds.min.x - padding < viewportRect.xMin)
                {
                    moveViewport.x = viewportRect.xMin - (targetBounds.min.x - padding);
                }
                else if (targetBounds.max.x + padding > viewportRect.xMax)
                {
                    moveViewport.x = viewportRect.xMax - (targetBounds.max.x + padding);
                }
            }

            if (moveViewport == Vector2.zero)
                return;

            // The offset goes from viewport space to world space to the content parent's space,
            // because anchoredPosition is measured in the parent's space.
            Vector3 worldMove = viewport.TransformVector(moveViewport);
            Vector3 contentMove = content.parent.InverseTransformVector(worldMove);

            content.anchoredPosition += new Vector2(contentMove.x, contentMove.y);

            // Clearing inertia stops the ScrollRect from carrying the content on after the jump.
            scrollRect.StopMovement();
            scrollRect.velocity = Vector2.zero;
        }
    }
}
