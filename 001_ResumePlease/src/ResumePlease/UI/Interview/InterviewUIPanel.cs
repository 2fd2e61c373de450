/*
 * Drives the interview screen. It builds the news ticker from entries whose triggers have
 * completed, and wires the hire and trash buttons into a two-step flow: ready, then cancel or
 * confirm, where confirm fires an interview command. The next button works in two phases: the
 * character is spawned before its animation, and dialogue starts one frame after it.
 * Inspect-manager events create letter components and activate, deactivate, destroy or retype
 * them, looked up by inspect point type, and entering or leaving the Score inspect state swaps the
 * tray and stapler animations in sequence. All subscriptions are made in OnStart, so events
 * published before then are not handled by this panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview.Components;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Timeline;
using GardeRen;
using GardeRen.UI;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using Random = UnityEngine.Random;
using ResumePlease.Interview.Tutorials;

namespace ResumePlease.UI.Interview
{
    public class InterviewUIPanel : GameUIPanelBhv
    {
        public RightToolbarUI rightToolbar; // 面板右侧工具栏UI组件
        public TextMeshProUGUI dayText; // 当前游戏天数文本
        public ThankUIComponent thankUIButton; // 感谢按钮UI组件
        public SignalReceiver signalReceiver; // 信号接收器
        public SignalAsset stopBGM; // 停止背景音乐的信号资源

        public List<BaseTutorial> tutorials = new List<BaseTutorial>(); // 教程列表

        public ButtonNext nextButton; // 下一个角色按钮
        public TextMeshProUGUI dayTimeText; // 显示当前游戏内时间的文本

        public DocumentsGroupUIComponent documentsGroup; // 文档
        public InspectTipUIComponent inspectTip; // 提示组件
        public TextMeshProUGUI newsLine; // 新闻文本控件
        public TextDocumentFieldBhv currentDateDocumentField; // 当前时间文本文档域
        public HeadImgDocumentFieldBhv currentCharacterHeadImgField; // 当前角色头部图片文档域

        // 字段和属性
        private List<LetterUIComponent> letters = new List<LetterUIComponent>(); // 存储信件控件列表
        public GameObject letterPrefab; // 信件预制件
        public GameObject letterGroup; // 用于组织信件预制的容器
        [SerializeField] private SmallTableUI smallTableUI; // 文档文件夹UI元素
        public GameObject hintAnimation; // 练习动画
        public TrashAndHireBtn hireBtn;
        public TrashAndHireBtn trashBtn;
        public Animator hideDocumentAnimator1;
        public string hideDocumentAnimator1Name;
        public string hideDocumentAnimator1DefaultName;
        public Animator hideDocumentAnimator2;
        public string hideDocumentAnimator2Name;
        public string hideDocumentAnimator2DefaultName;

        // 入场退场动画
        [SerializeField] private string staplerShowAnimationName = "Stapler out"; // 订书机入场动画名字
        [SerializeField] private string staplerHideAnimationName = "Stapler in"; // 订书机退场动画名字
        [SerializeField] private Animator staplerAnimator; // 订书机动画控制器
        [SerializeField] private string hideAnimationName = "Letter out"; // 托盘退场动画名字
        [SerializeField] private string showAnimationName = "Letter In"; // 托盘入场动画名字
        [SerializeField] private Animator tanksLetterAnimator; // 托盘动画控制器

        public GameObject addScoreClickEffect; // 点击产生加分的特效
        /// <summary>
        /// True from a hire or trash ready-confirm until the next cancel, confirm, character-in
        /// event or interview operation.
        /// </summary>
        public bool ReadyConfirm => _readyConfirm;
        /// <summary>
        /// Raised for drags of any letter made by CreateLetter, which forwards each letter's own
        /// drag events here.
        /// </summary>
        public event System.Action onAnyLetterBeginDrag;
        public event System.Action onAnyLetterEndDrag;

        /// <summary>
        /// The most recently created letter; ChangeWaitingInspectPoint retypes this one.
        /// </summary>
        private LetterUIComponent waitingLetter;

        protected override void Awake()
        {
            base.Awake();

            // 设置新闻文本
            var content = new StringBuilder();
            var news = LevelManager.Instance.LevelConfig.news;
            var newsCount = news.Count;
            var hasShownEntry = false;
            // An entry with a trigger shows only once UTriggerManager reports that trigger's
            // config completed; an entry without one always shows. Example: A (no trigger), B
            // (incomplete), C (completed) gives "A", eight spaces, "C".
            for (var i = 0; i < newsCount; i++)
            {
                // 过滤触发器尚未完成的条目
                if (news[i].utrigger != null && !UTriggerManager.Instance.WasCompleted(news[i].utrigger.config))
                {
                    continue;
                }

                // 如果不是第一个显示的条目，先添加分隔符
                if (hasShownEntry)
                {
                    // Added only after an entry has been shown, so skipped leading entries never
                    // leave a separator at the start.
                    content.Append("        ");
                }

                // 添加条目内容
                content.Append(news[i].label.Value);
                hasShownEntry = true;
            }

            newsLine.SetLocalizationFont();
            newsLine.text = content.ToString();
            
            // 订阅广播
            var broadcastEvent = new UnityEvent();
            // Registered as the reaction to the stopBGM signal on the timeline signal receiver, so
            // emitting that signal switches the background music to None.
            broadcastEvent.AddListener(() =>
            {
                GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None);
            });
            signalReceiver.AddReaction(stopBGM, broadcastEvent);
        }

        /// <summary>
        /// Links the two next-button phases: cleared at the start of each click, set only when a
        /// character was actually spawned, and read again one frame later before dialogue starts.
        /// </summary>
        private bool _spawnedCharacterThisClick;
        private bool _readyConfirm = false;

        public override void OnStart()
        {
            base.OnStart();
            inspectTip.Hide();

            // View监听文件夹中是否有新的文档类型
            InterviewManager.Instance.documentFolder.onDocumentAddnew += ShowDocumentFolder;

            // Ready-confirm, cancel and the checkbox handling are identical for hire and trash;
            // only confirm differs in its sound and command.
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

            // Cancel puts all documents back, positioned at the current pointer, and turns both
            // checkboxes off.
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

            // After the Hire command the documents play their hide animation; they are cleared and
            // the hide animators reset when the next character is spawned.
            hireBtn.onConfirm += () =>
            {
                _readyConfirm = false;
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction7);
                InterviewManager.Instance.Fire(InterviewCommand.Hire);
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);
                PlayHideAllDocumentsAnimation();
            };

            trashBtn.onConfirm += () =>
            {
                _readyConfirm = false;
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction8);
                InterviewManager.Instance.Fire(InterviewCommand.Trash);
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);
                PlayHideAllDocumentsAnimation();
            };
            
            // The checkboxes are enabled only while the CV is being dragged and are turned off
            // again when the drag ends.
            documentsGroup.onCVDragStart += (_ =>
            {
                Debug.Log("CV Drag Start");
                hireBtn.SetCheckBoxEnable(true);
                trashBtn.SetCheckBoxEnable(true);
            });
            documentsGroup.onCVDragEnd += (_ =>
            {
                Debug.Log("CV Drag End");
                hireBtn.SetCheckBoxEnable(false);
                trashBtn.SetCheckBoxEnable(false);
            });
            // Both start disabled until the first CV drag.
            hireBtn.SetCheckBoxEnable(false);
            trashBtn.SetCheckBoxEnable(false);

            // 任务名字和天数标题设置
            dayText.text = $"Day {LevelManager.Instance.LevelConfig.day} - {LevelManager.Instance.LevelConfig.GetID()}";

            // 下一个角色按钮
            nextButton.onNext += SpawnNextCharacterBeforeAnimation;
            // The first handler spawns the next character and the second starts its dialogue once
            // the button's animation has finished.
            nextButton.onNextAfterAnimation += PrepareAndStartDialogueAfterAnimation;

            // 绑定角色相关文档框UI
            LevelManager.Instance.currentDateDocumentField.BindBhv(currentDateDocumentField);
            // Hands this panel's date and head-image fields to the level manager so they show the
            // current character's data.
            LevelManager.Instance.currentInterviewCharacterHeadImg.BindBhv(currentCharacterHeadImgField);

            // 监听游戏操作
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(OnInterviewOperate);
            // 如果新角色已经在场景内并且执行了动画
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(_ =>
            {
                // A new character resets any pending confirm and locks the next button until an
                // unlock event arrives.
                _readyConfirm = false;
                nextButton.Lock();
            });
            // 如果玩家操作完信件角色的问题后解锁下一个角色按钮
            LevelManager.Instance.Subscribe<Event_UnlockNextButton>(_ =>
            {
                // Example: the day is not over and the conversation is finished, so the
                // reverse-animation unlock is used; if the day has ended or the conversation is
                // still running, the plain Unlock is used.
                if (!LevelManager.Instance.DayEnd && ConversationManager.Instance.conversationFinish)
                {
                    nextButton.UnlockWithReverseAnimation();
                    return;
                }

                nextButton.Unlock();
            });
            
            InterviewManager.Instance.Subscribe<Event_InterviewChangeHireAndTrashLockStatus>(e =>
            {
                // While locked, neither button can complete a confirm.
                hireBtn.canNotDoConfirm = e.inLock;
                trashBtn.canNotDoConfirm = e.inLock;
            });

            // 监听触发信件点事件
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>((e) =>
            {
                // Each triggered inspect point gets its own new letter, which also becomes the
                // waiting letter.
                CreateLetter(e.pointType);
            });

            // 监听激活信件点事件
            InspectManager.Instance.Subscribe<Event_ActivateInspectPoint>((e) =>
            {
                ActivateTriggerPoint(e.pointType);
            });


            // 监听失活信件点事件
            InspectManager.Instance.Subscribe<Event_DeActivateInspectPoint>((e) =>
            {
                DeActivateTriggerPoint(e.pointType);
            });

            // 监听销毁信件点事件
            InspectManager.Instance.Subscribe<Event_DestoryInspectPoint>((e) =>
            {
                DestoryActivateTriggerPoint(e.pointType);
            });

            InspectManager.Instance.Subscribe<Event_ChangeWaitingInspectPoint>((e) =>
            {
                ChangeWaitingInspectPoint(e.pointType);
            });

            // 显示感谢键提示文本事件
            InspectManager.Instance.Subscribe<UIEvent_InterviewShowThanksWarningTip>(ShowTanksBtnWarningTip);

            // Dropping a document dragged from the small table instantiates all folder documents
            // at the drop position.
            smallTableUI.onDocumentDragEnd += InstanceAllDocuments;

            // 监听游戏分数变化事件
            LevelManager.Instance.scoreRequirementHandler.onAddScore += OnAddScore;
            
            // Shares the inspect state change with RightToolbarUI, which subscribes to the same
            // event.
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // 直接跳到托盘入场、订书机退场动画的结束状态
            tanksLetterAnimator.Play(showAnimationName, 0, 1.0f);
            // Playing at normalized time 1.0 on layer 0 jumps to the last frame, so each enable
            // starts with the tray shown and the stapler hidden, the layout used outside the Score
            // state.
            staplerAnimator.Play(staplerHideAnimationName, 0, 1.0f);
        }

        /// <summary>
        /// Holds one pending animation chain at a time so a new state change can cancel it.
        /// </summary>
        private Coroutine animationDelayCoroutine;

        private void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            // Stopping the old chain keeps it from playing its follow-up clip after a quick state
            // toggle has already started the opposite one.
            if (animationDelayCoroutine != null)
            {
                StopCoroutine(animationDelayCoroutine);
            }

            // Entering Score hides the tray first; Update(0) makes the animator enter the hide
            // state at once, so DelayAnimation measures the hide clip and not the previous state,
            // which may already be past 1.0.
            if (newState == InspectState.Score)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction11);
                tanksLetterAnimator.Play(hideAnimationName);
                tanksLetterAnimator.Update(0);
                animationDelayCoroutine = StartCoroutine(DelayAnimation(tanksLetterAnimator, staplerAnimator, staplerShowAnimationName));
            }

            if (newState == InspectState.QA)
            {
                GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction10);
            }

            // Leaving Score reverses the order: the stapler hides, then the tray shows once that
            // clip ends.
            if (oldState == InspectState.Score)
            {
                staplerAnimator.Play(staplerHideAnimationName);
                staplerAnimator.Update(0);
                animationDelayCoroutine = StartCoroutine(DelayAnimation(staplerAnimator, tanksLetterAnimator, showAnimationName));
            }
        }

        private IEnumerator DelayAnimation(Animator waitForEndAnimator, Animator nextAnimator, string animationName)
        {
            // Checked each frame on layer 0; the wait ends once the current state reaches one full
            // play.
            while (waitForEndAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            {
                yield return null;
            }
            nextAnimator.Play(animationName);
        }

        private GameObject addScoreEffectInstance;

        private void OnAddScore(InterviewScoreItemEnum scoreItem)
        {
            // 销毁前一个动画物体
            if (addScoreClickEffect != null && addScoreEffectInstance != null)
            {
                // Only one score effect exists at a time; a new score removes the previous one
                // before spawning.
                Destroy(addScoreEffectInstance);
            }

            // 创建点击特效预制件
            addScoreEffectInstance = Instantiate(addScoreClickEffect, InputCompat.PointerPos(), Quaternion.identity, this.transform);
            addScoreEffectInstance.transform.SetParent(this.transform);
        }

        public override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Plays the hide clips on both animators; ResetHideAllDocumentsAnimation plays their
        /// default clips instead and is called when the next character spawns.
        /// </summary>
        private void PlayHideAllDocumentsAnimation()
        {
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

        private void ShowTanksBtnWarningTip(UIEvent_InterviewShowThanksWarningTip @event)
        {
            // The tip text is the event's type name, passed to ShowTip.
            inspectTip.ShowTip(@event.type.ToString());
        }

        private void SpawnNextCharacterBeforeAnimation()
        {
            // Cleared first so that the early returns below leave it false and the after-animation
            // phase starts no dialogue.
            _spawnedCharacterThisClick = false;

            if (LevelManager.Instance.DayEnd)
            {
                return;
            }

            // 只有当前角色与玩家对话完后才能放下一个角色
            if (!ConversationManager.Instance.conversationFinish)
            {
                return;
            }

            // The NextCharacter command runs before the old documents are cleared and the hide
            // animators reset for the new character.
            InterviewManager.Instance.Fire(InterviewCommand.NextCharacter);
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.InterviewSliderComplete);

            documentsGroup.ClearDocuments();
            ResetHideAllDocumentsAnimation();

            // 判定当前角色类型：如果是prac就是开启引导layer
            hintAnimation.SetActive(LevelManager.Instance.currentInterviewCharacter.isTutorial);

            // Reached only when the day is still running and the previous conversation is
            // finished.
            _spawnedCharacterThisClick = true;
        }

        /// <summary>
        /// The click event is published on every click, but dialogue starts only if this click
        /// spawned a character.
        /// </summary>
        private void PrepareAndStartDialogueAfterAnimation()
        {
            // 通知角色动画点击了，以通知信件动画关闭
            InterviewManager.Instance.Publish(new UIEvent_OnClickNextCharacter());

            if (_spawnedCharacterThisClick)
            {
                StartCoroutine(StartDialogueAfterNextFrame());
            }
        }

        private IEnumerator StartDialogueAfterNextFrame()
        {
            // Waits one frame, then checks the flag again, since a new click in the meantime
            // resets it, and skips if the level or its character is gone.
            yield return null;

            if (!_spawnedCharacterThisClick)
                yield break;

            if (LevelManager.Instance == null)
                yield break;

            if (LevelManager.Instance.currentInterviewCharacter == null)
                yield break;

            LevelManager.Instance.currentInterviewCharacter.StartInterviewConversation();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // 更新游戏内时间显示
            var time = LevelManager.Instance.GetCurrentTime();
            // Rounds to the nearest ten minutes using Math.Round's default to-even rule. Example:
            // 574 minutes gives 57.4, then 57, so 09:30; 575 gives 57.5, then 58, so 09:40; 565
            // gives 56.5, then 56, so 09:20.
            time = TimeSpan.FromMinutes(
                (int)(Math.Round((time.TotalMinutes) / 10) * 10)
            );
            // The hh format shows only the hours part of the TimeSpan, so whole days beyond 24
            // hours are dropped.
            var scoreString = time.ToString(@"hh\:mm");
            dayTimeText.text = scoreString;
        }

        /// <summary>
        /// Both overloads pass the prefab on to the documents group.
        /// </summary>
        public BaseComponent<UIPanelEnum> CreateDocument(GameUIComponentBhv prefab)
        {
            return documentsGroup.CreateDocument(prefab);
        }

        public BaseComponent<UIPanelEnum> CreateDocument(GameObject prefab)
        {
            return documentsGroup.CreateDocument(prefab);
        }

        /// <summary>
        /// 创建一个LetterUIComponent并返回
        /// </summary>
        /// <returns></returns>
        public LetterUIComponent CreateLetter(InspectPointType triggerModel)
        {
            var newComponent = Instantiate(letterPrefab, letterGroup.transform) as LetterUIComponent;
            // The letter is set up for its inspect point type and given the letter group's
            // transform.
            newComponent.HandelTriggerModel(triggerModel, letterGroup.transform);
            newComponent.SetDownHandler(true);

            // The newest letter replaces any earlier waiting letter.
            waitingLetter = newComponent;
            
            // Forwards this letter's drag start and end to the panel-level events.
            waitingLetter.onLetterBeginDrag += () =>
            {
                onAnyLetterBeginDrag?.Invoke();
            };
            waitingLetter.onLetterEndDrag += () =>
            {
                onAnyLetterEndDrag?.Invoke();
            };
            letters.Add(newComponent);
            return newComponent;
        }

        /// <summary>
        /// 销毁一个指定LetterUIComponent
        /// </summary>
        /// <param name="uIComponent"></param>
        /// <exception cref="Exception"></exception>
        public void DestroyLetter(LetterUIComponent uIComponent)
        {
            // 移除
            if (!letters.Remove(uIComponent))
            {
                // The letter must have been created by CreateLetter and not destroyed yet;
                // destroying the same letter twice throws here.
                throw new Exception("????");
            }

            // 销毁
            Destroy(uIComponent.gameObject);
        }

        /// <summary>
        /// 销毁所有letter
        /// </summary>
        public void DestroyAllLetter()
        {
            // 遍历letters集合中的每个LetterUIComponent
            foreach (var letter in new List<LetterUIComponent>(letters))
            {
                // 调用DestroyLetter方法来销毁每个letter
                DestroyLetter(letter);
            }
        }

        /// <summary>
        /// 失活检查点
        /// </summary>
        /// <param name="pointType"></param>
        public void DeActivateTriggerPoint(InspectPointType pointType)
        {
            Debug.Log(pointType + " DeActivate");
            // A letter with this point type must exist, since Find returns null when none matches;
            // if several match, only the first is changed.
            letters.Find((item) => item.inspectPointType == pointType).DeActivateTriggerPoint();
        }

        /// <summary>
        /// 激活检查点
        /// </summary>
        /// <param name="pointType"></param>
        public void ActivateTriggerPoint(InspectPointType pointType)
        {
            Debug.Log(pointType + " Activate");
            // Same lookup rule as DeActivateTriggerPoint: the first letter of this point type is
            // activated.
            letters.Find((item) => item.inspectPointType == pointType).ActivateTriggerPoint();
        }

        /// <summary>
        /// 销毁检查点
        /// </summary>
        /// <param name="pointType"></param>
        private void DestoryActivateTriggerPoint(InspectPointType pointType)
        {
            Debug.Log(pointType + " Destory");
            // Same lookup rule: the first letter of this point type has its trigger point
            // destroyed.
            letters.Find((item) => item.inspectPointType == pointType).DestoryTriggerPoint();
        }

        /// <summary>
        /// 改变等待中的检查点的类型
        /// </summary>
        /// <param name="pointType"></param>
        /// <exception cref="Exception"></exception>
        private void ChangeWaitingInspectPoint(InspectPointType pointType)
        {
            // A letter must have been created before a waiting point can be retyped.
            if (waitingLetter == null)
            {
                throw new Exception("没有等待的InspectPoint");
            }

            waitingLetter.ChangeInspectPoint(pointType);
        }

        /// <summary>
        /// 显示文档文件夹
        /// </summary>
        private void ShowDocumentFolder()
        {
            // Raised by the document folder when it gains a document of a new type.
            smallTableUI.ShowDocumentFolder();
        }

        /// <summary>
        /// 隐藏文档文件夹
        /// </summary>
        private void HideDocumentFolder()
        {
            // Called whenever an interview operation is made.
            smallTableUI.HideDocumentFolder();
        }

        private void InstanceAllDocuments(Vector2 vector)
        {
            // Every folder document generates its UI hidden, so it appears only when the group
            // shows all documents below.
            InterviewManager.Instance.documentFolder.ForEachDocument(document =>
            {
                (document.GenerateUI() as GameUIComponentBhv).gameObject.SetActive(false);
            });
            // Custom prefabs are created through the Interview panel, hidden, and recorded in the
            // folder as instances.
            foreach (var keyValuePair in InterviewManager.Instance.documentFolder.GetAllCustomDocumentPrefabs())
            {
                GameObject instantiatedDocumentObject =
                    (((InterviewUIPanel)GameUIManager.Instance.GetPanel(UIPanelEnum.Interview))
                    .CreateDocument(keyValuePair) as GameUIComponentBhv).gameObject;
                instantiatedDocumentObject.SetActive(false);
                InterviewManager.Instance.documentFolder.AddCustomDocumentInstance(instantiatedDocumentObject);
            }

            // The folder is emptied after its documents have been created, and the group then
            // shows everything at the drop position.
            InterviewManager.Instance.documentFolder.RemoveDocuments();
            documentsGroup.ShowAllDocuments(vector, false);
        }

        private void OnInterviewOperate(Event_InterviewOperate operate)
        {
            // Any interview operation clears a pending confirm.
            _readyConfirm = false;
            HideDocumentFolder();
        }
    }
}
