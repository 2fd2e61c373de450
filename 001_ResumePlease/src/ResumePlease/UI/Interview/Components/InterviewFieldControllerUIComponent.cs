/*
 * Clickable field that raises onSelectAction on a pointer click while it is active and enabled.
 * SetEnabled changes the component's enabled flag, which gates those clicks. Select and DeSelect
 * only show or hide the highlight object and do nothing when it is unassigned.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 可选中字段的点击控制：启用时点击通知选择，选中时显示高亮
    /// </summary>
    public class InterviewFieldControllerUIComponent : MonoBehaviour, IPointerClickHandler
    {
        public GameObject hightLight;

        /// <summary>
        /// Subscribers run with no arguments; with none attached, a click does nothing.
        /// </summary>
        public event Action onSelectAction;

        public void SetEnabled(bool value)
        {
            enabled = value;
        }

        public void Select()
        {
            if (hightLight != null) hightLight.SetActive(true);
        }

        public void DeSelect()
        {
            if (hightLight != null) hightLight.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            onSelectAction?.Invoke();
        }
    }
}
