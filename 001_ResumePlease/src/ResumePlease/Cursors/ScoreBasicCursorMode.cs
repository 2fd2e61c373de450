/*
 * Drives the cursor over score document fields, with the same scheme as the QA mode. A UI raycast
 * runs at most every 0.1 s and caches whether any hit carries a ScoreDocumentFieldBhv. Each frame
 * the held left button gives Click, a cached hit gives CanSelect, and anything else gives Default,
 * before the base class resolves the image.
 */
using ResumePlease.Interview.Document.Fields.Bhv;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace ResumePlease.Cursors
{
    public class ScoreBasicCursorMode : RsCursorMode
    {
        private float pointerCheckInterval = 0.1f; // 射线检查间隔，降低频繁检查的开销
        private float lastPointerCheckTime = 0f;
        private bool pointerSelectableCached = false;

        public override void UpdateCursor()
        {
            // 间隔检查：鼠标射线不每帧都检查
            if (Time.time - lastPointerCheckTime >= pointerCheckInterval)
            {
                pointerSelectableCached = IsPointerOverSelectCanSelectField();
                lastPointerCheckTime = Time.time;
            }

            // 根据缓存的结果设置鼠标状态：不在可选结果上 -> Default，鼠标按下 -> Click，否则 CanSelect
            if (pointerSelectableCached)
            {
                _state = Input.GetMouseButton(0) ? CursorState.Click : CursorState.CanSelect;
            }
            else
            {
                _state = Input.GetMouseButton(0) ? CursorState.Click : CursorState.Default;
            }
            base.UpdateCursor();
        }

        private bool IsPointerOverSelectCanSelectField()
        {
            if (EventSystem.current == null)
                return false;

            PointerEventData pointerData = new PointerEventData(EventSystem.current)
            {
                position = InputCompat.PointerPos()
            };

            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, results);

            if (results.Count == 0)
                return false;

            // Every raycast hit is tested, not only the front one, and GetComponent looks only at
            // the hit object, not its parents.
            foreach (var result in results)
            {
                var qa = result.gameObject.GetComponent<ScoreDocumentFieldBhv>();
                if (qa!= null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
