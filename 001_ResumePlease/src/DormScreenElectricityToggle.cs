/*
 * Shows targetObject while the dorm is without power and hides it while powered. The state is set
 * from saved DormContext data in Start and then follows Event_Dorm_ElectricityChange. Without a
 * target, Start logs an error and returns before subscribing, so nothing changes later.
 */
using System;
using Basic;
using ResumePlease.DormSystem;
using UnityEngine;
using GardeRen.Core.Singletons;

public class DormScreenElectricityToggle : MonoBehaviour
{
    public GameObject targetObject; // 需要控制的UI对象

    void Start()
    {
        if (targetObject == null)
        {
            Debug.LogError($"[DormElectricityObjectToggle] TargetObject 未设置！");
            return;
        }
        // 订阅电力变化事件
        SingletonEntity<DormContext>.Instance?.Subscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
        
        // 初始检查电力状态
        bool isPowerOn = DormContext.SaveData.electricity;
        // Inverted: electricity true hides the object and false shows it.
        targetObject.SetActive(!isPowerOn);
    }
    
    void OnDestroy()
    {
        // 取消电力事件订阅（离开宿舍时DormContext已销毁）
        if (SingletonEntity<DormContext>.HasInstance())
            SingletonEntity<DormContext>.Instance.UnSubscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
    }
    
    /// <summary>
    /// 电力状态变化的事件处理函数
    /// </summary>
    private void OnElectricityChanged(Event_Dorm_ElectricityChange evt)
    {
        // 根据电力开关状态切换GameObject的显示/隐藏
        if (targetObject != null)
        {
            targetObject.SetActive(!evt.electricity);
        }
    }
}
