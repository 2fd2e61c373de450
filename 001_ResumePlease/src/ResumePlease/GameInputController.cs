using System;
using GardeRen4unity;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace ResumePlease
{
    /// <summary>
    /// Owns the game's input actions (PlayerInput) and tracks the kind of device the player last pressed,
    /// raising OnDeviceKindChanged when it changes.
    /// </summary>
    public class GameInputController : SingletonGlobalBehaviour<GameInputController>
    {
        private InputDeviceKind _currentDeviceKind = InputDeviceKind.Keyboard;

        public InputDeviceKind CurrentDeviceKind => _currentDeviceKind;
        public event OnUsingJoystickChanged OnDeviceKindChanged;
        public InputSystem_Actions PlayerInput { get; private set; }

        /// <summary>True in a frame where a button of any device went down.</summary>
        public bool AnyButtonPressedThisFrame
        {
            get
            {
                foreach (var device in InputSystem.devices)
                {
                    if (PressedThisFrame(device))
                        return true;
                }
                return false;
            }
        }

        protected override void DoAwake()
        {
            PlayerInput = new InputSystem_Actions();
            PlayerInput.Enable();
            InputCompat.SetPreferredMouse(Mouse.current);
        }

        private void OnDestroy()
        {
            if (PlayerInput == null)
                return;
            PlayerInput.Disable();
            PlayerInput.Dispose();
            PlayerInput = null;
        }

        private void Update()
        {
            foreach (var device in InputSystem.devices)
            {
                // The virtual mouse is moved by the gamepad, so it does not count as keyboard and mouse.
                if (device.name == "VirtualMouse" || !PressedThisFrame(device))
                    continue;
                SetDeviceKind(device is Gamepad ? InputDeviceKind.Gamepad : InputDeviceKind.Keyboard);
            }
        }

        private static bool PressedThisFrame(InputDevice device)
        {
            foreach (var control in device.allControls)
            {
                if (control is ButtonControl button && button.wasPressedThisFrame)
                    return true;
            }
            return false;
        }

        private void SetDeviceKind(InputDeviceKind kind)
        {
            if (kind == _currentDeviceKind)
                return;
            var old = _currentDeviceKind;
            _currentDeviceKind = kind;
            OnDeviceKindChanged?.Invoke(kind, old);
        }

        /// <summary>Turns the EventSystem's keyboard/gamepad navigation of selectables on or off.</summary>
        public void SetUiNavigateEnabled(bool enable)
        {
            if (EventSystem.current != null)
                EventSystem.current.sendNavigationEvents = enable;
        }

        public void EnableDialogInput()
        {
            PlayerInput.Dialog.Enable();
        }

        /// <summary>The callback gets the press (performed) and the release (canceled).</summary>
        public void Bind(InputAction action, Action<InputAction.CallbackContext> callback)
        {
            action.performed += callback;
            action.canceled += callback;
        }

        public void Unbind(InputAction action, Action<InputAction.CallbackContext> callback)
        {
            action.performed -= callback;
            action.canceled -= callback;
        }
    }
}
