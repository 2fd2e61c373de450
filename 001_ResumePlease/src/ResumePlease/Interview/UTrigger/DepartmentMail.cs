/*
 * Defines an unlock condition that completes when a chosen reply option is picked for a given
 * department mail, along with its editor dropdown and runtime component. In the editor, the index
 * field is picked from a dropdown built according to the mail's type, which stores the option as
 * the string "0" or "1". At runtime, Setup parses that string once into optionIndex and then
 * listens for interview enter and leave. While an interview is open, the component watches
 * option-selected events; on entry it also checks the option already recorded in the mail context.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using Sirenix.OdinInspector;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "回复了部门邮件")]
    public class UnlockConditionDepartmentMail : GardeRen.UTrigger.UTriggerCondition
    {
        public InterviewDepartmentMailSo mailSo;
        public override int MaxProgressCount => 1;
        /// <summary>
        /// Odin fills the dropdown by calling the named method. The field stores the item's value
        /// string, not its displayed text.
        /// </summary>
        [ValueDropdown("GetMailReplyOptions")]
        public string index;
        
        public override Type ComponentType()
        {
            return typeof(UnlockConditionDepartmentMailComponent);
        }

        public override string Label()
        {
            return "回复了"+mailSo?.config.GetID()+"邮件，选项" + index;
        }
        
        List<ValueDropdownItem> GetMailReplyOptions()
        {
            List<ValueDropdownItem> list = new List<ValueDropdownItem>();
            // With no mail or no config assigned, the dropdown is empty.
            if (mailSo == null || mailSo.config == null) return list;
            var mailConfig = mailSo.config;
            // Text-only mails offer options only when they have a reply, and their two replies map
            // to "0" and "1". Task mails map accept to "0" and reject to "1". Every other case
            // returns an empty list.
            if (mailConfig.mailType == InterviewDepartmentMailConfig.MailType.TextOnly && mailConfig.hasReply)
            {
                list.Add(new ValueDropdownItem(mailConfig.reply1Localization.Value, "0"));
                list.Add(new ValueDropdownItem(mailConfig.reply2Localization.Value, "1"));
                return list;
            }

            if (mailConfig.mailType == InterviewDepartmentMailConfig.MailType.Task)
            {
                list.Add(new ValueDropdownItem(mailConfig.acceptTaskLocalization.Value, "0"));
                list.Add(new ValueDropdownItem(mailConfig.rejectTaskLocalization.Value, "1"));
                return list;
            }

            return list;
        }
    }

    public class UnlockConditionDepartmentMailComponent : UTriggerConditionComponent
    {
        public new UnlockConditionDepartmentMail Condition => base.Condition as UnlockConditionDepartmentMail;

        /// <summary>
        /// Holds -1 until Setup parses the index. A non-numeric index throws there, before any
        /// subscription is made.
        /// </summary>
        int optionIndex = -1;
        public override void Setup(UTriggerCondition condition)
        {
            if(!Int32.TryParse(Condition.index, out optionIndex))
                throw new Exception("Utrigger :" + Entity.Id + " has invalid mail option index: "+Condition.index);
            
            GameManager.Instance.Subscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.Subscribe<Event_InterviewOut>(InterviewOut);
        }

        private void InterviewIn(Event_InterviewIn _)
        {
            GameManager.Instance.Subscribe<Event_DepartmentMailOptionSelected>(DepartmentMailOptionSelected);
            // 自动接受的任务邮件在进入面试前就已选好选项
            if (InterviewManager.Instance.mailContext.GetMailSelectedOption(Condition.mailSo.config.GetID()) == optionIndex)
                Complete();
        }

        private void InterviewOut(Event_InterviewOut _)
        {
            GameManager.Instance.UnSubscribe<Event_DepartmentMailOptionSelected>(DepartmentMailOptionSelected);
        }

        private void DepartmentMailOptionSelected(Event_DepartmentMailOptionSelected obj)
        {
            // Both the mail id and the option must match. A selection on a different mail, or a
            // different option on this mail, is ignored.
            if (obj.mailID == Condition.mailSo.config.GetID() && obj.option == optionIndex)
            {
                Complete();
            }
        }

        public override void Complete()
        {
            base.Complete();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            GameManager.Instance.UnSubscribe<Event_DepartmentMailOptionSelected>(DepartmentMailOptionSelected);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            GameManager.Instance.UnSubscribe<Event_DepartmentMailOptionSelected>(DepartmentMailOptionSelected);
        }
    }
}
