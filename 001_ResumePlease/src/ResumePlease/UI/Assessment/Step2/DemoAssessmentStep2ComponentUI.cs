/*
 * Runs the second assessment step as a typed-out dialog. A shared DialogSystemManager pushes
 * labels and selectors through callbacks registered while the component is enabled, and this
 * component types each line, dims the portraits of everyone but the speaker, and shows option
 * buttons. Space or a left click either finishes the current line at once or advances the graph.
 * Each spoken line and chosen option is kept in a history list, which is rebuilt into a manually
 * laid-out scroll view whenever its panel is open. When the main graph completes, temp variables
 * pick one of two ending graphs, and the end of that graph either loads the dorm scene or ends the
 * game.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using GardeRen4unity.DialogSystem;
using GardeRen4unity;
using GardeRen4unity.Localization;
using System.Text;
using ResumePlease.Statistic;
using ResumePlease.Interview;
using ResumePlease.Utils;
using UnityEngine.InputSystem;
using ResumePlease.UI.Interview.Components;

namespace ResumePlease.UI.Assessment.Step2
{
    public class DemoAssessmentStep2ComponentUI : GameUIComponentBhv, IPointerClickHandler
    {
        /// <summary>
        /// Floor for the history content height: content shorter than this never turns on
        /// scrolling, and the parent is never sized below it.
        /// </summary>
        [SerializeField] private float minHistoryParentHeight = 1000f;
        [SerializeField] private float historyItemSpacing = 20f;
        [SerializeField] private float historyTopPadding = 60f;
        [SerializeField] private float historyBottomPadding = 60f;
        /// <summary>
        /// Title color for spoken lines; option entries use _historyOptionColor for both title and
        /// content instead.
        /// </summary>
        [SerializeField] private Color _historySpeakerColor = new Color32(0xFF, 0xD2, 0x78, 0xFF);
        [SerializeField] private Color _historyContentColor = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        [SerializeField] private Color _historyOptionColor = new Color32(0x96, 0xDC, 0xFF, 0xFF);
        /// <summary>
        /// Full text of the line being typed; TryNextLabel writes it straight into talkTextTmp when
        /// typing is skipped.
        /// </summary>
        public string talkText;
        public CharacterHeadImgUIComponent headImg1;
        public CharacterHeadImgUIComponent headImg2;
        public CharacterHeadImgUIComponent headImg3;
        public TextMeshProUGUI talkTextTmp;
        public TextMeshProUGUI talkCharacterText;

        [Header("History")]
        public Transform dialogHistoryItemParent;
        public GameObject dialogHistoryItemPrefab;
        public GameObject dialogHistoryPanel;
        public Button showHistoryButton;
        public Button hideHistoryButton;
        public ScrollRect dialogHistoryScrollRect;
        private Coroutine _scrollToBottomCo;
        private int _selectedOptionIndex = -1;

        /// <summary>
        /// One recorded line or chosen option, in the order it happened; StartDialog clears the
        /// list for each new graph.
        /// </summary>
        private struct DialogHistoryEntry
        {
            public string speakerName;
            public string content;
            public bool isOption;
        }

        /// <summary>
        /// A display unit produced after BuildHistoryBlocks merges consecutive lines from one
        /// speaker.
        /// </summary>
        private struct DialogHistoryBlock
        {
            public string speakerName;
            public string content;
            public bool isOption;
        }

        private readonly List<DialogHistoryEntry> _historyEntries = new List<DialogHistoryEntry>();
        public GameObject optionButtonPanel;
        public List<Button> optionButtons;
        public DialogSystemNodeGraph dialogGraph;
        public DialogSystemNodeGraph end1dialogGraph;
        public DialogSystemNodeGraph end2dialogGraph;
        StringBuilder _sb;

        DemoAssessmentPanel _demoAssessmentPanel;

        public List<XDDialogSystemCharacterConfig> characters;
        /// <summary>
        /// -1 means no one is speaking; currentTalkCharacterConfig then returns null and
        /// PeopleTalking does nothing.
        /// </summary>
        public int currentTalkCharacterIndex = -1;


        public XDDialogSystemCharacterConfig currentTalkCharacterConfig => currentTalkCharacterIndex == -1 ? null : characters[currentTalkCharacterIndex];

        List<DialogSystemSelectorOption> _currentOptions;

        public GameObject nextButton;
        /// <summary>
        /// True while a label is shown and waiting for input, so TryNextLabel knows it may advance
        /// the graph; it stays false while options are showing, so input cannot skip past them.
        /// </summary>
        private bool _inLabelNode = false;
        private bool isTyping = false; // 是否正在打字中

        public Animator PeopleA;
        public Animator PeopleB;
        public GameObject K88;
        public GameObject T91;
        public GameObject A01;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _demoAssessmentPanel = Panel as DemoAssessmentPanel;
            // History is rebuilt on opening because entries added while the panel was hidden were
            // never laid out.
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

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();

            // Subscribed here and removed in OnCmpDisable so a disabled component gets no dialog
            // callbacks and a re-enable does not add the handlers twice.
            SingletonEntity<DialogSystemManager>.Instance.playLabelCallback += PlayLabel;
            SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback += PlaySelector;
        }

        public override void OnCmpDisable()
        {
            base.OnCmpDisable();
            SingletonEntity<DialogSystemManager>.Instance.playLabelCallback -= PlayLabel;
            SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback -= PlaySelector;
        }


        public void Update()
        {
            // Portrait tints are reapplied every frame from the current speaker, not only when the
            // speaker changes.
            PeopleTalking();
            if (InputCompat.GetKeyDown(Key.Space))
            {
                TryNextLabel();
            }
        }

        public void PeopleTalking()
        {
            if(currentTalkCharacterConfig == null)
                return;
            // The speaker's name picks which portrait stays at full white while the other two get
            // the darker tint; C89 has no portrait of its own here, so all three are darkened.
            if (currentTalkCharacterConfig.Name == "K88")
            {
                Image[] t91Images = T91.GetComponentsInChildren<Image>(true);
                foreach (Image img in t91Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }

                Image[] a01Images = A01.GetComponentsInChildren<Image>(true);
                foreach (Image img in a01Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                
                Image[] k88Images = K88.GetComponentsInChildren<Image>(true);
                foreach (Image img in k88Images)
                {
                    img.color = new Color(1f, 1f, 1f);
                }
            }  
            else if (currentTalkCharacterConfig.Name == "T91")
            {
                Image[] k88Images = K88.GetComponentsInChildren<Image>(true);
                foreach (Image img in k88Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                Image[] a01Images = A01.GetComponentsInChildren<Image>(true);
                foreach (Image img in a01Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                Image[] t91Images = T91.GetComponentsInChildren<Image>(true);
                foreach (Image img in t91Images)
                {
                    img.color = new Color(1f, 1f, 1f);
                }
            }
            else if (currentTalkCharacterConfig.Name == "A01")
            {
                Image[] k88Images = K88.GetComponentsInChildren<Image>(true);
                foreach (Image img in k88Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                Image[] t91Images = T91.GetComponentsInChildren<Image>(true);
                foreach (Image img in t91Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                Image[] a01Images = A01.GetComponentsInChildren<Image>(true);
                foreach (Image img in a01Images)
                {
                    img.color = new Color(1f, 1f, 1f);
                }
            }
            else if (currentTalkCharacterConfig.Name == "C89")
            {
                Image[] t91Images = T91.GetComponentsInChildren<Image>(true);
                foreach (Image img in t91Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                Image[] a01Images = A01.GetComponentsInChildren<Image>(true);
                foreach (Image img in a01Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
                Image[] k88Images = K88.GetComponentsInChildren<Image>(true);
                foreach (Image img in k88Images)
                {
                    img.color = new Color(0.29411765f, 0.29411765f, 0.29411765f);
                }
            }
        }
        

        public void TryNextLabel()
        {
            // Mid-typing, the first press only completes the line: StopAllCoroutines halts the
            // typewriter and any other coroutine this component runs, such as the delayed option
            // reveal or the history scroll, then the full text and the next button are shown.
            if (isTyping)
            {
                StopAllCoroutines();
                talkTextTmp.text = talkText;
                showNext();
                isTyping = false;
                RefreshDialogHistoryIfVisible();
            }
            else if (_inLabelNode)
            {
                // Cleared before NextNode so a repeated press cannot advance twice before the next
                // label sets it again.
                _inLabelNode = false;
                SingletonEntity<DialogSystemManager>.Instance.NextNode();
                RefreshDialogHistoryIfVisible();
            }
        }

        public void StartDialog()
        {
            // Complete removes itself when called, so this subscription lasts for one run of the
            // main graph.
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += Complete;
            StartDialog(dialogGraph);
        }

        private void StartDialog(DialogSystemNodeGraph graph)
        {
            // Resets all per-graph state before starting, so speaker indices, history and text
            // refer only to the new graph; this also runs for the ending graphs, whose history
            // starts empty.
            characters = graph.characters;
            _sb = new StringBuilder();
            _historyEntries.Clear();
            talkText = "";
            currentTalkCharacterIndex = -1;
            RefreshDialogHistoryIfVisible();
            SingletonEntity<DialogSystemManager>.Instance.StartDialog(graph);

        }

        private void RefreshDialogHistoryText()
        {
            // Nothing is drawn without a parent or a prefab.
            if (dialogHistoryItemParent == null || dialogHistoryItemPrefab == null)
                return;

            // Items are destroyed and recreated on every refresh rather than appended.
            ClearHistoryItems();
            List<DialogHistoryBlock> historyBlocks = BuildHistoryBlocks();

            for (int i = 0; i < historyBlocks.Count; i++)
            {
                CreateHistoryItem(historyBlocks[i]);
            }

            float contentHeight = LayoutHistoryItems();
            // Example: content of 320 against the default floor of 1000 leaves scrolling off and
            // snaps the view to the top.
            bool needScroll = contentHeight > minHistoryParentHeight;
            SetHistoryScrollEnabled(needScroll);

            if (needScroll && dialogHistoryScrollRect != null)
            {
                if (_scrollToBottomCo != null)
                {
                    StopCoroutine(_scrollToBottomCo);
                }
                // Any pending scroll is restarted so only the latest refresh positions the view.
                _scrollToBottomCo = StartCoroutine(ScrollHistoryToBottom());
            }
            else
            {
                if (_scrollToBottomCo != null)
                {
                    StopCoroutine(_scrollToBottomCo);
                    _scrollToBottomCo = null;
                }
                if (dialogHistoryScrollRect != null)
                {
                    // Position 1 is the top; the parent's y is also reset to 0 so an earlier
                    // scroll offset does not leave short content shifted.
                    Canvas.ForceUpdateCanvases();
                    dialogHistoryScrollRect.verticalNormalizedPosition = 1f;
                    Canvas.ForceUpdateCanvases();
                }
                if (dialogHistoryItemParent is RectTransform parentRect)
                {
                    Vector2 parentPos = parentRect.anchoredPosition;
                    parentPos.y = 0f;
                    parentRect.anchoredPosition = parentPos;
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

        private List<DialogHistoryBlock> BuildHistoryBlocks()
        {
            List<DialogHistoryBlock> blocks = new List<DialogHistoryBlock>();
            for (int i = 0; i < _historyEntries.Count; i++)
            {
                DialogHistoryEntry entry = _historyEntries[i];
                // Consecutive spoken lines by one speaker merge into one block joined by a
                // newline, while options always start a new block and break a run. Example: K88 a,
                // K88 b, option x, K88 c gives three blocks: K88 with a and b on two lines, the
                // option x, then K88 c.
                if (!entry.isOption && blocks.Count > 0)
                {
                    DialogHistoryBlock lastBlock = blocks[blocks.Count - 1];
                    if (!lastBlock.isOption && lastBlock.speakerName == entry.speakerName)
                    {
                        lastBlock.content += "\n" + entry.content;
                        // The block is a struct, so the changed copy must be written back into the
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

        private void CreateHistoryItem(DialogHistoryBlock block)
        {
            GameObject item = Instantiate(dialogHistoryItemPrefab, dialogHistoryItemParent);
            item.SetActive(true);

            // Texts are found by child name anywhere under the item, so the prefab needs objects
            // named Text_Title and Text_Content; if one is missing, it is simply left unset.
            TextMeshProUGUI speakerText = FindHistoryText(item.transform, "Text_Title");
            TextMeshProUGUI contentText = FindHistoryText(item.transform, "Text_Content");

            if (speakerText != null)
            {
                speakerText.SetLocalizationFont();
                speakerText.text = block.speakerName;
                speakerText.color = block.isOption ? _historyOptionColor : _historySpeakerColor;
            }
            if (contentText != null)
            {
                contentText.SetLocalizationFont();
                contentText.text = block.content;
                contentText.color = block.isOption ? _historyOptionColor : _historyContentColor;
            }
        }

        /// <summary>
        /// Depth-first over children in order; the first child whose name matches ends the search
        /// and returns its TextMeshProUGUI, or null if it has none.
        /// </summary>
        private TextMeshProUGUI FindHistoryText(Transform root, string targetName)
        {
            if (root == null)
                return null;

            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.name == targetName)
                {
                    return child.GetComponent<TextMeshProUGUI>();
                }

                TextMeshProUGUI nestedText = FindHistoryText(child, targetName);
                if (nestedText != null)
                    return nestedText;
            }
            return null;
        }

        private void ClearHistoryItems()
        {
            for (int i = dialogHistoryItemParent.childCount - 1; i >= 0; i--)
            {
                Transform child = dialogHistoryItemParent.GetChild(i);
                // Destroy only takes effect at the end of the frame, so detaching first removes
                // the child from childCount at once; otherwise LayoutHistoryItems, which runs in
                // the same call, would still count the old items.
                child.SetParent(null, false);
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Stacks active children from the top down by hand: each is stretched to full width,
        /// anchored to the top and given its preferred height. Returns the content height including
        /// padding, while the parent itself is sized to at least minHistoryParentHeight.
        /// </summary>
        private float LayoutHistoryItems()
        {
            RectTransform parentRect = dialogHistoryItemParent as RectTransform;
            if (parentRect == null)
                return 0f;

            // Forces pending text and layout updates so preferred heights reflect the newly set
            // texts.
            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(parentRect);
            Canvas.ForceUpdateCanvases();

            float y = historyTopPadding;
            float contentHeight = historyTopPadding;

            for (int i = 0; i < dialogHistoryItemParent.childCount; i++)
            {
                RectTransform itemRect = dialogHistoryItemParent.GetChild(i) as RectTransform;
                if (itemRect == null || !itemRect.gameObject.activeSelf)
                    continue;

                itemRect.anchorMin = new Vector2(0f, 1f);
                itemRect.anchorMax = new Vector2(1f, 1f);
                itemRect.pivot = new Vector2(0.5f, 1f);
                Vector2 itemSizeDelta = itemRect.sizeDelta;
                itemSizeDelta.x = 0f;
                itemRect.sizeDelta = itemSizeDelta;
                LayoutRebuilder.ForceRebuildLayoutImmediate(itemRect);
                Canvas.ForceUpdateCanvases();

                float itemHeight = LayoutUtility.GetPreferredHeight(itemRect);
                // Falls back to the current rect height when the item reports no preferred height.
                if (itemHeight <= 0f)
                {
                    itemHeight = itemRect.rect.height;
                }
                itemRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
                itemRect.anchoredPosition = new Vector2(0f, -y);

                // Example with the defaults and two items of 100 and 80: their tops sit at 60 and
                // 180, the content is 60+100+20+80+60 = 320, and the parent height is 1000.
                y += itemHeight;
                contentHeight += itemHeight;

                // Spacing goes only between items, not after the last child.
                if (i < dialogHistoryItemParent.childCount - 1)
                {
                    y += historyItemSpacing;
                    contentHeight += historyItemSpacing;
                }
            }

            contentHeight += historyBottomPadding;
            float parentHeight = Mathf.Max(minHistoryParentHeight, contentHeight);
            parentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentHeight);

            LayoutRebuilder.ForceRebuildLayoutImmediate(parentRect);
            Canvas.ForceUpdateCanvases();
            return contentHeight;
        }

        private void SetHistoryScrollEnabled(bool enabled)
        {
            if (dialogHistoryScrollRect == null)
                return;

            dialogHistoryScrollRect.enabled = enabled;
            dialogHistoryScrollRect.vertical = enabled;
            // With vertical off and clamped movement, short content cannot be dragged.
            dialogHistoryScrollRect.movementType = enabled ? ScrollRect.MovementType.Elastic : ScrollRect.MovementType.Clamped;

            if (dialogHistoryScrollRect.verticalScrollbar != null)
            {
                dialogHistoryScrollRect.verticalScrollbar.gameObject.SetActive(enabled);
            }
        }

        private IEnumerator ScrollHistoryToBottom()
        {
            // Waits one frame so the layout from the refresh has settled before scrolling;
            // position 0 is the bottom, which shows the newest entry.
            yield return null;
            Canvas.ForceUpdateCanvases();
            if (dialogHistoryScrollRect == null)
                yield break;
            if (dialogHistoryScrollRect.content != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(dialogHistoryScrollRect.content);
            }
            Canvas.ForceUpdateCanvases();
            dialogHistoryScrollRect.verticalNormalizedPosition = 0f;
            Canvas.ForceUpdateCanvases();
            _scrollToBottomCo = null;
        }


        private void PlayLabel(int characterIndex, LocalizationLabel1 label, object[] objParams)
        {
            // The index comes from the dialog graph; an index outside the character list stops the
            // dialog with an exception.
            if (characterIndex < 0 || characterIndex >= characters.Count)
            {
                throw new System.Exception($"找不到对话角色索引: {characterIndex}, 对话:{label.Value}");
            }
                
            _inLabelNode = true;
            talkText = label.ValueFormat(objParams);
            currentTalkCharacterIndex = characterIndex;
            talkCharacterText.text = characters[characterIndex].Name;
            nextButton.SetActive(false);
            string speakerName = characters[characterIndex].Name;
            // C89 lines are typed and shown but never written to the history.
            if (speakerName != "C89")
            {
                _historyEntries.Add(new DialogHistoryEntry
                {
                    speakerName = speakerName,
                    content = label.ValueFormat(objParams),
                    isOption = false
                });
                RefreshDialogHistoryIfVisible();
            }
            
            nextButton.SetActive(false);
            // Typing starts with the next button hidden; it reappears when typing ends or is
            // skipped.
            StartCoroutine(TypewriterEffect(label.ValueFormat(objParams)));
        }

        private int _selectorIndex = 0;
        private void PlaySelector(List<DialogSystemSelectorOption> list)
        {
            // Counts selectors for the component's whole life with no reset, so only the third
            // selector shown gets the delayed fourth option.
            _selectorIndex++;
            _currentOptions = list;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                if (i < list.Count)
                {
                    optionButtons[i].gameObject.SetActive(true);
                    optionButtons[i].GetComponentInChildren<TextMeshProUGUI>().SetLocalizationLabel(list[i].label);
                    // A copy of i, so each button's closure selects its own index rather than the
                    // loop's final value.
                    int index = i;
                    // Listeners are cleared first so reused buttons do not fire handlers left from
                    // earlier selectors.
                    optionButtons[i].onClick.RemoveAllListeners();
                    optionButtons[i].onClick.AddListener(() => SelectOption(index));
                }
                else
                {
                    optionButtons[i].gameObject.SetActive(false);
                }
            }

            // On the third selector, the fourth button is hidden and shown only after the
            // configured delay; choosing any option earlier cancels that reveal.
            if (_selectorIndex == 3)
            {
                optionButtons[3].gameObject.SetActive(false);
                _showOptionAfterCoroutine =  StartCoroutine(ShowOptionAfterDelay(GameManager.Setting.demoAssessmentConfig.showOptionAfterTime, optionButtons[3]));
            }
            
            optionButtonPanel.SetActive(true);
        }

        private Coroutine _showOptionAfterCoroutine;
        private IEnumerator ShowOptionAfterDelay(float delay, Button button)
        {
            yield return new WaitForSeconds(delay);
            button.gameObject.SetActive(true);
        }
        
        private void SelectOption(int index)
        {
            // Stops the pending reveal so a hidden fourth button does not reappear after the
            // choice.
            if (_showOptionAfterCoroutine != null)
            {
                StopCoroutine(_showOptionAfterCoroutine);
                _showOptionAfterCoroutine = null;  
            }
            
            if (index < 0 || index >= _currentOptions.Count)
            {
                throw new System.Exception($"找不到选项索引: {index}");
            }

            Debug.Log("选择了选项: " + index);
            // The option is looked up by its own index field matching the button position; with no
            // match, the choice is still forwarded but not recorded.
            DialogSystemSelectorOption option = _currentOptions.Find(item => item.index == index);
            _selectedOptionIndex = index;
            if (option != null)
            {
                _historyEntries.Add(new DialogHistoryEntry
                {
                    speakerName = "→",
                    content = option.label.Value,
                    isOption = true
                });
                RefreshDialogHistoryIfVisible();
            }
            SingletonEntity<DialogSystemManager>.Instance.SelectOption(index);
            foreach(Button btn in optionButtons)
            {
                btn.gameObject.SetActive(false);
            }
            optionButtonPanel.SetActive(false);
        }

        private void Complete()
        {
            // Unsubscribed before the ending graph starts, so that graph's completion reaches only
            // EndComplete.
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= Complete;
            PeopleA.SetTrigger("Out");
            PeopleB.SetTrigger("Out");
            SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar("tmp1", out bool tmp1);
            SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar("tmp2", out bool tmp2);
            SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar("boom", out bool boom);
            SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar("selectT91", out bool selectT91);
            SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar("selectK88", out bool selectK88);
            // Only one end-selection statistic is set, in the priority T91, then K88, then boom.
            if (selectT91)
            {
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.EndSelectT91, 1);
            }else if (selectK88)
            {
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.EndSelectK88, 1);
            }else if (boom)
            {
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.EndSelectPlayer, 1);
            }
            
            // This parses as (tmp1 && tmp2) || boom, so boom alone fails and tmp1 alone passes; a
            // fail plays end1dialogGraph and a pass plays end2dialogGraph, and EndComplete reads
            // passed afterwards.
            if (tmp1 && tmp2 || boom)
            {
                passed = false;
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.End3_1, 1);
                SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += EndComplete;
                StartDialog(end1dialogGraph);
            }
            else
            {
                passed = true;
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.End3_2, 1);
                SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += EndComplete;
                StartDialog(end2dialogGraph);
            }
            
        }
        bool passed;
        private void EndComplete()
        {
            SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.DemoEnd, 1);
            
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= EndComplete;
            if (passed)
            {
                // On a pass, CoverCurrentSolt runs before the dorm scene is requested, and the
                // callback given to LoadScene disposes all panels and destroys the
                // InterviewManager singleton.
                SingletonEntity<GameSaveManager>.Instance.CoverCurrentSolt();
                SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene", null, () =>
                {
                    // 新手教程结束:
                    // 關閉面板
                    SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                    SingletonEntity<InterviewManager>.DestroyInstance();
                });
            }
            else
            {
                // A fail ends the game with ending BE7.
                SingletonEntity<GameManager>.Instance.EndGame(GameEndingEnum.BE7);
            }
        }
        
        private IEnumerator TypewriterEffect(string fullText)
        {
            talkTextTmp.text = "";
            // 30 characters per second, about 0.033 s each, so a 60-character line takes about 2
            // seconds, with one sound effect per character.
            float perBoardSpeed = 30;
            float delay = 1 / perBoardSpeed;

            isTyping = true; // 标记开始打字

            for (int i = 0; i < fullText.Length; i++)
            {
                talkTextTmp.text += fullText[i];
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                yield return new WaitForSeconds(delay);
            }
            isTyping = false; // 标记打字完成
            nextButton.SetActive(true);
        }

        private void showNext()
        {
            nextButton.SetActive(true);
        }

        /// <summary>
        /// Left clicks on this component act the same as Space.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                TryNextLabel();
            }
        }
    }
}
