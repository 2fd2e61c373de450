/*
 * Requires every internship certificate to be presented: the check fails if any certificate is
 * marked without or notShow, and an applicant with no certificates passes. The document fault
 * withholds either all certificates or one random certificate, each branch chosen with equal odds.
 */
using System;
using ResumePlease.Interview.Document;
using GardeRen.Utils.Extensions;
using Random = UnityEngine.Random;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10103)]
    public class RequirementConfig10103 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10103, DocumentEnum.InternCret)]
    public class Requirement10103 : BaseRequirement
    {
        protected RequirementConfig10103 config => rz as RequirementConfig10103;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var evlist = character.GetDocuments<InternCretDocument>();
            if (evlist.Count == 0)
            {
                return true;
            }

            // Stops at the first withheld or hidden certificate, since one is enough to fail.
            foreach (var intern in evlist)
            {
                if (intern.without || intern.notShow)
                {
                    return false;
                }
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var evlist = character.GetDocuments<InternCretDocument>();
            // With no certificates there is nothing to withhold, so the check keeps returning true
            // for this applicant.
            if (evlist.Count == 0)
            {
                return;
            }

            // Range(0, 2) excludes 2, so only the two listed cases occur.
            var nextint = Random.Range(0, 2);
            switch (nextint)
            {
                case 0:
                    foreach (var intern in evlist)
                    {
                        intern.without = true;
                    }

                    break;
                case 1:
                    evlist.GetRandomItem().without = true;
                    break;
                default:
                    throw new Exception("???");
            }
        }
    }
}
