/*
 * Drives an on-screen dialog box for the singleton dialog manager. It subscribes to the manager's
 * label, selector and completion callbacks, and shows each line through a typewriter effect. A
 * click on this object or the Space key first finishes the typing, then advances to the next node.
 * Choices appear as buttons sized to their text, and the chosen option's own index is passed back
 * to the manager. Each line and chosen option is appended to an in-memory history, which the
 * history panel rebuilds into hand-positioned prefab items and scrolls once the items outgrow the
 * panel; while that panel is open, input does not advance the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;

namespace ResumePlease.DormSystem.UI.Assistant
{
    public class DormAssistantDialogUIComponent : GameUIComponentBhv
    {
        public GameObject speakerNameGameobject;
        public TMPro.TextMeshProUGUI speakerNameText;
        public TMPro.TextMeshProUGUI talkingText;
        public List<Button> optionButtons;
        public GameObject optionButtonPanel;

        [Header("历史记录")]
        public Transform dialogHistoryItemParent;
        public GameObject dialogHistoryItemPrefab;
        public GameObject dialogHistoryPanel;
        public Button showHistoryButton;
        public Button hideHistoryButton;
        [SerializeField] private ScrollRect dialogHistoryScrollRect;
        /// <summary>
        /// Floor for the history content height, and also the threshold for scrolling: scrolling is
        /// turned on only when the stacked items plus padding exceed this value.
        /// </summary>
        [SerializeField] private float minHistoryParentHeight = 1000f;
        [SerializeField] private float historyItemSpacing = 20f;
        [SerializeField] private float historyTopPadding = 60f;
        [SerializeField] private float historyBottomPadding = 60f;
        /// <summary>
        /// Option rows use the option colour for both the title and the content, so a chosen option
        /// reads apart from spoken lines.
        /// </summary>
        [SerializeField] private Color _historySpeakerColor = new Color32(255, 210, 120, 255);
        [SerializeField] private Color _historyContentColor = new Color32(255, 255, 255, 255);
        [SerializeField] private Color _historyOptionColor = new Color32(150, 220, 255, 255);

        [Header("Option Button Layout")]
        [SerializeField] private float _optionButtonMinHeight = 80f;
        [SerializeField] private float _optionButtonVerticalPadding = 36f;

        /// <summary>
        /// -1 means no option is chosen. SelectOption sets it and Complete resets it.
        /// </summary>
        private int _selectedOptionIndex = -1;
        /// <summary>
        /// Handle to the pending scroll-to-bottom coroutine, so a newer refresh can stop it. The
        /// coroutine clears it when it finishes.
        /// </summary>
        private Coroutine _scrollToBottomCo;

        /// <summary>
        /// True from PlayLabel until the player advances, so each displayed line triggers at most
        /// one NextNode call.
        /// </summary>
        private bool _inLabelNode;
        /// <summary>
        /// Options from the latest PlaySelector. SelectOption indexes into it by button position.
        /// </summary>
        private List<DialogSystemSelectorOption> _currentOptions;
        private TypewriterEffectUI _typewriter;
        private string _currentFullText;

        /// <summary>
        /// Append-only log, with one entry per played label and one per chosen option. Hide does
        /// not clear it, so it persists across Show calls on this component.
        /// </summary>
        private readonly List<DialogHistoryEntry> _historyEntries = new List<DialogHistoryEntry>();

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            // The trigger catches pointer clicks on this object's raycastable graphics and routes
            // them through the same path as the Space key.
            var trigger = gameObject.AddComponent<EventTrigger>();
            trigger.triggers = new List<EventTrigger.Entry>();
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            entry.callback.AddListener(_ => OnPointerClick());
            trigger.triggers.Add(entry);

            // Reuses an existing typewriter or adds one. PlayLabel and TryNextLabel dereference
            // it, so this must run before any dialog plays.
            _typewriter = talkingText.GetComponent<TypewriterEffectUI>();
            if (_typewriter == null)
            {
                _typewriter = talkingText.gameObject.AddComponent<TypewriterEffectUI>();
            }

            // History items are only rebuilt while the panel is visible, so opening it must
            // rebuild from the current entries.
            showHistoryButton.onClick.AddListener(() =>
            {
                dialogHistoryPanel.SetActive(true);
                RefreshDialogHistoryText();
            });

            hideHistoryButton.onClick.AddListener(() =>
            {
                dialogHistoryPanel.SetActive(false);
            });
        }

        private void Update()
        {
            if (IsHistoryPanelOpen())
            {
                return;
            }

            if (InputCompat.GetKeyDown(UnityEngine.InputSystem.Key.Space))
            {
                TryNextLabel();
            }
        }

        private bool IsHistoryPanelOpen()
        {
            return dialogHistoryPanel != null && dialogHistoryPanel.activeSelf;
        }

        private void OnPointerClick()
        {
            if (IsHistoryPanelOpen())
            {
                return;
            }

            TryNextLabel();
        }

        public void Show()
        {
            if (SingletonEntity<DialogSystemManager>.Instance.graph == null)
            {
                throw new Exception("没有对话可以显示");
            }

            gameObject.SetActive(true);
            optionButtonPanel.SetActive(false);

            var manager = SingletonEntity<DialogSystemManager>.Instance;
            manager.playLabelCallback += PlayLabel;
            manager.playSelectorCallback += PlaySelector;
            manager.dialogCompleteCallback += Complete;

            // Replays the label the manager already holds, with its stored config, so text appears
            // without waiting for a new callback. This also adds that line to the history again.
            if (SingletonEntity<DialogSystemManager>.Instance.currentNode is DialogSystemLabelNode)
            {
                var cfg = SingletonEntity<DialogSystemManager>.Instance.PlayingLabelConfig;
                PlayLabel(cfg.characterIndex, cfg.label, cfg.objParams);
            }
        }

        /// <summary>
        /// Subscribes before StartDialog, so a first label or selector delivered during that call
        /// reaches this component.
        /// </summary>
        public void Show(DialogSystemNodeGraph graph, bool showSpeakerName = true)
        {
            speakerNameGameobject.SetActive(showSpeakerName);
            gameObject.SetActive(true);
            optionButtonPanel.SetActive(false);

            // The handlers are added with +=, so each Show call adds one more subscription, and
            // each Hide or destroy removes one.
            var manager = SingletonEntity<DialogSystemManager>.Instance;
            manager.playLabelCallback += PlayLabel;
            manager.playSelectorCallback += PlaySelector;
            manager.dialogCompleteCallback += Complete;
            SingletonEntity<DialogSystemManager>.Instance.StartDialog(graph, true);
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();

            // Removing a delegate that is not subscribed is a no-op in C#, so this is harmless
            // after Hide has already unsubscribed.
            var manager = SingletonEntity<DialogSystemManager>.Instance;
            manager.playLabelCallback -= PlayLabel;
            manager.playSelectorCallback -= PlaySelector;
            manager.dialogCompleteCallback -= Complete;
        }

        public void Hide()
        {
            gameObject.SetActive(false);

            var manager = SingletonEntity<DialogSystemManager>.Instance;
            manager.playLabelCallback -= PlayLabel;
            manager.playSelectorCallback -= PlaySelector;
            manager.dialogCompleteCallback -= Complete;

            speakerNameText.text = "";
        }

        /// <summary>
        /// Runs from dialogCompleteCallback. It resets the per-dialog flags, and Hide unsubscribes
        /// every callback.
        /// </summary>
        private void Complete()
        {
            _inLabelNode = false;
            _selectedOptionIndex = -1;
            Hide();
        }

        /// <summary>
        /// The first press completes a running typewriter without advancing. A later press advances
        /// only if a label is showing, so an open selector ignores it and needs a button click.
        /// </summary>
        public void TryNextLabel()
        {
            if (IsHistoryPanelOpen())
            {
                return;
            }

            if (_typewriter.IsTyping)
            {
                _typewriter.ShowFullText();
                RefreshDialogHistoryIfVisible();
                return;
            }

            if (_inLabelNode)
            {
                // The flag is cleared before NextNode. If the next label arrives during that call,
                // PlayLabel's new true is not overwritten afterwards.
                _inLabelNode = false;
                SingletonEntity<DialogSystemManager>.Instance.NextNode();
                RefreshDialogHistoryIfVisible();
            }
        }

        private void PlaySelector(List<DialogSystemSelectorOption> list)
        {
            _currentOptions = list;
            // The panel stays hidden while the buttons are relabelled and resized, then it is
            // shown at once. Options beyond the button count get no button.
            optionButtonPanel.SetActive(false);

            for (int i = 0; i < optionButtons.Count; i++)
            {
                if (i < list.Count)
                {
                    optionButtons[i].gameObject.SetActive(true);
                    optionButtons[i].GetComponentInChildren<TMPro.TextMeshProUGUI>(true)
                        .SetLocalizationLabel(list[i].label);

                    // Copying the loop variable gives each closure its own index.
                    // RemoveAllListeners stops handlers from earlier selectors stacking up on
                    // reused buttons.
                    int index = i;
                    optionButtons[i].onClick.RemoveAllListeners();
                    optionButtons[i].onClick.AddListener(() => SelectOption(index));
                }
                else
                {
                    optionButtons[i].gameObject.SetActive(false);
                }
            }

            RefreshOptionButtonLayouts();
            optionButtonPanel.SetActive(true);
        }

        /// <summary>
        /// Sets each active button's LayoutElement height from its label's wrapped text height,
        /// then rebuilds the panel so its layout group places the resized buttons.
        /// </summary>
        private void RefreshOptionButtonLayouts()
        {
            Canvas.ForceUpdateCanvases();

            RectTransform panelRect = optionButtonPanel != null ? optionButtonPanel.GetComponent<RectTransform>() : null;

            for (int i = 0; i < optionButtons.Count; i++)
            {
                Button button = optionButtons[i];
                if (button == null || !button.gameObject.activeSelf)
                {
                    continue;
                }

                TMPro.TextMeshProUGUI label = button.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
                if (label == null)
                {
                    continue;
                }

                RectTransform buttonRect = button.GetComponent<RectTransform>();
                RectTransform textRect = label.rectTransform;
                LayoutElement layoutElement = button.GetComponent<LayoutElement>();

                if (layoutElement == null)
                {
                    layoutElement = button.gameObject.AddComponent<LayoutElement>();
                }

                // 使用按钮和文本当前布局宽度估算文本高度，确保按钮不会小于文本高度。
                label.ForceMeshUpdate();
                // The width falls back step by step: the text rect's width, then the button width
                // minus the text insets, then both again after a forced rebuild, and finally 100.
                float availableTextWidth = textRect.rect.width;
                if (availableTextWidth <= 0f && buttonRect != null)
                {
                    availableTextWidth = buttonRect.rect.width;

                    // This fits a stretched text rect. For example, a 400 button with offsets 20
                    // and -20 leaves 360 for the text.
                    float horizontalPadding = Mathf.Abs(textRect.offsetMin.x) + Mathf.Abs(textRect.offsetMax.x);
                    if (horizontalPadding > 0f)
                    {
                        availableTextWidth -= horizontalPadding;
                    }
                }

                if (availableTextWidth <= 0f)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(buttonRect);
                    Canvas.ForceUpdateCanvases();

                    availableTextWidth = textRect.rect.width;
                    if (availableTextWidth <= 0f && buttonRect != null)
                    {
                        availableTextWidth = buttonRect.rect.width;
                    }
                }

                if (availableTextWidth <= 0f)
                {
                    availableTextWidth = 100f;
                }

                // The preferred height is measured at the chosen width, so long option text that
                // wraps to more lines produces a taller button.
                Vector2 preferredValues = label.GetPreferredValues(label.text, availableTextWidth, 0f);
                float preferredButtonHeight = Mathf.Max(
                    _optionButtonMinHeight,
                    preferredValues.y + _optionButtonVerticalPadding);

                layoutElement.minHeight = preferredButtonHeight;
                layoutElement.preferredHeight = preferredButtonHeight;
                // A flexible height of zero keeps the layout group from stretching buttons past
                // the computed height.
                layoutElement.flexibleHeight = 0f;
            }

            if (panelRect != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(panelRect);
            }

            Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// Throws on an index outside the current options. Otherwise it logs the choice with a "→"
        /// title, hides every button, and reports the option's own index, which can differ from its
        /// button position.
        /// </summary>
        private void SelectOption(int index)
        {
            if (index < 0 || index >= _currentOptions.Count)
            {
                throw new Exception($"找不到选项索引: {index}");
            }

            DialogSystemSelectorOption option = _currentOptions[index];
            _selectedOptionIndex = index;

            _historyEntries.Add(new DialogHistoryEntry
            {
                speakerName = "→",
                content = option.label.Value,
                isOption = true
            });
            RefreshDialogHistoryIfVisible();

            optionButtonPanel.SetActive(false);
            foreach (var btn in optionButtons)
            {
                btn.gameObject.SetActive(false);
            }

            SingletonEntity<DialogSystemManager>.Instance.SelectOption(option.index);
        }

        /// <summary>
        /// The formatted full text is logged at once, so the history shows the whole line even
        /// while it is still typing.
        /// </summary>
        private void PlayLabel(int talkingIndex, LocalizationLabel1 label, object[] objParams = null)
        {
            _inLabelNode = true;
            _currentFullText = label.ValueFormat(objParams);
            _typewriter.PlayText(_currentFullText);

            string speakerName = GetSpeakerName(talkingIndex);
            _historyEntries.Add(new DialogHistoryEntry
            {
                speakerName = speakerName,
                content = _currentFullText,
                isOption = false
            });
            RefreshDialogHistoryIfVisible();

            // The name text is set when the name object is shown or not assigned. When Show(graph,
            // false) hid it, the text is left unchanged.
            if (speakerNameGameobject && speakerNameGameobject.activeSelf)
            {
                speakerNameText.text = speakerName;
            }
            else if (!speakerNameGameobject)
            {
                speakerNameText.text = speakerName;
            }
        }

        /// <summary>
        /// Returns "" when there is no graph or the index is outside the character list. For
        /// example, -1 gives an empty title.
        /// </summary>
        private string GetSpeakerName(int talkingIndex)
        {
            DialogSystemNodeGraph graph = SingletonEntity<DialogSystemManager>.Instance.graph;
            if (graph != null && talkingIndex >= 0 && talkingIndex < graph.characters.Count)
            {
                return graph.characters[talkingIndex].Name;
            }
            return "";
        }

        /// <summary>
        /// Rebuilds the history view from scratch: old items are cleared, blocks merged, items
        /// created, positioned, and scrolled.
        /// </summary>
        private void RefreshDialogHistoryText()
        {
            if (dialogHistoryItemParent == null || dialogHistoryItemPrefab == null)
            {
                return;
            }

            ClearHistoryItems();

            List<DialogHistoryBlock> blocks = BuildHistoryBlocks();
            for (int i = 0; i < blocks.Count; i++)
            {
                CreateHistoryItem(blocks[i]);
            }

            float contentHeight = LayoutHistoryItems();
            // For example, a content height of 1200 with a minimum of 1000 turns scrolling on and
            // scrolls to the bottom next frame. A height of 800 turns it off and pins the view to
            // the top.
            bool needsScroll = contentHeight > minHistoryParentHeight;
            SetHistoryScrollEnabled(needsScroll);

            if (needsScroll && dialogHistoryScrollRect != null)
            {
                if (_scrollToBottomCo != null)
                {
                    StopCoroutine(_scrollToBottomCo);
                }

                _scrollToBottomCo = StartCoroutine(ScrollHistoryToBottom());
            }
            else
            {
                if (_scrollToBottomCo != null)
                {
                    StopCoroutine(_scrollToBottomCo);
                    _scrollToBottomCo = null;
                }

                // A normalized position of 1 is the top. The canvas updates around it make the
                // scroll rect read current sizes.
                if (dialogHistoryScrollRect != null)
                {
                    Canvas.ForceUpdateCanvases();
                    dialogHistoryScrollRect.verticalNormalizedPosition = 1f;
                    Canvas.ForceUpdateCanvases();
                }

                // Zeroing y undoes any offset left from an earlier longer, scrolled history, while
                // the scroll rect itself may be disabled.
                RectTransform contentRect = dialogHistoryItemParent as RectTransform;
                if (contentRect != null)
                {
                    Vector2 anchored = contentRect.anchoredPosition;
                    anchored.y = 0f;
                    contentRect.anchoredPosition = anchored;
                }
            }
        }

        private void RefreshDialogHistoryIfVisible()
        {
            if (dialogHistoryPanel != null && dialogHistoryPanel.activeSelf)
            {
                RefreshDialogHistoryText();
            }
        }

        /// <summary>
        /// Merges runs of spoken entries from the same speaker into one block, joined by newlines;
        /// option entries always start a block of their own. For example, A, A, option, A, B gives
        /// four blocks: "A1\nA2", the option, A, and B.
        /// </summary>
        private List<DialogHistoryBlock> BuildHistoryBlocks()
        {
            List<DialogHistoryBlock> blocks = new List<DialogHistoryBlock>();

            for (int i = 0; i < _historyEntries.Count; i++)
            {
                DialogHistoryEntry entry = _historyEntries[i];

                if (!entry.isOption && blocks.Count > 0)
                {
                    DialogHistoryBlock lastBlock = blocks[blocks.Count - 1];
                    if (!lastBlock.isOption && lastBlock.speakerName == entry.speakerName)
                    {
                        lastBlock.content += "\n" + entry.content;
                        // The blocks are structs, so the edited copy must be written back to the
                        // list.
                        blocks[blocks.Count - 1] = lastBlock;
                        continue;
                    }
                }

                blocks.Add(new DialogHistoryBlock
                {
                    speakerName = entry.speakerName ?? "",
                    content = entry.content ?? "",
                    isOption = entry.isOption
                });
            }

            return blocks;
        }

        /// <summary>
        /// Looks up the title and content texts by object name at any depth in the prefab instance;
        /// a missing one is skipped.
        /// </summary>
        private void CreateHistoryItem(DialogHistoryBlock block)
        {
            GameObject instance = Instantiate(dialogHistoryItemPrefab, dialogHistoryItemParent);
            instance.SetActive(true);

            TMPro.TextMeshProUGUI titleText = FindHistoryText(instance.transform, "Text_Title");
            TMPro.TextMeshProUGUI contentText = FindHistoryText(instance.transform, "Text_Content");

            if (titleText != null)
            {
                titleText.SetLocalizationFont();
                titleText.text = block.speakerName;
                titleText.color = block.isOption ? _historyOptionColor : _historySpeakerColor;
            }

            if (contentText != null)
            {
                contentText.SetLocalizationFont();
                contentText.text = block.content;
                contentText.color = block.isOption ? _historyOptionColor : _historyContentColor;
            }
        }

        /// <summary>
        /// Depth-first search in child order that returns the first object with a matching name. It
        /// returns that object's text component, which is null if the object has none.
        /// </summary>
        private TMPro.TextMeshProUGUI FindHistoryText(Transform root, string targetName)
        {
            if (root == null)
            {
                return null;
            }

            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.name == targetName)
                {
                    return child.GetComponent<TMPro.TextMeshProUGUI>();
                }

                TMPro.TextMeshProUGUI nested = FindHistoryText(child, targetName);
                if (nested != null)
                {
                    return nested;
                }
            }

            return null;
        }

        /// <summary>
        /// Iterates backwards while removing. Detaching before Destroy matters because destruction
        /// is deferred to the end of the frame, and LayoutHistoryItems would otherwise still count
        /// the old children.
        /// </summary>
        private void ClearHistoryItems()
        {
            for (int i = dialogHistoryItemParent.childCount - 1; i >= 0; i--)
            {
                Transform child = dialogHistoryItemParent.GetChild(i);
                child.SetParent(null, false);
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Stacks the active children top-down by hand and sizes the content to at least the
        /// minimum height. It returns the real stacked height, not the clamped size.
        /// </summary>
        private float LayoutHistoryItems()
        {
            RectTransform content = dialogHistoryItemParent as RectTransform;
            if (content == null)
            {
                return 0f;
            }

            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content);
            Canvas.ForceUpdateCanvases();

            // For example, with padding 60/60, spacing 20 and items 100 and 150: 60+100+20+150+60
            // = 390. The content is sized to max(1000, 390) = 1000, and 390 is returned.
            float y = historyTopPadding;
            float contentHeight = historyTopPadding;

            for (int i = 0; i < dialogHistoryItemParent.childCount; i++)
            {
                RectTransform child = dialogHistoryItemParent.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf)
                {
                    continue;
                }

                // Top-stretch anchors with a zero width delta make each item as wide as the
                // content, and each item is positioned from the top edge.
                child.anchorMin = new Vector2(0f, 1f);
                child.anchorMax = new Vector2(1f, 1f);
                child.pivot = new Vector2(0.5f, 1f);

                Vector2 sizeDelta = child.sizeDelta;
                sizeDelta.x = 0f;
                child.sizeDelta = sizeDelta;

                LayoutRebuilder.ForceRebuildLayoutImmediate(child);
                Canvas.ForceUpdateCanvases();
                float childHeight = LayoutUtility.GetPreferredHeight(child);
                // When no layout component reports a preferred height, the item keeps its current
                // rect height.
                if (childHeight <= 0f)
                {
                    childHeight = child.rect.height;
                }
                child.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, childHeight);
                child.anchoredPosition = new Vector2(0f, -y);

                y += childHeight;
                contentHeight += childHeight;

                // Spacing is added only when more children follow, so no gap trails the last item.
                if (i < dialogHistoryItemParent.childCount - 1)
                {
                    y += historyItemSpacing;
                    contentHeight += historyItemSpacing;
                }
            }

            contentHeight += historyBottomPadding;
            float parentHeight = Mathf.Max(minHistoryParentHeight, contentHeight);
            content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentHeight);
            LayoutRebuilder.ForceRebuildLayoutImmediate(content);
            Canvas.ForceUpdateCanvases();

            return contentHeight;
        }

        /// <summary>
        /// When scrolling is not needed, the whole ScrollRect and its scrollbar are disabled, and
        /// clamped movement is set.
        /// </summary>
        private void SetHistoryScrollEnabled(bool enabled)
        {
            if (dialogHistoryScrollRect == null)
            {
                return;
            }

            dialogHistoryScrollRect.enabled = enabled;
            dialogHistoryScrollRect.vertical = enabled;
            dialogHistoryScrollRect.movementType = enabled
                ? ScrollRect.MovementType.Elastic
                : ScrollRect.MovementType.Clamped;

            if (dialogHistoryScrollRect.verticalScrollbar != null)
            {
                dialogHistoryScrollRect.verticalScrollbar.gameObject.SetActive(enabled);
            }
        }

        private IEnumerator ScrollHistoryToBottom()
        {
            // 第一帧：让 Content 的尺寸已经更新，避免上一帧的旧尺寸。
            yield return null;
            Canvas.ForceUpdateCanvases();
            if (dialogHistoryScrollRect == null)
            {
                yield break;
            }

            if (dialogHistoryScrollRect.content != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(dialogHistoryScrollRect.content);
            }
            Canvas.ForceUpdateCanvases();

            // A normalized position of 0 is the bottom, which shows the newest entries.
            dialogHistoryScrollRect.verticalNormalizedPosition = 0f;
            Canvas.ForceUpdateCanvases();

            _scrollToBottomCo = null;
        }

        /// <summary>
        /// Both history types are value types, so list elements must be copied out, changed, and
        /// stored back.
        /// </summary>
        private struct DialogHistoryBlock
        {
            public string speakerName;
            public string content;
            public bool isOption;
        }

        private struct DialogHistoryEntry
        {
            public string speakerName;
            public string content;
            public bool isOption;
        }
    }
}
