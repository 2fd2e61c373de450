/*
 * Drives an on-screen dialog from a node graph: StartDialog hooks the label, selector and
 * completion callbacks of the shared dialog manager and starts it, and Complete removes those
 * hooks and runs the caller's completion action. Each label is typed out one character at a time,
 * and a Space press or left click first finishes the typing and then asks the manager for the next
 * node. Selector nodes show one button per option, and the chosen index is passed back to the
 * manager. Every spoken line and chosen option is appended to a history buffer that the history
 * panel shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;

namespace ResumePlease.UI
{
    public class DialogUIController : GameUIComponentBhv
    {
        public List<Button> optionButtons;
        public Button showHistoryButton;
        public Button hideHistoryButton;

        public GameObject dialogHistoryPanel;
        public GameObject optionButtonPanel;
        public TextMeshProUGUI talkCharacterText;
        public TextMeshProUGUI dialogHistoryText;
        public GameObject nextButton;
        public TextMeshProUGUI talkTextTmp;
        /// <summary>
        /// -1 means no line has been spoken yet since the last StartDialog, so the speaker config
        /// below is null.
        /// </summary>
        private int currentTalkCharacterIndex = -1;
        public XDDialogSystemCharacterConfig currentTalkCharacterConfig
        {
            get
            {
                if (currentTalkCharacterIndex != -1)
                {
                    return characters[currentTalkCharacterIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// History buffer, recreated on each StartDialog and shown by RefreshDialogHistoryText.
        /// </summary>
        private StringBuilder _sb;
        List<XDDialogSystemCharacterConfig> characters;
        List<DialogSystemSelectorOption> _currentOptions;
        private int _selectedOptionIndex = -1;
        private bool _inLabelNode;
        private string talkText;
        private bool isTyping;
        private int _selectorIndex;
        private Action onDialogComplete;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            // Both history buttons refresh the text, so the panel shows the buffer as it is when
            // opened.
            showHistoryButton?.onClick.AddListener(() =>
            {
                this.dialogHistoryPanel.SetActive(true);
                RefreshDialogHistoryText();
            });
            
            hideHistoryButton?.onClick.AddListener(() =>
            {
                this.dialogHistoryPanel.SetActive(false);
                RefreshDialogHistoryText();
            });
            
            // Clicks on this object go through this trigger to OnPointerClick, so clicking the
            // dialog advances it the same way as Space.
            var eventTrigger = gameObject.AddComponent<EventTrigger>();
            var pointerClickEntry = new EventTrigger.Entry();
            pointerClickEntry.eventID = EventTriggerType.PointerClick;
            pointerClickEntry.callback.AddListener((eventData) => { OnPointerClick((PointerEventData)eventData); });
            eventTrigger.triggers.Add(pointerClickEntry);
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }

        public override void OnCmpDisable()
        {
            base.OnCmpDisable();
        }

        public void StartDialog(GardeRen4unity.DialogSystem.DialogSystemNodeGraph graph, Action onComplete = null)
        {
            onDialogComplete = onComplete;
            // The handlers are added before the manager starts, so callbacks raised as soon as the
            // dialog begins still reach this controller.
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.playLabelCallback += PlayLabel;
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.playSelectorCallback += PlaySelector;
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.dialogCompleteCallback += Complete;
            characters = graph.characters;
            // Clears the state of any earlier dialog so history and speaker start fresh.
            _sb = new StringBuilder();
            talkText = "";
            currentTalkCharacterIndex = -1;
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.StartDialog(graph, true);
        }
        
        private void Complete()
        {
            // Removing the handlers here keeps a later StartDialog from adding a second copy of
            // each.
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.playLabelCallback -= PlayLabel;
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.playSelectorCallback -= PlaySelector;
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.dialogCompleteCallback -= Complete;
            onDialogComplete?.Invoke();
        }

        private void RefreshDialogHistoryText()
        {
            if (dialogHistoryText)
            {
                dialogHistoryText.text = _sb.ToString();
            }
        }

        private void PlayLabel(int characterIndex, LocalizationLabel1 label, object[] objParams)
        {
            // Rejects a speaker index outside the graph's character list; with 3 characters only 0
            // to 2 pass.
            if (characterIndex < 0 || characterIndex >= characters.Count)
                throw new Exception($"找不到对话角色索引: {characterIndex}, 对话:{label.Value}");
            // Marks that a label is showing, so a press after typing ends calls NextNode.
            _inLabelNode = true;
            talkText = label.ValueFormat(objParams);
            currentTalkCharacterIndex = characterIndex;
            talkCharacterText.text = characters[characterIndex].Name;
            // Each line is logged as name, colon, formatted text and a newline.
            _sb.Append(characters[characterIndex].Name).Append(":").Append(label.ValueFormat(objParams)).Append("\n");
            // The next button stays hidden until the typewriter finishes or TryNextLabel skips it.
            nextButton.SetActive(false);
            StartCoroutine(TypewriterEffect(talkText));
        }

        private void PlaySelector(List<DialogSystemSelectorOption> list)
        {
            _selectorIndex++;
            _currentOptions = list;
            // Shows one button per option and hides the rest: with 2 options and 4 buttons,
            // buttons 0 and 1 show and 2 and 3 hide.
            for (int i = 0; i < optionButtons.Count; i++)
            {
                if (i < list.Count)
                {
                    optionButtons[i].gameObject.SetActive(true);
                    optionButtons[i].GetComponentInChildren<TextMeshProUGUI>().SetLocalizationLabel(list[i].label);
                    // Copies i so each listener keeps its own index instead of the loop's last
                    // value.
                    int index = i; // 确保闭包正确
                    // Clears the handler from an earlier selector so a click selects only once.
                    optionButtons[i].onClick.RemoveAllListeners();
                    optionButtons[i].onClick.AddListener(() => { SelectOption(index); });
                }
                else
                {
                    optionButtons[i].gameObject.SetActive(false);
                }
            }

            optionButtonPanel.SetActive(true);
        }

        private IEnumerator TypewriterEffect(string fullText)
        {
            talkTextTmp.text = "";

            // At 30 characters per second each step waits about 0.033 s, so a 60-character line
            // takes about 2 seconds.
            float charactersPerSecond = 30f;
            float delay = 1f / charactersPerSecond;

            isTyping = true;

            for (int i = 0; i < fullText.Length; i++)
            {
                talkTextTmp.text += fullText[i];
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                yield return new WaitForSeconds(delay);
            }

            isTyping = false;
            nextButton.SetActive(true);
        }

        private void SelectOption(int index)
        {
            // Index is checked against the option count; the option itself is then looked up by
            // its own index field.
            if (index < 0 || index >= _currentOptions.Count)
                throw new Exception($"找不到选项索引: {index}");
            Debug.Log("选择了选项: " + index);
            var selectorOption = _currentOptions.Find((item) => item.index == index);
            // Logs a localized prefix plus the chosen option's text to the history.
            _sb.Append(GameLocalizationManager.GetTranslation("UI", "UI_DemoAssessment_Dialog_01")).Append(selectorOption.label.Value).Append("\n");
            _selectedOptionIndex = index;
            SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.SelectOption(index);

            // 切换回立绘文本
            foreach (var optionButton in optionButtons)
            {
                optionButton.gameObject.SetActive(false);
            }

            optionButtonPanel.SetActive(false);
        }

        public void TryNextLabel()
        {
            // The first press while typing stops the coroutine and shows the full line at once.
            if (isTyping)
            {
                StopAllCoroutines();
                talkTextTmp.text = talkText;
                nextButton.SetActive(true);
                isTyping = false;
            }
            else if(_inLabelNode)
            {
                // Cleared before NextNode so further presses do nothing until the next label;
                // during a selector, presses do nothing.
                _inLabelNode = false;
                SingletonEntity<GardeRen4unity.DialogSystem.DialogSystemManager>.Instance.NextNode();
            }
        }

        void Update()
        {
            if (InputCompat.GetKeyDown(Key.Space))
            {
                TryNextLabel();
            }
        }

        void OnPointerClick(PointerEventData eventData)
        {
            // Only left clicks advance; other buttons are ignored.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                TryNextLabel();
            }
        }
    }
}
