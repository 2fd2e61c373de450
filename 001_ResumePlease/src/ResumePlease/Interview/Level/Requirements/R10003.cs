/*
 * Checks the date on a character's GradCertDocument against the FaultDateStart–FaultDateEnd window
 * from the game settings. It can also plant a faulty case by drawing gradTime from that window and
 * writing it onto the certificate. The check returns false when the certificate is missing or its
 * date falls inside the window.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using GardeRen.Core.Singletons;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10003)]
    public class Requirement10003Config : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10003, DocumentEnum.NONE)]
    public class Requirement10003 : BaseRequirement
    {
        /// <summary>
        /// Both bounds are read from the GameManager settings on every access, so later checks use
        /// whatever the settings hold at that time.
        /// </summary>
        static DateTime faultStart => GameManager.Instance.setting.FaultDateStart;
        static DateTime faultEnd => GameManager.Instance.setting.FaultDateEnd;

        protected Requirement10003Config config => rz as Requirement10003Config;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<GradCertDocument>();
            if (doc == null)
            {
                return false;
            }
            else
            {
                if (TimeFault(doc))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Copies gradTime, the value DoFaultCharacterInformation sets, so running that first puts
        /// a date from inside the window on the certificate.
        /// </summary>
        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var doc = character.GetDocument<GradCertDocument>();
            var value = character.information.gradTime;
            doc.date.FaultField(value);
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            var value = DateTimeHelper.RandomDateTime(faultStart, faultEnd);
            information.gradTime = value;
        }

        /// <summary>
        /// Both ends are inclusive: with a window from the 1st to the 10th, a date of exactly the
        /// 10th counts as inside.
        /// </summary>
        bool TimeFault(GradCertDocument document)
        {
            var date = document.date.Value;
            return date >= faultStart && date <= faultEnd;
        }
    }
}
