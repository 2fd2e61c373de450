/*
 * Runs one interview day. Setup picks a level config and builds the office timer, the date and
 * head-image fields, and the requirement, QA and score handlers. NextCharacter then imports or
 * generates each candidate and queues a fresh InterviewRecord for it. Update adds elapsed time to
 * the current record and advances the day timer while the clock is on, playing cues near the end;
 * the timer's finish callback stops the clock. StartClock and PauseClock gate that flow,
 * ContinueWork extends a finished day once, and GetCurrentTime maps timer progress onto the
 * in-game working hours. Awake must run before Setup, because Setup feeds the child handlers that
 * Awake creates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils;
using ResumePlease.Interview.Configs;
using GardeRen4unity;
using System;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.Level.Score;
using ResumePlease.UI;
using GardeRen;

namespace ResumePlease.Interview.Level
{
    public class LevelManager : Entity
    {
        public AfterworkScene AfterworkScene;

        #region Property&Field

        /// <summary>
        /// Holds one record per candidate made by NextCharacter, in order. StartClock reads its
        /// count to tell whether any candidate has arrived, and whether this is only the first one.
        /// </summary>
        public Queue<InterviewRecord> interviewRecordQueue = new Queue<InterviewRecord>();

        /// <summary>
        /// Set only by ContinueWork and copied into each record created afterwards.
        /// </summary>
        private bool _ot;

        /// <summary>
        /// Replaced by NextCharacter. Update adds elapsed time to it, and ScoreRequirementHandler
        /// keeps the candidate's score in it.
        /// </summary>
        public InterviewRecord currentInterviewRecord = new InterviewRecord();

        /// <summary>
        /// Resolves through InterviewManager, so it only works once that manager holds this level
        /// manager.
        /// </summary>
        public static LevelManager Instance
        {
            get { return InterviewManager.Instance.levelManager; }
        }

        private LevelConfig _levelConfig;

        public DateTime CurrentDate
        {
            get { return _currentDate; }
        }

        public LevelConfig LevelConfig
        {
            get { return _levelConfig; }
        }

        public bool OT
        {
            get { return _ot; }
        }

        private CharacterGenerateManager _characterGenerateManager;

        // Handlers
        public RequirementHandler requirementHandle;
        public QARequirementHandler qARequirementHandler;
        public ScoreRequirementHandler scoreRequirementHandler;

        /// <summary>
        /// 当前面试的角色
        /// </summary>
        public CharacterEntity currentInterviewCharacter;

        /// <summary>
        /// Starts equal to faultMarginMax; SetupLevelConfig takes both from the level config.
        /// </summary>
        public int faultMargin;
        public int faultMarginMax;
        
        /// <summary>
        /// 当前角色输出的时候的模型Id，用来进行面试结果导出
        /// </summary>
        public ExportCharacterModel currentExportModel;

        /// <summary>
        /// 正在导入的角色模型
        /// </summary>
        public ExportCharacterModel currentImportModel;

        /// <summary>
        /// 角色的心理健康检测值
        /// </summary>
        public int mentalStandardValue;

        public bool needShowIdCard;
        public bool needShowEmployeeSheet;
        public bool needShowPersonalityCert;
        public bool needShowMentalCert;

        public CurrentDateDocumentField currentDateDocumentField;
        public CharacterHeadImgField currentInterviewCharacterHeadImg;

        public List<BaseRequirement> requirements
        {
            get => requirementHandle.requirements;
        }

        /// <summary>
        /// Defaults for a 9:00 to 18:00 day. SetupLevelConfig replaces both with whole hours from
        /// the config, and ContinueWork pushes endTime later.
        /// </summary>
        public TimeSpan startTime = new TimeSpan(9, 0, 0);
        public TimeSpan endTime = new TimeSpan(18, 0, 0);

        /// <summary>
        /// 工作计时器
        /// </summary>
        public GameTimer officeTimer;

        /// <summary>
        /// 当前天数是否接近下班
        /// </summary>
        public bool _nearEnd = false;

        /// <summary>
        /// 当前天数是否已经下班
        /// </summary>
        public bool _lastEnd = false;

        /// <summary>
        /// 一天是否已经结束（下班）
        /// </summary>
        public bool DayEnd
        {
            // officeTimer is created in SetupLevelConfig, so this is only valid after Setup.
            get { return officeTimer.IsFinished; }
        }

        /// <summary>
        /// 是否正在工作（计时器正在计时）
        /// </summary>
        public bool OnTheClock
        {
            get { return _onTheClock; }
        }

        /// <summary>
        /// 当前天数是否已经开始计时，true的时候，计时器开始累计时间
        /// </summary>
        private bool _onTheClock;

        private DateTime _currentDate;

        #endregion

        #region 基础方法

        /// <summary>
        /// Creates the child entities that Setup later feeds. The UpdateComponent is what lets
        /// Update run each frame.
        /// </summary>
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            this.AddComponent<UpdateComponent>();
            this._characterGenerateManager = Entity.CreateWithParent<CharacterGenerateManager>(this);
            this.requirementHandle = Entity.CreateWithParent<RequirementHandler>(this);
            this.qARequirementHandler = Entity.CreateWithParent<QARequirementHandler>(this);
            this.scoreRequirementHandler = Entity.CreateWithParent<ScoreRequirementHandler>(this);
        }

        #endregion

        /// <summary>
        /// Looks up the level whose day matches. If several match, the first one enumerated wins;
        /// if none match, it throws rather than leave the manager half set up.
        /// </summary>
        public void Setup(int day)
        {
            var levelConfig = SingletonEntity<GameConfigManager>.Instance.levels.Values.Where(item => item.day == day)
               .FirstOrDefault();
            if (levelConfig == null)
            {
                throw new System.Exception(string.Format("没找到第{0}天的关卡配置", day));
            }

            SetupLevelConfig(levelConfig);
        }

        public void Setup(LevelConfig config)
        {
            SetupLevelConfig(config);
        }

        private void SetupLevelConfig(LevelConfig config)
        {
            _levelConfig = config;
            _currentDate = DateTimeHelper.GetDateTime(_levelConfig.day);

            // Config hours become whole-hour TimeSpans. For example, dayStartTime 9 and dayEndTime
            // 18 give a nine-hour in-game span, which GetCurrentTime and ContinueWork use.
            startTime = new TimeSpan(_levelConfig.dayStartTime, 0, 0);
            endTime = new TimeSpan(_levelConfig.dayEndTime, 0, 0);

            currentDateDocumentField = new CurrentDateDocumentField();
            currentDateDocumentField.SetRightValue(_currentDate);
            currentInterviewCharacterHeadImg = new CharacterHeadImgField();
            currentInterviewCharacterHeadImg.SetRightValue(null);
            currentInterviewCharacterHeadImg.playAnimation = true;
            currentInterviewCharacterHeadImg.subscribeTrash = true;
            if (config.disableSelectField)
            {
                InterviewManager.Instance.clickDetector.SetEnable(false);
            }
            
            // Office times in the config are in minutes and the timer counts seconds, so 8 becomes
            // 480. Easy mode uses its own length.
            if (GameManager.Instance.GameMode == GameModeEnum.Easy)
            {
                officeTimer = new GameTimer(_levelConfig.easyModeOfficeTime * 60f);   
            }
            else
            {
                officeTimer = new GameTimer(_levelConfig.officeTime * 60f);
            }
            // The clock stays off until StartClock is called.
            _onTheClock = false;

            faultMargin = config.faultMargin;
            faultMarginMax = config.faultMargin;

            // The handlers' Handle methods append to their lists, so each is fed this config's
            // entries in a single pass.
            _characterGenerateManager.Handle(_levelConfig);
            requirementHandle.Handle(_levelConfig.requirements);
            qARequirementHandler.Handle(_levelConfig.qaConfigs);
            qARequirementHandler.HandleOnlyInspect(_levelConfig.qaItemsOnlyTakeInspect);
            scoreRequirementHandler.Handle(_levelConfig.scoreItemConfigs);
        }

        /// <summary>
        /// 开启下一个角色的清算
        /// - 会产生扣分
        /// - 会产生角色信息
        /// </summary>
        /// <returns></returns>
        public CharacterEntity NextCharacter()
        {
            // Logs the previous candidate's time only when there was a previous candidate.
            if (currentInterviewCharacter != null)
            {
                Log.Debug(string.Format("角色用时:{0}", currentInterviewRecord.costTime));
            }

            CharacterEntity characterEntity = null;
            // An import model, when set, takes priority and is cleared after one use, so the next
            // call generates again. A generated candidate also fills currentExportModel for
            // export.
            if (currentImportModel != null)
            {
                characterEntity = this._characterGenerateManager.GenerateWithImport(this.currentImportModel);
                currentImportModel = null;
            }else
            {
                characterEntity = this._characterGenerateManager.GenerateCharacter(out currentExportModel);
            }

            InterviewRecord interviewRecord = new InterviewRecord();
            interviewRecord.character = characterEntity;
            interviewRecord.characterId = characterEntity.Config.GetID();
            // Each record starts as PerfectionHire and notes whether overtime was already on when
            // the candidate arrived.
            interviewRecord.resultType = InterviewRecord.ResultType.PerfectionHire;
            interviewRecord.ot = _ot;
            interviewRecordQueue.Enqueue(interviewRecord);

            currentInterviewCharacter = characterEntity;
            currentInterviewRecord = interviewRecord;

            this.currentInterviewCharacterHeadImg.SetRightValue(characterEntity.information.headImg);
            this.currentInterviewCharacterHeadImg.BindBhv(this.currentInterviewCharacterHeadImg.Bhv);

            return characterEntity;
        }

        public T GetRequirement<T>() where T : BaseRequirement
        {
            return requirementHandle.GetRequirement<T>();
        }

        public override void Update()
        {
            base.Update();
            if (_onTheClock)
            {
                // Cost time grows for the current candidate only while the clock runs.
                currentInterviewRecord.costTime += Time.deltaTime;
                // In Easy mode the day timer stops advancing once the current candidate has taken
                // longer than the per-candidate limit; a limit of 2 stops it after 120 seconds.
                // Modes other than Normal and Easy don't advance it here. When the timer runs out
                // it calls DoDayEnd.
                if (GameManager.Instance.GameMode == GameModeEnum.Normal || 
                    (GameManager.Instance.GameMode == GameModeEnum.Easy && currentInterviewRecord.costTime < LevelConfig.easyModeSingleTimeLimit * 60f))
                {
                    officeTimer.UpdateAsFinish(Time.deltaTime, DoDayEnd);   
                }
                
                // The flags make each cue play once. The first plays at 30 seconds left; the
                // second plays at 5 seconds and also pauses the music, which ContinueWork resumes.
                if (!_nearEnd && this.officeTimer.RemainTime <= 30f)
                {
                    _nearEnd = true;
                    SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip2);
                }

                if (!_lastEnd && this.officeTimer.RemainTime <= 5f)
                {
                    _lastEnd = true;
                    SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip3);
                    SingletonGlobalBehaviour<GameAudioManager>.Instance.PauseBgm(true);
                }
            }
        }

        private void DoDayEnd()
        {
            _onTheClock = false;
        }

        public void StartClock()
        {
            // Does nothing if the clock is already running or no candidate is queued. It also does
            // nothing while the first candidate of a stopTimeInFistOne level is present and the
            // tutorial hasn't been skipped.
            if (_onTheClock)
            {
                return;
            }

            if (interviewRecordQueue.Count == 0)
            {
                return;
            }

            if (LevelConfig.stopTimeInFistOne && interviewRecordQueue.Count == 1 &&
                !SingletonEntity<GameSaveManager>.Instance.GameData.skipTutorial)
            {
                return;
            }

            _onTheClock = true;
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Tip1);
        }

        public void PauseClock()
        {
            this._onTheClock = false;
        }

        /// <summary>
        /// PerfectionHire is accurate in both branches. With warnings disabled a correct rejection
        /// is FaultTrash; otherwise it must be FaultTrashWithInspectPoint.
        /// </summary>
        public bool CheckRecordIsAccurate(InterviewRecord record)
        {
            // 没有出错的情况是true
            if (_levelConfig.disableWarning)
            {
                return record.resultType == InterviewRecord.ResultType.PerfectionHire ||
                       record.resultType == InterviewRecord.ResultType.FaultTrash;
            }
            else
            {
                return record.resultType == InterviewRecord.ResultType.PerfectionHire ||
                       record.resultType == InterviewRecord.ResultType.FaultTrashWithInspectPoint;
            }
        }

        public void ContinueWork()
        {
            // Runs only when the level enables overtime, the timer has finished and overtime
            // hasn't been used yet. _ot is set before the hour check, so a non-positive
            // continueWorkHour still uses up the one overtime without extending anything.
            if (!_levelConfig.enableOvertime)
            {
                Debug.LogError("本关卡不允许加班");
                return;
            }

            if (!DayEnd)
            {
                return;
            }

            if (_ot)
            {
                Debug.LogError("已经加班过了，不能再加班了");
                return;
            }
            _ot = true;

            float addHour = GameManager.Instance.setting.continueWorkHour;
            if (addHour <= 0f)
            {
                return;
            }

            // 计算to60Seconds = 一分钟内的秒数
            var totalminutes = endTime - startTime;
            // The ratio is real timer minutes per in-game minute, taken from the span before
            // endTime moves. Example: officeTime 9 over 9:00 to 18:00 (540 minutes) gives 1/60, so
            // two extra hours are 120 in-game minutes, 2 real minutes, and MaxTime grows by 120
            // seconds.
            double levelMins2secsRatio = (GameManager.Instance.GameMode == GameModeEnum.Easy
                ? _levelConfig.easyModeOfficeTime
                : _levelConfig.officeTime) / totalminutes.TotalMinutes;

            // timer计时器增加ExtraHour
            float addMinute = addHour * 60f;
            officeTimer.MaxTime += (float)(levelMins2secsRatio * addMinute * 60);

            // Restarting the clock and moving endTime together keep GetCurrentTime's mapping in
            // step with the longer timer.
            _onTheClock = true;
            // 设置下班时间ExtraHour
            
            endTime += TimeSpan.FromHours(addHour);
            
            SingletonGlobalBehaviour<GameAudioManager>.Instance.ResumeBgm(true);
            
            // Publishes through Instance, the manager resolved via InterviewManager.
            Instance.Publish(new Event_UnlockNextButton());
        }

        /// <summary>
        /// Interpolates from startTime toward endTime by the timer's Percent. With 9:00 to 18:00
        /// and a Percent of 0.5, the result is 13:30.
        /// </summary>
        public TimeSpan GetCurrentTime()
        {
            var totalminutes = this.endTime - this.startTime;
            return this.startTime + TimeSpan.FromTicks((long)((totalminutes.Ticks * officeTimer.Percent)));
        }
    }
}
