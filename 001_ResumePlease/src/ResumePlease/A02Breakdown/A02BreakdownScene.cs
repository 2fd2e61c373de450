/*
 * Flickers a set of scene objects on and off at random to give a breakdown effect. One main
 * coroutine wakes at random intervals and picks some hidden, off-cooldown objects. It starts a
 * short show coroutine for each, up to a cap on how many are visible at once. _runningMap tracks
 * which objects have a live show coroutine, and _nextAvailableTime holds each object's cooldown
 * end. Both are shared between the loop, the show coroutines and StopBreakdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.A02Breakdown
{
    public class A02BreakdownScene : MonoBehaviour
    {
        #region Fields

        [Header("Objects")]
        [SerializeField]
        private List<GameObject> breakdownObjects = new List<GameObject>();

        [Header("Play")]
        [SerializeField]
        private bool playOnEnable = true;

        [Header("Spawn Interval")]
        [SerializeField]
        private float minSpawnInterval = 0.35f;

        [SerializeField]
        private float maxSpawnInterval = 0.9f;

        [Header("Visible Duration")]
        [SerializeField]
        private float minVisibleDuration = 0.2f;

        [SerializeField]
        private float maxVisibleDuration = 0.7f;

        [Header("Simultaneous Count")]
        [SerializeField]
        private int minShowCountPerTick = 1;

        [SerializeField]
        private int maxShowCountPerTick = 2;

        /// <summary>
        /// Caps how many listed objects are active at once, counted by activeSelf. This includes
        /// objects switched on by other code.
        /// </summary>
        [SerializeField]
        private int maxSimultaneousVisible = 3;

        [Header("Cooldown")]
        [SerializeField]
        private float minReuseDelay = 0.25f;

        private readonly Dictionary<GameObject, Coroutine> _runningMap = new Dictionary<GameObject, Coroutine>();
        private readonly Dictionary<GameObject, float> _nextAvailableTime = new Dictionary<GameObject, float>();

        private Coroutine _mainLoop;

        #endregion


        #region Init

        /// <summary>
        /// Hides every object and clears all cooldowns before starting, so each enable begins from
        /// a blank state.
        /// </summary>
        private void OnEnable()
        {
            InitState();

            if (playOnEnable)
                StartBreakdown();
        }

        /// <summary>
        /// Stopping here also hides objects caught mid-show and empties _runningMap. Stale map
        /// entries would otherwise keep those objects out of GetAvailableObjects on the next
        /// enable.
        /// </summary>
        private void OnDisable()
        {
            StopBreakdown();
        }

        private void InitState()
        {
            for (var i = 0; i < breakdownObjects.Count; i++)
            {
                var obj = breakdownObjects[i];
                if (obj == null) continue;

                obj.SetActive(false);

                if (!_nextAvailableTime.ContainsKey(obj))
                    _nextAvailableTime.Add(obj, 0f);
                else
                    _nextAvailableTime[obj] = 0f;
            }
        }

        #endregion

        #region Public

        [ContextMenu("Start Breakdown")]
        public void StartBreakdown()
        {
            StopBreakdown();
            _mainLoop = StartCoroutine(BreakdownLoop());
        }

        [ContextMenu("Stop Breakdown")]
        public void StopBreakdown()
        {
            if (_mainLoop != null)
            {
                StopCoroutine(_mainLoop);
                _mainLoop = null;
            }

            foreach (var pair in _runningMap)
            {
                if (pair.Value != null)
                    StopCoroutine(pair.Value);

                if (pair.Key != null)
                    pair.Key.SetActive(false);
            }

            _runningMap.Clear();
        }

        #endregion

        #region Private

        /// <summary>
        /// Each pass works out how many objects may appear. With maxShowCountPerTick 2,
        /// maxSimultaneousVisible 3, 2 visible and 5 available, maxCanShow is min(2, 1, 5) = 1.
        /// Then showCount is Random.Range(1, 2) = 1.
        /// </summary>
        private IEnumerator BreakdownLoop()
        {
            while (true)
            {
                var waitTime = Random.Range(minSpawnInterval, maxSpawnInterval);
                yield return new WaitForSeconds(waitTime);

                var visibleCount = GetVisibleCount();
                if (visibleCount >= maxSimultaneousVisible)
                    continue;

                var availableObjects = GetAvailableObjects();
                if (availableObjects.Count == 0)
                    continue;

                var maxCanShow =
                    Mathf.Min(maxShowCountPerTick, maxSimultaneousVisible - visibleCount, availableObjects.Count);
                // The integer Random.Range excludes its upper bound, so the +1 lets maxCanShow
                // itself be chosen.
                var showCount = Random.Range(Mathf.Clamp(minShowCountPerTick, 1, maxCanShow), maxCanShow + 1);

                // Shuffling first and taking the leading showCount entries picks distinct objects
                // at random.
                Shuffle(availableObjects);

                for (var i = 0; i < showCount; i++)
                {
                    var target = availableObjects[i];
                    var routine = StartCoroutine(ShowTemporarily(target));
                    _runningMap[target] = routine;
                }
            }
        }

        /// <summary>
        /// The cooldown starts when the object hides, not when it appears, so reuse is at least
        /// visible time plus minReuseDelay apart.
        /// </summary>
        private IEnumerator ShowTemporarily(GameObject target)
        {
            if (target == null)
                yield break;

            target.SetActive(true);

            var visibleTime = Random.Range(minVisibleDuration, maxVisibleDuration);
            yield return new WaitForSeconds(visibleTime);

            target.SetActive(false);

            _nextAvailableTime[target] = Time.time + minReuseDelay;
            _runningMap.Remove(target);
        }

        /// <summary>
        /// An object counts as available only if it is non-null, inactive, has no show coroutine,
        /// and its cooldown has passed. Objects missing from the cooldown map pass that last check.
        /// </summary>
        private List<GameObject> GetAvailableObjects()
        {
            var result = new List<GameObject>();

            for (var i = 0; i < breakdownObjects.Count; i++)
            {
                var obj = breakdownObjects[i];
                if (obj == null) continue;
                if (obj.activeSelf) continue;
                if (_runningMap.ContainsKey(obj)) continue;

                if (_nextAvailableTime.TryGetValue(obj, out var nextTime) && Time.time < nextTime)
                    continue;

                result.Add(obj);
            }

            return result;
        }

        private int GetVisibleCount()
        {
            var count = 0;

            for (var i = 0; i < breakdownObjects.Count; i++)
            {
                var obj = breakdownObjects[i];
                if (obj == null) continue;
                if (obj.activeSelf) count++;
            }

            return count;
        }

        private void Shuffle(List<GameObject> list)
        {
            for (var i = 0; i < list.Count; i++)
            {
                // The integer Random.Range gives an index from i to Count - 1, a Fisher–Yates
                // shuffle in which each element can also stay in place.
                var randomIndex = Random.Range(i, list.Count);
                (list[i], list[randomIndex]) = (list[randomIndex], list[i]);
            }
        }

        #endregion
    }
}
