/*
 * Defines the score items. ScoreRequirement holds the level config entry and the scored flag,
 * reads its item enum from ScoreRequirementAttribute in its constructor, and reads the current
 * candidate from LevelManager. Tagged subclasses override CanScore with a test on that candidate
 * or on the document passed in. DefaultScoreRequirement is the untagged fallback and takes its
 * enum from its constructor. Subclass tests ignore the scored flag;
 * ScoreRequirementHandler.CanScore checks it first unless told not to.
 */
using System;
using System.Linq;
using System.Reflection;
using static ResumePlease.Interview.Character.Information;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;

namespace ResumePlease.Interview.Level.Score
{
    public abstract class ScoreRequirement
    {
        /// <summary>
        /// Set by ScoreRequirementHandler after construction.
        /// </summary>
        public LevelScoreItemConfig Config { get; set; }

        protected InterviewScoreItemEnum _itemEnum;

        /// <summary>
        /// Always LevelManager's current candidate, not a stored reference.
        /// </summary>
        protected CharacterEntity _owner
        {
            get { return LevelManager.Instance.currentInterviewCharacter; }
        }

        public InterviewScoreItemEnum ScoreItemEnum
        {
            get { return _itemEnum; }
        }

        private bool _scored = false;

        /// <summary>
        /// 分数条件是否已经得分
        /// </summary>
        public bool Scored
        {
            get { return _scored; }
        }

        public int Score
        {
            get
            {
                // Zero until a config is set.
                if (Config == null) return 0;
                return Config.score;
            }
        }

        protected ScoreRequirement()
        {
            // Reflection runs on the actual subclass, so a tagged enum is known before Config is
            // set. Untagged types keep the enum's default value until their own constructor sets
            // it.
            var scoreAttr = this.GetType().GetCustomAttribute<ScoreRequirementAttribute>();
            if (scoreAttr != null)
            {
                _itemEnum = scoreAttr.ScoreItemEnum;
            }
        }

        /// <summary>
        /// 当前条件的分数是否能得分，可以用来查询角色的属性是否满足条件，并不会增加时间成本
        /// Bhv != null 时，检查时会需要计算文档的延迟
        /// </summary>
        /// <param name="documentBhv"></param>
        /// <returns></returns>
        public virtual bool CanScore(IDocumentBhv documentBhv)
        {
            return !_scored;
        }

        public void Reset()
        {
            SetScored(false);
        }

        public string GetLabel()
        {
            // The config label is a format string whose {0} takes the score value.
            return string.Format(Config.label.Value, Score);
        }

        public void SetScored(bool v)
        {
            _scored = v;
        }
    }

    public class ScoreRequirementAttribute : Attribute
    {
        public InterviewScoreItemEnum ScoreItemEnum { get; private set; }

        public ScoreRequirementAttribute(InterviewScoreItemEnum scoreItemEnum)
        {
            this.ScoreItemEnum = scoreItemEnum;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10010)]
    public class S10010ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Passes when any entry in the setting's AETop3s list matches the candidate's school
            // by ID.
            return GameManager.Setting.AETop3s.Find(
                    (item) => item.config.GetID() == _owner.information.school.GetID()
                ) != null;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10020)]
    public class S10020ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Requires the intern certificate document; any other document, or null, fails.
            if (documentBhv is not InternCretDocumentBhv bhv)
            {
                return false;
            }

            // Thresholds are in months, per the inline comments. An Intern applicant needs at
            // least 36 and an Adult at least 3; any other category throws.
            switch (LevelManager.Instance.currentInterviewCharacter.information.applicantCategory)
            {
                case InterviewCharacterConfig.ApplicantCategory.Intern:
                    if (bhv.document.InternTimeValue >= 12 * 3) // 3年
                    {
                        return true;
                    }

                    break;
                case InterviewCharacterConfig.ApplicantCategory.Adult:
                    if (bhv.document.InternTimeValue >= 3) // 3个月
                    {
                        return true;
                    }

                    break;
                default:
                    throw new System.Exception("未知的ApplicantCategory类型");
            }

            return false;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10030)]
    public class S10030ScoreRequirement : ScoreRequirement
    {
        private static readonly string[] DepartmentIds = {"SCS", "SIT"};

        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Passes when the candidate's department id is one of the listed ids.
            if (S10030ScoreRequirement.DepartmentIds.Contains(_owner.information.department.id))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10060)]
    public class S10060ScoreRequirement : ScoreRequirement
    {
        private static readonly string TargetCompanyId = "PAC";
        private static readonly string TargetDepartmengId = "2";

        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Compares both the company id and the department id in the intern information of the
            // certificate; without that document the check fails.
            if (documentBhv is InternCretDocumentBhv bhv)
            {
                InternInformation _info = bhv.document.InternInformation;

                if (_info.company.GetCompanyId() == TargetCompanyId &&
                    _info.company.GetDepartmentId() == TargetDepartmengId)
                {
                    return true;
                }

                return false;
            }

            return false;
        }
    }

    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10070)]
    public class S10070ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Strictly above 0.5; exactly 0.5 fails.
            if (_owner.information.personality.extroversion > 0.5f)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10080)]
    public class S10080ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Passes only for candidates who aren't temporary.
            if (_owner.information.temporary)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10090)]
    public class S10090ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // The comparison is inclusive, so an entry date of 2063 passes.
            if (_owner.information.employeeSheet.entryDate <= 2063)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 为App准备
    /// </summary>
    [ScoreRequirementAttribute(InterviewScoreItemEnum.S10100)]
    public class S10100ScoreRequirement : ScoreRequirement
    {
        public override bool CanScore(IDocumentBhv documentBhv)
        {
            // Only performance level A passes.
            if (_owner.information.employeeSheet.performance ==
                ResumePlease.Interview.Character.EmployeeSheetPerformanceLevel.A)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Carries no ScoreRequirementAttribute, so the base constructor leaves the enum unset and this
    /// constructor fills it in. It keeps the base CanScore, which passes only while the item is
    /// unscored.
    /// </summary>
    public class DefaultScoreRequirement : ScoreRequirement
    {
        public DefaultScoreRequirement(InterviewScoreItemEnum scoreItemEnum)
        {
            _itemEnum = scoreItemEnum;
        }
    }
}
