// Stand-in for the Input System package's actions: InputAction (button actions bound by control paths),
// InputActionMap, InputActionAsset (read from the .inputactions JSON) and InputBinding. An enabled action
// is updated by InputSystem at the start of each frame and raises started/performed on a press and
// canceled on the release.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string action { get; set; }
        public string groups { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
        /// <summary>
        /// This stub has no binding overrides, so the effective path is always the plain path; in
        /// the Input System an override path, when set, takes its place.
        /// </summary>
        public string effectivePath => path;

        public override string ToString() => $"{action}:{path}";
    }

    public sealed class InputAction
    {
        private readonly List<InputBinding> m_Bindings = new();
        private bool m_Pressed;
        private int m_PressFrame = -1;
        private InputControl m_ActiveControl;

        public string name { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public IReadOnlyList<InputBinding> bindings => m_Bindings;
        public IReadOnlyList<InputControl> controls =>
            m_Bindings.Where(b => !b.isComposite).SelectMany(b => InputSystem.ResolveControls(b.effectivePath)).Distinct().ToList();

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null) => this.name = name;

        internal void AddBinding(InputBinding binding) => m_Bindings.Add(binding);

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            phase = InputActionPhase.Waiting;
            InputSystem.s_enabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            InputSystem.s_enabledActions.Remove(this);
            if (m_Pressed)
            {
                m_Pressed = false;
                Raise(canceled, InputActionPhase.Canceled);
            }
            enabled = false;
            phase = InputActionPhase.Disabled;
        }

        public bool WasPressedThisFrame()
        {
            InputSystem.Sync();
            return m_PressFrame == Time.frameCount;
        }

        /// <summary>
        /// This is the same as WasPressedThisFrame here; in the Input System the two differ for
        /// actions whose interactions perform after the press, such as Hold.
        /// </summary>
        public bool WasPerformedThisFrame() => WasPressedThisFrame();

        /// <summary>The bound control's display name, e.g. "Escape", "1" or "Left Button".</summary>
        public string GetBindingDisplayString(int bindingIndex)
        {
            // This gives only one resolved control's display name, or the text after the last
            // slash when none resolves ("<Keyboard>/escape" gives "escape"); the Input System also
            // joins the parts of a composite and takes display options.
            string path = m_Bindings[bindingIndex].effectivePath ?? "";
            var control = InputSystem.ResolveControls(path).FirstOrDefault();
            return control != null ? control.displayName : path.Substring(path.LastIndexOf('/') + 1);
        }

        internal void Update(int frame)
        {
            bool down = false;
            ButtonControl fresh = null;
            foreach (var b in controls.OfType<ButtonControl>())
            {
                if (!b.pressed) continue;
                down = true;
                if (b.pressFrame == frame) fresh ??= b;
            }
            if (m_Pressed && (!down || fresh != null))
            {
                m_Pressed = false;
                Raise(canceled, InputActionPhase.Canceled);
                phase = InputActionPhase.Waiting;
            }
            if (!m_Pressed && fresh != null && enabled)
            {
                m_Pressed = true;
                m_PressFrame = frame;
                m_ActiveControl = fresh;
                Raise(started, InputActionPhase.Started);
                Raise(performed, InputActionPhase.Performed);
            }
        }

        internal void ClearState()
        {
            m_Pressed = false;
            m_PressFrame = -1;
            if (enabled) phase = InputActionPhase.Waiting;
        }

        private void Raise(Action<CallbackContext> handlers, InputActionPhase newPhase)
        {
            phase = newPhase;
            if (handlers == null) return;
            var context = new CallbackContext(this, newPhase, m_ActiveControl);
            foreach (Action<CallbackContext> h in handlers.GetInvocationList())
            {
                try { h(context); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public override string ToString() => actionMap == null ? name : $"{actionMap.name}/{name}";

        public struct CallbackContext
        {
            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public InputControl control { get; }
            public bool performed => phase == InputActionPhase.Performed;

            internal CallbackContext(InputAction action, InputActionPhase phase, InputControl control)
            {
                this.action = action;
                this.phase = phase;
                this.control = control;
            }
        }
    }

    public sealed class InputActionMap
    {
        private readonly List<InputAction> m_Actions = new();

        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public bool enabled => m_Actions.Any(a => a.enabled);

        public InputActionMap(string name = null) => this.name = name;

        internal void AddAction(InputAction action)
        {
            action.actionMap = this;
            m_Actions.Add(action);
        }

        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            // This matches names only, ignoring case; the Input System also finds an action by its
            // ID.
            var action = m_Actions.FirstOrDefault(a => string.Equals(a.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{nameOrId}' in map '{name}'", nameof(nameOrId));
            return action;
        }

        public void Enable()
        {
            foreach (var a in m_Actions) a.Enable();
        }

        public void Disable()
        {
            foreach (var a in m_Actions) a.Disable();
        }
    }

    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> m_ActionMaps = new();

        /// <summary>Reads an .inputactions JSON text: maps, their actions and the bindings that name them.</summary>
        public static InputActionAsset FromJson(string json)
        {
            // Only names, paths, groups and composite flags are read; the ids, action types,
            // interactions, processors and control schemes in the JSON are skipped, unlike in the
            // Input System.
            var root = JObject.Parse(json);
            var asset = CreateInstance<InputActionAsset>();
            asset.name = (string)root["name"] ?? "";
            foreach (JObject m in root["maps"] ?? new JArray())
            {
                var map = new InputActionMap((string)m["name"]) { asset = asset };
                foreach (JObject a in m["actions"] ?? new JArray())
                    map.AddAction(new InputAction((string)a["name"]));
                foreach (JObject b in m["bindings"] ?? new JArray())
                {
                    var action = map.FindAction((string)b["action"]);
                    action?.AddBinding(new InputBinding
                    {
                        name = (string)b["name"],
                        path = (string)b["path"],
                        action = action.name,
                        groups = (string)b["groups"],
                        isComposite = (bool?)b["isComposite"] ?? false,
                        isPartOfComposite = (bool?)b["isPartOfComposite"] ?? false
                    });
                }
                asset.m_ActionMaps.Add(map);
            }
            return asset;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var map = m_ActionMaps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
                throw new ArgumentException($"No action map '{nameOrId}' in asset '{name}'", nameof(nameOrId));
            return map;
        }

        /// <summary>An action by name ("Pause", first match across the maps) or by "Map/Action".</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction action;
            int slash = actionNameOrId.IndexOf('/');
            if (slash >= 0)
                action = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else
                action = m_ActionMaps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in asset '{name}'", nameof(actionNameOrId));
            return action;
        }

        public void Enable()
        {
            foreach (var m in m_ActionMaps) m.Enable();
        }

        public void Disable()
        {
            foreach (var m in m_ActionMaps) m.Disable();
        }
    }
}
