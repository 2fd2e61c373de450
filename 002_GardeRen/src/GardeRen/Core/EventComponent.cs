/*
 * Routes published objects to handlers subscribed under the same generic type argument. Each type
 * has its own sorted set of weighted handlers. Publish walks a copy of that set, so subscribing or
 * unsubscribing during a publish does not disturb the loop; changes apply from the next publish. A
 * handler removed mid-publish still runs in that publish. The publishing flag and current-handler
 * field let UnSubscribe warn when a handler removes anything other than itself during a publish.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GardeRen.Core
{
    public sealed class EventComponent : Component
    {
        public static bool DebugLog { get; set; }

        /// <summary>
        /// Values are SortedSet&lt;WeightedAction&lt;T&gt;&gt; stored as object because T differs
        /// per key; methods cast them back using the typeof(T) key.
        /// </summary>
        private Dictionary<Type, object> Event2ActionLists = new Dictionary<Type, object>();
        
        private bool publishing = false;
        private object _currentWeightedAction = null;

        public class WeightedAction<T> : IComparable<WeightedAction<T>> where T : class
        {
            public Action<T> Action { get; set; }
            public int Weight { get; set; }

            public WeightedAction(Action<T> action, int weight)
            {
                this.Action = action;
                this.Weight = weight;
            }

            /// <summary>
            /// Higher weight sorts first: with this.Weight 5 and other.Weight 0, 0.CompareTo(5)
            /// gives -1, so this comes first. Equal weights fall back to delegate hash, then method
            /// name. A result of 0 makes SortedSet treat the handlers as duplicates, so the same
            /// delegate subscribed twice at one weight is kept once, while different weights keep
            /// both.
            /// </summary>
            public int CompareTo(WeightedAction<T> other)
            {
                int weightComparison = other.Weight.CompareTo(this.Weight);
                if (weightComparison == 0)
                {
                    int hashComparison = this.Action.GetHashCode().CompareTo(other.Action.GetHashCode());
                    if (hashComparison == 0)
                    {
                        return string.CompareOrdinal(MethodKey(this.Action), MethodKey(other.Action));
                    }
                    return hashComparison;
                }
                return weightComparison;
            }

            private static string MethodKey(Delegate d)
            {
                return d.Method.DeclaringType?.FullName + " " + d.Method;
            }
        }



        /// <summary>
        /// Returns the same event object after all handlers have run on it.
        /// </summary>
        public T Publish<T>(T TEvent) where T : class
        {
            if (this.Event2ActionLists.TryGetValue(typeof(T), out object list))
            {
                // The copy keeps the foreach valid if handlers modify the set.
                var actions = new List<WeightedAction<T>>((SortedSet<WeightedAction<T>>)list);
                publishing = true;
                foreach (var weightedAction in actions)
                {
                    _currentWeightedAction = weightedAction;
                    weightedAction.Action(TEvent);
                }
                publishing = false;
            }
            return TEvent;
        }

        public void Subscribe<T>(Action<T> action) where T : class
        {
            this.Subscribe<T>(action, 0);
        }

        public void Subscribe<T>(Action<T> action, int weight) where T : class
        {
            if (!this.Event2ActionLists.ContainsKey(typeof(T)))
            {
                this.Event2ActionLists.Add(typeof(T), new SortedSet<WeightedAction<T>>());
            }
            ((SortedSet<WeightedAction<T>>)this.Event2ActionLists[typeof(T)]).Add(new WeightedAction<T>(action, weight));
        }


        public void UnSubscribe<T>(Action<T> action) where T : class
        {
            if (this.Event2ActionLists.TryGetValue(typeof(T), out object list))
            {
                var actions = (SortedSet<WeightedAction<T>>)list;
                // Matches by delegate equality at any weight; only the first match in sort order
                // is removed.
                var weightedAction = actions.Cast<WeightedAction<T>>().FirstOrDefault(wa => wa.Action == action);
                // Also warns during a publish when no matching handler exists, since null differs
                // from the current handler.
                if(publishing && _currentWeightedAction != weightedAction)
                {
                    Log.Warning("不要在Publish的时候UnSubscribe除自己之外的Action");
                }
                if (weightedAction != null)
                {
                    actions.Remove(weightedAction);
                }
            }
        }

        public void UnSubscribe<T>() where T : class
        {
            if (publishing)
            {
                Log.Warning("不要在Publish的时候UnSubscribe");
            }
            // Drops the whole set, removing every handler for T at once.
            if (this.Event2ActionLists.TryGetValue(typeof(T), out object _))
            {
                this.Event2ActionLists.Remove(typeof(T));
            }
        }
    }
}
