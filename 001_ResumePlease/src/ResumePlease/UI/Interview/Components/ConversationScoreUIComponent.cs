/*
 * Lets the player award a score item by selecting the bubble that shows a line carrying it. Set
 * stores the item after the bubble is instantiated. Selection is allowed only while inspection is
 * in the Score state and the item is still unscored, and scoring the item anywhere switches
 * selection off. Selecting calls AddScore on the level's score requirement handler.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen;
using GardeRen.Core;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class ConversationScoreUIComponent : GameUIComponentBhv
    {
        private InterviewScoreItemEnum scoreItemEnum;

        private InterviewFieldControllerUIComponent _fieldController;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _fieldController = GetComponent<InterviewFieldControllerUIComponent>();
            if (_fieldController != null)
            {
                _fieldController.onSelectAction += DoSelect;
                // The component itself is switched off here and back on by DelayEnable shortly
                // after enable; whether it can be selected is governed separately through
                // SetEnabled.
                _fieldController.enabled = false;
            }

            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
            LevelManager.Instance.scoreRequirementHandler.onAddScore += OnAddScore;
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            StartCoroutine(DelayEnable());
        }

        private System.Collections.IEnumerator DelayEnable()
        {
            // Waits 0.01 seconds before turning the field controller back on.
            yield return new UnityEngine.WaitForSeconds(0.01f);
            _fieldController.enabled = true;
        }

        /// <summary>
        /// Fires for every item scored; only a match with this bubble's item turns the controller
        /// component off.
        /// </summary>
        private void OnAddScore(InterviewScoreItemEnum scoreItemEnum)
        {
            if (scoreItemEnum == this.scoreItemEnum)
            {
                _fieldController.enabled = false;
            }
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            InspectManager.Instance.onStateChanged -= OnInspectStateChanged;
            LevelManager.Instance.scoreRequirementHandler.onAddScore -= OnAddScore;
        }

        private void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            if (newState == InspectState.Score)
            {
                // Selectable only while this bubble's item has not been scored yet.
                _fieldController.SetEnabled(!LevelManager.Instance.scoreRequirementHandler.HasScored(scoreItemEnum));
            }
            else
            {
                _fieldController.SetEnabled(false);
            }
        }

        private void DoSelect()
        {
            LevelManager.Instance.scoreRequirementHandler.AddScore(scoreItemEnum, null, true);
            GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction3);
        }

        public void Set(ConversationLine line)
        {
            // A NONE item is logged as an error and the stored item keeps its previous value.
            if (line.scoreItem != InterviewScoreItemEnum.NONE)
            {
                this.scoreItemEnum = line.scoreItem;
            }
            else
            {
                Log.Error("ConversationScoreUIComponent Set scoreItem is NONE");
            }
        }
    }
}
