// Stand-in for the engine's start-up and its player window: sets the paths, calls the game's
// [RuntimeInitializeOnLoadMethod] methods as Unity does, and runs a text console on a reader that
// steps the frame loop, in place of the window and the player's hands:
//   show                 the active UI: object paths with their text, toggle/slider/dropdown value
//                        and interactable state, and the sprite of an image
//   click <path>         a pointer click on the object (its path, or the end of it; path#2 for the second of
//                        several), through ExecuteEvents
//   key <name>           presses a key or an input action for one frame
//   hold <path> <seconds> presses the object, keeps it pressed for that long, then releases it
//   drag <from> <to>     drags the object at <from> onto the object at <to>, through ExecuteEvents
//   set <path> <value>   drags a slider, or picks a dropdown option by index, as the user would
//   wait <seconds>       steps the game;  quit  ends it (so does end of input).
// The host may add commands of its own (commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Console commands the host adds: name, then the handler of the rest of the line.</summary>
        public static readonly Dictionary<string, Action<string, TextWriter>> commands = new();

        /// <summary>Resets the world and starts the engine for the given game assembly, up to the first scene.</summary>
        public static void Start(Assembly game, string dataPath, string persistentDataPath)
        {
            EngineLoop.Reset();
            SceneManagement.SceneManager.Reset();
            AssetReader.ClearCache();
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Application.ResetQuit();
            Directory.CreateDirectory(persistentDataPath);
            RuntimeInitializeOnLoadMethodAttribute.RunAll(game, true);
        }

        /// <summary>Calls the AfterSceneLoad initializers, once the first scene's objects exist.</summary>
        public static void SceneStarted(Assembly game) => RuntimeInitializeOnLoadMethodAttribute.RunAll(game, false);

        /// <summary>Reads commands until quit, end of input or Application.Quit.</summary>
        public static void RunConsole(TextReader input, TextWriter output)
        {
            EngineLoop.Step();
            string line;
            while (!Application.isQuitting && (line = input.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                string arg = parts.Length > 1 ? parts[1].Trim() : "";
                switch (parts[0])
                {
                    case "show":
                        Show(output);
                        break;
                    case "click":
                    case "hold":
                        int gap = parts[0] == "hold" ? arg.LastIndexOf(' ') : -1;
                        if (Find(gap > 0 ? arg[..gap] : arg, output) is GameObject target)
                        {
                            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1 };
                            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
                            if (gap > 0) EngineLoop.RunSeconds(float.Parse(arg[(gap + 1)..], CultureInfo.InvariantCulture));
                            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
                            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
                            EngineLoop.Step();
                        }
                        break;
                    case "drag":
                        int split = arg.LastIndexOf(' ');
                        if (split > 0 && Find(arg[..split], output) is GameObject from)
                            Drag(from, () => Find(arg[(split + 1)..], output));
                        break;
                    case "key":
                        if (InputSystem.InputSystem.QueuePress(arg)) EngineLoop.Step(2);
                        else output.WriteLine($"no key or action named {arg}");
                        break;
                    case "set":
                        int cut = arg.LastIndexOf(' ');
                        if (cut > 0 && Find(arg[..cut], output) is GameObject widget)
                        {
                            string value = arg[(cut + 1)..];
                            if (widget.GetComponent<Slider>() is Slider slider && slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
                            else if (widget.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown && dropdown) dropdown.value = int.Parse(value);
                            else output.WriteLine("set works on a slider or a dropdown");
                            EngineLoop.Step();
                        }
                        break;
                    case "wait":
                        EngineLoop.RunSeconds(arg.Length == 0 ? EngineLoop.FrameTime : float.Parse(arg, CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        if (commands.TryGetValue(parts[0], out var command)) command(arg, output);
                        else output.WriteLine($"unknown command: {parts[0]}");
                        break;
                }
                output.Flush();
            }
            if (!Application.isQuitting) Application.Quit();
        }

        /// <summary>
        /// Press, begin drag, move over the target (found once the drag has begun, as what a drag shows can be
        /// the target), drop (on what the hover showed in its place, if it hid the target) and release; the
        /// pointer stays over the target. No target: the drag is let go.
        /// </summary>
        public static void Drag(GameObject from, Func<GameObject> target)
        {
            Vector2 start = from.transform.position;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, useDragThreshold = true, position = start };
            MovePointer(start);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(from, data, ExecuteEvents.pointerDownHandler);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(from);
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            data.dragging = true;
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            EngineLoop.Step();
            var to = target();
            if (to != null)
            {
                Vector2 end = to.transform.position;
                data.delta = end - start;
                data.position = end;
                MovePointer(end);
                EventSystem.pointerOver = to;
                var before = ActiveObjects().ToHashSet();
                for (var t = to.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
                data.delta = Vector2.zero;
                EngineLoop.Step();
                // a target that the hover hid gives its place to the topmost object the hover showed under the pointer
                if (!to.activeInHierarchy)
                    EventSystem.pointerOver = to = ActiveObjects().LastOrDefault(g => !before.Contains(g) && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)g.transform, end)) ?? to;
                ExecuteEvents.ExecuteHierarchy(to, data, ExecuteEvents.dropHandler);
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            EventSystem.pointerOver = null;
            EngineLoop.Step();
        }

        private static void MovePointer(Vector2 position)
        {
            Input.mousePosition = position;
            InputSystem.Mouse.current?.WarpCursorPosition(position);
        }

        private static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;

        private static IEnumerable<GameObject> ActiveObjects() => GameObject.SceneObjects().Where(g => g.activeInHierarchy);

        /// <summary>The active object whose path is the given one or ends with it; "path#2" is the second of several.</summary>
        private static GameObject Find(string path, TextWriter output)
        {
            int hash = path.LastIndexOf('#'), nth = 0;
            if (hash > 0 && int.TryParse(path[(hash + 1)..], out nth)) path = path[..hash];
            var found = ActiveObjects().Where(g => { var p = PathOf(g.transform); return p == path || p.EndsWith("/" + path); }).ToList();
            if (nth > 0 && nth <= found.Count) return found[nth - 1];
            if (found.Count == 1) return found[0];
            output.WriteLine(found.Count == 0 ? $"no active object at {path}" : $"{path} is ambiguous: " + string.Join(", ", found.Select(g => PathOf(g.transform))));
            return null;
        }

        /// <summary>Prints every active widget with its state, every text outside a widget, and every image's sprite.</summary>
        public static void Show(TextWriter output)
        {
            foreach (var go in ActiveObjects())
            {
                string label = go.GetComponentInChildren<TMP_Text>()?.text;
                string line = go.GetComponent<Selectable>() switch
                {
                    Toggle t => $"[Toggle] {(t.isOn ? "on" : "off")} \"{label}\"",
                    Slider s => $"[Slider] {s.value.ToString(CultureInfo.InvariantCulture)}",
                    TMP_Dropdown d => $"[Dropdown] {d.value}: \"{(d.value < d.options.Count ? d.options[d.value].text : "")}\" of {d.options.Count}",
                    Selectable b => $"[{b.GetType().Name}] \"{label}\"",
                    _ => null
                };
                if (line != null)
                {
                    var selectable = go.GetComponent<Selectable>();
                    if (!selectable.IsInteractable()) line += " (not interactable)";
                }
                else if (go.GetComponent<TMP_Text>() is TMP_Text text && text && !string.IsNullOrEmpty(text.text) && go.GetComponentInParent<Selectable>() == null)
                    line = $"\"{text.text}\"";
                else if (go.GetComponent<Image>() is Image image && image && image.sprite != null)
                    line = $"[Image] {image.sprite.name}";
                if (line != null) output.WriteLine($"{PathOf(go.transform)} {line}");
            }
        }
    }
}
