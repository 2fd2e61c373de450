/*
 * Marks a clickable room area. The optional hover object shows while the pointer is over it, and a
 * click hides it and then invokes onClick.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍房间里可点击的区域（电脑、床、窗户、门），悬停时显示hoverObject
    /// </summary>
    public class DormTriggerRangeUI : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public GameObject hoverObject;
        public Action onClick;

        private void Awake()
        {
            SetHover(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            SetHover(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            SetHover(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The hover is cleared before the callback runs, so it is off even if no pointer-exit
            // event follows the click.
            SetHover(false);
            onClick?.Invoke();
        }

        private void SetHover(bool hover)
        {
            if (hoverObject != null)
            {
                hoverObject.SetActive(hover);
            }
        }
    }
}
