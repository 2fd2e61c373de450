using ResumePlease.DormSystem.Config.MailEvent;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    /// <summary>
    /// 邮件选项事件接口
    /// </summary>
    public interface IMailOptionEvent
    {
        /// <summary>
        /// 根据配置Setup
        /// </summary>
        void Setup(BaseMailOptionEventConfig config);

        /// <summary>
        /// 执行事件
        /// </summary>
        void Invoke();
        
        /// <summary>
        /// 检查事件能否执行
        /// </summary>
        bool CanInvoke();
    }
}
