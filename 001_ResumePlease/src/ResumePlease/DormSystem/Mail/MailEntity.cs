/*
 * Represents one mail: binds a saved record to its config, builds an option entity for each
 * configured option and prepares the out-of-time events. DormMailContext calls Setup on creation
 * and EndDay each day. EndDay archives the mail once it times out and runs the timeout events if
 * the player never replied.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem.Config.MailEvent;
using ResumePlease.DormSystem.Mail.MailEvent;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.UI;

namespace ResumePlease.DormSystem.Mail
{
    public class MailEntity : Entity
    {
        public MailSaveData saveData = new MailSaveData();
        public MailConfig config;
        public List<MailOptionEntity> options = new List<MailOptionEntity>();
        private List<IMailOptionEvent> timeoutMailEvents = new List<IMailOptionEvent>();
        public bool isReply => saveData.isReply;
        public int replyIndex => saveData.replyIndex;

        public void Setup(MailSaveData saveData)
        {
            // An unknown config ID leaves config null, so TimeOut returns false for this mail.
            if (!GameConfigManager.Instance.mailDict.TryGetValue(saveData.mailConfigID, out var item))
            {
                return;
            }

            Setup(item, saveData);
        }

        private void Setup(MailConfig item, MailSaveData saveData)
        {
            this.saveData = saveData;
            config = item;
            saveData.mailConfigID = item.GetID();
            if (item.hasOptions)
            {
                for (var index = 0; index < item.options.Count; index++)
                {
                    var option = item.options[index];
                    var optionEntity = CreateWithParent<MailOptionEntity>(this);
                    optionEntity.Setup(index, option);
                    options.Add(optionEntity);
                }
            }

            //noreply
            if (!isReply)
            {
                foreach (var mailOptionEvent in item.outOfTimeEvent.optionOnClickEvent)
                {
                    try
                    {
                        var mailOptionEvent1 =
                            DormMailContext.Instance.CreateMailEvent(mailOptionEvent.optionOnClickEvent);
                        timeoutMailEvents.Add(mailOptionEvent1);
                    }
                    catch (Exception)
                    {
                        throw new Exception($"在{config.GetID()}邮件中 过期触发事件有空");
                    }
                }
            }
            else
            {
                saveData.archived = true;
            }
        }

        public void UpdateDay(int currentDay)
        {
        }

        public void EndDay(int currentDay)
        {
            if (TimeOut(currentDay))
            {
                saveData.archived = true;
                // isReply is checked again here because the player may reply after Setup has built
                // the timeout events.
                if (!saveData.isReply)
                {
                    foreach (var mailOptionEvent in timeoutMailEvents)
                    {
                        mailOptionEvent.Invoke();
                    }
                }
            }
        }

        public bool TimeOut(int currentDay)
        {
            if (config == null)
                return false;

            // The mail expires at the end of day generateDay + pendingDay. With generateDay 3 and
            // pendingDay 2, day 4 gives 5 > 5, which is false, and day 5 gives 6 > 5, which is
            // true.
            return (currentDay + 1) > config.generateDay + config.pendingDay;
        }
    }
}
