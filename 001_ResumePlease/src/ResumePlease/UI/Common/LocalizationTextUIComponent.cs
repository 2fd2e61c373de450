/*
 * Fills a TextMeshPro text from a LocalizationLabel and rewrites two custom tags for the current
 * input device. UpdateLocalization applies optional string.Format args. FilterTextByDevice then
 * keeps only the <device=kind> blocks that match the current device. ReplaceActionText next turns
 * each <input=action> into a sprite tag built from the device kind and the action's binding
 * display string. When either tag appears, the component subscribes to device changes and
 * re-renders uncached text on each change. It unsubscribes on disable or destroy.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using GardeRen4unity;
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;

namespace ResumePlease.UI.Common
{
    public class LocalizationTextUIComponent : GameUIComponentBhv
    {
        private static InputSystem_Actions _actionLookupInputActions;
        /// <summary>
        /// Cache flag of the last full update, reused by OnEnable so it re-renders the same way.
        /// </summary>
        private bool _lastCacheMode = true;
        /// <summary>
        /// When true, the serialized text field is used instead of the TextMeshProUGUI found on
        /// this object.
        /// </summary>
        public bool customText = false;
        [SerializeField]
        private TextMeshProUGUI text;
        public LocalizationLabel label;
        private LocalizationFontUIComponent font;
        
        private object[] formatArgs;

        private bool _init;
        private bool _isDeviceEventBound;
        /// <summary>
        /// True while CallbackUpdateLocalization is attached to the device-change event; it stops
        /// the handler being added or removed twice.
        /// </summary>
        private bool _subscribedToDeviceChange;

        /// <summary>
        /// The lazy .*? with Singleline lets a block span lines and end at the first closing tag,
        /// so "&lt;device=gamepad&gt;A&lt;/device&gt;B&lt;device=keyboard&gt;C&lt;/device&gt;"
        /// gives two matches. kind accepts only lowercase letters.
        /// </summary>
        private static readonly Regex DeviceContentRegex = new Regex(
            @"<device=(?<kind>[a-z]+)>(?<content>.*?)</device>",
            RegexOptions.Compiled | RegexOptions.Singleline);

        private static readonly Regex ActionContentRegex = new Regex(
            @"<input=(?<name>[^>]+)>",
            RegexOptions.Compiled);

        /// <summary>
        /// Init is also reached from OnCmpAwake and OnEnable; the _init flag means only the first
        /// call does any work.
        /// </summary>
        protected override void Awake()
        {
            Init();
        }


        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            Init();
        }


        protected override void OnEnable()
        {
            Init();

            // Rendering again on each enable picks up a device switch made while disabled, and it
            // subscribes again after OnDisable removed the handler.
            if (_init)
                UpdateLocalization(_lastCacheMode);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnbindDeviceChangedEvent();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UnbindDeviceChangedEvent();
        }

        private void Init()
        {
            if (_init)
                return;

            _init = true;

            if (!customText)
                text = gameObject.GetComponent<TextMeshProUGUI>();

            if (text == null)
                throw new Exception("LocalizationTextUIComponent " + gameObject.name + " missing TextMeshProUGUI");

            // Rich text must stay on for the sprite tags from ReplaceActionText to render.
            text.richText = true;
            ApplyInputIconSpriteAsset();
            UpdateLocalization();
        }

        public void SetFormatArgs(params object[] args)
        {
            formatArgs = args;
        }
        
        
        public void UpdateLocalization(bool cache = true)
        {
            if (text == null)
            {
                Init(); // Hope never happen
                return;
            }

            if (label == null)
            {
                text.text = "[" +"NONE"+ " Localization ID]";
                return;
            }

            _lastCacheMode = cache;
            
            if (font == null)
            {
                font = text.gameObject.GetComponent<LocalizationFontUIComponent>();
                if (font == null)
                    font = text.gameObject.AddComponent<LocalizationFontUIComponent>();
            }

            ApplyInputIconSpriteAsset();

            // cache picks label.Value over label.GetValue(); the device-change callback passes
            // false.
            if (cache)
                SetText(label.Value);
            else
                SetText(label.GetValue());
        }


        private void SetText(string labelValue)
        {
            var finalText = labelValue;
            if (formatArgs != null && formatArgs.Length > 0)
            {
                // Format args are applied before the tag filters, so an argument can itself hold
                // device or input tags.
                finalText = string.Format(labelValue, formatArgs);
            }

            text.text = FilterText(finalText);
        }

        private string FilterText(string rawText)
        {
            var filteredText = FilterTextByDevice(rawText);
            return ReplaceActionText(filteredText);
        }

        private string FilterTextByDevice(string rawText)
        {
            // Text with no device tags skips the device lookup and does not subscribe to device
            // changes.
            if (string.IsNullOrEmpty(rawText) || !DeviceContentRegex.IsMatch(rawText))
            {
                return rawText;
            }

            var currentDevice = SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind;
            MatchCollection matches = DeviceContentRegex.Matches(rawText);
            StringBuilder builder = new StringBuilder(rawText.Length);
            var cursor = 0;

            SubscribeToDeviceChangeEventIfNeeded();

            foreach (Match match in matches)
            {
                if (!match.Success)
                {
                    continue;
                }

                builder.Append(rawText, cursor, match.Index - cursor);

                // A block is kept only when its kind parses to the current device. Blocks for
                // unknown kinds or other devices are dropped whole. Kept content is filtered again
                // in case it holds more device tags.
                if (TryParseDeviceKind(match.Groups["kind"].Value, out InputDeviceKind targetDevice) &&
                    targetDevice == currentDevice)
                {
                    builder.Append(FilterTextByDevice(match.Groups["content"].Value));
                }

                cursor = match.Index + match.Length;
            }

            // Appends the text after the last match; with no matches, cursor is still 0 and the
            // whole string is copied.
            builder.Append(rawText, cursor, rawText.Length - cursor);
            return builder.ToString();
        }

        private string ReplaceActionText(string rawText)
        {
            if (string.IsNullOrEmpty(rawText) || !ActionContentRegex.IsMatch(rawText))
            {
                return rawText;
            }

            MatchCollection matches = ActionContentRegex.Matches(rawText);
            StringBuilder builder = new StringBuilder(rawText.Length);
            var cursor = 0;

            SubscribeToDeviceChangeEventIfNeeded();
            foreach (Match match in matches)
            {
                if (!match.Success)
                {
                    continue;
                }

                builder.Append(rawText, cursor, match.Index - cursor);
                string actionName = match.Groups["name"].Value;

                var targetAction = SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.FindAction(
                    actionName, false);

                var content = GetBindingIconKey(actionName);

                // Example: on a gamepad, an action whose display string is "X" becomes <sprite
                // name="Gamepad_X">, which must match a sprite name in the assigned sprite asset.
                builder.Append("<sprite name=\"");
                builder.Append(SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind);
                builder.Append("_").Append(content).Append("\">");

                cursor = match.Index + match.Length;
            }

            builder.Append(rawText, cursor, rawText.Length - cursor);
            return builder.ToString();
        }


        private void SubscribeToDeviceChangeEventIfNeeded()
        {
            if (_subscribedToDeviceChange)
            {
                return;
            }

            // Subscribed lazily from the filters, so only texts holding device or input tags react
            // to device changes.
            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged +=
                CallbackUpdateLocalization;
            _subscribedToDeviceChange = true;
        }

        private void UnbindDeviceChangedEvent()
        {
            if (!_subscribedToDeviceChange)
                return;

            SingletonGlobalBehaviour<GameInputController>.Instance.OnDeviceKindChanged -=
                CallbackUpdateLocalization;
            _subscribedToDeviceChange = false;
        }

        private void CallbackUpdateLocalization(InputDeviceKind newValue, InputDeviceKind oldValue)
        {
            // Unity's bool conversion is false once this component is destroyed; the handler then
            // detaches itself instead of touching the destroyed text.
            if (!this)
            {
                UnbindDeviceChangedEvent();
                return;
            }

            UpdateLocalization(false);
        }


        /// <summary>
        /// Returns the display string of the first non-composite binding for the current device.
        /// For Keyboard and Unknown it takes paths containing Keyboard or Mouse. For Gamepad it
        /// takes paths containing the device kind's name. A missing action or a device with no
        /// match logs an error and returns an empty string, which gives a sprite name ending in
        /// "_".
        /// </summary>
        private string GetBindingIconKey(string actionName)
        {
            var action =
                SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.FindAction(actionName, false);
            var currentDeviceName = SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind.ToString();

            if (action == null)
            {
                Debug.LogError("Action not found: " + actionName + ", localization: " + label.localizationGroup +
                               "/" + label.localizationId);
                return string.Empty;
            }

            // Let's just say we only support basic bindings
            var targetMatchIndex = -1;
            for (var i = 0; i < action.bindings.Count; i++)
            {
                var b = action.bindings[i];
                if (b.isComposite)
                    continue;
                switch (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind)
                {
                    case InputDeviceKind.Unknown:
                    case InputDeviceKind.Keyboard:
                        if (b.effectivePath.Contains("Keyboard") || b.effectivePath.Contains("Mouse"))
                        {
                            targetMatchIndex = i;
                            return action.GetBindingDisplayString(targetMatchIndex);
                        }

                        break;
                    case InputDeviceKind.Gamepad:
                        if (b.effectivePath.Contains(currentDeviceName))
                        {
                            targetMatchIndex = i;
                            return action.GetBindingDisplayString(targetMatchIndex);
                        }

                        break;
                }
            }

            if (targetMatchIndex == -1)
            {
                Debug.LogError("没有找到适配当前设备的绑定: " + actionName + " for device " + currentDeviceName);
                return string.Empty;
            }

            return action.GetBindingDisplayString(targetMatchIndex);
        }

        private bool TryParseDeviceKind(string rawValue, out InputDeviceKind deviceKind)
        {
            // ignoreCase is true, so "gamepad" in the tag parses to InputDeviceKind.Gamepad.
            if (Enum.TryParse(rawValue, true, out deviceKind))
            {
                return true;
            }

            deviceKind = InputDeviceKind.Unknown;
            return false;
        }

        private void ApplyInputIconSpriteAsset()
        {
            text.spriteAsset = InputIconSo.GetIconSo().spriteAsset;
        }
    }
}
