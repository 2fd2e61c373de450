/*
 * Trigger item that, on completion, asks the dorm mail context to refresh its mails for the
 * current day stored in the save data; its label is fixed text.
 */
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config.So;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.UTrigger.Items
{
    [UTriggerItem("宿舍/刷新今天邮件")]
    public class UTriggerItemUpdateMails : UTriggerItem
    {

        public override string Label()
        {            
          return "刷新今天的邮件";          
        }

        public override void OnComplete()
        {
            base.OnComplete();
            SingletonEntity<DormMailContext>.Instance.UpdateDay(SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);            
        }
    }
}
