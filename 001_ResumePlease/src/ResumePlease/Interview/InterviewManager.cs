/*
 * Owns one day of interviewing. Awake creates the level, document, conversation, inspect, click
 * and input managers as children, together with the interview state machine; Setup prepares them
 * for a level and fires LetsGo to start the flow. Commands from the game pass through Fire, which
 * can lock out Hire and Trash, and each update adjusts the time scale for expedited conversations.
 * At the end of the day Settlement turns the level's interview records into a SettlementModel,
 * adds it to the save data and statistics, and opens the settlement panel; PlayTimeline starts
 * timelines on the interview panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;
using GardeRen;
using ResumePlease.Interview.Department;
using ResumePlease.Statistic;
using ResumePlease.UI.Settlement;
using VallaLio;
using ResumePlease.UI;
using GardeRen.Localization;
using DG.Tweening.Core.Easing;
using ResumePlease.UI.Interview;
using GardeRen4unity;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview
{
    public class InterviewManager : SingletonEntity<InterviewManager>
    {
        /// <summary>
        /// 功能性文件夹
        /// </summary>
        public DocumentFolder documentFolder = new DocumentFolder();

        /// <summary>
        /// Created in Awake with Awake as its initial state; commands reach it through Fire, and
        /// Setup fires LetsGo on it directly.
        /// </summary>
        private InterviewStateMachineEntity _state;

        public InterviewStateMachineEntity State => _state;

        public DocumentClickDetector clickDetector;

        private InterviewInputManager interviewInput;

        public InterviewInputManager InterviewInput => interviewInput;

        public LevelManager levelManager;

        public DocumentManager documentManager;

        public ConversationManager conversationManager;

        public InspectManager inspectManager;

        public AfterworkScene AfterworkScene;

        public InterviewDepartmentMailContext mailContext;

        public InterviewDepartmentTaskContext taskContext;

        public SettlementModel settlementModel;

        /// <summary>
        /// Director of the timeline last started by PlayTimeLineCoroutine; InterviewSignalReceiver
        /// pauses and resumes it.
        /// </summary>
        private PlayableDirector _playableDirector;
        public PlayableDirector PlayableDirector => _playableDirector;

        private bool _clockInDone;

        /// <summary>
        /// 锁定Hire与Trash按钮
        /// </summary>
        private bool _hireTrashLock;

        /// <summary>
        /// 获得今天的日期
        /// </summary>
        public int currentDay => GameSaveManager.Instance.GameData.currentDay;

        /// <summary>
        /// 今日面试结束后的结算
        /// </summary>
        [Serializable]
        public class SettlementModel
        {
            public int day;
            public bool ot;

            public int salary;
            public int exp;
            /// <summary>
            /// Zero or the negated sum of record penalties, so it is added, not subtracted, when
            /// the total is formed.
            /// </summary>
            public int penalty;
            /// <summary>
            /// Award of the rating tier reached; stays 0 when no tier threshold is met.
            /// </summary>
            public int bounds;

            public int taskBonus;
            public int taskExp;

            public int easyModeBonus;
            public int total;

            public int totalCount;

            public int otCount;

            public int accurateCount;
            /// <summary>
            /// BI gained on the settled day; includes faultAddBi, and stays 0 before the configured
            /// start day.
            /// </summary>
            public float addBi;

            public float faultAddBi;
            public int faultCount;

            /// <summary>
            /// Inaccurate records beyond the level's maximum fault margin, never below 0.
            /// </summary>
            public int faultOutorTorleranceCount;

            public SettlementRatingEnum rating;

            public List<InterviewRecord> records = new List<InterviewRecord>();

            /// <summary>
            /// Returns a random label from the first configured settlement conversation whose
            /// inclusive range holds addBi, so it must be called after DoSettlement; throws when no
            /// range matches.
            /// </summary>
            public LocalizationLabel1 GetSettlementBILabel()
            {
                foreach (var item in GameManager.Setting.settlementConversation)
                {
                    if (addBi >= item.range.x && addBi <= item.range.y)
                    {
                        return item.labels.GetRandomItem();
                    }
                }
                throw new Exception("未找到匹配的 SettlementConversation 配置");
            }

            public SettlementModel()
            {
            }

            /// <summary>
            /// Fills this model from the level's interview records and returns it for chaining.
            /// Only records that are not skipped, have been decided and carry no task id are
            /// counted.
            /// </summary>
            public SettlementModel DoSettlement(int currentDay)
            {
                Queue<InterviewRecord> queue = LevelManager.Instance.interviewRecordQueue;
                records = queue.Where(item => !(item.skip) && item.inspectComplete && string.IsNullOrEmpty(item.taskId)).Select(item => item).ToList();
                day = currentDay;
                ot = LevelManager.Instance.OT;
                totalCount = records.Count;
                otCount = records.Count(item => item.ot);
                accurateCount = records.Count(item => item.accurate);
                faultCount = records.Count(item => !item.accurate);
                // Example: 5 wrong decisions with a maximum margin of 3 gives 2.
                faultOutorTorleranceCount = Math.Max(0, records.Count(item => !item.accurate) - LevelManager.Instance.faultMarginMax);
                salary = accurateCount * LevelManager.Instance.LevelConfig.salary;
                exp = accurateCount * LevelManager.Instance.LevelConfig.exp;
                penalty = -records.Sum(item => item.penalty);

                var rs = GameManager.Setting.settlementRatingModel;
                // The default is the last tier; the loop takes the first tier, in list order,
                // whose threshold the accuracy percentage reaches, and sets its award. With no
                // counted records the percentage is NaN, so no comparison holds, the last tier
                // stays and bounds stays 0.
                rating = rs[rs.Count - 1].rating;
                var percentage = (float)accurateCount / (float)totalCount * 100f;
                for (int i = 0; i < rs.Count; i++)
                {
                    if (percentage >= rs[i].ratingRatingThresholds)
                    {
                        bounds = rs[i].ratingAward;
                        rating = rs[i].rating;
                        break;
                    }
                }

                // The easy-mode bonus is added to salary as well as recorded on its own, so the
                // total already includes it once.
                if (GameManager.Instance.GameMode == GameModeEnum.Easy)
                {
                    easyModeBonus += GameManager.Setting.easyModeConfig.bonus;
                    salary += GameManager.Setting.easyModeConfig.bonus;
                }

                // ToDictionary throws if two score entries share the same score.
                var scoreSalarys = GameManager.Setting.scoreConfig.scoreSalary.ToDictionary(item => item.score, item => item.salary);
                foreach (var record in records)
                {
                    // A non-trashed record with a score swaps the flat level salary for its
                    // score's salary. Example: level salary 10 and score salary 15 add 5 on top of
                    // the 10 already counted.
                    if (record.score != 0 && !record.Trash)
                    {
                        if (!scoreSalarys.ContainsKey(record.score))
                        {
                            Log.Error($"结算时找不到得分{record.score}对应的奖金");
                            continue;
                        }
                        salary += scoreSalarys[record.score] - LevelManager.Instance.LevelConfig.salary;
                    }
                }

                // Only tasks finished on the settled day count: completed ones add their salary
                // and experience, and any other state subtracts the fail salary from taskBonus.
                InterviewManager.Instance.taskContext.ForeachCompletedTask(task =>
                {
                    if (task.completeDay == currentDay)
                    {
                        InterviewDepartmentMailConfig mailConfig = GameConfigManager.Instance.interviewDepartmentMails[task.taskId];
                        if (task.state == InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Completed)
                        {
                            taskBonus += mailConfig.taskConfig.completeActivate.salary;
                            taskExp += mailConfig.taskConfig.completeActivate.exp;
                        }
                        else
                        {
                            taskBonus -= mailConfig.taskConfig.failActivate.salary;
                        }
                    }
                });

                // Clamped at 0. Example: salary 30, bounds 10, penalty -50 and taskBonus 0 give 0
                // rather than -10.
                total = Math.Max(0, salary + bounds + penalty + taskBonus);


                // 检测是否开始增加BI
                if (currentDay >= GameManager.Setting.startAddBIDay)
                {
                    // Every counted record adds addBI and every wrong one adds faultAddBI on top.
                    // Example: addBI 1, faultAddBI 2, 10 records with 3 wrong gives 10 + 6 = 16.
                    addBi = GameManager.Setting.addBI * totalCount;
                    faultAddBi = GameManager.Setting.faultAddBI * faultCount;
                    addBi += faultAddBi;
                }

                //检测成就
                if (records.Count > 0)
                {
                    //A global gacha
                    if (records.Count(item => item.Trash) == 0)
                    {
                        // Guarded by the record count, since an empty day would pass both the
                        // no-trash and the no-hire checks.
                        VallaLio.GameService.achievement.UnlockAchievement(GameConfigManager.Instance.achievementDict["Achievement_1006"].GetAchievementBase());
                    }

                    //A global hire
                    if (records.Count(item => item.Hire) == 0)
                    {
                        VallaLio.GameService.achievement.UnlockAchievement(GameConfigManager.Instance.achievementDict["Achievement_1007"].GetAchievementBase());
                    }
                }

                return this;
            }
        }

        /// <summary>
        /// 是否正在面试角色
        /// </summary>
        public bool InterviewingCharacter { get; set; }

        /// <summary>
        /// Creates the child managers and the state machine, which starts in Awake; Setup then
        /// fires LetsGo to start it.
        /// </summary>
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
            levelManager = Entity.CreateWithParent<LevelManager>(this);
            documentManager = Entity.CreateWithParent<DocumentManager>(this);
            conversationManager = Entity.CreateWithParent<ConversationManager>(this);
            inspectManager = Entity.CreateWithParent<InspectManager>(this);
            clickDetector = Entity.CreateWithParent<DocumentClickDetector>(this);
            interviewInput = Entity.CreateWithParent<InterviewInputManager>(this);
            _state = Entity.CreateWithParent<InterviewStateMachineEntity>(this, InterviewState.Awake);
            mailContext = new InterviewDepartmentMailContext();
            taskContext = new InterviewDepartmentTaskContext();
        }

        /// <summary>
        /// Prepares the managers for one level, makes a new electric context, pushes the interview
        /// panel and fires LetsGo to leave Awake for Start. UI navigation is turned off and the Vim
        /// cursor state turned on for the interview.
        /// </summary>
        public void Setup(LevelConfig level)
        {
            levelManager.Setup(level);
            inspectManager.Setup();
            conversationManager.Setup();
            documentManager.Setup();
            _electricContext = new InterviewElectricContext();
            mailContext.Setup();

            GameUIManager.Instance.PushPanel(UIPanelEnum.Interview);

            _state.Fire(InterviewCommand.LetsGo);

            GameInputController.Instance.SetUiNavigateEnabled(false);

            CursorManager.Instance.SetVimCursorState(true);
        }

        /// <summary>
        /// Re-applied on every update. The conversation time scale holds only while expediting is
        /// on and a conversation is still running; otherwise the default scale is restored, so
        /// turning expediting off takes effect on the next update.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (_conversationExpedited && !ConversationManager.Instance.conversationFinish)
                GameTimeScaleManager.Instance.SetTimeScale(GameManager.Setting.conversationTimeScale);
            else
                GameTimeScaleManager.Instance.ResetToDefault();
        }

        private bool _conversationExpedited;

        /// <summary>
        /// 设置对话是否加速
        /// </summary>
        /// <param name="expedite"></param>
        public void ExpediteConversation(bool expedite)
        {
            _conversationExpedited = expedite;
        }

        /// <summary>
        /// 触发游戏内状态机
        /// </summary>
        /// <param name="command"></param>
        public void Fire(InterviewCommand command)
        {
            // Hire and Trash are dropped silently while the buttons are locked; every other
            // command goes through.
            if (command == InterviewCommand.Hire || command == InterviewCommand.Trash)
            {
                if (_hireTrashLock)
                {
                    return;
                }
            }
            _state.Fire(command);
        }

        /// <summary>
        /// 结算
        /// </summary>
        public void Settlement()
        {
            // Runs before DoSettlement, which reads the completed tasks through
            // ForeachCompletedTask.
            taskContext.SettleTasks();

            settlementModel = new SettlementModel().DoSettlement(GameSaveManager.Instance.GameData.currentDay);

            //记录统计数据
            var statistics = GameSaveManager.Instance.GameData.statistics;
            statistics.totalEarnedMoney += settlementModel.total;
            statistics.hireInteriviewCount += settlementModel.records.Count(item => item.Hire);
            statistics.trashInterviewCount += settlementModel.records.Count(item => item.Trash);
            statistics.totalElectricInterviewCount += settlementModel.records.Count(item => item.electricCount > 0);
            statistics.totalAccurateInterviewCount += settlementModel.accurateCount;
            statistics.totalFaultInterviewCount += settlementModel.faultCount;
            statistics.totalInterviewCount += settlementModel.totalCount;

            //实际添加结算信息
            var gameData = GameSaveManager.Instance.GameData;
            gameData.money += settlementModel.total;
            // Experience from records and from tasks is granted together; BI is added as computed,
            // including fault BI.
            GameManager.Instance.AddExp(settlementModel.exp + settlementModel.taskExp);
            GameManager.Instance.AddBI(settlementModel.addBi);
            // An OT day extends the streak by one; any other day resets it to 0.
            gameData.consecutiveOTDays = settlementModel.ot ? gameData.consecutiveOTDays + 1 : 0;

            // Both histories are keyed by day: settling the same day again overwrites its BI and
            // settlement entries instead of adding new ones, while its records are appended to
            // recordsHistories.
            var find = gameData.BIHistories.Find(item => item.day == gameData.currentDay);
            if (find != null)
            {
                find.BI = gameData.BI;
            }
            else
            {
                gameData.BIHistories.Add(new BIHistory()
                {
                    day = gameData.currentDay,
                    BI = gameData.BI
                });
            }
            var r = gameData.settlementHistories.FindIndex(item => item.day == gameData.currentDay);
            if (r >= 0)
            {
                gameData.settlementHistories[r] = settlementModel;
            }
            else
            {
                gameData.settlementHistories.Add(settlementModel);
            }
            gameData.recordsHistories.AddRange(settlementModel.records);

            // The save slot is overwritten only on ordinary days, not on game-end, assessment or
            // final-interview levels.
            if (!(LevelManager.Instance.LevelConfig.gameEnd || LevelManager.Instance.LevelConfig.assessment) && LevelManager.Instance.LevelConfig.finalInterview == false)
                GameSaveManager.Instance.CoverCurrentSolt();
            Publish<Event_DoSettlement>(new Event_DoSettlement(settlementModel));
            GameStatisticManager.Instance.SetDayStatistic(GameSaveManager.Instance.GameData.currentDay, settlementModel.accurateCount, settlementModel.salary);
            (GameUIManager.Instance.PushPanel(UIPanelEnum.InterviewSettlement) as NewSettlementPanel).ShowSettlement(settlementModel);
        }

        /// <summary>
        /// Optionally skips a frame and then waits until the conversation finishes. It finds the
        /// child named id under the topmost interview panel, binds each audio track of its timeline
        /// to the global SFX source and activates the object. Throws if the child or its
        /// PlayableDirector is missing.
        /// </summary>
        private IEnumerator PlayTimeLineCoroutine(string id, bool waitForDialogComplete)
        {
            if (waitForDialogComplete)
            {
                yield return null;
                while (!ConversationManager.Instance.conversationFinish) yield return null;
            }

            Transform t = (GameUIManager.Instance.GetTopmostPanel() as UI.Interview.InterviewUIPanel).transform.Find(id);
            bool flag = false;
            if (t != null)
            {
                // Kept for InterviewSignalReceiver, which pauses and resumes the director through
                // the PlayableDirector property.
                _playableDirector = t.GetComponent<PlayableDirector>();
                if (_playableDirector != null)
                {
                    TimelineAsset timelineAsset = _playableDirector.playableAsset as TimelineAsset;
                    IEnumerable<UnityEngine.Timeline.TrackAsset> trackAssets = timelineAsset.GetOutputTracks();
                    foreach (var item in trackAssets)
                    {
                        if (item is AudioTrack at)
                        {
                            _playableDirector.SetGenericBinding(at, SingletonGlobalBehaviour<GameAudioManager>.Instance.sfxSource);
                        }
                    }
                    t.gameObject.SetActive(true);
                    flag = true;
                }
            }
            if (!flag)
                throw new Exception($"播放Timeline{id}出错");
        }

        /// <summary>
        /// 播放Timeline
        /// </summary>
        /// <param name="id"></param>
        public void PlayTimeline(string id, bool waitForDialogComplete = true)
        {
            (GameUIManager.Instance.GetTopmostPanel() as UI.Interview.InterviewUIPanel).StartCoroutine(PlayTimeLineCoroutine(id, waitForDialogComplete));
        }

        /// <summary>
        /// 锁定Hire与Trash按钮
        /// </summary>
        public void LockHireAndTrash()
        {
            // Sets the flag Fire checks and publishes the new lock status.
            _hireTrashLock = true;
            Publish(new Event_InterviewChangeHireAndTrashLockStatus
            {
                inLock = true
            });
        }

        /// <summary>
        /// 解锁Hire与Trash按钮
        /// </summary>
        public void UnlockHireAndTrash()
        {
            _hireTrashLock = false;
            Publish(new Event_InterviewChangeHireAndTrashLockStatus
            {
                inLock = false
            });
        }

        /// <summary>
        /// 添加指定文件到文件夹
        /// </summary>
        /// <param name="interviewBaseDocuments"></param>
        public void AddDocumentsToFolder(List<InterviewBaseDocument> interviewBaseDocuments, bool showTip = true)
        {
            documentFolder.AddDocument(interviewBaseDocuments, null);
        }


        /// <summary>
        /// 下班打卡
        /// </summary>
        public void ClockIn()
        {
            // Only ever set to true here; read through ClockInDone.
            _clockInDone = true;
        }

        public bool ClockInDone => _clockInDone;

        /// <summary>
        /// Recreated on every Setup, so each level starts with a new electric context.
        /// </summary>
        private InterviewElectricContext _electricContext;

        public InterviewElectricContext ElectricContext => _electricContext;
    }
}
