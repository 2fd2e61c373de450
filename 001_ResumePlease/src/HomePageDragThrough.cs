/*
 * Lets a button nested inside a ScrollRect still scroll the list by forwarding drag events that
 * land here to the nearest parent ScrollRect. While a drag is active the button is made
 * non-interactable. The pointer-up also clears the press target, so releasing after a drag does
 * not count as a click. Interaction comes back one frame after the drag ends, through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ResumePlease;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using Random = UnityEngine.Random;

public class HomePageDragThrough : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private ScrollRect scrollRect; // 获取父级的 ScrollRect
    private UnityEngine.UI.Button button; // 获取自身的Button组件
    private bool isDragging = false; // 记录是否正在拖动

    void Start()
    {
        scrollRect = GetComponentInParent<ScrollRect>();
        if (scrollRect == null)
        {
            Debug.LogWarning("UIElementPassThrough: No ScrollRect found in parent hierarchy!");
        }
        
        // 获取自身的Button组件
        button = GetComponent<UnityEngine.UI.Button>();
    }

    // 记录按下
    public void OnPointerDown(PointerEventData eventData)
    {
        // Each new press starts as a potential click; only OnBeginDrag turns it into a drag.
        isDragging = false; // 重置拖动状态
    }

    // 当拖动开始时
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            // Set only when a ScrollRect exists, so without one a drag never suppresses the click.
            isDragging = true; // 标记正在拖动
            scrollRect.OnBeginDrag(eventData);
            
            // 拖动时禁用自身Button的交互
            if (button != null)
            {
                button.interactable = false;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnEndDrag(eventData);
        }
        
        // 拖动结束后延迟重新启用交互，确保不会产生点击事件
        if (button != null)
        {
            // The coroutine defers re-enabling to the next frame, so the button stays
            // non-interactable for any remaining event handling in the release frame.
            StartCoroutine(EnableButtonAfterFrame());
        }
    }
    
    // 当松开鼠标时
    public void OnPointerUp(PointerEventData eventData)
    {
        // 如果正在拖动，则阻止点击事件
        if (isDragging)
        {
            // With pointerPress cleared, the input module no longer matches the press to this
            // release and sends no click.
            eventData.pointerPress = null; // 清除指针按下的引用，阻止点击事件
        }
    }
    
    // 延迟一帧后启用按钮交互
    private IEnumerator EnableButtonAfterFrame()
    {
        yield return null;
        if (button != null)
        {
            button.interactable = true;
        }
    }
}
