/*
 * Each frame, sets button.interactable from bool temp variables held by DialogSystemManager,
 * according to checkType. A key counts only if it is stored as a bool and is true. The All modes
 * need every key to pass, and the Any modes need at least one. The Disable variants invert the
 * result, so the button locks once the condition holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;

public class InteractableWithDialogVars : MonoBehaviour
{
    public CheckType checkType;
    public Button button;
    public List<string> varKeys;

    private void Update()
    {
        if (checkType == CheckType.AllKeyNeedTrue)
        {
            // TrueForAll on an empty list returns true, while Exists on an empty list returns
            // false.
            button.interactable = varKeys.TrueForAll(key =>
                SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(key, out bool value) && value);

            return;
        }

        if (checkType == CheckType.AllKeyNeedTrueDisable)
        {
            button.interactable = !varKeys.TrueForAll(key =>
                SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(key, out bool value) && value);

            return;
        }

        if (checkType == CheckType.AnyKeyNeedTrue)
        {
            button.interactable = varKeys.Exists(key =>
                SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(key, out bool value) && value);

            return;
        }

        if (checkType == CheckType.AnyKeyNeedTrueDisable)
        {
            button.interactable = !varKeys.Exists(key =>
                SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(key, out bool value) && value);

            return;
        }
    }

    public enum CheckType
    {
        AllKeyNeedTrue,
        AnyKeyNeedTrue,
        AllKeyNeedTrueDisable,
        AnyKeyNeedTrueDisable,
    }
}
