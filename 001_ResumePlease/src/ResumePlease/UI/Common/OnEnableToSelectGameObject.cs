/*
 * Gives gamepad focus to onEnalbeToSelect when this object is enabled with a gamepad active. It
 * does so again whenever the device kind switches to gamepad while the object is enabled. The
 * device-change handler is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using GardeRen4unity;

namespace ResumePlease.UI.Common
{
  public class OnEnableToSelectGameObject : MonoBehaviour
  {
    public GameObject onEnalbeToSelect;

    private void OnEnable()
    {
      if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
        EventSystem.current.SetSelectedGameObject(onEnalbeToSelect);

      SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged += OnDeviceKindChanged;
    }

    private void OnDeviceKindChanged(InputDeviceKind newValue, InputDeviceKind oldValue)
    {
      if (newValue == InputDeviceKind.Gamepad)
        EventSystem.current.SetSelectedGameObject(onEnalbeToSelect);
    }


    private void OnDisable()
    {
      SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnDeviceKindChanged;
    }
  }
}
