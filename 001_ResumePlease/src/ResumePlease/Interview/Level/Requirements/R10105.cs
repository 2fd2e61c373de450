/*
 * Flags applicants who interned at a configured company. The check looks for an internship whose
 * company ID matches the config, and returns false when one is found with a company config
 * attached. The fault guarantees such an internship by adding a new one or overwriting an existing
 * one.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Helpers;
using GardeRen.Utils;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10105)]
    public class RequirementConfig10105 : BaseRequirementConfig
    {
        public CompanySo company;
    }

    [Requirement(RequirementEnum.R10105)]
    public class Requirement10105 : BaseRequirement
    {
        protected RequirementConfig10105 config => rz as RequirementConfig10105; 
        
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            //NOTE 没有这个公司或者公司id不一样都不符合
            var internInfo = character.information.intern.Find(item =>
                item.company.GetCompanyId() == config.company.config.GetID());
            // An applicant with no internship at the configured company passes.
            if (internInfo == null)
            {
                return true;
            }

            // An entry with a matching ID but a null company config also passes, so only entries
            // that carry the config count.
            if (internInfo.company.GetCompanyConfig() == null)
            {
                return true;
            }

            return false;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            //NOTE 没实习经历直接新加一份进去
            if (information.intern.Count == 0)
            {
                var intern = new Character.Information.InternInformation();
                intern.company.SetCompanyConfig(config.company.config);
                intern.RandomInternTime();
                information.intern.Add(intern);
            }
            //NOTE 有实习经历替换其中的一份
            else
            {
                // Unity's integer Range excludes its upper bound, so for three entries the index
                // is 0, 1 or 2.
                var randomnpc = UnityEngine.Random.Range(0, information.intern.Count);
                information.intern[randomnpc].company.SetCompanyConfig(config.company.config);
            }
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
