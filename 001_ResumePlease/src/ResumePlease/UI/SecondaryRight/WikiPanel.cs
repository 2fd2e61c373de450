/*
 * Builds the wiki's list of entry buttons from the game config, sorted by level, and shows the
 * chosen entry in one of two views: view A for entries without an item, view B for entries that
 * can grant one. SelectedConfig is handed to each toggle as its selection callback; it stores the
 * toggle and runs Refresh. Refresh plays an unlock animation once the player's level reaches the
 * entry's level, and otherwise redraws the view. View B's action button goes through
 * OnClickBActionButton, which marks the entry unlocked and adds its item ID to the save's ready
 * list. Each enable clears the selection and starts a coroutine that resizes and rewinds the
 * button list's scroll area.
 */
using ResumePlease.Interview.Configs;
using System.Collections;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity.Extensions;

namespace ResumePlease.UI.SecondaryRight
{
    public class WikiPanel : GameUIComponentBhv
    {
        [Header("Views")]
        public WikiEntryViewA viewA;
        public WikiEntryViewB viewB;

        [Header("Buttons List")]
        public GameObject btnPrefab;
        public Transform btnContentParent;

        [Header("Buttons Scroll (Optional)")]
        public ScrollRect btnScrollRect;
        /// <summary>
        /// The entry shown in the views; null after each enable until a selection arrives.
        /// </summary>
        private WikiEntryToggle _currentToggle;
        private ToggleGroup _toggleGroup;

        /// <summary>当前正在播放自动解锁动画的 Wiki ID</summary>
        private string _autoUnlockPlayingId;

        [Header("Got Item Tip")]
        public WikiGotItemUIComponent gotItemTipUI;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // 在运行时动态添加的按钮
            btnContentParent.DestroyChildren();
            var configList = SingletonEntity<GameConfigManager>.Instance.wikiList;
            // The ToggleGroup lives on the content parent, so the generated toggles are its
            // children and OnCmpEnable can find them there.
            _toggleGroup = btnContentParent.GetOrAddComponent<ToggleGroup>();
            // 复制一份并按 level 从小到大排序
            var displayList = new System.Collections.Generic.List<WikiConfig>(configList);
            // Sorting a copy leaves the manager's list order unchanged; a null entry counts as
            // level 0, and since ties return 0 and List.Sort is not stable, entries of equal level
            // have no guaranteed order.
            displayList.Sort((a, b) =>
            {
                int levelCompare = (a != null ? a.level : 0).CompareTo(b != null ? b.level : 0);
                if (levelCompare != 0) return levelCompare;
                return 0;
            });
            foreach (var configEntry in displayList)
            {
                var entryToggle = CreateComponent(btnPrefab, btnContentParent) as WikiEntryToggle;
                // Each toggle gets its config, the selection callback and the shared group.
                entryToggle.Setup(configEntry, SelectedConfig, _toggleGroup);
            }
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            // With these reset, any selection after enabling passes the same-toggle check in
            // SelectedConfig and starts a fresh Refresh.
            _currentToggle = null;
            _autoUnlockPlayingId = null;
            // Both views stay hidden until Refresh picks one.
            if (viewA) viewA.Show(false);
            if (viewB) viewB.Show(false);

            // 把所有子按钮注册到 ToggleGroup
            foreach (var toggle in _toggleGroup.GetComponentsInChildren<Toggle>())
            {
                _toggleGroup.RegisterToggle(toggle);
            }
            // 清掉上次残留的全部选中状态
            _toggleGroup.SetAllTogglesOff();
            var firstToggle = _toggleGroup.GetFirstActiveToggle();
            if (firstToggle != null)
            {
                // sendCallback is true so the toggle's value-change listeners run.
                _toggleGroup.NotifyToggleOn(firstToggle, sendCallback: true);
            }
            // Runs as a coroutine because the resize must wait for the end of the frame.
            StartCoroutine(RefreshBtnScrollView());
        }

        private void SelectedConfig(WikiEntryToggle toggle)
        {
            // Reselecting the shown entry is ignored, so an unlock animation in progress is not
            // restarted.
            if (_currentToggle == toggle) return;
            _currentToggle = toggle;
            // Clearing the playing ID lets the newly chosen entry start its own animation.
            _autoUnlockPlayingId = null;
            Refresh();
        }

        private void Refresh()
        {
            if (_currentToggle == null) return;

            var config = _currentToggle.Config;
            var save = _currentToggle.SaveData;
            // The player's level comes from the save data; an entry unlocks once this is at least
            // config.level.
            var playerLevel = GameSaveManager.Instance.GameData.level;
            bool canReceiveItem = config.canReceiveItem;
            // 切换 View
            if (viewA) viewA.Show(!canReceiveItem);
            // One view is visible at a time: A when the entry cannot give an item, B when it can.
            if (viewB) viewB.Show(canReceiveItem);

            // 自动解锁：当前等级达到配置等级且还没解锁过 → 播放动画
            if (!save.unlocked && playerLevel >= config.level)
            {
                // Keeps the same animation from starting twice if Refresh runs again while it
                // plays.
                if (_autoUnlockPlayingId == config.id) return;
                _autoUnlockPlayingId = config.id;

                if (!canReceiveItem)
                {
                    // The view first draws the locked state and then animates; the callback marks
                    // the save unlocked and calls Refresh again, which now skips this branch. For
                    // example, player level 3, config level 2 and unlocked false play the
                    // animation once, then end in viewA.Refresh.
                    viewA.RefreshLocked(config);
                    viewA.PlayUnlockAnimation(() =>
                    {
                        save.unlocked = true;
                        _autoUnlockPlayingId = null;
                        Refresh();
                    });
                }
                else
                {
                    viewB.RefreshLocked(config, save, playerLevel, OnClickBActionButton);
                    viewB.PlayUnlockAnimation(() =>
                    {
                        save.unlocked = true;
                        _autoUnlockPlayingId = null;
                        Refresh();
                    });
                }
                // While the animation runs, the normal redraw below is skipped.
                return;
            }
            if (!canReceiveItem)
            {
                // Reached when the entry is already unlocked or the player's level is still below
                // config.level.
                viewA.Refresh(config, save);
            }
            else
            {
                // View B also receives OnClickBActionButton as its action callback.
                viewB.Refresh(config, save, playerLevel, OnClickBActionButton);
            }
        }

