/*
 * Handles the CharacterOut state, reached by a Hire or Trash decision. The matching entry handler
 * grades the current interview record, starts the hire or trash conversation and charges a fault
 * against the level's margin or a penalty; it then ends the character's interview and publishes
 * the operation. CharacterOutEntry then logs the record and removes the panel's letters. Each
 * later Update tick waits for the conversation to finish and publishes the character-out and
 * unlock-next events once. NextCharacter then leads to ClearInterview.
 */
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;

namespace ResumePlease.Interview
{
    public class InterviewCharacterOutStateComponent : IntervciewStateMachineComponent
    {
        /// <summary>
        /// Cleared by Hire or Trash and set by the first Update after the conversation ends, so the
        /// two exit events go out once per decided character.
        /// </summary>
        private bool eventSend;
        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            // Stateless runs entry actions in the order they are added, so Hire or Trash fills in
            // the record before CharacterOutEntry logs it; further Hire or Trash commands are
            // ignored while in this state.
            stateMachine.Configure(InterviewState.CharacterOut)
                .OnEntryFrom(InterviewCommand.Hire, Hire)
                .OnEntryFrom(InterviewCommand.Trash, Trash)
                .OnEntry(CharacterOutEntry)
                .OnExit(CharacterOutExit)
                .Ignore(InterviewCommand.Hire)
                .Ignore(InterviewCommand.Trash)
                .Permit(InterviewCommand.NextCharacter, InterviewState.ClearInterview)
                .InternalTransition(InterviewCommand.Update, (t) => CharacterOutUpdate());
        }

        private void Trash()
        {
            var record = LevelManager.Instance.currentInterviewRecord;

            // The reason the player had active when trashing; None when no trigger model is
            // selected.
            record.pointType = InspectManager.Instance.currentActiveTriggerModel == null ? InspectPointType.None : InspectManager.Instance.currentActiveTriggerModel.pointType;

            var character = record.character;

            // 角色有错误
            if (character.faultModel.HasFault)
            {
                // 面试失误
                if (record.pointType != InspectPointType.None)
                {
                    record.resultType = InterviewRecord.ResultType.FaultTrashWithInspectPoint;
                    ConversationManager.Instance.PlayTrash(character, record.pointType);
                }
                else
                {
                    record.resultType = InterviewRecord.ResultType.FaultTrash;
                    ConversationManager.Instance.PlayTrashDefault(character);
                }
            }
            // 角色无错误
            else
            {
                record.resultType = InterviewRecord.ResultType.PerfectionTrash;
                ConversationManager.Instance.PlayTrashDefault(character);
            }


            record.accurate = LevelManager.Instance.CheckRecordIsAccurate(record);
            record.inspectComplete = true;
            // An inaccurate decision first uses up the level's fault margin, one per mistake, and
            // only draws the configured penalty once the margin is zero. Example: with a margin of
            // 1, the first wrong call drops it to 0 at no cost and the second wrong call gets the
            // penalty.
            if (record.accurate == false)
            {
                if (LevelManager.Instance.faultMargin > 0)
                {
                    LevelManager.Instance.faultMargin--;
                }
                else
                {
                    record.penalty = GameManager.Setting.penalty;
                }
            }
            LevelManager.Instance.currentInterviewCharacter.EndInterview();
            eventSend = false;
            LevelManager.Instance.Publish(new Event_InterviewOperate(record));
        }

        private void Hire()
        {
            var record = LevelManager.Instance.currentInterviewRecord;

            record.pointType = InspectManager.Instance.currentActiveTriggerModel == null ? InspectPointType.None : InspectManager.Instance.currentActiveTriggerModel.pointType;


            var character = record.character;

            // 角色有错误
            if (character.faultModel.HasFault)
            {
                // 审查错误
                if (record.inspect)
                {
                    record.resultType = InterviewRecord.ResultType.InspectAndHire;
                    ConversationManager.Instance.PlayHire(character, true);
                }
                // 面试错误
                else
                {
                    record.resultType = InterviewRecord.ResultType.FaultHire;
                    ConversationManager.Instance.PlayHire(character, false);
                }
            }
            // 角色无错误
            else
            {
                record.resultType = InterviewRecord.ResultType.PerfectionHire;
                ConversationManager.Instance.PlayHire(character, false);
            }

            record.accurate = LevelManager.Instance.CheckRecordIsAccurate(record);
            record.inspectComplete = true;
            if (record.accurate == false)
            {
                if (LevelManager.Instance.faultMargin > 0)
                {
                    LevelManager.Instance.faultMargin--;
                }
                else
                {
                    record.penalty = GameManager.Setting.penalty;
                }
            }
            LevelManager.Instance.currentInterviewCharacter.EndInterview();
            eventSend = false;
            LevelManager.Instance.Publish(new Event_InterviewOperate(record));
        }

        private void CharacterOutUpdate()
        {
            // Runs on each Update tick while in this state; nothing is published until the hire or
            // trash conversation has finished.
            if (ConversationManager.Instance.conversationFinish)
            {
                if (!eventSend)
                {
                    eventSend = true;
                    LevelManager.Instance.Publish(new Event_InterviewCharacterOut());
                    LevelManager.Instance.Publish(new Event_UnlockNextButton());
                }
            }

        }

        private void CharacterOutEntry()
        {
            SingletonEntity<InterviewManager>.Instance.InterviewingCharacter = false;

            var record = LevelManager.Instance.currentInterviewRecord;
            // Logs whether the decision was accurate, which reason was attached, and the result
            // type set by Hire or Trash.
            Log.Debug("角色记录:无误操作:{0},携带理由:{1},操作结果:{2}", record.accurate, record.pointType, record.resultType);
            (GameUIManager.Instance.GetTopmostPanel() as UI.Interview.InterviewUIPanel).DestroyAllLetter();
        }

        private void CharacterOutExit()
        {

        }
    }
}
