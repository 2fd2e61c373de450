/*
 * Represents one reply option of a mail. Setup builds an event object for each configured click
 * event, and CanSelect checks the mail, an optional trigger precondition and every event. Select
 * then runs the events, records the reply on the parent mail's save data and publishes the
 * selection.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem.Mail.MailEvent;
using GardeRen.Core;
using GardeRen.UTrigger;

namespace ResumePlease.DormSystem.Mail
{
    public class MailOptionEntity : Entity
    {
        private List<IMailOptionEvent> optionEvents = new List<IMailOptionEvent>();
        private int index;
        public MailOption config;
        private MailEntity mailEntity;

        public void Setup(int index, MailOption option)
        {
            this.index = index;
            config = option;
            // MailEntity sets its config before it creates its options, so the error messages
            // below can include the mail ID.
            mailEntity = GetParent<MailEntity>();
            foreach (var mailOptionEvent in option.optionOnClickEvent)
            {
                // A null entry or a null event config is reported with the mail ID and option
                // index; a failed creation is rethrown in the same way and names the event type.
                if (mailOptionEvent == null || mailOptionEvent.optionOnClickEvent == null)
                {
                    throw new Exception($"在{mailEntity.config.GetID()}邮件中 第{index}个选项 事件处理是空");
                }

                try
                {
                    var mailOptionEvent1 =
                        DormMailContext.Instance.CreateMailEvent(mailOptionEvent.optionOnClickEvent);
                    optionEvents.Add(mailOptionEvent1);
                }
                catch (Exception)
                {
                    throw new Exception(
                        $"在{mailEntity.config.GetID()}邮件中 第{index}个选项 没有找到{mailOptionEvent.optionOnClickEvent.Type.ToString()}事件实体类");
                }
            }
        }

        public bool CanSelect()
        {
            // Once any option of the mail has been chosen, no option of that mail can be selected
            // again.
            if (mailEntity.isReply)
                return false;

            if (config.hasPrecondition)
            {
                if (!UTriggerManager.Instance.WasCompleted(config.optionUTrigger?.config))
                {
                    return false;
                }
            }

            foreach (var mailOptionEvent in optionEvents)
            {
                if (!mailOptionEvent.CanInvoke())
                {
                    return false;
                }
            }

            return true;
        }

        public void Select()
        {
            if (!CanSelect())
            {
                throw new Exception("尝试选择一个无法选择的选项");
            }

            foreach (var mailOptionEvent in optionEvents)
            {
                mailOptionEvent.Invoke();
            }

            // The reply index records which option was taken, and with isReply set,
            // MailEntity.EndDay skips the timeout events.
            mailEntity.saveData.isReply = true;
            mailEntity.saveData.replyIndex = index;

            DormMailContext.Instance.Publish(new Event_Dorm_MailSelectOption()
            {
                index = index,
                option = this
            });
        }
    }
}
