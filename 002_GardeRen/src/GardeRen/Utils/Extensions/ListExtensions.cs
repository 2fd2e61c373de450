/*
 * Random selection helpers for lists using UnityEngine.Random, whose integer Range excludes its
 * upper bound, so every index from 0 to Count-1 can be picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GardeRen.Utils.Extensions
{
    public static class ListExtensions
    {
        public static List<T> GetRandomItems<T>(this List<T> items, int count, bool allowDuplicates) where T : class
        {
            if (items == null || items.Count == 0)
                throw new ArgumentException("The list is empty or null.");
            if (count <= 0)
                throw new ArgumentException("Count must be greater than 0.");
            if (!allowDuplicates && count > items.Count)
                throw new ArgumentException("Not enough items in the list to select the requested number of unique items.");

            var selectedItems = new List<T>();
            var selectedIndices = new HashSet<int>();

            // Rejection sampling: without duplicates an index already taken is drawn again and
            // discarded, so with 3 items and count 3 the last pick may take several draws.
            while (selectedItems.Count < count)
            {
                int randomIndex = UnityEngine.Random.Range(0, items.Count);
                if (allowDuplicates || !selectedIndices.Contains(randomIndex))
                {
                    selectedItems.Add(items[randomIndex]);
                    if (!allowDuplicates)
                        selectedIndices.Add(randomIndex);
                }
            }

            return selectedItems;
        }

        /// <summary>
        /// Returns default(T) for an empty list, and works for value types too.
        /// </summary>
        public static T GetRandomItem<T>(this List<T> items)
        {
            if (items.Count == 0)
            {
                return default(T);
            }

            var randomIndex = UnityEngine.Random.Range(0, items.Count);
            return items[randomIndex];
        }

        public static T GetRandomItem<T>(this List<T> items, Func<T, bool> predicate = null) where T : class
        {
            if (items == null || items.Count == 0)
                return null;

            // A null predicate uses the list itself; otherwise matches are copied to a new list.
            var filteredItems = predicate == null
                ? items
                : items.Where(item => predicate(item)).ToList();

            if (filteredItems.Count == 0)
                return null;

            int randomIndex = UnityEngine.Random.Range(0, filteredItems.Count);
            return filteredItems[randomIndex];
        }

        public static T GetRandomItem<T>(this List<T> items, IEnumerable<T> without = null) where T : class
        {
            if (items == null || items.Count == 0)
                return null;

            // Except also drops duplicates, so an item listed twice in the source becomes one
            // candidate with ordinary odds.
            var filteredItems = without == null
                ? items
                : items.Except(without).ToList();

            if (filteredItems.Count == 0)
                return null;

            int randomIndex = UnityEngine.Random.Range(0, filteredItems.Count);
            return filteredItems[randomIndex];
        }

        /// <summary>
        /// Example with weights 1 and 3: the total is 4 and the draw is 0 to 3; a draw of 0 stops
        /// at the first item (0 &lt; 1), and draws 1 to 3 stop at the second (&lt; 4). An item of
        /// weight 0 never raises the running sum, so it is never chosen.
        /// </summary>
        public static T GetRandomItemByWeight<T>(this List<T> items, Func<T, int> weightSelector) where T : class
        {
            int totalWeight = items.Sum(weightSelector);
            int randomValue = UnityEngine.Random.Range(0, totalWeight);
            int cumulativeWeight = 0;

            foreach (var item in items)
            {
                cumulativeWeight += weightSelector(item);
                if (randomValue < cumulativeWeight)
                    return item;
            }

            return null;
        }

    }
}
