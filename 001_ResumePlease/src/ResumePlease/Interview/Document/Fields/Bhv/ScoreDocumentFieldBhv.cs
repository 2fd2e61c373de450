/*
 * Makes a document region clickable for awarding one score item. A click adds the score for
 * scoreItemEnum against the parent document. The view is recomputed on every inspect-state change
 * and whenever any score is added. Outside Score state the controller is disabled and the done
 * marker hidden. In Score state, an already-scored item shows the marker while CanScore holds, and
 * an unscored item enables the controller only when CanScore allows it.
 */
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Unity.VisualScripting;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class ScoreDocumentFieldBhv : GameUIComponentBhv
    {
        public InterviewFieldControllerUIComponent fieldController;
        public InterviewScoreItemEnum scoreItemEnum;

        public GameObject doneObject;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            
            // Adds an EventTrigger if none is present and registers a PointerClick entry. Its
            // event data is cast to PointerEventData for OnClick.
            EventTrigger trigger = gameObject.GetOrAddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((data) =>
            {
                OnClick((PointerEventData)data);
            });
            trigger.triggers.Add(entry);
            
            // The field starts disabled with the marker hidden until a state change shows that
            // scoring is possible.
            fieldController.enabled = false;
            doneObject.gameObject.SetActive(false);
            LevelManager.Instance.scoreRequirementHandler.onAddScore += OnAddScore;
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            LevelManager.Instance.scoreRequirementHandler.onAddScore -= OnAddScore;
            InspectManager.Instance.onStateChanged -= OnInspectStateChanged;
        }

        private void OnAddScore(InterviewScoreItemEnum scoreItemEnum)
        {
            // Any added score, whatever its item, re-runs the Score-state branch so the marker and
            // the controller reflect the new totals.
            OnInspectStateChanged(InspectState.Score,InspectState.Score);
        }

        private void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            if (newState == InspectState.Score)
            {
                if (LevelManager.Instance.scoreRequirementHandler.HasScored(scoreItemEnum))
                {
                    // A scored item can't be clicked again. Its marker shows only while CanScore
                    // still holds for this document.
                    this.fieldController.enabled = false;

                    IDocumentBhv documentBhv = GetComponentInParent<IDocumentBhv>();
                    bool canScore =
                        LevelManager.Instance.scoreRequirementHandler.CanScore(scoreItemEnum, documentBhv, false);
                        
                    doneObject.gameObject.SetActive(canScore);
                }
                else
                {
                    doneObject.gameObject.SetActive(false);
                    IDocumentBhv documentBhv = GetComponentInParent<IDocumentBhv>();
                    this.fieldController.enabled =
                        LevelManager.Instance.scoreRequirementHandler.CanScore(scoreItemEnum, documentBhv, false);
                }
            }
            else
            {
                this.fieldController.enabled = false;
                doneObject.gameObject.SetActive(false);
            }
        }

        private void OnClick(PointerEventData data)
        {
            LevelManager.Instance.scoreRequirementHandler.AddScore(scoreItemEnum, GetComponentInParent<IDocumentBhv>());
        }
    }
}
