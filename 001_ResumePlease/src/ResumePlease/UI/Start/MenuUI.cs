/*
 * A menu that adds itself to its panel when enabled and removes itself when disabled. It waits
 * frame by frame until Panel is set before adding itself. When the current device is a gamepad, it
 * also selects the first control so gamepad navigation has a starting point.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen4unity;
using Object = UnityEngine.Object;

namespace ResumePlease.UI.Start
{
    public class MenuUI : GameUIComponentBhv
    {
        [SerializeField] private GameObject _firstSelected;

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(WaitForPanel());
        }

        private IEnumerator WaitForPanel()
        {
            // Panel can still be null in the first frames after enabling, so registration is
            // delayed until it is set.
            while (Panel == null)
                yield return null;
            if (GameInputController.Instance.CurrentDeviceKind == InputDeviceKind.Gamepad)
                EventSystem.current.SetSelectedGameObject(GetFirstSelected());
            Panel.AddMenu(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (Panel != null)
                Panel.RemoveMenu(this);
        }

        /// <summary>
        /// Subclasses can override this to choose a different first control.
        /// </summary>
        public virtual GameObject GetFirstSelected()
        {
            return _firstSelected;
        }
    }
}
