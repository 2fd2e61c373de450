/*
 * Shows one conversation line as a bubble whose text comes from the line's localization label, and
 * plays a tip sound when filled. If the object also carries an
 * InterviewFieldControllerUIComponent, the bubble starts unselectable and becomes selectable only
 * for lines marked qaInspect. Picking it passes the bubble to the interview manager's click
 * detector and plays an interaction sound.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.QA;
using ResumePlease.Utils;
using TMPro;
using GardeRen.Core;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class ConversationBubbleUIComponent : GameUIComponentBhv, ICanSelectField
    {
        public TextMeshProUGUI text;

        private InterviewFieldControllerUIComponent _fieldController;

        private InterviewQAItemEnum _qAItemEnum;
        public InterviewQAItemEnum QAItemEnum => _qAItemEnum;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _fieldController = GetComponent<InterviewFieldControllerUIComponent>();
            if (_fieldController != null)
            {
                _fieldController.onSelectAction += DoSelect;

                _fieldController.SetEnabled(false);
            }
        }

        private void DoSelect()
        {
            GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
            GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction3);
        }

        public void Set(ConversationLine line)
        {
            if (line.qaInspect && _fieldController != null)
            {
                _fieldController.SetEnabled(true);
                // Captured when the line is set, so the bubble keeps the QA item that was current
                // at that moment.
                _qAItemEnum = InspectManager.Instance.QAInspectController.CurrentQAItemEnum;
            }

            text.SetLocalizationLabel(line.label);
            GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip6);
        }

        public void DeSelect()
        {
            _fieldController?.DeSelect();
        }

        public void Select()
        {
            _fieldController?.Select();
        }
    }
}
