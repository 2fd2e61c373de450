/*
 * Plays a dialog graph as a typewriter-style conversation box with a speaker name, a
 * speaker-dependent head tint, a history panel and up to optionButtons.Count choice buttons.
 * StartDialog subscribes PlayLabel, PlaySelector and Complete to the DialogSystemManager singleton
 * and then starts the graph, and the manager drives the UI through those callbacks. Each label is
 * typed out one character at a time by TypewriterEffect. Space or a left click goes through
 * TryNextLabel, which first finishes the typing and on the next press asks the manager for the
 * next node. Choices call SelectOption, which records the choice in the shared history builder and
 * forwards the index to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;

namespace ResumePlease.UI.FinalEnd
{
    public class FinalEndDialogUI : GameUIComponentBhv, IPointerClickHandler
    {
        [SerializeField]
        private GameObject characterHeadImgGameobject;
        /// <summary>
        /// Tint applied to every Image under the head object while the player is speaking; the
        /// default is 75/255 ≈ 0.29 on each channel, a dark gray.
        /// </summary>
        [SerializeField]
        private Color playerTalkCharacterColor = new(75f/255, 75f/255, 75f/255);
        /// <summary>
        /// Tint used for every other speaker; the default white leaves the images' sprites
        /// untinted.
        /// </summary>
        [SerializeField]
        private Color characterTalkColor = new Color(1, 1, 1);
        /// <summary>
        /// Fully formatted text of the current label; TryNextLabel copies it into talkTextTmp to
        /// finish typing early.
        /// </summary>
        public string talkText;
        public TextMeshProUGUI talkTextTmp;
        public TextMeshProUGUI talkCharacterText;
        /// <summary>
        /// Index into characters of the current speaker; -1 means no line has played since
        /// StartDialog.
        /// </summary>
        public int currentTalkCharacterIndex = -1;

        // 历史记录
        public TextMeshProUGUI dialogHistoryText;
        public GameObject dialogHistoryPanel;
        public GameObject optionButtonPanel;
        public List<Button> optionButtons;
        public Button showHistoryButton;
        public Button hideHistoryButton;
        /// <summary>
        /// Accumulates the history shown in dialogHistoryText; it is created anew in StartDialog,
        /// so it holds only the current dialog.
        /// </summary>
        private StringBuilder _sb;
        private List<XDDialogSystemCharacterConfig> characters;
        /// <summary>
        /// Options of the last selector; SelectOption validates its index against this list.
        /// </summary>
        private List<DialogSystemSelectorOption> _currentOptions;
        public XDDialogSystemCharacterConfig currentTalkCharacterConfig
        {
            get
            {
                // -1 is the no-speaker sentinel, which yields null instead of indexing out of
                // range.
                if (currentTalkCharacterIndex != -1)
                {
                    return characters[currentTalkCharacterIndex];
                }
                return null;
            }
        }
        private int _selectedOptionIndex = -1;
        private int _playerIndex = -1;
        /// <summary>
        /// Must be set before lines play, since UpdatePeopleTalkingImage compares the speaker's
        /// index against it; with the default -1, a speaker counts as the player only if its config
        /// index is also -1.
        /// </summary>
        public void SetPlayerIndex(int playerIndex)
        {
            _playerIndex = playerIndex;
        }

        public GameObject nextButton;
        /// <summary>
        /// True from PlayLabel until TryNextLabel advances, so each label causes at most one
        /// NextNode call, and advancing does nothing while only a selector is showing.
        /// </summary>
        private bool _inLabelNode;
        /// <summary>
        /// True while TypewriterEffect is still appending characters.
        /// </summary>
        private bool isTyping;
        public void Update()
        {
            // Polled every frame so that Space acts the same as a left click on the panel.
            if (InputCompat.GetKeyDown(Key.Space))
            {
                TryNextLabel();
            }
        }
        private int _selectorIndex;

        // 根据characters[currentTalkCharacterIndex].index==玩家index，决定设置characterHeadImgGameobject的颜色
        // 遍历characterHeadImgGameobject的所有子物体，如果有Image组件，则设置为玩家说话颜色或角色说话颜色
        public void UpdatePeopleTalkingImage()
        {
            // Called only from PlayLabel after the index is range-checked and stored, so the
            // config lookup uses a valid index.
            if (currentTalkCharacterConfig.index == _playerIndex)
            {
                foreach (var image in characterHeadImgGameobject.GetComponentsInChildren<Image>())
                {
                    image.color = playerTalkCharacterColor; // 拿到的UI组件
                }
            }
            else
            {
                foreach (var image in characterHeadImgGameobject.GetComponentsInChildren<Image>())
                {
                    image.color = characterTalkColor; // 拿到的UI组件
                }
            }
        }
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Both buttons reload the text from the builder, so the panel shows lines added since
            // it was last opened.
            showHistoryButton.onClick.AddListener(() =>
            {
                dialogHistoryPanel.SetActive(true);
                RefreshDialogHistoryText();
            });
            hideHistoryButton.onClick.AddListener(() =>
            {
                dialogHistoryPanel.SetActive(false);
                RefreshDialogHistoryText();
            });
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }
        public override void OnCmpDisable()
        {
            base.OnCmpDisable();
            // Detaches the label and selector handlers so a disabled panel stops reacting to the
            // shared manager; the complete handler removes itself in Complete.
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playLabelCallback -= PlayLabel;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback -= PlaySelector;
        }
        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
        }

        public void TryNextLabel()
        {
            // First press while typing stops the coroutine, shows the whole line and the next
            // button, and does not advance.
            if (isTyping)
            {
                StopAllCoroutines();
                talkTextTmp.text = talkText;
                showNext();
                isTyping = false;
                return;
            }
            // The flag is cleared before NextNode, so a repeated press, or a following selector
            // node, cannot advance twice.
            if (_inLabelNode == true)
            {
                _inLabelNode = false;
                GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.NextNode();
            }
        }

        public void StartDialog(DialogSystemNodeGraph dialogGraph)
        {
            // Handlers are attached before the manager starts, so the graph's first callbacks
            // reach this component.
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playLabelCallback += PlayLabel;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.playSelectorCallback += PlaySelector;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += Complete;
            characters = dialogGraph.characters;
            _sb = new StringBuilder();
            // Resets the speaker and text so nothing from a previous run is shown or reused.
            talkText = "";
            currentTalkCharacterIndex = -1;
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraph);
        }

        private void RefreshDialogHistoryText()
        {
            dialogHistoryText.text = _sb.ToString();
        }
        private void PlayLabel(int characterIndex, GardeRen4unity.Localization.LocalizationLabel1 label, object[] objParams)
        {
            Debug.Log($"播放对话: 角色索引:{characterIndex}, 对话:{label.Value}");
            // An index outside the graph's character list, e.g. 3 with three characters, throws
            // instead of indexing.
            if (characterIndex < 0 || characterIndex >= characters.Count)
            {
                throw new System.Exception($"找不到对话角色索引: {characterIndex}, 对话:{label.Value}");
            }
            // Stops any typewriter still running from the previous label so two coroutines don't
            // write into talkTextTmp.
            StopAllCoroutines();
            _inLabelNode = true;
            talkText = label.ValueFormat(objParams);
            currentTalkCharacterIndex = characterIndex;
            talkCharacterText.text = characters[characterIndex].Name;
            // Each history entry has the form Name:text followed by a newline.
            _sb.Append(characters[characterIndex].Name).Append(":").Append(label.ValueFormat(objParams)).Append("\n");
            UpdatePeopleTalkingImage();
            // The next button stays hidden until typing finishes or is skipped.
            nextButton.SetActive(false);
            StartCoroutine(TypewriterEffect(label.ValueFormat(objParams)));
        }
        private void PlaySelector(List<DialogSystemSelectorOption> list)
        {
            _selectorIndex++;
            _currentOptions = list;
            // Button i shows option i when one exists; with four buttons and two options, buttons
            // 0 and 1 are shown and buttons 2 and 3 are hidden, and options beyond the button
            // count get no button.
            for (int i = 0; i < optionButtons.Count; i++)
            {
                if (list.Count > i)
                {
                    optionButtons[i].gameObject.SetActive(true);
                    optionButtons[i].GetComponentInChildren<TextMeshProUGUI>().SetLocalizationLabel(list[i].label);
                    // The loop variable is copied because the lambda would otherwise capture the
                    // shared i and see its final value.
                    int index = i;
                    // Clears handlers from earlier selectors so one click fires only one
                    // SelectOption.
                    optionButtons[i].onClick.RemoveAllListeners();
                    optionButtons[i].onClick.AddListener(() =>
                    {
                        SelectOption(index);
                    });
                }
                else
                {
                    optionButtons[i].gameObject.SetActive(false);
                }
            }
            optionButtonPanel.SetActive(true);
        }
        private void SelectOption(int index)
        {
            // The index is checked against list positions, and the option is then looked up by its
            // own index field.
            if (index < 0 || index >= _currentOptions.Count)
            {
                throw new System.Exception($"找不到选项索引: {index}");
            }
            Debug.Log("选择了选项: " + index);
            var option = _currentOptions.Find(item => item.index == index);

            // The history gets a translated prefix from the UI table, followed by the chosen
            // option's text.
            _sb.Append(GardeRen.Localization.GameLocalizationManager.GetTranslation("UI", "UI_DemoAssessment_Dialog_01")).Append(option.label.Value).Append("\n");


            _selectedOptionIndex = index;
            // The manager is told the choice before the buttons are hidden; its next callback
            // drives what appears next.
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.SelectOption(index);
            foreach (var item in optionButtons)
            {
                item.gameObject.SetActive(false);
            }
            optionButtonPanel.SetActive(false);
        }
        private void Complete()
        {
            // Unsubscribes only itself; the label and selector handlers stay attached until
            // OnCmpDisable.
            GardeRen.Core.Singletons.SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= Complete;
        }
        IEnumerator TypewriterEffect(string fullText)
        {
            talkTextTmp.text = "";
            // 30 characters per second gives a delay of 1/30 ≈ 0.033 s, so a 60-character line
            // takes about 2 s, never faster than one character per frame.
            float intervalCount = 30;

            float delay = 1 / intervalCount; // 每秒30字 -> 约33.33ms
            isTyping = true;
            for (int i = 0; i < fullText.Length; i++)
            {
                talkTextTmp.text += fullText[i];
                // A sound effect plays for each character appended, spaces included.
                GardeRen4unity.SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                yield return new WaitForSeconds(delay);
            }
            isTyping = false;
            // Reaching the end shows the next button, the same result that skipping gets through
            // showNext.
            nextButton.SetActive(true);
    }

        public void OnPointerClick(PointerEventData eventData)
        {
            // 如果是鼠标左键点击
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                TryNextLabel();
            }
        }

        void showNext()
        {
            nextButton.SetActive(true);
        }
    }
}
