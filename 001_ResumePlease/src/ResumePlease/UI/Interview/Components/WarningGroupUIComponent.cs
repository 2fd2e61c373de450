/*
 * Destroys any children already under it on awake, then handles each interview operation. For
 * every record that is not accurate, it instantiates a warning prefab under itself, hands it the
 * record and keeps it in a list. Accurate records produce nothing, and tips are not removed here.
 */
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class WarningGroupUIComponent : GameUIComponentBhv
    {
        public GameObject warningPrefab;
        private List<WarningUIComponent> warningTips = new List<WarningUIComponent>();
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            foreach (Transform tf in transform)
            {
                Destroy(tf.gameObject);
            }
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
        }
        void InterviewOperate(Event_InterviewOperate operate)
        {
            InterviewRecord record = operate.record;
            if (!record.accurate)
            {
                CreateWarningTip(record);
            }
        }

        private void CreateWarningTip(InterviewRecord record)
        {
            var tip = CreateComponent(warningPrefab, transform) as WarningUIComponent;
            tip.HandelRecord(record);
            warningTips.Add(tip);
        }
    }
}
