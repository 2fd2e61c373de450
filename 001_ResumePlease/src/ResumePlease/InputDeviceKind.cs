/*
 * Input device kinds, plus a change callback that receives the new value before the old.
 */
namespace ResumePlease
{
    public enum InputDeviceKind
    {
        Unknown,
        Keyboard,
        Gamepad
    }

    public delegate void OnUsingJoystickChanged(InputDeviceKind newValue, InputDeviceKind oldValue);
}
