/*
 * Game panel base that restores gamepad focus. It listens for input device changes while entered
 * and keeps a stack of MenuUI sub-menus. After a device change or a menu push or pop, it selects
 * the first element of the newest menu, or of the panel itself when no menu is open. Focus is set
 * only when the current device is a gamepad.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen4unity;
using GardeRen4unity.UI;

namespace ResumePlease
{
    public class GameUIPanelBhv : BaseUIPanelBhv<UIPanelEnum, GameUIComponentBhv>
    {
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged += OnInputDeviceKindChanged;
        }

        public override void OnExit()
        {
            base.OnExit();
            // Detaching is repeated on exit, destroy and dispose. Removing a handler that is not
            // attached has no effect, so whichever of these runs first detaches it.
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
        }

        public override void OnDispose()
        {
            base.OnDispose();
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
        }

        private void OnInputDeviceKindChanged(InputDeviceKind newValue, InputDeviceKind oldValue)
        {
            // Unity's bool check is false for a destroyed object, so a handler left on a dead
            // panel detaches itself instead of using it.
            if (!gameObject)
            {
                SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -= OnInputDeviceKindChanged;
                return;
            }

            TrySelectFirstOne();
        }

        private List<MenuUI> _menuStack = new List<MenuUI>();

        public void AddMenu(MenuUI menu)
        {
            _menuStack.Add(menu);
            TrySelectFirstOne();
        }

        public void RemoveMenu(MenuUI menu)
        {
            if (_menuStack.Count == 0)
            {
                return;
            }

            // Removes the first matching entry. Focus then falls to the new top menu, or to the
            // panel if none remain.
            _menuStack.Remove(menu);
            TrySelectFirstOne();
        }

        /// <summary>
        /// Returns null here, which clears the selection. Subclasses override it to name their
        /// default element.
        /// </summary>
        protected virtual GameObject GetFirstSelected()
        {
            return null;
        }

        public virtual void TrySelectFirstOne()
        {
            if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind ==
                InputDeviceKind.Gamepad)
            {
                if (_menuStack.Count > 0)
                {
                    EventSystem.current.SetSelectedGameObject(_menuStack.Last().GetFirstSelected());
                    return;
                }

                EventSystem.current.SetSelectedGameObject(GetFirstSelected());
            }
        }
    }
}
