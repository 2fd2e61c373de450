/*
 * Base for inspect-point trigger models. It carries the point type and a readable trigger
 * description, and defines how a model reports a document that must be checked for being shown.
 */
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 质询点的触发模型
    /// </summary>
    public abstract class BaseTriggerModel
    {
        public InspectPointType pointType;

        /// <summary>
        /// 触发条件的描述
        /// </summary>
        public virtual string Trigger => GetType().Name;

        /// <summary>
        /// 需求要检查文档是否出示时，返回该文档
        /// </summary>
        public virtual bool TryGetNeedCheckNotshowDocuement(out DocumentEnum doc)
        {
            // The base has no requirement, so it reports false with DocumentEnum.NONE; subclasses
            // that hold a requirement override this to pass it in.
            return TryGetNeedCheckNotshowDocuement(null, out doc);
        }

        protected static bool TryGetNeedCheckNotshowDocuement(BaseRequirement requirement, out DocumentEnum doc)
        {
            if (requirement is not null && requirement.needCheckDocumentShow)
            {
                doc = requirement.checkDocumentEnum;
                return true;
            }

            doc = DocumentEnum.NONE;
            return false;
        }
    }
}
