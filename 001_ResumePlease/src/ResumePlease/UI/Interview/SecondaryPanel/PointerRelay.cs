/*
 * Forwards EventSystem enter, exit, down and up events on its object to public delegates, so
 * another component can react to this object's pointer events. An event with no subscriber is
 * dropped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Interview.SecondaryPanel
{
    public class PointerRelay : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public Action<PointerEventData> onEnter;
        public Action<PointerEventData> onExit;
        public Action<PointerEventData> onDown;
        public Action<PointerEventData> onUp;

        public void OnPointerEnter(PointerEventData eventData) => onEnter?.Invoke(eventData);
        public void OnPointerExit(PointerEventData eventData) => onExit?.Invoke(eventData);
        public void OnPointerDown(PointerEventData eventData) => onDown?.Invoke(eventData);
        public void OnPointerUp(PointerEventData eventData) => onUp?.Invoke(eventData);
    }
}
