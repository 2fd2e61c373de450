/*
 * Base for fault components: during setup it finds the InterviewBaseDocument entity it belongs to,
 * keeps it for subclasses, and registers itself with that document.
 */
using GardeRen.Core;

namespace ResumePlease.Interview.Document.Faults
{
    /// <summary>
    /// 文件错误组件基类，请继承此类编写你的错误模块
    /// </summary>
    public abstract class BaseDocumentFaultComponent : Component
    {
        protected InterviewBaseDocument document;

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            this.document = GetEntity<InterviewBaseDocument>();
            this.document.InsertFaultComponent(this);
        }
    }
}
