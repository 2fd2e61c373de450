/*
 * Hands out player names, taken from the keys of the "PlayerName" localization table, in shuffled
 * order. Each name is drawn once per round, and a freshly shuffled round is queued when the queue
 * runs empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.DormSystem
{
    public static class PlayerNameHelper
    {
        private static Queue<string> _playerNameQueue = new();

        private static List<string> _playerNameListCache;

        private static List<string> PlayerNameListCache
        {
            get
            {
                if (_playerNameListCache == null)
                {
                    // The key list is read once and cached in a static field.
                    _playerNameListCache = SingletonEntity<GameLocalizationManager>
                        .Instance.allLocalizations["PlayerName"].results.Keys.ToList();
                }

                return _playerNameListCache;
            }
        }

        public static string GetNextPlayerName()
        {
            if (_playerNameQueue.Count == 0)
            {
                var shuffled = PlayerNameListCache.ToList();

                var rng = new System.Random();
                var n = shuffled.Count;
                // This is a Fisher–Yates shuffle. With 3 names, the first pass swaps index 2 with
                // a random index from 0 to 2, and the second swaps index 1 with index 0 or 1.
                while (n > 1)
                {
                    var k = rng.Next(n--);
                    (shuffled[n], shuffled[k]) = (shuffled[k], shuffled[n]);
                }

                foreach (var item in shuffled)
                    _playerNameQueue.Enqueue(item);
            }

            // With an empty table the queue stays empty and Dequeue throws.
            return _playerNameQueue.Dequeue();
        }
    }
}
