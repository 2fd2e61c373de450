/*
 * Relays the EventSystem's pointer enter and exit callbacks as parameterless C# events, so
 * listeners learn only that the pointer crossed the area, not where or with which pointer.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 指针进入/离开的区域，禁用时不通知
/// </summary>
public class HoverInteractiveArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public event Action onPointerEnter;
    public event Action onPointerExit;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isActiveAndEnabled) return;
        onPointerEnter?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isActiveAndEnabled) return;
        onPointerExit?.Invoke();
    }
}
