/*
 * Fills a warning text from an interview record, choosing a localized "Inspect" entry by result
 * type. A penalty line is appended when the record has one, and a tip sound plays.
 */
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using GardeRen.Localization;

namespace ResumePlease.UI.Interview.Components
{
    public class WarningUIComponent : GameUIComponentBhv
    {
        public TextMeshProUGUI context;
        InspectPointType _pointType;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            context.SetLocalizationFont();
        }
        public void HandelRecord(InterviewRecord record)
        {
            // Both hire results use the label id the inspect manager gives for the current
            // character, so id 3 looks up "Warning_3"; the two trash results use the fixed entries
            // 0 and 1.
            if (record.resultType == InterviewRecord.ResultType.FaultHire || record.resultType == InterviewRecord.ResultType.InspectAndHire)
            {
                _ = record.character.faultModel;
                var labelid = InspectManager.Instance.GetCurrentCharacterWarningLabelId();
                Debug.Log("Warning_" + labelid);
                context.text = GameLocalizationManager.GetTranslation("Inspect", "Warning_" + labelid);
            }
            else if (record.resultType == InterviewRecord.ResultType.PerfectionTrash)
            {
                Debug.Log("拒绝了合格的人");
                context.text = GameLocalizationManager.GetTranslation("Inspect", "Warning_" + 0);
            }
            else if (record.resultType == InterviewRecord.ResultType.FaultTrash)
            {
                Debug.Log("拒绝了不合格的人但没贴感谢理由");
                context.text = GameLocalizationManager.GetTranslation("Inspect", "Warning_" + 1);
            }

            // Other result types leave the text as it was and get only this line; Warning_2 is
            // formatted with the penalty as {0}, so a penalty of 5 fills in 5.
            if (record.penalty != 0)
            {
                context.text += "\n" + string.Format(GameLocalizationManager.GetTranslation("Inspect", "Warning_" + 2), record.penalty);
            }
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Tip4);
        }
    }
}
