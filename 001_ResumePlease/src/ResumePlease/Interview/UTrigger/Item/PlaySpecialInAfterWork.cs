/*
 * On completion, stores the configured scene in LevelManager's AfterworkScene, replacing any scene
 * stored earlier; the label shows the scene's enum name.
 */
using ResumePlease.Interview.Level;
using ResumePlease.UI;
using UnityEngine;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger.Item
{
    [UTriggerItem("当天下班时播放特殊表演", UTriggerItemAttribute.ItemGroup.Init)]
    public class PlaySpecialInAfterWork : UTriggerItem
    {
        public AfterworkScene scene;

        public override string Label()
        {
            return $"当天下班时播放特殊表演{scene}";
        }

        public override void OnComplete()
        {
            base.OnComplete();
            LevelManager.Instance.AfterworkScene = scene;
        }
    }
}
