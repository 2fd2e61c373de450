/*
 * Base for registrars that build the trigger models of one inspect point. GenerateTriggerModel
 * reads the point type from the subclass's InspectPointRegistrarAttribute, asks the subclass for
 * its models and stamps that type on each non-null model. The protected factories look up the
 * level's requirement through LevelManager and return null when the level lacks it, so the level's
 * requirements must exist before this runs.
 */
using System.Reflection;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 质询点注册器：生成该质询点的触发模型
    /// 需要在关卡需求生成之后调用，关卡没有的需求对应的模型为null
    /// </summary>
    public abstract class InspectPointRegistrar
    {
        public BaseTriggerModel[] GenerateTriggerModel()
        {
            // The subclass must carry InspectPointRegistrarAttribute; otherwise GetCustomAttribute
            // returns null and reading pointType throws.
            var pointType = GetType().GetCustomAttribute<InspectPointRegistrarAttribute>().pointType;
            var models = DoGenerateTriggerModel();
            foreach (var model in models)
            {
                // Null entries stand for requirements the level lacks, and they stay in the
                // returned array, so callers must skip them.
                if (model is null) continue;
                model.pointType = pointType;
            }

            return models;
        }

        protected abstract BaseTriggerModel[] DoGenerateTriggerModel();

        /// <summary>
        /// 只有需求
        /// </summary>
        protected BaseTriggerModel CreateTriggerModel<TReq>() where TReq : BaseRequirement
        {
            var requirement = LevelManager.Instance.GetRequirement<TReq>();
            if (requirement is null) return null;
            return new RequirementTriggerModel() { requirement = requirement };
        }

        /// <summary>
        /// 字段+需求
        /// </summary>
        protected BaseTriggerModel CreateTriggerModel<TReq, TField>() where TReq : BaseRequirement
            where TField : IDocumentField
        {
            var requirement = LevelManager.Instance.GetRequirement<TReq>();
            if (requirement is null) return null;
            return new FieldAndRequirementTriggerModel() { requirement = requirement, fieldType = typeof(TField) };
        }

        /// <summary>
        /// 两个同类型字段
        /// </summary>
        protected BaseTriggerModel CreateTriggerModelTwoField<TField>() where TField : IDocumentField
        {
            // This needs no requirement lookup, so unlike the requirement factories it never
            // returns null.
            return new TwoFieldTriggerModel() { fieldType = typeof(TField) };
        }

        /// <summary>
        /// 全局字段+需求
        /// </summary>
        protected BaseTriggerModel CreateGlobalFieldTriggerModelRequirement<TReq>(GlobalFieldEnum globalField)
            where TReq : BaseRequirement
        {
            var requirement = LevelManager.Instance.GetRequirement<TReq>();
            if (requirement is null) return null;
            return new GlobalFieldTriggerModel(globalField) { requirement = requirement };
        }

        /// <summary>
        /// QA问题
        /// </summary>
        protected BaseTriggerModel CreateQATriggerModel(InterviewQAItemEnum qAItemEnum)
        {
            return new QATriggerModel() { qAItemEnum = qAItemEnum };
        }
    }
}
