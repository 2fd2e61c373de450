/*
 * Runs the final interview sequence. A list of configured characters appears one at a time, each
 * with a head image, a greeting conversation and a set of documents, and the player drags the CV
 * onto a hire or trash button to decide. The next button's two events drive the loop: onNext sets
 * up the next character, or opens the secondary panel after the last one, and onNextAfterAnimation
 * starts the greeting. Dragging a document out of the small table creates the character's
 * documents; confirming hire or trash plays the matching conversation, hides the documents and
 * unlocks the next button. The news line is built once in Awake, and the end toggle button returns
 * to the main menu.
 */
using System.Text;
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using GardeRen4unity.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using GardeRen.Core.Singletons;
using ResumePlease.UI.Interview.Components;
using ResumePlease.UI.Interview.SecondaryPanel;
using ResumePlease.Utils;
using LocalizationLabel = GardeRen4unity.Localization.LocalizationLabel;
using GardeRen.UI;
using GardeRen4unity;

namespace ResumePlease.UI.Interview
{
    /// <summary>
    /// 面试最终结算页面
    /// </summary>
    public class EndInterviewUIPanel : GameUIPanelBhv
    {
        /// <summary>
        /// Per-character setup edited in the inspector: greeting, hire and fire conversations, the
        /// CV prefab and any extra document prefabs.
        /// </summary>
        [System.Serializable]
        public class EndInterviewCharacter
        {
            public LocalizationLabel1 name;
            public HeadImgTempleteSo headImg;
            public ConversationLabelConfig helloConversation;
            public ConversationLabelConfig hireConversation;
            public ConversationLabelConfig fireConversation;
            public GameObject cvPrefab;
            public List<GameObject> otherDocumentPrefab;
        }

        [SerializeField]
        private List<LevelNewsConfig> news;
        [SerializeField]
        private List<EndInterviewCharacter> characters;

        [SerializeField] private GameObject _secondaryPanel;
        [SerializeField] private LeftButtonUI _endToggleButton;
        [SerializeField] private LocalizationLabel _endToggleButtonLabel;
        [SerializeField] private CharacterHeadImgUIComponent headImgUIComponent;
        [SerializeField] private ConversationContentUIComponent conversationContentUIComponent;


        /// <summary>
        /// Index of the character on stage; -1 before the first onNext.
        /// </summary>
        private int currentCharacterIndex = -1;
        private bool _pendingShowSecondaryPanel;
        public ButtonNext nextButton;
        public DocumentsGroupUIComponent documentsGroup;
        public InspectTipUIComponent inspectTip;
        public TextMeshProUGUI newsLine;
        [SerializeField] private SmallTableUI smallTableUI;
        public TrashAndHireBtn hireBtn;
        public TrashAndHireBtn trashBtn;
        /// <summary>
        /// True between a hire or trash button's ready-confirm and its confirm or cancel.
        /// </summary>
        private bool _readyConfirm;
        public bool ReadyConfirm => _readyConfirm;
        /// <summary>
        /// Two animators move the documents away after a decision; the Name fields hold the states
        /// played to hide them and the DefaultName fields the states played to reset them.
        /// </summary>
        public Animator hideDocumentAnimator1;
        public string hideDocumentAnimator1Name;
        public string hideDocumentAnimator1DefaultName;
        public Animator hideDocumentAnimator2;
        public string hideDocumentAnimator2Name;
        public string hideDocumentAnimator2DefaultName;

        public override UIPanelEnum PanelType => UIPanelEnum.EndInterview;

