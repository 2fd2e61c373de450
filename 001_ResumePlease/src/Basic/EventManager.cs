/*
 * A named publish/subscribe hub. For each event name, the listeners that take a string-keyed
 * object dictionary are combined into one multicast delegate. TriggerEvent calls all of them with
 * the message it is given, which may be null.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace  Basic
{
    public class EventManager:SingletonMono<EventManager>
    {
        private Dictionary<string,Action<Dictionary<string,object>>> eventDictionary= new System.Collections.Generic.Dictionary<string, Action<Dictionary<string, object>>>();
        
        public void StartListening(string eventName, Action<Dictionary<string, object>> listener)
        {
            // Delegates are immutable, so += and -= build a new delegate, and it has to be written
            // back into the dictionary or the change is lost.
            if (eventDictionary.TryGetValue(eventName, out Action<Dictionary<string, object>> thisEvent))
            {
                thisEvent += listener;
                eventDictionary[eventName] = thisEvent;
            }
            else
            {
                // On a miss, thisEvent is null here, and null += listener yields a delegate
                // holding just that listener.
                thisEvent += listener;
                eventDictionary.Add(eventName, thisEvent);
            }
            
        }

        public void StopListening(string eventName, Action<Dictionary<string, object>> listener)
        {
            if (eventDictionary.TryGetValue(eventName, out Action<Dictionary<string, object>> thisEvent))
            {
                // Removing the last listener leaves a null value under the name instead of
                // removing the key. Triggering it then logs "has no listeners" rather than "not
                // found".
                thisEvent -= listener;
                eventDictionary[eventName] = thisEvent;
            }
        }
        public void TriggerEvent(string eventName,Dictionary<string, object> message = null)
        {
            if (eventDictionary.TryGetValue(eventName, out var action))
            {
                if (action != null)
                {
                    Debug.Log("Triggering event: " + eventName);
                    // Listeners run synchronously in the order they subscribed. An exception in
                    // one of them stops the ones after it.
                    action.Invoke(message);
                }
                else Debug.LogWarning("Event " + eventName + " has no listeners.");
            }
            else Debug.LogWarning("Event " + eventName + " not found in eventDictionary.");
            
        }
    }
}
