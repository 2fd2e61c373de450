/*
 * Defines the AddMoney option event and its config; the event can always be invoked and adds the
 * configured value to DormContext's money.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    [Serializable]
    [MailEventConfig(MailEventEnum.AddMoney)]
    public class AddMoneyMailOptionEventConfig : BaseMailOptionEventConfig
    {
        public int value;
    }
    
    [MailEvent(MailEventEnum.AddMoney)]
    public class AddMoneyMailOptionEvent : BaseMailOptionEvent<AddMoneyMailOptionEventConfig>
    {
        public override bool CanInvoke()
        {
            return true;
        }

        protected override void OnInvoke()
        {
            DormContext.Instance.AddMoney(config.value);
        }
    }
}
