/*
 * Holds the dorm's mail entities in two lists, active and archived, and keeps the saved mail
 * records in step with them. Setup rebuilds entities from saved records at load, NewDay creates
 * entities for the configs due on that day and appends their records to the save data, and EndDay
 * lets each active mail time out, moves archived mails over and rewrites the saved list from both
 * lists. Mail and option entities call CreateMailEvent while they set themselves up, to build
 * event objects from configs through a type registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config.MailEvent;
using ResumePlease.DormSystem.Mail;
using ResumePlease.DormSystem.Mail.MailEvent;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    public class DormMailContext : SingletonEntity<DormMailContext>
    {
        /// <summary>
        /// Active mails; GetShowingMailList returns this same list, not a copy.
        /// </summary>
        public List<MailEntity> mails = new List<MailEntity>();
        public List<MailEntity> archivedMails = new List<MailEntity>();

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public void Setup(List<MailSaveData> mailModels)
        {
            // Records with an empty config ID, or an ID missing from the mail dictionary, are
            // skipped, so the next EndDay rewrite drops them from the save data.
            foreach (var mailSaveData in mailModels)
            {
                if (string.IsNullOrEmpty(mailSaveData.mailConfigID))
                    continue;

                if (!GameConfigManager.Instance.mailDict.ContainsKey(mailSaveData.mailConfigID))
                {
                    Debug.LogWarning($"没有找到邮件配置: {mailSaveData.mailConfigID}");
                    continue;
                }

                var mailEntity = CreateWithParent<MailEntity>(this);
                mailEntity.Setup(mailSaveData);

                // MailEntity.Setup marks a replied mail archived, so replied mails land in the
                // archived list here.
                if (mailEntity.saveData.archived)
                {
                    archivedMails.Add(mailEntity);
                }
                else
                {
                    mails.Add(mailEntity);
                }
            }
        }

        public void NewDay(int currentDay)
        {
            var dayMails = GetDayMails(currentDay);
            foreach (var mailConfig in dayMails)
            {
                if (!mailConfig.specialMailInvite)
                {
                    CreateMailEntity(mailConfig);
                }
            }

            // If the dorm upgrade item is in storage when a day starts, the saved dorm tier is set
            // to City.
            if (DormCommodityContext.Instance.StorageHasCommodity(GameManager.Setting.dormGameConfig.dormUpgradeItem.config.id))
            {
                GameSaveManager.Instance.GameData.dormStateSaveData.dormTier =
                    Interview.Configs.DormTierEnum.City;
            }
        }

        public void UpdateDay(int currentDay)
        {
            foreach (var mail in mails)
            {
                mail.UpdateDay(currentDay);
            }
        }

        private MailEntity CreateMailEntity(MailConfig mailConfig)
        {
            var mailEntity = CreateWithParent<MailEntity>(this);
            var saveData = new MailSaveData();
            saveData.mailConfigID = mailConfig.GetID();
            // The record is appended to the saved mail list at once, so that list and the active
            // list both hold it.
            GameSaveManager.Instance.GameData.mailModels.Add(saveData);
            mailEntity.Setup(saveData);
            mails.Add(mailEntity);

            return mailEntity;
        }

        private List<MailConfig> GetDayMails(int currentDay)
        {
            var result = new List<MailConfig>();
            var mailList = GameConfigManager.Instance.mailList;
            foreach (var mail in mailList)
            {
                // A config qualifies on its generate day when it is not a special invite and its
                // gate is open. With useUTrigger the trigger must be missing or completed;
                // otherwise the event ID must be empty or already among the active event IDs.
                if (mail.generateDay == currentDay &&
                    mail.specialMailInvite == false)
                {
                    if (mail.useUTrigger)
                    {
                        if (mail.mailUTrigger == null ||
                            GardeRen.UTrigger.UTriggerManager.Instance.WasCompleted(mail.mailUTrigger.config))
                        {
                            result.Add(mail);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(mail.mailEventId) ||
                            GameSaveManager.Instance.GameData.mailActiveEventIds.Contains(mail
                                .mailEventId))
                        {
                            result.Add(mail);
                        }
                    }
                }
            }

            return result;
        }

        public void EndDay(int currentDay)
        {
            //邮件结束
            foreach (var mail in mails)
            {
                mail.EndDay(currentDay);
            }

            // Archived mails are collected first and moved in a second loop, because removing
            // items from mails while a foreach runs over it would throw.
            var removeList = mails.Where(item => item.saveData.archived).Select(item => item).ToList();

            foreach (var mail in removeList)
            {
                mails.Remove(mail);
                archivedMails.Add(mail);
            }

            // The saved list is replaced by the active records followed by the archived ones.
            GameSaveManager.Instance.GameData.mailModels =
                mails.Concat(archivedMails).Select(item => item.saveData).ToList();
        }

        public List<MailEntity> GetShowingMailList()
        {
            return mails;
        }

        public IMailOptionEvent CreateMailEvent(BaseMailOptionEventConfig eventConfig)
        {
            // The registry is keyed by the name of the event type enum value. An unregistered type
            // throws, and the calling entities catch this and rethrow it with the mail ID.
            if (GameAttributeTypeRegistryManager.Instance.mailEvents
                .TryGetValue(eventConfig.Type.ToString(), out var eventType))
            {
                var mailEvent = Activator.CreateInstance(eventType) as IMailOptionEvent;
                mailEvent.Setup(eventConfig);
                return mailEvent;
            }
            else
            {
                throw new Exception("创建Mailevent实例失败");
            }
        }

        public bool HasNewMail()
        {
            foreach (var mail in mails)
            {
                // A mail counts as new only if it was generated on DormContext's current day.
                if (mail.config.generateDay == DormContext.Instance.currentDay) return true;
            }

            return false;
        }
    }
}