        protected override void Awake()
        {
            base.Awake();
            // The interview manager is created here because OnStart subscribes to its lock event.
            SingletonEntity<InterviewManager>.CreateInstance();
            var sb = new StringBuilder();
            var maxIndex = news.Count;
            // News labels are joined with eight spaces between them and none after the last, so
            // three items give A, spaces, B, spaces, C.
            for (int i = 0; i < maxIndex; i++)
            {
                sb.Append(news[i].label.Value);
                if (i < maxIndex - 1)
                {
                    sb.Append("        ");
                }
            }
            newsLine.SetLocalizationFont();
            newsLine.text = sb.ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            inspectTip.Hide();

            if (_secondaryPanel != null)
            {
                _secondaryPanel.SetActive(false);
            }

            if (_endToggleButton != null)
            {
                _endToggleButton.SetButtonTMP(_endToggleButtonLabel);
                // The button stays disabled until ShowSecondaryPanelDirectly enables it after the
                // last character.
                _endToggleButton.Interactable = false;
                _endToggleButton.RefreshInteractableGameObject();
                // Removing before adding keeps at most one BackToMainMenu handler if OnStart runs
                // again.
                _endToggleButton.onPerformAction -= this.BackToMainMenu;
                _endToggleButton.onPerformAction += this.BackToMainMenu;
            }

            // Ready-confirm hides the CV; the cancel handlers below bring back every document at
            // the pointer and disable both check boxes.
            hireBtn.onReadyConfirm += () =>
            {
                _readyConfirm = true;

                documentsGroup.HideCVDocument();
            };
            trashBtn.onReadyConfirm += () =>
            {
                _readyConfirm = true;
                documentsGroup.HideCVDocument();
            };

            hireBtn.onCancel += () =>
            {
                _readyConfirm = false;
                documentsGroup.ShowAllDocuments(InputCompat.PointerPos(), false);
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);
            };
            trashBtn.onCancel += () =>
            {
                _readyConfirm = false;
                documentsGroup.ShowAllDocuments(InputCompat.PointerPos(), false);
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);
            };