        private void OnClickBActionButton()
        {
            if (_currentToggle == null) return;
            var config = _currentToggle.Config;
            var save = _currentToggle.SaveData;
            var playerLevel = GameSaveManager.Instance.GameData.level;
            // Does nothing below the entry's level, so items cannot be claimed early.
            if (playerLevel < config.level) return;
            // The entry is marked unlocked even when it has no item to grant.
            save.unlocked = true;
            // 领取物品
            if (config.canReceiveItem && config.commoditySo != null && config.commoditySo.config != null)
            {
                // An item is granted only when the entry allows it and both its commodity asset
                // and that asset's config are set.
                string itemID = config.commoditySo.config.GetID();
                var readyList = GameSaveManager.Instance.GameData.commoditySaveData.readyGotList;
                // The ready list holds each item ID at most once; a repeat claim only logs, yet
                // the tip below still shows.
                if (!readyList.Contains(itemID))
                {
                    readyList.Add(itemID);
                    Debug.Log($"[WikiPanel] 已领取物品，加入已有物品，ID = {itemID}");
                }
                else
                {
                    Debug.Log($"[WikiPanel] 物品已存在，ID = {itemID}");
                }
                if (gotItemTipUI != null)
                {
                    gotItemTipUI.ShowByItemId(itemID);
                }
            }
            // View B switches to its claimed look whether or not an item was added.
            if (viewB)
                viewB.ShowPrefabAndHideButton();
        }

        /// <summary>
        /// 刷新按钮列表的 ScrollRect，使其可以正常滚动
        /// </summary>
        private IEnumerator RefreshBtnScrollView()
        {
            // 等待布局系统完成更新
            yield return new WaitForEndOfFrame();

            // 更新按钮父节点的高度以确保 ContentSizeFitter 能正确计算 Content 大小
            UpdateBtnParentHeight();

            // 强制重建布局，确保所有布局计算完成
            RectTransform contentRect = btnContentParent as RectTransform;
            // Rebuilds the content after its height was set so the child layout matches the new
            // size.
            if (contentRect != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
            }

            // 强制更新 Canvas，确保布局系统完成所有计算
            Canvas.ForceUpdateCanvases();

            // 再次强制更新 Content 的布局（确保 ContentSizeFitter 完成）
            if (btnScrollRect != null)
            {
                // The scroll content may be a different RectTransform from the button parent, so
                // it is rebuilt separately.
                RectTransform content = btnScrollRect.content;
                if (content != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(content);
                }
                Canvas.ForceUpdateCanvases();

                // 初始化到顶部
                btnScrollRect.verticalNormalizedPosition = 1f;
                // A normalized vertical position of 1 is the top of the scroll range.
                Canvas.ForceUpdateCanvases();
            }
        }

        /// <summary>
        /// 更新按钮父节点的高度以确保 ContentSizeFitter 能正确计算 Content 大小
        /// </summary>
        private void UpdateBtnParentHeight()
        {
            // Nothing happens when the button parent is not a RectTransform.
            RectTransform contentRect = btnContentParent as RectTransform;
            if (contentRect == null) return;

            // 强制重建布局
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
            Canvas.ForceUpdateCanvases();

            // Spacing and padding come from the VerticalLayoutGroup when one is present; otherwise
            // fixed fallbacks of 20, 40 and 0 are used.
            var vlg = btnContentParent.GetComponent<VerticalLayoutGroup>();
            float spacing = vlg != null ? vlg.spacing : 20f;
            int topPad = vlg != null ? vlg.padding.top : 40;
            int bottomPad = vlg != null ? vlg.padding.bottom : 0;

            int activeCount = 0;
            float totalHeight = 0f;
            for (int i = 0; i < btnContentParent.childCount; i++)
            {
                var child = btnContentParent.GetChild(i);
                // Inactive children take no space, just as layout groups leave them out.
                if (!child.gameObject.activeInHierarchy) continue;
                var childRect = child as RectTransform;
                if (childRect == null) continue;
                float childHeight = childRect.rect.height;
                // A child whose rect has no height yet is measured by its preferred height
                // instead.
                if (childHeight <= 0f)
                    childHeight = LayoutUtility.GetPreferredHeight(childRect);
                totalHeight += childHeight;
                activeCount++;
            }

            float finalHeight = totalHeight;
            // Spacing sits only between items; for example, 3 active children of 100 each with
            // spacing 20, top 40 and bottom 0 give 300 + 40 + 40 = 380.
            if (activeCount > 1) finalHeight += spacing * (activeCount - 1);
            finalHeight += topPad + bottomPad;
            // Only the vertical size changes, relative to the current anchors.
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, finalHeight);
        }
    }
}
