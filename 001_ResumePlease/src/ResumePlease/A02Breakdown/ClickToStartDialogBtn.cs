/*
 * Starts a dialog graph on click, either through an assigned dialog component or through
 * DialogSystemManager. It then invokes onDialogComplete when the manager next reports a dialog
 * complete.
 */
using ResumePlease.DormSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using UnityEngine.EventSystems;
using Unity.VisualScripting;

namespace ResumePlease.A02Breakdown
{
    public class ClickToStartDialogBtn : GameUIComponentBhv
    {
        public bool customDialogComponent=false;
        public ResumePlease.DormSystem.UI.Assistant.DormAssistantDialogUIComponent dialogComponent;
        public bool useEventTrigger;
        public Button button;
        public DialogSystemNodeGraph dialogGraph;
        public bool clearTmpVarWhenStartDialog;
        public UnityEvent onDialogComplete;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // The EventTrigger path adds a PointerClick entry, using an existing EventTrigger or
            // adding one, and is for objects without a Button. Otherwise button must be assigned.
            if (useEventTrigger)
            {
                var eventTrigger = gameObject.GetOrAddComponent<EventTrigger>();
                var enterEntry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerClick
                };
                enterEntry.callback.AddListener((data => { OnButtonClick(); }));
                eventTrigger.triggers.Add(enterEntry);
            }
            else
                button.onClick.AddListener(OnButtonClick);
        }

        void OnButtonClick()
        {
            if (customDialogComponent)
            {
                // The custom path hands the graph to dialogComponent instead of calling
                // StartDialog.
                dialogComponent.Show(dialogGraph,true);
            }
            else
            {
                SingletonEntity<DialogSystemManager>.Instance.StartDialog(dialogGraph, clearTmpVarWhenStartDialog);

            }
            // The completion handler is subscribed on each click.
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback += OnDialogComplete;
        }

        void OnDialogComplete()
        {
            // It unsubscribes before invoking the event, so one completion fires the event once
            // for that subscription.
            SingletonEntity<DialogSystemManager>.Instance.dialogCompleteCallback -= OnDialogComplete;
            onDialogComplete?.Invoke();
        }
    }
}
