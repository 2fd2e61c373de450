/*
 * Drives a right-hand panel that switches between several sub-panels through a row of buttons, and
 * slides itself in or out through an Animator. On awake it records each button's starting sprite.
 * It hides the mail button and panel when the level config turns department mail off. It wires
 * hover and click sounds and a click handler that calls SetState, then selects News. SetState
 * treats one state as selected: its panel is shown, its button is locked and given its pressed
 * sprite, and the other entries are hidden and restored.
 */
using ResumePlease.Interview.Level;
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen4unity;

namespace ResumePlease.UI.SecondaryRight
{
    public class SecondaryRightPanelUI : GameUIComponentBhv
    {
        public enum SecondaryRightPanelState
        {
            News,
            InternalComms,
            Mail,
            Tutorial,
            Wiki,
            Manual
        }
        [Serializable]
        public class StateInfo
        {
            public SecondaryRightPanelState state;
            public Button button;
            public GameObject panel;
        }
        [SerializeField]
        private AudioTagEnum tagEnum;
        /// <summary>
        /// Each entry pairs a state with its button and an optional panel; SetState reads the
        /// button of every entry, so every entry needs a button assigned.
        /// </summary>
        [SerializeField]
        private List<StateInfo> stateButtons;
        /// <summary>
        /// Name of the Animator bool parameter that SetEnable writes.
        /// </summary>
        [SerializeField]
        private string _rightOnVar;
        private ButtonAudioSetting _setting;
        /// <summary>
        /// Filled in OnCmpAwake so the unselected look can be restored after a pressed sprite was
        /// applied; buttons without an Image have no entry and keep whatever sprite they show.
        /// </summary>
        private readonly Dictionary<Button, Sprite> _defaultButtonSprites = new Dictionary<Button, Sprite>();
        public bool IsShowing => _isShowing;
        private bool _isShowing;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _setting = SingletonGlobalBehaviour<GameAudioManager>.Instance.GetAudioSetting(tagEnum) as ButtonAudioSetting;
            // 记录每个按钮图片原始 sprite，用于从「选中」变为「未选中」时恢复
            foreach (var stateInfo in stateButtons)
            {
                if (stateInfo == null || stateInfo.button == null || stateInfo.button.image == null)
                    continue;
                _defaultButtonSprites[stateInfo.button] = stateInfo.button.image.sprite;
            }
            // The sprite map is complete before the SetState(News) call below, which relies on it
            // to restore originals.
            foreach (var stateInfo in stateButtons)
            {
                // 邮件按钮的显隐由关卡配置 enableDepartmentMail 控制
                if (stateInfo.state == SecondaryRightPanelState.Mail)
                {
                    if (LevelManager.Instance.LevelConfig.enableDepartmentMail)
                    {
                        stateInfo.button.gameObject.SetActive(true);
                    }
                    else
                    {
                        stateInfo.button.gameObject.SetActive(false);
                        if (stateInfo.panel != null)
                        {
                            stateInfo.panel.SetActive(false);
                        }
                        // A disabled mail entry skips the sound and click wiring, so its button
                        // gets no listeners.
                        continue;
                    }
                }
                // GetOrAddComponent reuses an EventTrigger already on the button; the
                // pointer-enter entry plays the hover sound from the audio setting fetched above.
                var trigger = stateInfo.button.gameObject.GetOrAddComponent<EventTrigger>();
                var entry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerEnter
                };

                entry.callback.AddListener((data) =>
                {
                    _setting.buttonHover.Play();
                });
                trigger.triggers.Add(entry);
                // The state is copied into a local so each click handler keeps the value of its
                // own entry.
                var capturedState = stateInfo.state;
                stateInfo.button.onClick.AddListener(() =>
                {
                    SetState(capturedState);
                    _setting.buttonClick.Play();
                }
                );
            }
            // News is the selected panel once the component has woken.
            SetState(SecondaryRightPanelState.News);
        }

        public void SetState(SecondaryRightPanelState state)
        {
            foreach (var stateInfo in stateButtons)
            {
                bool isSelected = stateInfo.state == state;
                // The selected button is made non-interactable, so clicking it again does nothing.
                stateInfo.button.interactable = !isSelected;
                if (stateInfo.panel != null)
                {
                    stateInfo.panel.SetActive(isSelected);
                }
                Image image = stateInfo.button != null ? stateInfo.button.image : null;
                if (image != null)
                {
                    if (isSelected)
                    {
                        // Falls back to the recorded original when the button's sprite state has
                        // no pressed sprite.
                        Sprite pressedSprite = stateInfo.button.spriteState.pressedSprite;
                        if (pressedSprite != null)
                        {
                            image.sprite = pressedSprite;
                        }
                        else
                        {
                            if (_defaultButtonSprites.TryGetValue(stateInfo.button, out var original))
                            {
                                image.sprite = original;
                            }
                        }
                    }
                    else
                    {
                        // Unselected buttons always go back to their recorded sprite, undoing any
                        // earlier pressed sprite.
                        if (_defaultButtonSprites.TryGetValue(stateInfo.button, out var original))
                        {
                            image.sprite = original;
                        }
                    }
                }
            }
        }

        public void SetEnable(bool enable)
        {
            // Repeated calls with the same value return early and leave the Animator untouched.
            if(_isShowing == enable) return;
            _isShowing = enable;
            GetComponent<Animator>().SetBool(_rightOnVar, enable);
        }
    }
}
