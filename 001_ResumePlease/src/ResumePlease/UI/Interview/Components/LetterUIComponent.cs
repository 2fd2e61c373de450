/*
 * A draggable letter tied to one InspectPointType. It slides in from its group and can be dropped
 * on the CV document to activate that inspect point. OnBeginDrag lifts it onto the panel's canvas.
 * OnEndDrag raycasts for a CVDocumentBhv under the pointer and, depending on _onCVActive, either
 * pins the letter to the CV's letterPosition, asks InspectManager to activate or deactivate the
 * trigger point, or sends it back to its group. _disableDrag blocks drag handling while the
 * pop-in, retract and disappear animations run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Common;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.UI.Interview.Components
{
    public class LetterUIComponent : GameUIComponentBhv,
        UnityEngine.EventSystems.IBeginDragHandler,
        UnityEngine.EventSystems.IEndDragHandler
    {
        public TextMeshProUGUI text;

        public Image image;
        private bool _downHandler;

        public InspectPointType inspectPointType;
        private Transform _group;
        public float popupDuration=0.5f;
        /// <summary>
        /// Horizontal offset, in anchored units, where the letter sits before it pops in and after
        /// it retracts. With 100, PlayPopupLetter slides it from (100,0) to (0,0).
        /// </summary>
        public int retractLength=100;
        public float retractDuration=0.5f;
        public string letterDisappearAnimationName = "LetterDisappear";
        /// <summary>
        /// True while the letter is attached to the CV as an active trigger point.
        /// ActivateTriggerPoint sets it, DeActivateTriggerPoint clears it, and it picks the branch
        /// OnEndDrag takes.
        /// </summary>
        private bool _onCVActive;
        private bool _disableDrag;
        public event Action onLetterBeginDrag;
        public event Action onLetterEndDrag;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // The animator stays off until DestoryTriggerPoint, so it cannot override the position
            // and tweens before the disappear animation.
            GetComponent<Animator>().enabled = false;
        }

        public void HandelTriggerModel(InspectPointType triggerModel, Transform group)
        {
            _group = group;
            // Returns the letter to the origin of the new group before the text and pop-in
            // animation are applied.
            ResetToGroup();
            inspectPointType = triggerModel;
            
            UpdateText();
            GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Tip7);
            PlayPopupLetter();
        }

        private void UpdateText()
        {
            text.SetLocalizationFont();
            text.text = GameLocalizationManager.GetTranslation("Inspect", "Point_" + inspectPointType);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_disableDrag)
            {
                return;
            }
            // Moving the letter to the canvas draws it above the group and the CV while it is
            // dragged.
            transform.SetParent(Panel.canvas.transform);
            onLetterBeginDrag?.Invoke();
            SingletonEntity<GameUIManager>.Instance.Publish(new UIEvent_InterviewLetterBeginDrag());
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_disableDrag)
            {
                return;
            }
            // Every UI element under the pointer at drop time counts, so a CV under other elements
            // still registers as a hit.
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            bool dropTest = false;
            foreach (var VARIABLE in results)
            {
                if (VARIABLE.gameObject.GetComponent<CVDocumentBhv>() != null)
                {
                    var bhv = VARIABLE.gameObject.GetComponent<CVDocumentBhv>();
                    dropTest = true;
                    break;
                }
            }
            // Active and dropped on the CV: the letter snaps back to letterPosition. Active and
            // dropped elsewhere: the trigger point is deactivated. Inactive and dropped on the CV:
            // the trigger point is activated and a sound plays. Inactive and dropped elsewhere:
            // the letter returns to its group.
            if (_onCVActive )
            {

                if (dropTest)
                {
                    var cvDocument = LevelManager.Instance.currentInterviewCharacter.GetDocument<CVDocument>();
                    var cvDocumentBhv = cvDocument.documentBhv as CVDocumentBhv;
                    var panel = cvDocumentBhv.letterPosition.transform;
                    transform.SetParent(panel);
                    transform.localPosition = Vector3.zero;
                    
                }
                else
                {
                    InspectManager.Instance.DeActivateTriggerPoint(inspectPointType);
                }

            }
            else
            {
                if (dropTest)
                {
                    InspectManager.Instance.ActivateTriggerPoint(inspectPointType);
                    GameAudioManager.Instance.PlaySoundEffect(AudioTagEnum.Interaction1);
                }
                
                else
                {
                    ResetToGroup();
                }
            }
            // Fires in all four drop cases. It does not fire when drag is disabled, because the
            // early return skips it.
            onLetterEndDrag?.Invoke();
        }

        public void DeActivateTriggerPoint()
        {
            ResetToGroup();
            _onCVActive = false;
        }

        private void ResetToGroup()
        {
            // Before HandelTriggerModel has set a group, the letter stays where it is.
            if(_group != null)
            {
                transform.SetParent(_group);
                GetComponent<RectTransform>().localPosition = Vector3.zero;
            }
        }

        public void ActivateTriggerPoint()
        {
            // Requires the current interview character to have a CVDocument whose documentBhv is a
            // CVDocumentBhv with a letterPosition.
            var documentBhv = (LevelManager.Instance.currentInterviewCharacter.GetDocument<CVDocument>().documentBhv as CVDocumentBhv);
            var panel = documentBhv.letterPosition.transform;
            transform.SetParent(panel);
            transform.localPosition = Vector3.zero;
            
            _onCVActive = true;
        }

        public void SetDownHandler(bool downHandler)
        {
            _downHandler = downHandler;
        }

        public void DestoryTriggerPoint()
        {
            // Drag stays disabled for the rest of the letter's life, because nothing after this
            // re-enables it.
            _disableDrag = true;
            //设置禁用拖拽回调发布，防止新信件误拖拽到mask上
            GetComponent<DragControllerUIComponent>().enabled = false;
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().Play(letterDisappearAnimationName);
            // Update(0) applies the Play call at once, so GetCurrentAnimatorStateInfo reports the
            // disappear clip's length and not the previous state's.
            GetComponent<Animator>().Update(0f);
            var stateInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            var time = stateInfo.length;
            // Once the clip's length has passed, asks the topmost panel to destroy this letter if
            // that panel is an InterviewUIPanel.
            var sequence = DOTween.Sequence();
            sequence.AppendInterval(time);
            sequence.AppendCallback(() =>
            {
                (SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel)?.DestroyLetter(this);
            });
        }
        
        public void PlayPopupLetter()
        {
            // Drag is re-enabled only by the callback after the slide, so the letter cannot be
            // grabbed mid-tween.
            _disableDrag = true;
            var rect = GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(retractLength,0);
            var sequence = DOTween.Sequence();
            sequence.Append(rect.DOAnchorPos(new Vector2(0,0),popupDuration));
            sequence.AppendCallback(() =>
            {
                _disableDrag = false;
            });
        }
        public void ChangeInspectPoint(InspectPointType pointType)
        {
            // Runs the letter's retract, text swap and pop-in in sequence. The type changes at
            // once, but the text updates only after the retract, while the letter is hidden. Drag
            // stays off throughout, because PlayPopupLetter disables it again and clears it only
            // at the end.
            _disableDrag = true;
            inspectPointType = pointType;
            var rect = GetComponent<RectTransform>();
            var sequence = DOTween.Sequence();
            sequence.Append(rect.DOAnchorPos(new Vector2(retractLength,0),retractDuration));
            sequence.AppendCallback(() =>
            {
                UpdateText();
                PlayPopupLetter();
            });
        }
    }
}