            // Confirming hire plays the character's hire conversation, and when it ends the next
            // button unlocks; the trash handler is the same but plays the fire conversation.
            hireBtn.onConfirm += () =>
            {
                _readyConfirm = false;
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction7);
                ConversationManager.Instance.Play(characters[currentCharacterIndex].hireConversation.so.config, () =>
                {
                    // With three characters the last index is 2, so only the third decision skips
                    // the next button's forward animation.
                    if (currentCharacterIndex >= characters.Count - 1)
                    {
                        nextButton.SkipForwardAnimationOnce();
                    }
                    nextButton.UnlockWithReverseAnimation();
                });

                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);

                PlayHideAllDocumentsAnimation();
            };
            trashBtn.onConfirm += () =>
            {
                _readyConfirm = false;
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction8);
                ConversationManager.Instance.Play(characters[currentCharacterIndex].fireConversation.so.config, () =>
                {
                    if (currentCharacterIndex >= characters.Count - 1)
                    {
                        nextButton.SkipForwardAnimationOnce();
                    }
                    nextButton.UnlockWithReverseAnimation();
                });
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);

                PlayHideAllDocumentsAnimation();
            };

            // The check boxes are enabled only while the CV is being dragged.
            documentsGroup.onCVDragStart += (_) =>
            {
                hireBtn.SetCheckBoxEnable(true);
                trashBtn.SetCheckBoxEnable(true);
            };
            documentsGroup.onCVDragEnd += (_) =>
            {
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);
            };

            hireBtn.SetCheckBoxEnable(false);
            trashBtn.SetCheckBoxEnable(false);

            // onNext sets up the character before the button's animation, and onNextAfterAnimation
            // starts the greeting once it finishes.
            nextButton.onNext += SpawnNextCharacterBeforeAnimation;
            nextButton.onNextAfterAnimation += PrepareAndStartDialogueAfterAnimation;

            // Lock events from the interview manager block confirming on both buttons while inLock
            // is true.
            SingletonEntity<InterviewManager>.Instance.Subscribe<Event_InterviewChangeHireAndTrashLockStatus>((e) =>
            {
                hireBtn.canNotDoConfirm = e.inLock;
                trashBtn.canNotDoConfirm = e.inLock;
            });

            SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.EasterEgg, true);
            // Dropping a document out of the small table creates the current character's documents
            // at the drop position.
            smallTableUI.onDocumentDragEnd += InstanceAllDocuments;
        }

        public override void OnDispose()
        {
            if (_endToggleButton != null)
            {
                _endToggleButton.onPerformAction -= this.BackToMainMenu;
            }
            base.OnDispose();
        }
        private void BackToMainMenu()
        {
            // Detached first so further presses during the scene load don't start another load.
            _endToggleButton.onPerformAction -= this.BackToMainMenu;
            // LoadScene gets two callbacks: one pushes the start panel, and the other disposes
            // every panel and destroys the interview and dorm singletons.
            SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
            {
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
            }, () =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
                SingletonEntity<InterviewManager>.DestroyInstance();
                SingletonEntity<ResumePlease.DormSystem.DormContext>.DestroyInstance();
            });
        }

        private void PlayHideAllDocumentsAnimation()
        {
            // The first animator's object is activated before playing, so a state can play even
            // after the object was deactivated.
            hideDocumentAnimator1.gameObject.SetActive(true);
            hideDocumentAnimator1.Play(hideDocumentAnimator1Name);
            hideDocumentAnimator2.Play(hideDocumentAnimator2Name);
        }
        private void ResetHideAllDocumentsAnimation()
        {
            hideDocumentAnimator1.gameObject.SetActive(true);
            hideDocumentAnimator1.Play(hideDocumentAnimator1DefaultName);
            hideDocumentAnimator2.Play(hideDocumentAnimator2DefaultName);
        }

        /// <summary>
        /// Final state after the last character: clears documents and conversation lines, hides the
        /// folder and head image, shows the secondary panel and enables the end toggle button, the
        /// only place in this class that makes it interactable.
        /// </summary>
        private void ShowSecondaryPanelDirectly()
        {
            _pendingShowSecondaryPanel = false;
            documentsGroup.ClearDocuments();
            ResetHideAllDocumentsAnimation();
            conversationContentUIComponent.ResetLines();
            HideDocumentFolder();
            if (headImgUIComponent != null)
            {
                headImgUIComponent.gameObject.SetActive(false);
            }
            if (_secondaryPanel != null)
            {
                _secondaryPanel.gameObject.SetActive(true);
            }
            else
            {
                UnityEngine.Debug.LogError("EndInterviewUIPanel._secondaryPanel is null");
            }

            if (_endToggleButton != null)
            {
                _endToggleButton.SetButtonTMP(_endToggleButtonLabel);
                _endToggleButton.Interactable = true;
                _endToggleButton.RefreshInteractableGameObject();
            }
        }

        private void SpawnNextCharacterBeforeAnimation()
        {
            // With two characters the index goes -1, 0, 1, and the third onNext sees 1 + 1 >= 2
            // and opens the secondary panel.
            if (currentCharacterIndex + 1 >= characters.Count)
            {
                ShowSecondaryPanelDirectly();
                return;
            }

            // The index advances before the null checks, so after a failed check the next onNext
            // moves on to the following character.
            currentCharacterIndex++;
            _readyConfirm = false;
            _pendingShowSecondaryPanel = false;
            if (characters == null)
            {
                UnityEngine.Debug.LogError("EndInterviewUIPanel.characters is null");
                return;
            }

            var character = characters[currentCharacterIndex];
            if (character == null)
            {
                UnityEngine.Debug.LogError($"EndInterviewUIPanel.characters[{currentCharacterIndex}] is null");
                return;
            }
            if (documentsGroup == null)
            {
                UnityEngine.Debug.LogError("EndInterviewUIPanel.documentsGroup is null");
                return;
            }
            if (headImgUIComponent == null)
            {
                UnityEngine.Debug.LogError("EndInterviewUIPanel.headImgUIComponent is null");
                return;
            }
            if (character.headImg == null)
            {
                UnityEngine.Debug.LogError($"EndInterviewCharacter[{currentCharacterIndex}].headImg is null");
                return;
            }
            if (character.headImg.config == null)
            {
                UnityEngine.Debug.LogError($"EndInterviewCharacter[{currentCharacterIndex}].headImg.config is null");
                return;
            }

            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.InterviewSliderComplete);

            // Old documents are cleared and the hide animation is reset, so the new character
            // starts with an empty, visible table.
            documentsGroup.ClearDocuments();
            ResetHideAllDocumentsAnimation();
            ShowDocumentFolder();
            headImgUIComponent.gameObject.SetActive(true);
            headImgUIComponent.SetHeadImg(HeadImgGenerator.GeneratorSpecial(character.headImg.config, false), true, true);
            // Stays locked until a hire or trash confirmation finishes its conversation.
            nextButton.Lock();
        }

        private void PrepareAndStartDialogueAfterAnimation()
        {
            // After the last character the secondary panel is already open, so no greeting starts.
            if (_secondaryPanel != null && _secondaryPanel.activeSelf)
            {
                return;
            }

            if (_pendingShowSecondaryPanel)
            {
                _pendingShowSecondaryPanel = false;
                if (_secondaryPanel != null)
                {
                    _secondaryPanel.gameObject.SetActive(true);
                }
                else
                {
                    UnityEngine.Debug.LogError("EndInterviewUIPanel._secondaryPanel is null");
                }
                return;
            }
            // Covers the case where no character has been spawned yet.
            if (currentCharacterIndex < 0 || currentCharacterIndex >= characters.Count) { return; }
            var character = characters[currentCharacterIndex];
            {
                // 对话切换到角色对话
                if (conversationContentUIComponent == null)
                {
                    UnityEngine.Debug.LogError("EndInterviewUIPanel.conversationContentUIComponent is null");
                    return;
                }
                if (character == null)
                {
                    UnityEngine.Debug.LogError($"EndInterviewCharacter[{currentCharacterIndex}] is null");
                    return;
                }
                if (character.helloConversation ==null ||character.helloConversation.so == null ||character.helloConversation.so.config == null)
                {
                    UnityEngine.Debug.LogError($"EndInterviewCharacter[{currentCharacterIndex}].helloConversation is null");
                    return;
                }
                // Lines are cleared so the greeting doesn't appear after the previous character's
                // conversation.
                conversationContentUIComponent.ResetLines();
                ConversationManager.Instance.Play(character.helloConversation.so.config);
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Both overloads forward to documentsGroup.
        /// </summary>
        public BaseComponent<UIPanelEnum> CreateDocument(GameUIComponentBhv prefab)
        {
            return documentsGroup.CreateDocument(prefab);
        }

        /// <summary>
        /// 创建文档
        /// </summary>
        public BaseComponent<UIPanelEnum> CreateDocument(GameObject prefab)
        {
            return documentsGroup.CreateDocument(prefab);
        }
        private void ShowDocumentFolder()
        {
            smallTableUI.ShowDocumentFolder();
        }
        private void HideDocumentFolder()
        {
            smallTableUI.HideDocumentFolder();
        }
        private void InstanceAllDocuments(Vector2 vector)
        {
            // Relies on currentCharacterIndex, so it needs a character to have been spawned by
            // onNext first.
            var character = characters[currentCharacterIndex];
            (documentsGroup.CreateDocument(character.cvPrefab) as GameUIComponentBhv).gameObject.SetActive(false);
            // The CV and each extra document are created inactive, and ShowAllDocuments then
            // presents them from the drop position.
            foreach (var item in character.otherDocumentPrefab)
            {
                (documentsGroup.CreateDocument(item) as GameUIComponentBhv).gameObject.SetActive(false);
            }
            documentsGroup.ShowAllDocuments(vector, false);
        }
    }
}
