/*
 * Defines the ActiveMailEvent option event and its config. Invoking it adds the config's event ID
 * to the saved active event IDs, which lets DormMailContext.GetDayMails admit the mails gated on
 * that ID.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    [Serializable]
    [MailEventConfig(MailEventEnum.ActiveMailEvent)]
    public class ActiveMailEventMailOptionEventConfig : BaseMailOptionEventConfig
    {
        public string eventId;
    }

    [MailEvent(MailEventEnum.ActiveMailEvent)]
    public class ActivateMailEventMailEventOptionEvent : BaseMailOptionEvent<ActiveMailEventMailOptionEventConfig>
    {
        public override bool CanInvoke()
        {
            return true;
        }

        protected override void OnInvoke()
        {
            // The check keeps the ID list free of duplicates, and the trigger event is published
            // only the first time the ID is activated.
            if (!GameSaveManager.Instance.GameData.mailActiveEventIds.Contains(config.eventId))
            {
                GameSaveManager.Instance.GameData.mailActiveEventIds.Add(config.eventId);
                DormMailContext.Instance.Publish(new Event_Dorm_MaillEventTrigger()
                {
                    eventId = config.eventId
                });
            }
        }
    }
}
