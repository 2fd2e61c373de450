/*
 * Lets the player staple a referral onto the current résumé by dragging the CV over a drop box and
 * pressing the stapler button. The topmost interview panel's documents group reports drag start
 * and end. During a drag, the update loop compares the screen rectangles of the box and the
 * dragged CV and records entry and exit as they change. A click counts only while the CV is marked
 * inside and the current interview record has no task id. It then staples the CV, spends a
 * referral code from the first active task and refreshes the remaining-count label. The label is
 * also refreshed on awake and whenever inspection enters the Score state.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using ResumePlease.Interview;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen;

namespace ResumePlease.UI.Interview.Components
{
    public class StaplerUI : GameUIComponentBhv
    {
        [SerializeField] private GameObject inBox;
        [SerializeField] private GameObject clickBox;
        [SerializeField] private Button clickButton;
        [SerializeField] private TextMeshProUGUI staplerCountText;

        /// <summary>
        /// Set when the CV enters the box; cleared by Exit or any interview operation but not by
        /// drag end, so a CV released over the box can still be stapled by a later click.
        /// </summary>
        private bool isItemInside = false;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            clickButton.onClick.AddListener(() => Click(null));
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
            // The two lines after this one cast the topmost panel to InterviewUIPanel, so one must
            // be on top when this component awakes.
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
            (GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel).documentsGroup.onCVDragStart += OnCVDragStart;
            (GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel).documentsGroup.onCVDragEnd += OnCVDragEnd;
            UpdateStaplerCountText();
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }

        private void UpdateStaplerCountText()
        {
            var taskProgress = InterviewManager.Instance.taskContext.GetFirstActiveTaskProgress();
            // With no active task the count is zero, which disables the button.
            int remaincount = taskProgress == null ? 0 : taskProgress.remainingReferralCode;
            staplerCountText.text = remaincount.ToString();
            if (remaincount == 0)
            {
                clickButton.interactable = false;
            }
            else
            {
                clickButton.interactable = true;
            }
        }

        void OnCVDragEnd(CVDocumentBhv cv)
        {
            inBox.SetActive(false);
            // Resetting wasInside makes the next drag start from outside; isItemInside is
            // deliberately left as it was.
            wasInside = false;
            currentDraggingCV = null;
        }

        void OnCVDragStart(CVDocumentBhv cv)
        {
            inBox.SetActive(true);
            currentDraggingCV = cv;
        }

        void InterviewOperate(Event_InterviewOperate operate)
        {
            isItemInside = false;
        }
        
        void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            if (newState == InspectState.Score)
            {
                UpdateStaplerCountText();
            }
        }

        /// <summary>
        /// Non-null only between drag start and drag end; while set, the per-frame overlap check
        /// runs.
        /// </summary>
        CVDocumentBhv currentDraggingCV = null;
        private bool wasInside = false;

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
            if (currentDraggingCV == null || inBox == null) return;

            var boxRect = inBox.transform as RectTransform;
            var cvRect = currentDraggingCV.transform as RectTransform;
            var rect1 = GetScreenRectFromRectTransform(boxRect);
            var rect2 = GetScreenRectFromRectTransform(cvRect);

            // Passing true lets Overlaps accept rectangles with negative width or height.
            if (rect1.Overlaps(rect2, true))
            {
                // Edge detection: Enter and Exit fire only when the overlap changes, not on every
                // frame.
                if (!wasInside)
                {
                    wasInside = true;
                    Enter(null);
                }
            }
            else
            {
                if (wasInside)
                {
                    wasInside = false;
                    Exit(null);
                }
            }
        }

        void Enter(BaseEventData eventData)
        {
            Log.Debug("简历拖到了订书机上");
            isItemInside = true;
        }

        void Exit(BaseEventData eventData)
        {
            Log.Debug("简历离开了订书机");
            isItemInside = false;
        }

        void Click(BaseEventData arg0)
        {
            if (!isItemInside) return;
            if (!string.IsNullOrEmpty(ResumePlease.Interview.Level.LevelManager.Instance.currentInterviewRecord.taskId)) return;
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.StaplerClick);
            var doc = LevelManager.Instance.currentInterviewCharacter.GetDocument<ResumePlease.Interview.Document.CVDocument>().documentBhv as CVDocumentBhv;
            doc.AddStapler();
            var taskId = InterviewManager.Instance.taskContext.GetFirstActiveTaskId();
            // Spends from the first active task, the same task whose remaining count
            // UpdateStaplerCountText displays.
            InterviewManager.Instance.taskContext.CostReferralCode(taskId);
            UpdateStaplerCountText();
        }
        Rect GetScreenRectFromRectTransform(RectTransform rectTransform)
        {
            Vector3[] worldCorners = new Vector3[4];
            rectTransform.GetWorldCorners(worldCorners);

            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so indices 0
            // and 2 span the rectangle; the null camera gives overlay screen coordinates.
            Vector2 bottomLeft = RectTransformUtility.WorldToScreenPoint(null, worldCorners[0]);
            Vector2 topRight = RectTransformUtility.WorldToScreenPoint(null, worldCorners[2]);

            return new Rect(bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
        }
    }
}
