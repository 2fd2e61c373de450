/*
 * Drives the side panels around the interview day. The left panel holds the clock-in/off-duty
 * toggle and the overtime button, and the right panel shows news. Both panels open on enable with
 * the level clock paused. The first toggle press clocks in, and later presses settle the day.
 * After the day ends, a next-character click with the conversation over and nobody at the window
 * reopens the panels, offering overtime once if the level allows it. Opening either panel pauses
 * the clock, and closing both restarts it.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using ResumePlease.UI.SecondaryRight;
using GardeRen.Core;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity.Localization;
using GardeRen4unity.UI;

namespace ResumePlease.UI.Interview.SecondaryPanel
{
    public class SecondaryPanelUI : GameUIComponentBhv
    {
        [SerializeField]
        private Animator _leftAnimator;
        [SerializeField]
        private SecondaryRightPanelUI _secondaryRightPanelUI;

        [SerializeField] private LeftButtonUI _endToggleButton;

        public LeftButtonUI continueWorkBtn;
        public LocalizationLabel clockInLabel;
        public LocalizationLabel overtimeLabel;
        public LocalizationLabel offDutyLabel;

        [SerializeField] private GameObject _panelMask;

        private bool _firstClockInDone = false; // For the first time
        private bool _didOvertime = false; // Was there a overtime call or has the player already done an overtime?

        /// <summary>
        /// Set when the end-of-day panels open, so later next-character clicks do not open them
        /// again until overtime clears it.
        /// </summary>
        private bool _endUIShown = false;

        private bool _isCharacterIn = false; // For checking whether it's after the interview

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.Subscribe<UIEvent_OnClickNextCharacter>(OnClickNextCharacter);
            if (_secondaryRightPanelUI)
                GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.Subscribe<UIEvent_SecondaryRightPanelSetState>(OnSecondaryRightPanelSetState);

            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            LevelManager.Instance.Subscribe<Event_UnlockNextButton>(CharacterOut);
        }
        /// <summary>
        /// Runs after OnEnable has opened both panels. The toggle starts as the usable clock-in
        /// button, and overtime stays disabled until the day ends.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (_endToggleButton != null)
            {
                _endToggleButton.SetButtonTMP(clockInLabel);
                _endToggleButton.Interactable = true;
                _endToggleButton.RefreshInteractableGameObject();
                _endToggleButton.onPerformAction += EndToggleButtonPerform;
            }
            if (continueWorkBtn != null)
            {
                continueWorkBtn.SetButtonTMP(overtimeLabel);
                continueWorkBtn.Interactable = false;
                continueWorkBtn.RefreshInteractableGameObject();
                continueWorkBtn.onPerformAction += ContinueWorkPerform;
            }
        }

        /// <summary>
        /// Blocks both left buttons after a press so the action is not triggered again while the
        /// panels close.
        /// </summary>
        private void DisableLeftButtonsInput()
        {
            if (_endToggleButton != null)
            {
                _endToggleButton.Interactable = false;
            }
            if (continueWorkBtn != null)
            {
                continueWorkBtn.Interactable = false;
            }
        }

        /// <summary>
        /// Clears the end-UI flag so the panels can open again at the next day end, and marks
        /// overtime as used so it is not offered again. It then hides both panels, which restarts
        /// the clock.
        /// </summary>
        private void ContinueWorkPerform()
        {
            _endUIShown = false;
            _didOvertime = true;
            if (_panelMask != null) _panelMask.SetActive(false);
            DisableLeftButtonsInput();
            // Perform action:
            LevelManager.Instance.ContinueWork();
            SetPanelState(false, false);
        }

        private void EndToggleButtonPerform()
        {
            // The first press clocks in and hides the panels, and the button is relabelled
            // off-duty two seconds later; every later press settles the day.
            if (!_firstClockInDone)
            {
                if (_panelMask != null) _panelMask.SetActive(false);
                DisableLeftButtonsInput();
                _firstClockInDone = true;
                GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.ClockIn();
                SetPanelState(false, false);
                StartCoroutine(Co_AfterClockInSwitch());
                return;
            }
            DisableLeftButtonsInput();
            GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.Settlement();
        }

        private System.Collections.IEnumerator Co_AfterClockInSwitch()
        {
            yield return new UnityEngine.WaitForSeconds(2f);
            _endToggleButton.SetButtonTMP(offDutyLabel);
        }

        private void OnSecondaryRightPanelSetState(UIEvent_SecondaryRightPanelSetState state)
        {
            if (!_secondaryRightPanelUI) return;

            // The event's contents are not read. The right panel is set to News and its visibility
            // flipped with the left panel hidden, so opening pauses the clock and closing starts
            // it.
            _secondaryRightPanelUI.SetState(SecondaryRightPanelUI.SecondaryRightPanelState.News);

            SetPanelState(false, !_secondaryRightPanelUI.IsShowing);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetPanelState(true, true);
        }

        public void CharacterIn(Event_InterviewCharacterIn eventInstance)
        {
            _isCharacterIn = true;
        }
        public void CharacterOut(Event_UnlockNextButton eventInstance)
        {
            _isCharacterIn = false;
        }
        private void OnClickNextCharacter(UIEvent_OnClickNextCharacter character)
        {
            // Nothing happens here before the day ends.
            if (LevelManager.Instance.DayEnd)
            {
                _endToggleButton.Interactable = true; // Button is open to use at this point:
                _endToggleButton.RefreshInteractableGameObject();
                // Example: the day has ended, the conversation is finished, no interviewee is
                // present and the panels are not yet shown. Overtime is then offered if none was
                // taken and the level enables it, and both panels open with the mask.
                if (!_endUIShown && ConversationManager.Instance.conversationFinish && !_isCharacterIn) // Conversation is finished and Interviewee is not at the window:
                {
                    continueWorkBtn.Interactable = (!_didOvertime && LevelManager.Instance.LevelConfig.enableOvertime);
                    continueWorkBtn.RefreshInteractableGameObject();
                    _endUIShown = true;
                    // Activate Left Panel UI:
                    SetPanelState(true, true);
                    if (_panelMask != null) _panelMask.SetActive(true);
                }
                return;
            }
        }

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
        }

        /// <summary>
        /// Showing either panel pauses the level clock, and only hiding both restarts it. The left
        /// panel moves through the animator's Left in bool, the right through SetEnable.
        /// </summary>
        public void SetPanelState(bool leftShow, bool rightShow)
        {
            if (leftShow || rightShow)
            {
                GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.SecondaryShow);
                LevelManager.Instance.PauseClock();
            }
            else
            {
                GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.SecondaryHide);
                LevelManager.Instance.StartClock();
            }

            if (_leftAnimator != null)
            {
                _leftAnimator.SetBool("Left in", leftShow);
            }

            _secondaryRightPanelUI.SetEnable(rightShow);
        }


        internal bool IsLeftPanelShowing()
        {
            // Reads the same animator bool that SetPanelState writes.
            return _leftAnimator.GetBool("Left in");
        }

        internal bool IsRightPanelShowing()
        {
            return _secondaryRightPanelUI.IsShowing;
        }
    }
}
