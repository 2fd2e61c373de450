/*
 * Builds the forum topic list for the current in-game day and opens a detail panel when a topic is
 * picked. On each enable it clears the old topic rows and finds the dorm level setup whose day
 * matches the saved current day. It then spawns one row for each forum item that has no trigger or
 * whose trigger has completed. Clicking a row fills the detail panel and points the dorm screen's
 * back button at closing it. Enabling the list again clears that handler.
 */
using System.Collections.Generic;
using ResumePlease.DormSystem.UI.Forum;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.DormSystem.UI.Forum
{
    public class ForumPanelUI : GameUIComponentBhv
    {
        [SerializeField] private Transform forumTopicParent;

        [SerializeField] private GameObject forumTopicPrefabUI;

        [SerializeField] private GameObject forumTopicUIPanel;

        [SerializeField] private ForumDetailPanelUI forumDetailPanel;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            (GameUIManager.Instance.GetTopmostPanel() as DormScreenPanelUI).onBackButtonClick = null;
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every old row is reached.
            for (var i = 0; i < forumTopicParent.childCount; i++)
            {
                Destroy(forumTopicParent.GetChild(i).gameObject);
            }

            var setup = GameConfigManager.Instance.levelDormList.Find(item =>
                item.day == GameSaveManager.Instance.GameData.currentDay);


            for (int i = 0; i < setup.forumItems.Count; i++)
            {
                ForumItemSo forumItemSo = setup.forumItems[i];
                // Items without a trigger are always listed; items with one are listed only after
                // that trigger has completed.
                if (forumItemSo.config.trigger != null)
                {
                    if (!UTriggerManager.Instance.WasCompleted(forumItemSo.config.trigger.config))
                    {
                        continue;
                    }
                }
                var go = Instantiate(forumTopicPrefabUI, forumTopicParent);
                // i is the item's position in forumItems, not among the rows shown: if item 1 is
                // hidden, the third row still gets index 2.
                go.GetComponent<ForumTopicItem>().ForumTopicItemSetup(i, forumItemSo.config, OnClickTopicItem);
            }
        }

        void OnClickTopicItem(int index, ForumItemConfig forumItemConfig)
        {
            forumDetailPanel.gameObject.SetActive(true);
            // The scroll is reset before the new content is filled in, so a topic never opens
            // partway down from the previous one.
            forumDetailPanel.ResetDetailScrollToTop();
            forumDetailPanel.ForumDetailSetup( index,forumItemConfig);
            (GameUIManager.Instance.GetTopmostPanel() as DormScreenPanelUI).onBackButtonClick = () =>
            {
                forumDetailPanel.gameObject.SetActive(false);
            };
        }

        public override void OnCmpDisable()
        {
            base.OnCmpDisable();
        }

        public void UpdateDormForumDetailContent(Dictionary<string, object> message)
        {
            throw new System.Exception("旧功能");
        }
    }
}
