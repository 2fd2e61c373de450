/*
 * Holds one QA requirement for a whole level and remembers which characters were marked faulty
 * during generation. Both Fault methods add the character's Information to a set. IsFault later
 * looks up the current interview character's information in that set. A character therefore counts
 * as faulty only if an Information equal to it under the set's comparison was added earlier.
 * TaskInspect only writes a debug log.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.QA;
using GardeRen;

namespace ResumePlease.Interview.Level.QA
{
    /// <summary>
    /// 关卡的QA需求：整关一个，是否有问题按角色记录
    /// </summary>
    public class QARequirement
    {
        private readonly LevelQAItemConfig _config;
        private readonly bool _onlyInspect;

        // 生成时被设为有问题的角色信息
        private readonly HashSet<Information> _faultInformations = new HashSet<Information>();

        public QARequirement(LevelQAItemConfig cfg, bool onlyInspect = false)
        {
            _config = cfg;
            _onlyInspect = onlyInspect;
        }

        public InterviewQAItemEnum QAItemEnum => _config.qAItemEnum;

        public LevelQAItemConfig Config => _config;

        /// <summary>
        /// 只用于质询，不显示在需求列表
        /// </summary>
        public bool OnlyInspect => _onlyInspect;

        /// <summary>
        /// 当前角色在该问题上是否有问题
        /// </summary>
        public bool IsFault()
        {
            var character = LevelManager.Instance.currentInterviewCharacter;
            // With no current interview character this returns false instead of throwing.
            return character != null && _faultInformations.Contains(character.information);
        }

        /// <summary>
        /// 向当前角色提问
        /// </summary>
        public void TaskInspect()
        {
            Log.Debug("QA提问 {0}", QAItemEnum);
        }

        public string GetFaultLabelId()
        {
            // Concatenates "QA_" with the enum name, e.g. "QA_Teamwork".
            return "QA_" + QAItemEnum;
        }

        public void FaultCharacterInformation(Information information)
        {
            // Adding the same information twice has no extra effect, since the set keeps one copy.
            _faultInformations.Add(information);
        }

        public void FaultCharacterDocument(CharacterEntity character)
        {
            _faultInformations.Add(character.information);
        }
    }
}
