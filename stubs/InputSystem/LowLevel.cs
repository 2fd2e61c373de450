// Stand-in for the Input System package's low-level state access: InputState.Change writes a control's value.
using System;

namespace UnityEngine.InputSystem.LowLevel
{
    [Flags]
    public enum InputUpdateType
    {
        None = 0,
    }

    public static class InputState
    {
        public static void Change<TState>(InputControl control, TState state, InputUpdateType updateType = default)
            where TState : struct
        {
            if (control is not InputControl<TState> typed)
                throw new ArgumentException($"{control} does not hold a {typeof(TState).Name}", nameof(control));
            typed.WriteValue(state);
        }
    }
}
