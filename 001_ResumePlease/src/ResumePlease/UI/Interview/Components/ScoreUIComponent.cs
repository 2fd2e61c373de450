/*
 * Shows the current character's score and animates it. On each score addition it plays a roll-out,
 * waits the roll-out clip's length, writes CurrentCharacterScore and plays a roll-in. Entering the
 * Score inspect state plays the switch-to animation, and leaving it plays switch-from and cancels
 * any pending roll. A new character resets the text to "0" and jumps to the end of the switch-from
 * state.
 */
using System.Collections;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using TMPro;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class ScoreUIComponent : GameUIComponentBhv
    {
        public TextMeshProUGUI scoreText;

        [SerializeField] private Animator _animator;
        [SerializeField] private string _switchToScoreStateAnimationName;
        [SerializeField] private string _switchFromScoreStateAnimationName;
        [SerializeField] private string _onOldScoreRollOutAnimationName;
        [SerializeField] private string _onNewScoreRollInAnimationName;
        private CharacterEntity character;
        private Coroutine coroutine;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(NextCharacter);
            LevelManager.Instance.scoreRequirementHandler.onAddScore += AddScore;
            InspectManager.Instance.onStateChanged += OnStateChanged;
            scoreText.text = "0";
        }

        protected override void Start()
        {
            base.Start();
            // Normalized time 1 jumps straight to the end of the switch-from clip, so the view
            // starts in its non-score pose without playing the animation.
            _animator.Play(_switchFromScoreStateAnimationName, 0, 1);
        }

        private void OnStateChanged(InspectState oldState, InspectState newState)
        {
            if (newState == InspectState.Score)
            {
                _animator.Play(_switchToScoreStateAnimationName, 0, 0);
            }
            else if (oldState == InspectState.Score)
            {
                _animator.Play(_switchFromScoreStateAnimationName, 0, 0);
                // Stopping the pending roll skips its text update. The old number stays until the
                // next score addition or the next character.
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
            }
        }

        private void AddScore(InterviewScoreItemEnum @enum)
        {
            // 为了动画效果，激活并播放完全退出的动画
            gameObject.SetActive(true);
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction9);
            _animator.Play(_onOldScoreRollOutAnimationName, 0, 0);
            // Update(0) applies the roll-out state at once, so the coroutine reads that clip's
            // length when it starts.
            _animator.Update(0);
            coroutine = StartCoroutine(WaitAndPlayNewScoreAnimation());
        }

        IEnumerator WaitAndPlayNewScoreAnimation()
        {
            yield return  new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);
            // The score is read after the wait. If several additions arrive during a roll-out,
            // each restarts the wait and only the latest total is shown.
            scoreText.text = LevelManager.Instance.scoreRequirementHandler.CurrentCharacterScore.ToString();
            _animator.Play(_onNewScoreRollInAnimationName, 0, 0);
        }
        public override void OnCmpDisable()
        {
            base.OnCmpDisable();
        }

        public override void OnCmpDestroy()
        {
        }

        private void NextCharacter(Event_InterviewCharacterIn character)
        {
            this.character = character.character;
            // Jumps to the end of switch-from and shows "0" for the arriving character without
            // animating.
            _animator.Play(_switchFromScoreStateAnimationName, 0, 1);
            scoreText.text = "0";
        }
    }
}
