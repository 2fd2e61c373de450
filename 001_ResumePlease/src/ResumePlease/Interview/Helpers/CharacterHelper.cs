/*
 * Generates character names made of one capital letter and two digits, such as "K07". A name is
 * redrawn until it is not in an exclusion set. That set always holds the cached special names: the
 * names from special character configs plus the player's name. The cache is built lazily on first
 * use and never rebuilt, so later config or player-name changes are not seen. The array overload
 * adds the caller's names to the exclusions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Helpers
{
    public static class CharacterHelper
    {
        /// <summary>
        /// Lazily filled by InitSpecialNames and then reused for every later call.
        /// </summary>
        private static string[] specialNames;

        public static string RandomName()
        {
            if (specialNames is null) InitSpecialNames();

            return RandomNameWithout(new HashSet<string>(specialNames));
        }

        private static string RandomNameWithout(HashSet<string> excludedNames)
        {
            string randomName;
            do
            {
                // The upper bound of the integer Range is exclusive, so 65..90 covers 'A' to 'Z'
                // and digits run 0..99, padded by D2 to two characters. That gives 2600 possible
                // names.
                var letter = (char)UnityEngine.Random.Range(65, 91);
                var digits = UnityEngine.Random.Range(0, 100);

                randomName = string.Format("{0}{1:D2}", letter, digits);
            } while (excludedNames.Contains(randomName));

            return randomName;
        }

        private static void InitSpecialNames()
        {
            // 包含自己的名字
            var names = SingletonEntity<GameConfigManager>.Instance.characterList
                .Where(item => item.special && item.specialConfig != null &&
                               !string.IsNullOrEmpty(item.specialConfig.name))
                .Select(item => item.specialConfig.name).ToList();

            // The player's name is read only once, when the cache is built.
            names.Add(GameManager.Setting.playerName);

            specialNames = names.ToArray();
        }

        public static string RandomName(string[] without)
        {
            if (specialNames is null) InitSpecialNames();

            // The passed names are merged with the special names for this call only and are not
            // cached.
            return RandomNameWithout(new HashSet<string>(specialNames.Concat(without)));
        }
    }
}
