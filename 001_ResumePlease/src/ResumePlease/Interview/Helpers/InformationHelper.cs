/*
 * Picks random company and school configs from the lists in GameConfigManager and answers
 * school-membership questions. In every random picker the predicate marks configs to exclude: an
 * item is dropped when the predicate returns true, and a null predicate keeps everything. The
 * overload that takes a character also removes every company already in that character's
 * internship history, and throws when nothing is left. The province and community checks look for
 * a settings entry whose config ID matches the given id. GetRandomCommunitySchool returns the
 * config of a random community-school entry.
 */
using System;
using System.Linq;
using ResumePlease.Interview.Configs;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Helpers
{
    public static class InformationHelper
    {
        public static CompanyConfig RandomCompany(Func<CompanyConfig, bool> without, CharacterEntity character)
        {
            // Either a null predicate or a false result keeps the item.
            var result = SingletonEntity<GameConfigManager>.Instance.companyList.Where(item => without is null || (!without(item))).ToList();

            foreach (var intern in character.information.intern)
            {
                // Remove drops one matching entry per internship, so the character's past
                // companies cannot be picked again.
                result.Remove(intern.company.GetCompanyConfig());
            }

            if (result.Count == 0)
            {
                throw new Exception("公司随机错误");
            }

            return result.GetRandomItem();
        }

        /// <summary>
        /// Random company and don't contains the company in param
        /// </summary>
        /// <param name="without"> if this function returns true, the company will be removed from result </param>
        public static CompanyConfig RandomCompany(Func<CompanyConfig, bool> without)
        {
            // The comparison with true keeps the item both when the predicate is null and when it
            // returns false.
            var result =
                from item in SingletonEntity<GameConfigManager>
                    .Instance.companyList where without?.Invoke(item) != true select item;

            return result.ToList().GetRandomItem();
        }

        public static SchoolConfig RandomSchool(Func<SchoolConfig, bool> without)
        {
            var result =
                from item in SingletonEntity<GameConfigManager>
                    .Instance.schoolList where without?.Invoke(item) != true select item;

            return result.ToList().GetRandomItem();
        }

        public static bool IsFromProvinceSchool(string id)
        {
            // Matching is by config ID only. Any entry with that ID counts, and no match returns
            // false.
            if (GameManager.Instance.setting.provinceSchool.Find(item => item.config.GetID() == id) == null)
            {
                return false;
            }

            return true;
        }

        public static bool IsFromCommunitySchool(string id)
        {
            if (GameManager.Instance.setting.communitySchool.Find(item => item.config.GetID() == id) == null)
            {
                return false;
            }

            return true;
        }

        public static SchoolConfig GetRandomCommunitySchool()
        {

            // The null-conditional gives null instead of throwing when the picked entry is null.
            return GameManager.Instance.setting.communitySchool.GetRandomItem()?.config;
        }
    }
}
