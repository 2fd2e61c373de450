/*
 * Turns a level's QA settings into QARequirement objects. Handle adds one per config item.
 * HandleOnlyInspect adds one per bare enum, wrapping it in a new config and passing true as the
 * extra argument. Lookups then find a requirement by its QA item enum.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.QA;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen4unity;
using GardeRen.Utils;
using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Level
{
    public class QARequirementHandler : Entity
    {
        // 质询检验环节需要哪些项到100%
        public List<QARequirement> requirements = new List<QARequirement>();

        /// <summary>
        /// Appends without clearing, so repeated calls accumulate entries.
        /// </summary>
        public void Handle(List<LevelQAItemConfig> qAItemEnums)
        {
            foreach (LevelQAItemConfig qAItemEnum in qAItemEnums)
            {
                Log.Debug(string.Format("添加QA需求: {0}", qAItemEnum.qAItemEnum));
                var requirement = new QARequirement(qAItemEnum);
                requirements.Add(requirement);
            }
        }

        public void HandleOnlyInspect(List<InterviewQAItemEnum> qaItemsOnlyTakeInspect)
        {
            foreach (var qAItemEnum in qaItemsOnlyTakeInspect)
            {
                Log.Debug(string.Format("添加只质询用QA需求: {0}", qAItemEnum));
                var requirement = new QARequirement(new LevelQAItemConfig()
                {
                    qAItemEnum = qAItemEnum
                }, true);
                requirements.Add(requirement);
            }
        }

        /// <summary>
        /// 按照QAItemEnum获取特定的QARequirement
        /// </summary>
        /// <param name="qaItemEnum"></param>
        /// <returns></returns>
        public QARequirement GetQARequirement(InterviewQAItemEnum qaItemEnum)
        {
            // Returns the first match, or null when there is none; a duplicated enum only ever
            // yields its first entry.
            return requirements.FirstOrDefault((QARequirement req) => req.QAItemEnum == qaItemEnum);
        }

        public List<QARequirement> GetAllQARequirements()
        {
            // Returns the live list, so changes made by callers affect this handler.
            return requirements;
        }
    }
}
