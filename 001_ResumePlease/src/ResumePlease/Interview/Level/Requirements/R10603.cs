/*
 * Level requirement that the age from the ID's birth date, counted on the level's current date,
 * lies in an inclusive range (default 18 to 35). The constructor turns on needShowIdCard. Faulting
 * rewrites birthDate so the age exceeds the maximum, and the document fault step is empty.
 */
using System;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10603)]
    public class RequirementConfig10603 : BaseRequirementConfig
    {
        /// <summary>
        /// 年龄范围(含)，按关卡当天计算
        /// </summary>
        public int minAge = 18;
        public int maxAge = 35;
    }

    //NOTE 身份证上的出生日期，年龄要在范围内
    [Requirement(RequirementEnum.R10603, DocumentEnum.PermanentID)]
    public class Requirement10603 : BaseRequirement
    {
        protected RequirementConfig10603 config => rz as RequirementConfig10603;

        public Requirement10603()
        {
            LevelManager.Instance.needShowIdCard = true;
        }

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var age = GetAge(character.information.birthDate, LevelManager.Instance.CurrentDate);
            // Both bounds are inclusive. With the defaults, ages 18 and 35 pass while 17 and 36
            // fail.
            return age >= config.minAge && age <= config.maxAge;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // 超过年龄上限1到10岁
            var date = LevelManager.Instance.CurrentDate;
            // Goes back maxAge plus 1 to 10 years (int Range excludes 11), then 1 to 364 more
            // days. With maxAge 35 and a roll of 1, the computed age is 36.
            information.birthDate = date.AddYears(-(config.maxAge + UnityEngine.Random.Range(1, 11)))
                .AddDays(-UnityEngine.Random.Range(1, 365));
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }

        private static int GetAge(DateTime birthDate, DateTime date)
        {
            var age = date.Year - birthDate.Year;
            // The year difference overcounts by one when this year's birthday has not yet come.
            // Going back age years from the date and landing before the birth date means one full
            // year is missing, so age drops by one.
            if (birthDate.Date > date.AddYears(-age).Date)
            {
                age--;
            }

            return age;
        }
    }
}
