/*
 * Static helpers over the Input System that stand in for old Input calls, built around an optional
 * preferred mouse. When one is set, clicks and pointer position read only that device. Otherwise a
 * click from any mouse counts, and the pointer comes from whichever mouse moved this frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ResumePlease;
using GardeRen4unity;

public static class InputCompat
{
    static Mouse _preferredMouse; // 由 GameInputController 初始化時設定

    public static void SetPreferredMouse(Mouse m)
    {
        _preferredMouse = m;
    }

    public static bool AnyKeyDown()
    {
        return GameInputController.Instance.AnyButtonPressedThisFrame;
    }


    public static bool LeftClickDown()
    {
        // 有偏好裝置就用偏好的，避免被別的滑鼠吃掉
        if (_preferredMouse != null)
            return _preferredMouse.leftButton.wasPressedThisFrame;

        // 否則掃描所有滑鼠裝置，左鍵按下就算
        foreach (var dev in InputSystem.devices)
        {
            if (dev is Mouse m && m.leftButton.wasPressedThisFrame)
                return true;
        }
        return false;
    }

    public static Mouse ResolveMouse()
    {
        // 有偏好就用偏好的（通常是你登錄時判定的那支）
        if (_preferredMouse != null) return _preferredMouse;

        // 退而求其次：找目前有在動的那支 Mouse
        foreach (var dev in InputSystem.devices.OfType<Mouse>())
        {
            // A squared delta above 0.0001 means the mouse moved more than 0.01 pixels this frame;
            // the first moving mouse in device order wins.
            if (dev != null && dev.delta.ReadValue().sqrMagnitude > 0.0001f)
                return dev;
        }
        // 最後再退回 current（可能抓到無線滑鼠）
        return Mouse.current;
    }

    // 取代 Input.mousePosition
    public static Vector2 PointerPos()
    {
        // 用實際有動作的滑鼠
        Mouse m = ResolveMouse();
        // With no mouse at all, the position is (0, 0).
        if (m == null) return Vector2.zero;

        return m.position.ReadValue();
    }
    public static bool GetKeyDown(Key key)
    {
        // Returns false when no keyboard is connected.
        return Keyboard.current != null && Keyboard.current[key].wasPressedThisFrame;
    }
    /// <summary>
    /// 简易鼠标点击方法
    /// </summary>
    public static void SimulatePointerClick(Button targetButton)
    {
        // The click is sent straight to the button's handlers without a raycast, so no other UI in
        // front of it can intercept it. A null button does nothing.
        if (targetButton != null)
        {
            // 创建指针事件数据
            PointerEventData pointerData = new PointerEventData(EventSystem.current);

            // 执行点击
            ExecuteEvents.Execute(targetButton.gameObject, pointerData, ExecuteEvents.pointerClickHandler);
        }
    }
}
