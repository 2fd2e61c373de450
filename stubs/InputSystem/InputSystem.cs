// Stand-in for the Input System package's InputSystem class: the device list and the per-frame update,
// run at the start of each frame (EngineLoop.onBeforeUpdate). There is no hardware: the host presses
// controls with QueuePress (a key, a control path or an enabled action's name) for one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly List<InputDevice> s_devices = new();
        internal static readonly List<InputAction> s_enabledActions = new();
        private static readonly List<ButtonControl> s_queue = new();
        private static readonly List<ButtonControl> s_held = new();
        private static int s_tickFrame = -1;

        static InputSystem()
        {
            AddDevice<Keyboard>();
            AddDevice<Mouse>();
        }

        /// <summary>A copy of the device list, so a device may be added or removed while it is walked.</summary>
        public static IReadOnlyList<InputDevice> devices
        {
            get
            {
                Sync();
                return s_devices.ToArray();
            }
        }

        public static TDevice AddDevice<TDevice>(string name = null) where TDevice : InputDevice
        {
            var device = (TDevice)Activator.CreateInstance(typeof(TDevice), true);
            device.name = name ?? typeof(TDevice).Name;
            device.displayName = device.name;
            AddDevice(device);
            return device;
        }

        public static void AddDevice(InputDevice device)
        {
            if (!s_devices.Contains(device)) s_devices.Add(device);
            device.MakeCurrent();
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (!s_devices.Remove(device)) return;
            foreach (var c in device.allControls.OfType<ButtonControl>()) c.Clear();
            device.OnRemoved();
        }

        /// <summary>Stand-in: the control goes down in the next frame and up in the frame after.</summary>
        public static void QueuePress(ButtonControl control)
        {
            Hook();
            s_queue.Add(control);
        }

        /// <summary>
        /// Stand-in for the host's console: presses for one frame a key ("space", "Escape", "1"), a control path
        /// ("&lt;Mouse&gt;/leftButton", "leftButton") or the first bound control of an enabled action ("Pause",
        /// "UI/Pause"). False if nothing matches.
        /// </summary>
        public static bool QueuePress(string name)
        {
            Sync();
            var control = FindButton(name);
            if (control == null) return false;
            QueuePress(control);
            return true;
        }

        private static ButtonControl FindButton(string name)
        {
            name = name.Trim();
            if (name.StartsWith("<")) return ResolveControls(name).OfType<ButtonControl>().FirstOrDefault();
            if (Enum.TryParse(name, true, out Key key) && Enum.IsDefined(typeof(Key), key) && key != Key.None &&
                !int.TryParse(name, out _))
                return Keyboard.current[key];
            foreach (var device in s_devices)
                if (device.FindControl(name) is ButtonControl b)
                    return b;
            foreach (var action in s_enabledActions)
            {
                string full = action.actionMap == null ? action.name : action.actionMap.name + "/" + action.name;
                if (!string.Equals(action.name, name, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(full, name, StringComparison.OrdinalIgnoreCase)) continue;
                var b = action.controls.OfType<ButtonControl>().FirstOrDefault();
                if (b != null) return b;
            }
            return null;
        }

        /// <summary>The controls a binding path such as "&lt;Keyboard&gt;/escape" names, on every added device.</summary>
        internal static IEnumerable<InputControl> ResolveControls(string path)
        {
            if (string.IsNullOrEmpty(path) || !path.StartsWith("<")) yield break;
            int close = path.IndexOf('>');
            if (close < 0 || close + 2 > path.Length) yield break;
            string layout = path.Substring(1, close - 1);
            string child = path.Substring(close + 2);
            foreach (var device in s_devices.ToArray())
            {
                if (!IsLayout(device.GetType(), layout)) continue;
                var c = device.FindControl(child);
                if (c != null) yield return c;
            }
        }

        private static bool IsLayout(Type type, string layout)
        {
            for (; type != null && type != typeof(InputControl); type = type.BaseType)
                if (string.Equals(type.Name, layout, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        private static void Hook()
        {
            EngineLoop.onBeforeUpdate -= Update;
            EngineLoop.onBeforeUpdate += Update;
        }

        /// <summary>Runs this frame's update if the frame loop has not (the hook is dropped by EngineLoop.Reset).</summary>
        internal static void Sync()
        {
            if (s_tickFrame == Time.frameCount) return;
            Hook();
            Update();
        }

        private static void Update()
        {
            int frame = Time.frameCount;
            if (frame == s_tickFrame) return;
            if (frame < s_tickFrame) Clear();
            s_tickFrame = frame;

            foreach (var c in s_held) c.Set(false, frame);
            s_held.Clear();
            foreach (var mouse in s_devices.OfType<Pointer>()) mouse.delta.WriteValue(Vector2.zero);
            foreach (var c in s_queue.ToArray())
            {
                if (c.pressed) c.Set(false, frame);
                c.Set(true, frame);
                s_held.Add(c);
                if (c.device != null && c.device.added) c.device.MakeCurrent();
            }
            s_queue.Clear();

            foreach (var keyboard in s_devices.OfType<Keyboard>())
            {
                var keys = keyboard.allControls.OfType<KeyControl>();
                bool down = keys.Any(k => k.pressed);
                if (keys.Any(k => k.pressFrame == frame))
                {
                    keyboard.anyKey.pressed = true;
                    keyboard.anyKey.pressFrame = frame;
                }
                else keyboard.anyKey.Set(down, frame);
            }

            foreach (var action in s_enabledActions.ToArray()) action.Update(frame);
        }

        // A frame count that went back means EngineLoop.Reset: forget what was pressed.
        private static void Clear()
        {
            s_queue.Clear();
            s_held.Clear();
            foreach (var device in s_devices)
            foreach (var c in device.allControls.OfType<ButtonControl>())
                c.Clear();
            foreach (var action in s_enabledActions) action.ClearState();
        }
    }
}
