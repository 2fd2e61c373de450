/*
 * Rebuilds two lists from scratch: one row per score requirement of the current level and one
 * quest box per active task. It builds once on awake when the component is enabled, and again on
 * each UIEvent_RefreshDepartmentTask published through the UI manager. The subscription is removed
 * on destroy. Each rebuild destroys the existing children first and recreates them from the
 * prefabs.
 */
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class ScoreItemsContentUIComponent : GameUIComponentBhv
    {
        public Transform scoreItemParent;
        public GameObject scoreItemPrefab;
        public Transform questBoxParent;
        public GameObject questBoxPrefab;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // A disabled component neither builds nor subscribes.
            if (!this.enabled) return;
            // Null is passed because Refresh never reads its event argument.
            this.Refresh(null);
            GameUIManager.Instance.Subscribe<UIEvent_RefreshDepartmentTask>(this.Refresh);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameUIManager.Instance.UnSubscribe<UIEvent_RefreshDepartmentTask>(this.Refresh);
        }

        void Refresh(UIEvent_RefreshDepartmentTask task)
        {
            // Builds this object's hierarchy path from the root down, for example
            // "Canvas/Panel/Scores".
            string name = this.gameObject.name;
            for (var parent = this.transform.parent; parent != null; parent = parent.parent)
            {
                name = parent.gameObject.name + "/" + name;
            }
            // Destroy is deferred to the end of the frame, so old and new children briefly coexist
            // under the same parent.
            foreach (Transform child in scoreItemParent)
            {
                if (child)
                {
                    Destroy(child.gameObject);
                }
                else
                {
                    Debug.LogError("Null child =>" + child.name + " in scoreItemParent");
                }
            }
            LevelManager.Instance.scoreRequirementHandler.ForeachItem((item) =>
            {
                var i = CreateComponent(scoreItemPrefab, scoreItemParent) as ScoreItemUIComponent;
                i.Set(item);
            });

            foreach (Transform child in questBoxParent)
            {
                Destroy(child.gameObject);
            }
            InterviewManager.Instance.taskContext.ForeachActiveTask((t) =>
            {
                var i = CreateComponent(questBoxPrefab, questBoxParent) as QuestBoxItemUI;
                i.SetConfig(t.taskId);
            });
        }
    }
}
