/*
 * When the trigger item completes, adds its id to the save data's list of active mail event ids.
 * An id that is already present is skipped, so the list holds each id at most once.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger.Item
{
    [UTriggerItem("激活MailEventId", UTriggerItemAttribute.ItemGroup.Init)]
    public class ActiveMailEventIdItem : UTriggerItem
    {
        public string id;
        public override string Label()
        {
            return $"激活MailEventId=>{id}";
        }

        public override void OnComplete()
        {
            base.OnComplete();
            if (!SingletonEntity<GameSaveManager>.Instance.GameData.mailActiveEventIds.Contains(id))
            {
                SingletonEntity<GameSaveManager>.Instance.GameData.mailActiveEventIds.Add(id);
            }
        }
    }
}
