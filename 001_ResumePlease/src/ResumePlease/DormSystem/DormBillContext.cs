/*
 * Keeps the live dorm bills as child BillEntity objects and mirrors them into the game save. Setup
 * rebuilds entities from saved ids through the config manager's newBillDict and restores each paid
 * flag. It then subscribes to the mail context, so each mail event reruns UpdateDay with the
 * save's current day. UpdateDay first advances every existing bill, then creates bills from
 * newBillList that have no entity yet, either on their start day or once their mail event id is
 * active. EndDay runs each bill's end-of-day update and then writes every bill's save data back to
 * GameData.billSaveDatas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.DormSystem.Bill;
using ResumePlease.DormSystem.Config;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// Per-bill save record; Setup reads its id and pay fields when rebuilding the bills.
    /// </summary>
    [Serializable]
    public class DormBillSaveData
    {
        public string id;
        public bool pay;
        public bool overdue;
    }
    
    public class DormBillContext : SingletonEntity<DormBillContext>
    {
        /// <summary>
        /// Owns every created bill, and the lookups, unpaid checks and saving all walk this list. A
        /// bill removed from it is left out of the next save and can be generated again by
        /// UpdateDay.
        /// </summary>
        public List<BillEntity> entities = new List<BillEntity>();
        
        public void Setup(List<DormBillSaveData> saveDatas)
        {
            foreach (var dormBillSaveData in saveDatas)
            {
                // Saved ids with no matching config are skipped, so those bills are missing from
                // the next save.
                if (SingletonEntity<GameConfigManager>.Instance.newBillDict
                    .TryGetValue(dormBillSaveData.id, out var billConfig))
                {
                    var entity = CreateBillEntity(billConfig);
                    entity.pay = dormBillSaveData.pay;
                }
            }
            // Subscribing after the restore loop means mail-triggered UpdateDay calls find the
            // restored bills and do not create them again.
            SingletonEntity<DormMailContext>.Instance.Subscribe<Event_Dorm_MaillEventTrigger>(MailEventUpdate);
        }
        
        /// <summary>
        /// 邮件事件触发
        /// </summary>
        /// <param name="trigger"></param>
        private void MailEventUpdate(Event_Dorm_MaillEventTrigger trigger)
        {
            // Ignores the event payload and reads the day from the save instead.
            UpdateDay(SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
        }

        public void UpdateDay(int currentDay)
        {
            // Existing bills are advanced before new ones are created, so a bill created in this
            // call gets no UpdateDay for this day.
            foreach (var variable in entities)
            {
                variable.UpdateDay(currentDay);
            }
            
            foreach (var billConfig in SingletonEntity<GameConfigManager>.Instance.newBillList)
            {
                // A bill id that already has an entity is never generated again. For example, a
                // FixedDayAppear bill with startDay 3 is created once when currentDay is 3, and
                // later days make no new entity.
                var entity = this.entities.Find(item => item.config.id == billConfig.id);
                if (entity == null)
                {
                    // Generate types other than these two are never created here.
                    switch (billConfig.generateType)
                    {
                        case BillConfig.BillGenerateType.FixedDayAppear:
                        {
                            if (currentDay == billConfig.startDay)
                            {
                                CreateBillEntity(billConfig);
                            }
                            break;
                        }
                        case BillConfig.BillGenerateType.EventAppear:
                        {
                            // The continue moves on to the next config while the event id is not
                            // in mailActiveEventIds. Once the id is active, the bill is created on
                            // the next UpdateDay, whatever the day.
                            if (!SingletonEntity<GameSaveManager>.Instance.GameData.mailActiveEventIds.Contains(billConfig.billEventId)) continue;
                            CreateBillEntity(billConfig);
                            break;
                        }
                    }
                }
            }
        }

        public BillEntity CreateBillEntity(BillConfig billConfig)
        {
            BillEntity entity = null;
            // Bill types other than these three add nothing to entities and return null.
            switch (billConfig.type)
            {
                case BillConfig.BillType.Rent:
                    // CreateWithParent parents the new entity to this context; adding it to
                    // entities is what makes it visible to saving and lookups.
                    var rentEntity = CreateWithParent<RentEntity>(this, billConfig);
                    entities.Add(rentEntity);
                    entity = rentEntity;
                    break;
                case BillConfig.BillType.Certificate:
                    var certificateEntity = CreateWithParent<CertificateEntity>(this, billConfig);
                    entities.Add(certificateEntity);
                    entity = certificateEntity;
                    break;
                case BillConfig.BillType.Electricity:
                    var electricityEntity = CreateWithParent<ElectricityEntity>(this, billConfig);
                    entities.Add(electricityEntity);
                    entity = electricityEntity;
                    break;
            }

            return entity;
        }


        public void EndDay(int currentDay)
        {
            var destroyList = new List<BillEntity>();
            foreach (var variable in entities)
            {
                variable.EndDayUpdate(currentDay);
            }

            foreach (var variable in destroyList)
            {
                DestroyBill(variable);
            }

            // Saving runs after every bill's end-of-day update, so the stored state includes those
            // changes.
            SaveBillData();
        }

        public void SaveBillData()
        {
            // Replaces the stored list as a whole, so the save holds exactly the bills in entities
            // and in their list order.
            var list = entities.Select(item => item.GetSaveData()).ToList();
            SingletonEntity<GameSaveManager>.Instance.GameData.billSaveDatas = list;
        }

        public void DestroyBill(BillEntity billEntity)
        {
            // Destroys the entity, then drops it from the list.
            Destroy(billEntity);
            entities.Remove(billEntity);
        }

        /// <summary>
        /// Returns true at the first unpaid bill; an empty list yields false.
        /// </summary>
        public bool CheckAnyBillNotPaid()
        {
            foreach (var variable in entities)
            {
                if (variable.pay == false)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Runs action on each unpaid bill in list order. The action must not add or remove bills
        /// (for example through DestroyBill), because changing a List during foreach throws.
        /// </summary>
        public void ForEachNotPaidBill(Action<BillEntity> action)
        {
            foreach (var variable in entities)
            {
                if (variable.pay == false)
                {
                    action(variable);
                }
            }
        }
    }
}
