/*
 * Simulates a left click on a UI Button by selecting it and sending pointer down, up and click
 * events through the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GardeRen4unity.Extensions
{
    public static class ButtonExtension
    {
        public static void ManuallyClick(this Button button)
        {
            // A null button is ignored silently; a missing EventSystem logs an error instead.
            if (button == null)
            {
                return;
            }

            var eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                Debug.LogError("ManuallyClick failed: EventSystem.current is null");
                return;
            }

            var pointerEventData = new PointerEventData(eventSystem)
            {
                button = PointerEventData.InputButton.Left,
                clickCount = 1
            };

            eventSystem.SetSelectedGameObject(button.gameObject);
            ExecuteEvents.Execute(button.gameObject, pointerEventData, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(button.gameObject, pointerEventData, ExecuteEvents.pointerUpHandler);
            // Execute returns whether any handler on the object took the event.
            var clicked = ExecuteEvents.Execute(button.gameObject, pointerEventData, ExecuteEvents.pointerClickHandler);

            // If nothing handled the click, a submit event is sent instead, which Button also
            // answers.
            if (!clicked)
            {
                var baseEventData = new BaseEventData(eventSystem);
                ExecuteEvents.Execute(button.gameObject, baseEventData, ExecuteEvents.submitHandler);
            }
        }
    }
    
}
