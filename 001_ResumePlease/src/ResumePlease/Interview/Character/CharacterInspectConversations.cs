/*
 * Keeps a character's inspect conversations and its trash (reject) conversations, both keyed by
 * inspect point type, plus a flat list of default reject labels. SetupConversations rebuilds all
 * three from the entity's config. Reject data comes either directly from the character config or,
 * when useSchoolConfig is set, from the character's school. The inspects are then copied, and each
 * QA conversation's override trash configs are merged in last. The Insert methods replace any
 * existing entry for a point type, so the latest insert wins. Setup must run before anything else
 * so the entity reference exists.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using GardeRen.Core;

namespace ResumePlease.Interview.Character
{
    public class CharacterInspectConversations : Component
    {
        private List<InspectConversationConfig> _inspectConversations = new List<InspectConversationConfig>();
        private List<InspectConversationConfig> _trashInspectConversations = new List<InspectConversationConfig>();
        private List<ConversationLabelConfig> _trashDefaultConversations = new List<ConversationLabelConfig>();
        public List<InspectConversationConfig> InspectConversations => _inspectConversations;
        private CharacterEntity characterEntity;


        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            // Caches the owning CharacterEntity, which SetupConversations dereferences, so Setup
            // must come first.
            characterEntity = GetEntity<CharacterEntity>();
        }

        public void SetupConversations()
        {
            var inspectConversationConfigs = characterEntity.Config.conversationsConfig.inspects;

            // Fresh lists discard anything inserted before a repeated setup.
            _inspectConversations = new List<InspectConversationConfig>();
            _trashInspectConversations = new List<InspectConversationConfig>();
            _trashDefaultConversations = new List<ConversationLabelConfig>();

            if (!characterEntity.Config.conversationsConfig.useSchoolConfig)
            {
                characterEntity.Config.conversationsConfig.rejects.conversationConfigs.ForEach(item =>
                   {
                       // Null slots in the config lists are skipped.
                       if (item == null) return;
                       _trashInspectConversations.Add(item);
                   });
                characterEntity.Config.conversationsConfig.rejects.defaultLabels.ForEach(item =>
                   {
                       if (item == null) return;
                       _trashDefaultConversations.Add(item);
                   });
            }
            else
            {
                // School reject entries go through the Insert methods, so duplicate point types
                // collapse to the last one. The direct copy in the branch above keeps duplicates.
                var rejectConfig = characterEntity.information.school.rejects;
                InsertTrashDefaultConversations(rejectConfig.defaultLabels);
                InsertTrashInspectConversations(rejectConfig.conversationConfigs);
            }

            foreach (var item in inspectConversationConfigs)
            {
                if (item != null)
                {
                    _inspectConversations.Add(item);
                }
            }

            foreach (var item in characterEntity.Config.conversationsConfig.qaConversationConfigs)
            {
                if (item == null) continue;
                // This runs after the reject lists are filled, so a QA override replaces the
                // reject entry for the same point type.
                InsertTrashInspectConversations(item.overrideTrashInspectConfig);
            }

        }

        public void InsertInspectConversations(InspectPointType pointType, List<ConversationLabelConfig> inspectConversations)
        {
            InsertInspectConversations(pointType, inspectConversations, _inspectConversations);
        }

        public void InsertTrashInspectConversations(InspectPointType pointType, List<ConversationLabelConfig> trashInspectConversations)
        {
            InsertInspectConversations(pointType, trashInspectConversations, _trashInspectConversations);
        }

        public void InsertTrashInspectConversations(List<InspectConversationConfig> conversationConfigs)
        {
            conversationConfigs.ForEach(item =>
                {
                    InsertTrashInspectConversations(item.pointType, item.conversationLabels);
                });
        }

        public void InsertTrashDefaultConversations(List<ConversationLabelConfig> trashDefaultConversations)
        {
            _trashDefaultConversations.AddRange(trashDefaultConversations);
        }

        private void InsertInspectConversations(InspectPointType pointType, List<ConversationLabelConfig> from, List<InspectConversationConfig> to)
        {
            // Example: if to holds entries for A and B and B is inserted again, the old B is
            // removed and a new B appended, leaving A, B(new). The labels list is stored by
            // reference.
            var target = to.Find((item) => item.pointType == pointType);
            if (target != null)
            {
                to.Remove(target);
                to.Add(new InspectConversationConfig
                {
                    pointType = pointType,
                    conversationLabels = from,
                });
            }
            else
            {
                to.Add(new InspectConversationConfig
                {
                    pointType = pointType,
                    conversationLabels = from,
                });
            }
        }

        public InspectConversationConfig GetInspectConversation(InspectPointType pointType)
        {
            // Returns null when no entry exists for the point type.
            return _inspectConversations.Find((item) => item.pointType == pointType);
        }
        public InspectConversationConfig GetTrashConversations(InspectPointType pointType)
        {
            return _trashInspectConversations.Find((item) => item.pointType == pointType);
        }

        public List<ConversationLabelConfig> GetTrashDefaultConversations()
        {
            // Returns the internal list itself, so a caller's changes affect later reads.
            return _trashDefaultConversations;
        }

    }
}
