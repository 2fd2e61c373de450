/*
 * Builds the detail view of one forum post: the localized title and body, one instantiated reply
 * row per configured comment and, for posts that allow replies, either the player's saved reply or
 * a hidden set of reply choice buttons behind a toggle. ForumDetailSetup must run first, because
 * the toggle listener and the vote handler both read the config it stores. Picking a choice
 * appends the player's reply, writes the choice into the save data and fires that choice's mail
 * event or trigger. Whenever the content changes, RefreshDetailScrollState remeasures the post
 * body and enables its scroll view only when the body overflows.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity.Extensions;
using GardeRen4unity.Localization;
using GardeRen.UTrigger;

namespace ResumePlease.DormSystem.UI.Forum
{
    public class ForumDetailPanelUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI titleTextUI;
        [SerializeField] private TextMeshProUGUI contentTextUI;
        [SerializeField] private TMPRubyText contentRubyTextUI;
        [SerializeField] private GameObject replyPrefab;
        [SerializeField] private Transform repliesParent;
        /// <summary>
        /// Seconds for the eased scroll to the newest reply. Zero or a negative value jumps
        /// straight to the bottom.
        /// </summary>
        [SerializeField] private float scrollToBottomDuration = 0.4f;
        /// <summary>
        /// Pre-placed choice buttons, one per player reply option. Only the first min(option count,
        /// list size) are used, and the first button's parent is the container that gets shown and
        /// hidden.
        /// </summary>
        [SerializeField] private List<GameObject> _playerReplyButtons;
        [SerializeField] private Button _showPlayerRepliesButton;
        /// <summary>
        /// _scrollRect scrolls the reply list and is enabled once replies can overflow.
        /// _detailScrollRect scrolls the post body and is switched on or off by
        /// CoRefreshDetailScrollState.
        /// </summary>
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ScrollRect _detailScrollRect;
        /// <summary>
        /// Extra height added to the measured body before it is compared with the viewport, so a
        /// larger value turns body scrolling on sooner.
        /// </summary>
        [SerializeField] private float detailScrollThreshold;
        private ForumItemConfig _forumItemConfig;
        /// <summary>
        /// Position of this post in its list. It is mixed into the random-name cache key so that
        /// the same reply slot on different posts gets different names.
        /// </summary>
        private int _forumItemIndex;
        private bool _playerRepliesVisible;
        /// <summary>
        /// Handle of the pending measurement coroutine, kept so that a new refresh can stop it.
        /// </summary>
        private Coroutine _refreshDetailScrollStateCo;
        /// <summary>
        /// Random names and avatars keyed per post and reply slot. The dictionary is never cleared
        /// here, so reopening a post shows the same random names for as long as this component
        /// lives.
        /// </summary>
        private Dictionary<int, PlayerNameCache> _playerNameCacheDict = new();

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // The visibility flag flips even for posts that take no reply, but nothing else
            // happens for them.
            _showPlayerRepliesButton.onClick.AddListener(() =>
            {
                _playerRepliesVisible = !_playerRepliesVisible;
                if (_forumItemConfig.canReply)
                {
                    var playerReplyCount = _forumItemConfig.playerReplies.Count;
                    var playerReplyListObj = _playerReplyButtons[0].transform.parent.gameObject;
                    // Hiding deactivates the used buttons and their container, then remeasures the
                    // body, which is now shorter.
                    if (!_playerRepliesVisible)
                    {
                        for (int i = 0; i < playerReplyCount && i < _playerReplyButtons.Count; i++)
                        {
                            _playerReplyButtons[i].SetActive(false);
                        }

                        playerReplyListObj.SetActive(false);
                        RefreshDetailScrollState();
                    }
                    else
                    {
                        // Reset visibility first
                        playerReplyListObj.SetActive(true);

                        // Hide content initially
                        var canvasGroup = playerReplyListObj.GetComponent<CanvasGroup>();
                        if (canvasGroup == null)
                        {
                            canvasGroup = playerReplyListObj.AddComponent<CanvasGroup>();
                        }
                        // The list stays invisible and unclickable while the buttons are activated
                        // and rebuilt, so no frame shows stale heights. The CanvasGroup is added
                        // on demand the first time.
                        canvasGroup.alpha = 0f;
                        canvasGroup.blocksRaycasts = false;
                        canvasGroup.interactable = false;

                        // Activate objects and force height update immediately
                        for (int i = 0; i < playerReplyCount && i < _playerReplyButtons.Count; i++)
                        {
                            var btnObj = _playerReplyButtons[i];
                            btnObj.SetActive(true);
                            // Each button recomputes its height synchronously so that the rebuilds
                            // below measure final sizes.
                            var playerReplyButtonUI = btnObj.GetComponent<ForumPlayerReplyButtonUI>();
                            if (playerReplyButtonUI != null)
                            {
                                // Force synchronous update
                                playerReplyButtonUI.RefreshHeightImmediate();
                            }
                        }

                        // Force rebuild layout synchronously
                        Canvas.ForceUpdateCanvases();
                        var listRect = playerReplyListObj.transform as RectTransform;
                        if (listRect != null)
                        {
                            LayoutRebuilder.ForceRebuildLayoutImmediate(listRect);
                        }
                        // The list is rebuilt before the reply scroll content so the parent layout
                        // sees the children's new heights. The canvas updates before and after
                        // flush pending text and layout changes.
                        if (_scrollRect != null && _scrollRect.content != null)
                        {
                            LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollRect.content);
                        }
                        Canvas.ForceUpdateCanvases();

                        // Show content after layout is complete
                        canvasGroup.alpha = 1f;
                        canvasGroup.blocksRaycasts = true;
                        canvasGroup.interactable = true;
                        // The body is taller with the list shown, so scrollability is checked
                        // again.
                        RefreshDetailScrollState();
                    }
                }
            });
        }

        /// <summary>
        /// Each time the panel is enabled the choices count as hidden, which matches
        /// ForumDetailSetup deactivating every button.
        /// </summary>
        protected override void OnEnable()
        {
            _playerRepliesVisible = false;
        }

        /// <summary>
        /// Moves the post body to the top. StopMovement cancels leftover inertia that would
        /// otherwise drift it, then the raw offset and the normalized position (1 is the top) are
        /// both set, and a canvas update applies them this frame.
        /// </summary>
        public void ResetDetailScrollToTop()
        {
            if (_detailScrollRect == null)
            {
                return;
            }

            _detailScrollRect.StopMovement();

            if (_detailScrollRect.content != null)
            {
                var pos = _detailScrollRect.content.anchoredPosition;
                pos.y = 0f;
                _detailScrollRect.content.anchoredPosition = pos;
            }

            _detailScrollRect.verticalNormalizedPosition = 1f;
            Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// Rebuilds the whole panel for one post, with both scroll views disabled until needed.
        /// Configured comments are instantiated before any player reply so that reply indices
        /// follow display order.
        /// </summary>
        public void ForumDetailSetup(int index, ForumItemConfig forumItemConfig)
        {
            _forumItemIndex = index;
            _forumItemConfig = forumItemConfig;
            _playerReplyButtons.ForEach(button => { button.SetActive(false); });
            _showPlayerRepliesButton.gameObject.SetActive(false);
            _scrollRect.enabled = false;
            if (_detailScrollRect != null)
            {
                _detailScrollRect.enabled = false;
            }
            titleTextUI.SetLocalizationLabel(forumItemConfig.title);
            contentTextUI.SetLocalizationLabel(forumItemConfig.content);
            if (contentRubyTextUI != null)
            {
                // The ruby text copies the already localized string from contentTextUI, so this
                // must run after that label is set.
                contentRubyTextUI.SetText(contentTextUI.text);
            }
            repliesParent.DestroyChildren(); repliesParent.DetachChildren(); // chidlren instant destroy to avoid count error
            // Only each group's original comment is shown. Each comment becomes a row whose index
            // is the current child count.
            forumItemConfig.comments.ForEach(commentGroup =>
            {
                AddReply(commentGroup.originalComment);
            });
            foreach (var button in _playerReplyButtons)
            {
                button.SetActive(false);
            }
            // The reply list starts at the top (normalized 1).
            _scrollRect.verticalNormalizedPosition = 1;
            // 强制更新 ScrollRect 的内容大小
            LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollRect.content);
            if (forumItemConfig.canReply)
            {
                var forumRecord = SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.GetRecordByID(_forumItemConfig.id);
                // A saved playerReplyIndex other than -1 means the player already answered this
                // post. That reply is re-added as the last row, and the choices are not offered
                // again.
                if (forumRecord != null && forumRecord.playerReplyIndex != -1)
                {
                    _scrollRect.enabled = true;
                    var replyItem = forumItemConfig.playerReplies[forumRecord.playerReplyIndex];
                    AddPlayerReply(replyItem.content);
                }
                else
                {
                    _showPlayerRepliesButton.gameObject.SetActive(true);
                    // Only slots that have both an option and a button are wired. With 3 options
                    // and 4 buttons, the fourth button stays hidden.
                    for (int i = 0; i < forumItemConfig.playerReplies.Count && i < _playerReplyButtons.Count; i++)
                    {
                        ForumPlayerReplyItem replyItem = forumItemConfig.playerReplies[i];
                        GameObject replyButton = _playerReplyButtons[i];
                        // The callback appends the chosen text and stores its index in the post's
                        // save record, creating the record if needed. It then adds the option's
                        // event id to the active mail events, skipping empty ids and duplicates,
                        // or completes its UTrigger config when useUtrigger is set and a trigger
                        // exists. Finally it hides the toggle button.
                        replyButton.GetComponent<ForumPlayerReplyButtonUI>().Setup(replyItem, i, (item, index) =>
                        {
                            AddPlayerReply(replyItem.content);
                            var gameDataRecord = SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.GetOrAddRecordByID(_forumItemConfig.id);
                            gameDataRecord.playerReplyIndex = index;
                            if (!item.useUtrigger)
                            {
                                if (!string.IsNullOrEmpty(item.triggerEvent) && !SingletonEntity<GameSaveManager>.Instance.GameData.mailActiveEventIds.Contains(item.triggerEvent))
                                {
                                    SingletonEntity<GameSaveManager>.Instance.GameData.mailActiveEventIds.Add(item.triggerEvent);
                                }
                            }
                            else if (item.trigger != null)
                            {
                                SingletonEntity<UTriggerManager>.Instance.CompleteUTrigger(item.trigger.config, false);
                            }
                            _showPlayerRepliesButton.gameObject.SetActive(false);
                            RefreshDetailScrollState();
                        });
                        // Buttons are wired but stay hidden until the toggle is pressed.
                        replyButton.gameObject.SetActive(false);
                    }
                }
            }
            // Flushes layout after all rows are added and before the body is remeasured.
            Canvas.ForceUpdateCanvases();
            RefreshDetailScrollState();
        }

        /// <summary>
        /// Instantiates one reply row under repliesParent and hands it OnVoteClick so the row can
        /// report vote changes.
        /// </summary>
        private void AddReply(FormReplyItemModel playerReplyItem)
        {
            var go = Instantiate(replyPrefab, repliesParent);
            var replyItemUI = go.GetComponent<ForumReplyItemUI>();
            replyItemUI.Setup(playerReplyItem, OnVoteClick);
        }

        /// <summary>
        /// Stores a vote flag for the given reply index in this post's save record. Nothing is
        /// stored when the post has no record yet.
        /// </summary>
        private void OnVoteClick(int index, bool flag)
        {
            var forumRecord = SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.GetRecordByID(_forumItemConfig.id);
            forumRecord?.SetVoteRecord(index, flag);
        }

        /// <summary>
        /// Turns a configured comment into a reply model. Its index is the number of rows already
        /// present, and the saved vote flags for that index are loaded into the model. The author
        /// comes from one of three sources: a random player name, a configured forum user looked up
        /// by userId, or the name and avatar written on the comment itself.
        /// </summary>
        private void AddReply(ForumComment comment)
        {
            var nextReplyIndex = GetNextReplyIndex();
            var forumRecord = SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.GetRecordByID(_forumItemConfig.id);
            forumRecord.GetVoteRecord(nextReplyIndex, out var try_to_love, out var try_to_hate);
            FormReplyItemModel playerReplyItem = null;
            if (comment.useUserConfig)
            {
                if (comment.randomPlayerUser)
                {
                    // Cantor pairing of reply index and post index, which gives distinct keys for
                    // distinct non-negative pairs. Reply 2 on post 3 gives (5*6)/2+2 = 17, and
                    // reply 3 on post 2 gives (5*6)/2+3 = 18.
                    int cacheKey = (nextReplyIndex + _forumItemIndex) * (nextReplyIndex + _forumItemIndex + 1) / 2 + nextReplyIndex;
                    if (!_playerNameCacheDict.ContainsKey(cacheKey))
                    {
                        // A new random name is drawn only on a cache miss. Every random author
                        // uses the player forum user's avatar.
                        string randomPlayerName = PlayerNameHelper.GetNextPlayerName();
                        LocalizationLabel1 name = new LocalizationLabel1("PlayerName", randomPlayerName);
                        Sprite headerSprite = SingletonEntity<GameManager>.Instance.setting.dormGameConfig.playerForumUser.config.headerSprite;
                        _playerNameCacheDict[cacheKey] = new PlayerNameCache()
                        {
                            name = name,
                            headerSprite = headerSprite,
                        };
                    }

                    playerReplyItem = new FormReplyItemModel(nextReplyIndex,
                        false, _playerNameCacheDict[cacheKey].name, comment.content, _playerNameCacheDict[cacheKey].headerSprite,
                        try_to_love, try_to_hate);
                }
                else
                {
                    SingletonEntity<GameConfigManager>.Instance.forumUserDict.TryGetValue(comment.userId, out var forumUserConfig);
                    playerReplyItem = new FormReplyItemModel(nextReplyIndex,
                        false, forumUserConfig.userName, comment.content, forumUserConfig.headerSprite,
                        try_to_love, try_to_hate);
                }
            }
            else
            {
                playerReplyItem = new FormReplyItemModel(nextReplyIndex,
                    false, new LocalizationLabel1(comment.name), comment.content, comment.headerSprite, try_to_love,
                    try_to_hate);
            }

            AddReply(playerReplyItem);
        }

        /// <summary>
        /// Appends the player's own reply as the last row. Unlike configured comments it passes
        /// true as the second model argument, uses the player forum user as author and carries no
        /// votes. It then remeasures the body and animates the list to the bottom.
        /// </summary>
        private void AddPlayerReply(LocalizationLabel content)
        {
            ForumUserConfig playerUser = SingletonEntity<GameManager>.Instance.setting.dormGameConfig.playerForumUser.config;
            var playerReplyItem = new FormReplyItemModel(GetNextReplyIndex(),
                true,
                playerUser.userName, content, playerUser.headerSprite, false, false);
            AddReply(playerReplyItem);
            Canvas.ForceUpdateCanvases();
            RefreshDetailScrollState();
            ScrollToBottom();
        }

        /// <summary>
        /// Enables the reply scroll view, which setup leaves disabled for unanswered posts, then
        /// starts the eased scroll.
        /// </summary>
        private void ScrollToBottom()
        {
            if (_scrollRect == null)
            {
                return;
            }

            _scrollRect.enabled = true;
            StartCoroutine(CoScrollBottom());
        }

        private IEnumerator CoScrollBottom()
        {
            // Waits one frame so the newly instantiated row is part of the layout before
            // measuring.
            yield return null;

            if (_scrollRect == null || _scrollRect.content == null)
            {
                yield break;
            }

            LayoutRebuilder.ForceRebuildLayoutImmediate(_scrollRect.content);

            var start = _scrollRect.verticalNormalizedPosition;
            var end = 0f;
            // Negative durations count as zero, which jumps straight to the bottom (normalized 0).
            var dur = Mathf.Max(0f, scrollToBottomDuration);
            if (dur <= 0f)
            {
                _scrollRect.verticalNormalizedPosition = end;
                yield break;
            }

            var t = 0f;
            while (t < dur)
            {
                // Unscaled time keeps the scroll moving while Time.timeScale is zero. Smoothstep
                // eases both ends: a quarter of the way through the duration the position has
                // moved 0.156 of the distance, and halfway through exactly 0.5.
                t += Time.unscaledDeltaTime;
                var normalized = Mathf.Clamp01(t / dur);
                normalized = normalized * normalized * (3f - 2f * normalized); // smoothstep ease
                _scrollRect.verticalNormalizedPosition = Mathf.Lerp(start, end, normalized);
                yield return null;
            }

            _scrollRect.verticalNormalizedPosition = end;
        }

        /// <summary>
        /// Restarts the body measurement so only the latest request runs. Several calls in quick
        /// succession collapse into one measurement.
        /// </summary>
        private void RefreshDetailScrollState()
        {
            if (_refreshDetailScrollStateCo != null)
            {
                StopCoroutine(_refreshDetailScrollStateCo);
            }

            _refreshDetailScrollStateCo = StartCoroutine(CoRefreshDetailScrollState());
        }

        /// <summary>
        /// DetailPanel变为可滚动区域
        /// </summary>
        private IEnumerator CoRefreshDetailScrollState()
        {
            // Waits two frames so that activations and text changes made by the calling code have
            // been processed before measuring.
            yield return null;
            yield return null;

            if (_detailScrollRect == null || contentTextUI == null)
            {
                _refreshDetailScrollStateCo = null;
                yield break;
            }

            // The body is the parent of the content text, and its active children are what get
            // measured.
            var contentRoot = contentTextUI.transform.parent as RectTransform;
            if (contentRoot == null)
            {
                _refreshDetailScrollStateCo = null;
                yield break;
            }

            var scrollContent = _detailScrollRect.content;
            var viewport = _detailScrollRect.viewport != null
                ? _detailScrollRect.viewport
                : _detailScrollRect.transform as RectTransform;

            if (scrollContent == null || viewport == null)
            {
                _refreshDetailScrollStateCo = null;
                yield break;
            }

            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRoot);
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollContent);
            Canvas.ForceUpdateCanvases();

            // Spacing and padding come from the body's VerticalLayoutGroup when it has one.
            // Without one they count as zero.
            var verticalGroup = contentRoot.GetComponent<VerticalLayoutGroup>();
            var spacing = 0f;
            var paddingTop = 0;
            var paddingBottom = 0;
            if (verticalGroup != null)
            {
                spacing = verticalGroup.spacing;
                paddingTop = verticalGroup.padding.top;
                paddingBottom = verticalGroup.padding.bottom;
            }

            // The required height is padding plus threshold plus each active child's preferred
            // height plus spacing between children. With padding 10 and 10, threshold 20, children
            // of 100 and 200 and spacing 5: 10+10+20+300+5 = 345.
            var requiredHeight = paddingTop + paddingBottom + detailScrollThreshold;
            var visibleChildCount = 0;
            for (int i = 0; i < contentRoot.childCount; i++)
            {
                var child = contentRoot.GetChild(i);
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (child is not RectTransform childRect)
                {
                    continue;
                }

                LayoutRebuilder.ForceRebuildLayoutImmediate(childRect);
                var childHeight = LayoutUtility.GetPreferredHeight(childRect);
                // A child that reports no preferred height falls back to its current rect height.
                if (childHeight <= 0f)
                {
                    childHeight = childRect.rect.height;
                }

                requiredHeight += childHeight;
                visibleChildCount++;
            }

            if (visibleChildCount > 1)
            {
                requiredHeight += spacing * (visibleChildCount - 1);
            }

            // The scroll content is sized by hand to the measured height rather than left to its
            // own layout.
            scrollContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, requiredHeight);
            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollContent);
            Canvas.ForceUpdateCanvases();

            // Scrolling is on only when the measured height exceeds the viewport. Otherwise the
            // body is pinned to the top, so a short post cannot be dragged.
            var needsScroll = requiredHeight > viewport.rect.height;
            _detailScrollRect.enabled = needsScroll;
            if (!needsScroll)
            {
                _detailScrollRect.verticalNormalizedPosition = 1f;
            }

            _refreshDetailScrollStateCo = null;
        }

        /// <summary>
        /// The next row index equals the number of rows present, so the first row is 0. Cleared
        /// rows must be detached at once for this to hold, because Destroy removes objects later
        /// rather than immediately.
        /// </summary>
        private int GetNextReplyIndex()
        {
            return repliesParent.childCount;
        }

        /// <summary>
        /// Cached author of a random-name reply.
        /// </summary>
        class PlayerNameCache
        {
            public LocalizationLabel1 name;
            public Sprite headerSprite;
        }
    }
}
