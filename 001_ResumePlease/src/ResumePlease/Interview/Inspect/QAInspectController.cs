/*
 * Controls the QA inspections during an interview. It keeps the list of QA items the level enables
 * and the items already asked of the current character, which are cleared whenever a new character
 * comes in. TakeInspect checks that the item is enabled and not yet used, then records the item
 * and its document, marks the matching requirement as inspected, picks the conversation labels and
 * plays them. After that it raises onTakeInspect and only then marks the item as used. Init must
 * run after the level config is available, because it builds the enabled list from that config.
 * The requirement list is read from LevelManager on every access rather than cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.QA;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Inspect
{
    public class QAInspectController : GardeRen.Core.Component
    {
        /// <summary>
        /// The items the level enables: the items from qaConfigs plus the inspect-only items,
        /// without repeating an inspect-only item already present.
        /// </summary>
        private List<InterviewQAItemEnum> _levelEnabledQAItems = new List<InterviewQAItemEnum>();
        /// <summary>
        /// The items already inspected for the current character, so each can be asked at most once
        /// per character.
        /// </summary>
        private List<InterviewQAItemEnum> _skippedQAItems = new List<InterviewQAItemEnum>();
        /// <summary>
        /// Holds the document view of the current inspection. The WorkContent branch reads it while
        /// choosing labels.
        /// </summary>
        private IDocumentBhv _currentQAInternCretDocument;
        private InterviewQAItemEnum _currentQAItemEnum;

        public List<QARequirement> QARequirement => _qaRequirement;

        public event Action<InterviewQAItemEnum> onTakeInspect;

        /// <summary>
        /// Fetched again from the requirement handler on every access, so it always reflects the
        /// handler's current list.
        /// </summary>
        private List<QARequirement> _qaRequirement => LevelManager.Instance.qARequirementHandler.GetAllQARequirements();

        public InterviewQAItemEnum CurrentQAItemEnum => _currentQAItemEnum;

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            // The subscription is what resets the per-character state in CharacterIn.
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
        }

        public void Init()
        {
            // Appends without clearing, so Init is meant to run once per level.
            LevelManager.Instance.LevelConfig.qaConfigs.ForEach(item => { _levelEnabledQAItems.Add(item.qAItemEnum); });
            LevelManager.Instance.LevelConfig.qaItemsOnlyTakeInspect.ForEach(item =>
            {
                if (_levelEnabledQAItems.Contains(item))
                    return;

                _levelEnabledQAItems.Add(item);
            });
        }

        private void CharacterIn(Event_InterviewCharacterIn @in)
        {
            // A new character can be asked every enabled item again.
            _skippedQAItems.Clear();
            _currentQAInternCretDocument = null;
        }

        public void TakeInspect(InterviewQAItemEnum interviewQAItemEnum, IDocumentBhv documentBhv)
        {
            if (!_levelEnabledQAItems.Contains(interviewQAItemEnum))
                throw new Exception("质询了一次未启用的QA问题: " + interviewQAItemEnum);

            if (_skippedQAItems.Contains(interviewQAItemEnum))
                throw new Exception("质询了一次已禁用的QA问题: " + interviewQAItemEnum);

            // Stored before the label lookup, because GetQAConversationLabels reads the current
            // document for WorkContent.
            _currentQAItemEnum = interviewQAItemEnum;
            _currentQAInternCretDocument = documentBhv;

            var characterEntity = LevelManager.Instance.currentInterviewCharacter;
            // The requirement is marked as inspected before the conversation labels are chosen.
            _qaRequirement.Find(item => item.QAItemEnum == interviewQAItemEnum).TaskInspect();

            var conversationLabelConfigs = GetQAConversationLabels(interviewQAItemEnum);

            if (conversationLabelConfigs is null || conversationLabelConfigs.Count == 0)
                throw new Exception("拿不到QA对话或者QA对话为空: " + interviewQAItemEnum);

            ConversationManager.Instance.PlayQA(conversationLabelConfigs);

            onTakeInspect?.Invoke(interviewQAItemEnum);

            // Recorded last, so if any earlier step throws the item stays askable.
            _skippedQAItems.Add(interviewQAItemEnum);
        }

        private List<ConversationLabelConfig>
            GetQAConversationLabels(InterviewQAItemEnum interviewQAItemEnum)
        {
            var characterEntity = LevelManager.Instance.currentInterviewCharacter;

            List<ConversationLabelConfig> conversationLabelConfigs = null;

            switch (interviewQAItemEnum)
            {
                // A character-specific QA config takes priority. Otherwise the labels come from
                // the department of the company on the inspected internship document, and the
                // requirement's IsFault picks the fault set over the correct set. This branch
                // needs the view to be an InternCretDocumentBhv.
                case InterviewQAItemEnum.WorkContent:
                    {
                        var internCretDocument =
                            (_currentQAInternCretDocument as InternCretDocumentBhv).document as InternCretDocument;
                        var companyConfig = internCretDocument.CompanyConfig;
                        var departmentConfig = internCretDocument.DepartmentConfig;
                        var qaConversationConfig =
                            characterEntity.Config.conversationsConfig.qaConversationConfigs.Find(item =>
                                item.interviewQAItemEnum == interviewQAItemEnum);

                        if (qaConversationConfig is not null)
                        {
                            conversationLabelConfigs = qaConversationConfig.conversationLabels;
                            break;
                        }

                        var workContentConversationConfigs = companyConfig.departments
                            .Find(item => item.id == departmentConfig.id)
                            .workContentConversations;
                        conversationLabelConfigs = _qaRequirement.Find(item => item.QAItemEnum == interviewQAItemEnum)
                            .IsFault()
                            ? workContentConversationConfigs.faultWorkContentConversations
                            : workContentConversationConfigs.correctWorkContentConversations;
                        break;
                    }
                // These items always use the character's own QA conversation config.
                case InterviewQAItemEnum.JobApplicationReason:
                case InterviewQAItemEnum.ResignReason:
                case InterviewQAItemEnum.Teamwork:
                case InterviewQAItemEnum.CV:
                case InterviewQAItemEnum.EmployeeSheet:
                case InterviewQAItemEnum.GradCert:
                    {
                        var qaConversationConfig = GetQAConversationConfig(interviewQAItemEnum, characterEntity);
                        if (qaConversationConfig is null)
                            break;

                        conversationLabelConfigs = qaConversationConfig.conversationLabels;
                        break;
                    }
                default:
                    throw new Exception("未知的QA问题: " + interviewQAItemEnum);
            }

            return conversationLabelConfigs;
        }

        /// <summary>
        /// Throws instead of returning null when the character has no conversation config for the
        /// item.
        /// </summary>
        private QAConversationConfig GetQAConversationConfig(InterviewQAItemEnum interviewQAItemEnum,
            CharacterEntity characterEntity)
        {
            var qaConversationConfig =
                characterEntity.Config.conversationsConfig.qaConversationConfigs.Find(item =>
                    item.interviewQAItemEnum == interviewQAItemEnum);

            if (qaConversationConfig is null)
                throw new Exception("角色未配置QA对话: " + interviewQAItemEnum);

            return qaConversationConfig;
        }

        /// <summary>
        /// Uses the same two conditions TakeInspect enforces, so callers can test an item without
        /// risking an exception.
        /// </summary>
        public bool CanTakeInspect(InterviewQAItemEnum interviewQAItemEnum)
        {
            return _levelEnabledQAItems.Contains(interviewQAItemEnum) &&
                   !_skippedQAItems.Contains(interviewQAItemEnum);
        }

        /// <summary>
        /// Returns the label of the first faulting requirement in list order, or an empty string
        /// when none is at fault.
        /// </summary>
        public string GetWarningLabelId()
        {
            foreach (var qaRequirement in _qaRequirement)
                if (qaRequirement.IsFault())
                    return qaRequirement.GetFaultLabelId();

            return string.Empty;
        }
    }
}
