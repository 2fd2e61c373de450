/*
 * Holds one interview's outcome: the inspect points activated and discovered, the result category,
 * penalty, time, score and shock count. Hire and Trash are derived from resultType, each covering
 * three of its six values, so every record is exactly one of the two. inspect is true whenever
 * pointType is not None. character is marked JsonIgnore, so when Newtonsoft.Json serializes a
 * record only characterId identifies the character.
 */
using ResumePlease.Interview.Inspect;
using Newtonsoft.Json;
using ResumePlease.Interview.Configs;
using System.Collections.Generic;

namespace ResumePlease.Interview
{
    public class InterviewRecord
    {
        public List<InspectPointType> activatedPointTypes = new List<InspectPointType>();
        public List<InspectPointType> discoverdPointTypes = new List<InspectPointType>();
        public bool skip = false;
        public bool accurate = false;

        public enum ResultType
        {
            PerfectionHire,
            FaultHire,
            InspectAndHire,
            /// <summary>
            /// 完美解决，没有惩罚，直接拒绝
            /// </summary>
            PerfectionTrash,
            /// <summary>
            /// 触犯了惩罚，但是没有关联有效的疑点没有发现，但是最后结果是拒绝。表示这个角色是误判。
            /// </summary>
            FaultTrash,
            /// <summary>
            /// 触犯了惩罚，并且有关联有效的疑点被发现。这里既有可能是留着被调查员发现，也有可能是找出来的强行拒绝
            /// </summary>
            FaultTrashWithInspectPoint
        }

        public bool ot = false;

        public ResultType resultType;

        [JsonIgnore]
        public CharacterEntity character;

        public string characterId;
        public InspectPointType pointType;

        public bool inspect => pointType != InspectPointType.None;

        public bool Hire => resultType == ResultType.PerfectionHire || resultType == ResultType.InspectAndHire ||
                            resultType == ResultType.FaultHire;

        public bool Trash => resultType == ResultType.PerfectionTrash || resultType == ResultType.FaultTrash ||
                             resultType == ResultType.FaultTrashWithInspectPoint;

        public int penalty;
        public float costTime;
        public int score;
        public bool inspectComplete = false;
        public string taskId;
        /// <summary>
        /// Overwritten by InterviewElectricContext.ShockUsed with the running shock count each time
        /// a shock is used.
        /// </summary>
        public int electricCount = 0;
    }
}
