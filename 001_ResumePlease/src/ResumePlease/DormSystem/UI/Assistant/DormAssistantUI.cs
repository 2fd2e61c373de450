/*
 * Wires pointer events on a collide box to a hover highlight and to a dialog for the dorm
 * assistant. Hovering shows the highlight. Pressing, clicking or leaving hides it, and a click
 * also opens a dialog. Both the click handler and ShowAutoDialog pick their dialog graph from a
 * config list, filtered by the current dorm day read at call time. Awake starts with the highlight
 * and the dialog hidden.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;

namespace ResumePlease.DormSystem.UI.Assistant
{
    public class DormAssistantUI : GameUIComponentBhv
    {
        public DormAssistantDialogUIComponent dialogComponent;
        public GameObject collideBox;
        public GameObject hoverObject;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            if (collideBox != null)
            {
                // Try to get or add EventTrigger
                var trigger = collideBox.GetComponent<EventTrigger>();
                if (trigger == null)
                {
                    trigger = collideBox.AddComponent<EventTrigger>();
                }

                // Clear existing entries to avoid duplicates
                trigger.triggers = new List<EventTrigger.Entry>();

                // PointerEnter
                AddTrigger(trigger, EventTriggerType.PointerEnter, (data) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(true);
                    }
                });

                // PointerExit
                AddTrigger(trigger, EventTriggerType.PointerExit, (data) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(false);
                    }
                });

                // PointerDown (hide hover when pressed)
                AddTrigger(trigger, EventTriggerType.PointerDown, (data) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(false);
                    }
                });

                // PointerClick
                AddTrigger(trigger, EventTriggerType.PointerClick, (data) =>
                {
                    if (hoverObject != null)
                    {
                        hoverObject.SetActive(false);
                    }

                    // The graph is chosen when the click happens, so a change to the current day
                    // after awake is still picked up.
                    dialogComponent.Show(GetDialogGraph(SingletonEntity<GameManager>.Instance.setting.dormGameConfig.a02DialogConfigs), true);
                });
            }

            // This runs whether or not collideBox is set, so the highlight and the dialog always
            // start hidden.
            if (hoverObject != null)
            {
                hoverObject.SetActive(false);
            }
            dialogComponent.Hide();
        }

        private void AddTrigger(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> action)
        {
            var entry = new EventTrigger.Entry
            {
                eventID = type
            };
            entry.callback.AddListener(action);
            trigger.triggers.Add(entry);
        }
        
        public void ShowAutoDialog()
        {
            dialogComponent.Show(GetDialogGraph(SingletonEntity<GameManager>.Instance.setting.dormGameConfig.a02AutoDialogConfigs), true);
        }

        /// <summary>
        /// Keeps configs whose day is at or before the current day and returns the last one in list
        /// order. For example, with days 1, 3 and 5 in that order and current day 4, the day-3
        /// graph is returned. If no config qualifies, such as on day 0, the result is null.
        /// </summary>
        private DialogSystemNodeGraph GetDialogGraph(List<DormGameConfig.A02DialogConfig> configs)
        {
            return configs.Where(config => config.day <= SingletonEntity<DormContext>.Instance.currentDay)
                .Select(config => config.dialogGraph).LastOrDefault();
        }
    }
}
