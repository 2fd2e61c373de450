/*
 * Defines the SubtractMoney option event and its config; invoking the event charges the configured
 * value through DormContext.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    [Serializable]
    [MailEventConfig(MailEventEnum.SubtractMoney)]
    public class SubtractMoneyMailOptionEventConfig : BaseMailOptionEventConfig
    {
        public int value;
    }
    [MailEvent(MailEventEnum.SubtractMoney)]
    public class SubtractMoneyMailOptionEvent : BaseMailOptionEvent<SubtractMoneyMailOptionEventConfig>
    {
        public override bool CanInvoke()
        {
            // Unlike the other events, this one can block selection: MailOptionEntity.CanSelect
            // returns false while the money check fails.
            return DormContext.Instance.CanCostMoney(config.value);
        }

        protected override void OnInvoke()
        {
            DormContext.Instance.CostMoney(config.value);
        }
    }
}
