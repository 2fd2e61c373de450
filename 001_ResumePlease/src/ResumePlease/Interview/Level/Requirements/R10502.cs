/*
 * Level requirement on the teamwork value behind the personality certificate. The configured
 * minimum lies in 0 to 1 and defaults to 0.5. The constructor turns on needShowPersonalityCert.
 * Faulting rewrites the information's teamwork, and the document fault step is empty.
 */
using System;
using ResumePlease.Interview.Document;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10502)]
    public class RequirementConfig10502 : BaseRequirementConfig
    {
        /// <summary>
        /// 团队合作的最低值
        /// </summary>
        [Range(0, 1)] public float teamwork = 0.5f;
    }

    //NOTE 性格证明上的团队合作不能低于要求
    [Requirement(RequirementEnum.R10502, DocumentEnum.PersonalityCert)]
    public class Requirement10502 : BaseRequirement
    {
        protected RequirementConfig10502 config => rz as RequirementConfig10502;

        public Requirement10502()
        {
            LevelManager.Instance.needShowPersonalityCert = true;
        }

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<PersonalityCertDocument>();
            if (doc.without)
            {
                // A candidate without a certificate is not judged here and passes this check.
                return true;
            }

            return character.information.personality.teamwork >= config.teamwork;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // Float Random.Range draws from 0 up to 90% of the minimum. With 0.5 the faulted
            // teamwork lands between 0 and 0.45, under the 0.5 threshold.
            information.personality.teamwork = UnityEngine.Random.Range(0f, config.teamwork * 0.9f);
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
