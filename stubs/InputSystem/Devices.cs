// Stand-in for the Input System package's devices and controls: Keyboard, Mouse, Gamepad, their button
// and vector controls, and the Key enum. Each control keeps the frame it was pressed in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        public string name { get; internal set; }
        public string displayName { get; internal set; }
        public InputDevice device { get; internal set; }
        public string path => device == null || device == this ? "/" + name : $"/{device.name}/{name}";

        public override string ToString() => $"{GetType().Name}:{path}";
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue ReadValue();

        internal abstract void WriteValue(TValue value);
    }

    public class InputDevice : InputControl
    {
        private readonly List<InputControl> m_Children = new();

        public InputDevice() => device = this;

        public IReadOnlyList<InputControl> allControls => m_Children;
        public bool added => InputSystem.s_devices.Contains(this);

        /// <summary>Makes this the device of its kind that Keyboard/Mouse.current return.</summary>
        public virtual void MakeCurrent() { }

        internal virtual void OnRemoved() { }

        protected T Add<T>(string controlName, string display = null) where T : InputControl, new()
        {
            var c = new T { name = controlName, displayName = display ?? controlName, device = this };
            m_Children.Add(c);
            return c;
        }

        /// <summary>The child control at a path relative to the device, e.g. "leftButton" or "dpad/up".</summary>
        internal InputControl FindControl(string controlPath) =>
            m_Children.FirstOrDefault(c => string.Equals(c.name, controlPath, StringComparison.OrdinalIgnoreCase));
    }

    public class Keyboard : InputDevice
    {
        private static Keyboard s_Current;
        private readonly Dictionary<Key, KeyControl> m_Keys = new();

        public static Keyboard current
        {
            get
            {
                InputSystem.Sync();
                return s_Current;
            }
        }

        public AnyKeyControl anyKey { get; }

        public Keyboard()
        {
            anyKey = Add<AnyKeyControl>("anyKey", "Any Key");
            foreach (Key key in Enum.GetValues(typeof(Key)))
            {
                if (key == Key.None) continue;
                var k = Add<KeyControl>(ControlName(key), DisplayName(key));
                k.keyCode = key;
                m_Keys[key] = k;
            }
        }

        public KeyControl this[Key key] =>
            m_Keys.TryGetValue(key, out var k) ? k : throw new ArgumentOutOfRangeException(nameof(key));

        public override void MakeCurrent() => s_Current = this;

        internal override void OnRemoved()
        {
            // When the current keyboard is removed, the last keyboard still in the device list
            // becomes current, or null if none is left; the Input System package instead sets
            // Keyboard.current to null.
            if (s_Current == this) s_Current = InputSystem.s_devices.OfType<Keyboard>().LastOrDefault();
        }

        // Control names as in binding paths: "space", "escape", digits as "1".
        private static string ControlName(Key key)
        {
            string s = key.ToString();
            if (s.StartsWith("Digit")) return s.Substring(5);
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }

        private static string DisplayName(Key key)
        {
            string s = key.ToString();
            return s.StartsWith("Digit") ? s.Substring(5) : s;
        }
    }

    public class Pointer : InputDevice
    {
        public Vector2Control position { get; }
        public Vector2Control delta { get; }

        public Pointer()
        {
            position = Add<Vector2Control>("position", "Position");
            delta = Add<Vector2Control>("delta", "Delta");
        }
    }

    public class Mouse : Pointer
    {
        private static Mouse s_Current;

        public static Mouse current
        {
            get
            {
                InputSystem.Sync();
                return s_Current;
            }
        }

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }

        public Mouse()
        {
            leftButton = Add<ButtonControl>("leftButton", "Left Button");
            rightButton = Add<ButtonControl>("rightButton", "Right Button");
        }

        /// <summary>Moves the pointer; the stand-in has no system cursor, so this sets the position.</summary>
        public void WarpCursorPosition(Vector2 position) => this.position.WriteValue(position);

        public override void MakeCurrent() => s_Current = this;

        internal override void OnRemoved()
        {
            // As with Keyboard, the last mouse still added takes over, whereas the package's Mouse
            // sets current to null when the current mouse is removed.
            if (s_Current == this) s_Current = InputSystem.s_devices.OfType<Mouse>().LastOrDefault();
        }
    }

    /// <summary>Present only once added with InputSystem.AddDevice&lt;Gamepad&gt;().</summary>
    public class Gamepad : InputDevice
    {
        public Gamepad()
        {
            // Only buttons are made, with the d-pad directions as flat children named like
            // "dpad/up"; the package's Gamepad also has stick controls and a d-pad control of its
            // own.
            foreach (var n in new[]
                     {
                         "buttonSouth", "buttonEast", "buttonWest", "buttonNorth", "start", "select", "leftShoulder",
                         "rightShoulder", "leftTrigger", "rightTrigger", "dpad/up", "dpad/down", "dpad/left", "dpad/right"
                     })
                Add<ButtonControl>(n);
        }
    }

    /// <summary>The keys of a keyboard (the members this project uses).</summary>
    public enum Key
    {
        None = 0,
        Space = 1,
        Enter = 2,
        Tab = 3,
        F = 20,
        H = 22,
        N = 28,
        Q = 31,
        S = 33,
        X = 38,
        Digit1 = 41,
        Digit2 = 42,
        Digit3 = 43,
        Digit4 = 44,
        Escape = 60,
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl<float>
    {
        internal bool pressed;
        internal int pressFrame = -1;

        public bool isPressed
        {
            get
            {
                InputSystem.Sync();
                return pressed;
            }
        }

        /// <summary>
        /// Counts in Time.frameCount rather than in the package's own input update count.
        /// </summary>
        public bool wasPressedThisFrame
        {
            get
            {
                InputSystem.Sync();
                return pressFrame == Time.frameCount;
            }
        }

        /// <summary>
        /// Always 1 or 0: a written 0.3 is stored as released and reads back as 0, where the
        /// package's ButtonControl returns the stored value itself, such as 0.3.
        /// </summary>
        public override float ReadValue() => isPressed ? 1f : 0f;

        internal override void WriteValue(float value) => Set(value >= 0.5f, Time.frameCount);

        internal void Set(bool down, int frame)
        {
            if (down == pressed) return;
            pressed = down;
            if (down) pressFrame = frame;
        }

        internal void Clear()
        {
            pressed = false;
            pressFrame = -1;
        }
    }

    public class KeyControl : ButtonControl
    {
        public Key keyCode { get; internal set; }
    }

    /// <summary>Pressed while any key is; pressed this frame when a key went down this frame.</summary>
    public class AnyKeyControl : ButtonControl
    {
    }

    public class Vector2Control : InputControl<Vector2>
    {
        private Vector2 m_Value;

        public override Vector2 ReadValue()
        {
            InputSystem.Sync();
            return m_Value;
        }

        internal override void WriteValue(Vector2 value) => m_Value = value;
    }
}
