/*
 * Forwards a pointer click on a purchased dorm item to whatever callback the owner assigned; with
 * none assigned, the click does nothing.
 */
using System;
using UnityEngine.EventSystems;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍里可点击的已购物品，点击时调用clickCallBack
    /// </summary>
    public class DormCommdityItemUI : GameUIComponentBhv, IPointerClickHandler
    {
        public Action clickCallBack;

        public void OnPointerClick(PointerEventData eventData)
        {
            clickCallBack?.Invoke();
        }
    }
}
