/*
 * When this object is disabled while a gamepad is in use, selects the first entry in
 * onDisableToSelect that is assigned and active in the hierarchy. Later entries are then ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using GardeRen4unity;

namespace ResumePlease.UI.Common
{
  public class OnDisableToSelectGameObject : MonoBehaviour
  {
    [Header("onDisable")]
    public List<GameObject> onDisableToSelect;

    private void OnDisable()
    {
      if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind != InputDeviceKind.Gamepad)
        return;

      foreach (var target in onDisableToSelect)
      {
        if (target != null && target.activeInHierarchy)
        {
          EventSystem.current.SetSelectedGameObject(target);
          break;
        }
      }
    }
  }
}
