/*
 * A trigger model for a global field, either the current character's head image or the current
 * date, combined with a requirement. The constructor maps the enum to a field type. IsFieldTrigger
 * compares the selected field by reference with the live object held by LevelManager, then checks
 * the requirement.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 全局字段(当前角色头像、当前日期)+需求
    /// </summary>
    public class GlobalFieldTriggerModel : BaseTriggerModel
    {
        public GlobalFieldEnum globalField;
        public Type fieldType;
        public BaseRequirement requirement;

        public GlobalFieldTriggerModel(GlobalFieldEnum globalField)
        {
            this.globalField = globalField;
            fieldType = globalField switch
            {
                GlobalFieldEnum.CharacterHeadImg => typeof(CharacterHeadImgField),
                GlobalFieldEnum.CurrentDate => typeof(CurrentDateDocumentField),
                _ => null
            };
        }

        public override string Trigger => $"{globalField}+{requirement?.type}";

        /// <summary>
        /// 选中的是该全局字段，且当前角色不满足需求
        /// </summary>
        public bool IsFieldTrigger(IDocumentField f)
        {
            // Reference equality means only that exact LevelManager object counts, not another
            // field of the same type; an unmapped enum gives null and never matches.
            if (f is null || !ReferenceEquals(f, GetGlobalField())) return false;
            // With no requirement, selecting the global field is enough to trigger; otherwise it
            // triggers only when the current character fails the requirement.
            return requirement is null ||
                   !requirement.GetCheckResult(LevelManager.Instance.currentInterviewCharacter);
        }

        private IDocumentField GetGlobalField()
        {
            return globalField switch
            {
                GlobalFieldEnum.CharacterHeadImg => LevelManager.Instance.currentInterviewCharacterHeadImg,
                GlobalFieldEnum.CurrentDate => LevelManager.Instance.currentDateDocumentField,
                _ => null
            };
        }

        public override bool TryGetNeedCheckNotshowDocuement(out DocumentEnum doc)
        {
            return TryGetNeedCheckNotshowDocuement(requirement, out doc);
        }
    }
}
