/*
 * Keeps a level's bonus score items and awards them per candidate. Handle scans loaded assemblies
 * for concrete ScoreRequirement classes tagged with ScoreRequirementAttribute and builds one
 * instance per configured item, using DefaultScoreRequirement when no class matches. If any items
 * exist, it subscribes to the candidate-arrival event so each new candidate resets the per-item
 * flags. The candidate's score lives in LevelManager's current record and the day total stays
 * here; AddScore checks CanScore first, then updates both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.Utils;

namespace ResumePlease.Interview.Level.Score
{
    public class ScoreRequirementHandler : Entity
    {
        #region 基础属性

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        #endregion

        public int CurrentCharacterScore
        {
            get { return _currentCharacterScore; }
        }

        /// <summary>
        /// Reads and writes the score on LevelManager's current record, so it follows whichever
        /// record NextCharacter made last.
        /// </summary>
        private int _currentCharacterScore
        {
            get { return LevelManager.Instance.currentInterviewRecord.score; }
            set { LevelManager.Instance.currentInterviewRecord.score = value; }
        }

        /// <summary>
        /// Grows with every award and is not reset when a candidate arrives.
        /// </summary>
        private int _dayTotalScore;

        public bool Enable
        {
            get { return _enabled; }
        }

        /// <summary>
        /// Stays true unless Handle finds no configured items.
        /// </summary>
        private bool _enabled = true;

        private List<ScoreRequirement> _scoreRequirements = new List<ScoreRequirement>();

        /// <summary>
        /// Exposes the internal list directly.
        /// </summary>
        public List<ScoreRequirement> ScoreRequirementsUnsafe
        {
            get { return _scoreRequirements; }
        }

        public void Handle(List<LevelScoreItemConfig> scoreItemConfigs)
        {
            // 由程序自动绑定
            var scoreItems = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type =>
                    type.IsClass
                    && !type.IsAbstract
                    && typeof(ScoreRequirement).IsAssignableFrom(type)
                    && type.GetCustomAttribute<ScoreRequirementAttribute>() is not null)
                .ToDictionary(
                     type => type.GetCustomAttribute<ScoreRequirementAttribute>().ScoreItemEnum,
                     type => type);

            foreach (var item in scoreItemConfigs)
            {
                if (scoreItems.TryGetValue(item.scoreItemEnum, out var type))
                {
                    var instance = (ScoreRequirement) Activator.CreateInstance(type);
                    instance.Config = item;
                    _scoreRequirements.Add(instance);
                }
                else
                {
                    // A configured item with no matching class falls back to the base check, which
                    // passes only while the item is unscored.
                    var defaultInstance = new DefaultScoreRequirement(item.scoreItemEnum);
                    defaultInstance.Config = item;
                    _scoreRequirements.Add(defaultInstance);
                }
            }

            _enabled = _scoreRequirements.Count > 0;
            if (_enabled)
            {
                // Subscribes only when there is something to score.
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(CharacterIn);
            }
        }

        /// <summary>
        /// 获取当日总分
        /// </summary>
        /// <returns></returns>
        public int GetDayTotalScore()
        {
            return _dayTotalScore;
        }

        /// <summary>
        /// 当前项目是否已经得分
        /// </summary>
        /// <param name="scoreItem"></param>
        /// <returns></returns>
        public bool HasScored(InterviewScoreItemEnum scoreItem)
        {
            // Returns false when scoring is disabled or the item isn't configured.
            if (!_enabled)
            {
                return false;
            }

            var item = _scoreRequirements.Find((x) => x.ScoreItemEnum == scoreItem);
            if (item == null)
            {
                return false;
            }

            return item.Scored;
        }

        /// <summary>
        /// 当前条件的分数是否能得分，可以用来查询文档的属性是否满足条件，并不会增加时间成本
        /// Bhv != null 时，检查时会需要计算文档的延迟
        /// </summary>
        /// <param name="scoreItem"></param>
        /// <param name="documentBhv"></param>
        /// <param name="checkScored"></param>
        /// <returns></returns>
        public bool CanScore(InterviewScoreItemEnum scoreItem, IDocumentBhv documentBhv = null,
            bool checkScored = true)
        {
            if (!_enabled)
            {
                return false;
            }

            if (_scoreRequirements == null || _scoreRequirements.Count == 0)
            {
                return false;
            }

            var item = _scoreRequirements.Find((x) => x.ScoreItemEnum == scoreItem);
            if (item == null)
            {
                return false;
            }

            // With checkScored false, an already-scored item can be checked again.
            // DefaultScoreRequirement's own check still fails in that case.
            if (checkScored)
            {
                if (item.Scored)
                {
                    return false;
                }
            }

            if (!item.CanScore(documentBhv))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 加让加分项得分(这个加分了，有扣分最好禁用掉这里，就跳过零界值了)
        /// Bhv != null 时，检查时会需要计算文档的延迟
        /// </summary>
        /// <param name="scoreItem"></param>
        /// <param name="documentBhv"></param>
        /// <param name="checkScored"></param>
        public void AddScore(InterviewScoreItemEnum scoreItem, IDocumentBhv documentBhv = null, bool checkScored = true)
        {
            if (!CanScore(scoreItem, documentBhv, checkScored))
            {
                return;
            }

            var item = _scoreRequirements.Find((x) => x.ScoreItemEnum == scoreItem);
            if (item == null)
            {
                return;
            }

            // Marks the item before adding to both totals. An item worth 5 takes the candidate
            // from 10 to 15 and also adds 5 to the day total. Listeners are notified after the
            // totals change.
            item.SetScored(true);
            _currentCharacterScore += item.Score;
            _dayTotalScore += item.Score;

            onAddScore?.Invoke(scoreItem);

            Log.Debug(string.Format("得分: {0} +{1}, 当前总分: {2}", scoreItem, item.Score, _currentCharacterScore));
        }

        public event Action<InterviewScoreItemEnum> onAddScore;

        private void CharacterIn(Event_InterviewCharacterIn @in)
        {
            // Runs on each candidate arrival: zeroes the current record's score and clears every
            // item's scored flag.
            _currentCharacterScore = 0;
            _scoreRequirements.ForEach((item) => { item.Reset(); });
        }

        /// <summary>
        /// 遍历注册的得分项
        /// </summary>
        /// <param name="action"></param>
        public void ForeachItem(Action<ScoreRequirement> action)
        {
            if (_scoreRequirements == null || _scoreRequirements.Count == 0)
            {
                return;
            }

            foreach (var item in _scoreRequirements)
            {
                action?.Invoke(item);
            }
        }
    }
}
