/*
 * Checks for at least two internship certificate documents, and faults the applicant by cutting
 * their internship list to at most one entry. The two CheckCount overloads are picked by argument
 * type. The document version needs two certificates, while the information version only gates the
 * fault on having any internship.
 */
using System;
using ResumePlease.Interview.Document;
using JetBrains.Annotations;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10102)]
    public class RequirementConfig10102 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10102)]
    public class Requirement10102 : BaseRequirement
    {
        protected RequirementConfig10102 config => rz as RequirementConfig10102;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            return CheckCount(character);
        }

        bool CheckCount(CharacterEntity character)
        {
            var list = character.GetDocuments<InternCretDocument>();
            if (list.Count >= 2)
            {
                return true;
            }

            return false;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            if (!CheckCount(information))
            {
                return;
            }

            // Unity's integer Range excludes its upper bound, so this yields 0 or 1 and the
            // default branch is never reached.
            int nextInt = UnityEngine.Random.Range(0, 2);
            switch (nextInt)
            {
                case 0:
                    information.intern.Clear();
                    break;
                case 1:
                    // Keeps only the first entry: with three entries, index 1 is removed twice,
                    // leaving one.
                    while (information.intern.Count > 1)
                    {
                        information.intern.RemoveAt(1);
                    }
                    break;
                default:
                    throw new Exception("???");
            }
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }

        bool CheckCount(Character.Information information)
        {
            if (information.intern.Count >= 1)
            {
                return true;
            }

            return false;
        }
    }
}
