/*
 * Drives the thanks button. Each frame it derives a status from several checks, in priority order:
 * the level config, whether a character is being interviewed, whether the conversation has
 * finished and whether the document click detector reports a correct selection. SetStatus swaps
 * the button's normal, pressed and highlighted sprites between an active and a disabled set only
 * when the status changes. When the button becomes active from a disabled state, it plays a
 * delayed tip sound. The button stays clickable throughout; Inspect either starts the inspection
 * or publishes a warning tip for the reason, with a matching click or disabled sound.
 */
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 控制感谢按钮是否能按下的UI组件
    /// </summary>
    public class ThankUIComponent : GameUIComponentBhv
    {
        /// <summary>
        /// Last value passed to SetStatus; it starts as None, which counts as active.
        /// </summary>
        public ButtonInteractableStatus status;
        //按钮
        public Button button;
        //激活状态下的贴感谢按钮的图片
        public Sprite thanksActiveSprite;
        //激活状态下的贴感谢按钮的按下后图片
        public Sprite thanksClickSprite;
        //不激活状态下的贴感谢按钮图片
        public Sprite thanksDisableSprite;
        //不激活状态下的贴感谢按钮按下后的图片
        public Sprite thanksDisableClickSprite;

        public DocumentClickDetector ClickDetector
        {
            get => InterviewManager.Instance.clickDetector;
        }

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            button.onClick.AddListener(Inspect);
        }

        void Inspect()
        {
            switch (status)
            {
                // None and CorrectSelect both start the inspection with the active click sound.
                case ButtonInteractableStatus.None:
                case ButtonInteractableStatus.CorrectSelect:
                    InspectManager.Instance.TakeInspect();
                    PlayButtonClickAudio(true);
                    break;
                // A level that disables the button shows the same FaultSelect warning as a wrong
                // selection.
                case ButtonInteractableStatus.LevelConfig:
                    InspectManager.Instance.Publish(new UIEvent_InterviewShowThanksWarningTip(UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
                    PlayButtonClickAudio(false);
                    break;
                case ButtonInteractableStatus.FaultSelect:
                    InspectManager.Instance.Publish(new UIEvent_InterviewShowThanksWarningTip(UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.FaultSelect));
                    PlayButtonClickAudio(false);
                    break;
                // No case matches NoInterviewCharcter, so in that status a click does nothing and
                // plays no sound.
                case ButtonInteractableStatus.InConversation:
                    InspectManager.Instance.Publish(new UIEvent_InterviewShowThanksWarningTip(UIEvent_InterviewShowThanksWarningTip.ThanksWarningType.InConversation));
                    PlayButtonClickAudio(false);
                    break;
            }
        }

        private void PlayButtonClickAudio(bool isActive)
        {
            // If the ThankButton setting is missing or not a ButtonAudioSetting, the cast yields
            // null and nothing plays.
            var audio = GameAudioManager.Instance.GetAudioSetting(AudioTagEnum.ThankButton) as ButtonAudioSetting;
            if (audio != null)
            {
                if (isActive)
                {
                    audio.buttonClick.Play();
                }
                else
                {
                    audio.buttonDisable.Play();
                }
            }
        }

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
            if (!InterviewManager.HasInstance()) return;
            // Earlier checks win, so a level-disabled button reports LevelConfig even during a
            // conversation or with no character.
            if (LevelManager.Instance.LevelConfig != null && LevelManager.Instance.LevelConfig.disableThanksBtn)
            {
                SetStatus(ButtonInteractableStatus.LevelConfig);
            }
            else if (!InterviewManager.Instance.InterviewingCharacter)
            {
                SetStatus(ButtonInteractableStatus.NoInterviewCharcter);
            }
            else if (!ConversationManager.Instance.conversationFinish)
            {
                SetStatus(ButtonInteractableStatus.InConversation);
            }
            else if (InterviewManager.Instance.clickDetector.CorrectSelect())
            {
                SetStatus(ButtonInteractableStatus.CorrectSelect);
            }
            else
            {
                SetStatus(ButtonInteractableStatus.FaultSelect);
            }
        }

        /// <summary>
        /// Because OnCmpUpdate recomputes the status every frame, a value set from outside holds
        /// only until the next update.
        /// </summary>
        public void SetStatus(ButtonInteractableStatus status)
        {
            // Sprites change only when the status changes; the assignment at the end runs either
            // way.
            if (status!=this.status)
            {
                switch (status)
                {
                    case ButtonInteractableStatus.LevelConfig:
                    case ButtonInteractableStatus.FaultSelect:
                    case ButtonInteractableStatus.InConversation:
                    case ButtonInteractableStatus.NoInterviewCharcter:
                        button.GetComponent<Image>().sprite = thanksDisableSprite;
                        var s = button.spriteState;
                        s.pressedSprite = thanksDisableClickSprite;
                        s.highlightedSprite = thanksDisableSprite;
                        button.spriteState = s;
                        break;
                    case ButtonInteractableStatus.None:
                    case ButtonInteractableStatus.CorrectSelect:
                        button.GetComponent<Image>().sprite = thanksActiveSprite;
                        var s2 = button.spriteState;
                        s2.pressedSprite = thanksClickSprite;
                        s2.highlightedSprite = thanksActiveSprite;
                        button.spriteState = s2;
                        // The tip sound plays only when leaving LevelConfig, FaultSelect or
                        // InConversation; going active from None or NoInterviewCharcter plays
                        // nothing.
                        if (this.status == ButtonInteractableStatus.LevelConfig || this.status == ButtonInteractableStatus.FaultSelect || this.status == ButtonInteractableStatus.InConversation)
                        {
                            // The sequence acts as a timer: it waits thanksActiveSoundDelay
                            // seconds, then plays Tip5.
                            DOTween.Sequence().AppendInterval(GameManager.Setting.thanksActiveSoundDelay).OnComplete(() =>
                            {
                                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Tip5);
                            });
                        }

                        break;
                }
            }
            this.status = status;
        }


        public enum ButtonInteractableStatus
        {
            None,
            LevelConfig,
            FaultSelect,
            InConversation,
            CorrectSelect,
            NoInterviewCharcter
        }
    }
}
