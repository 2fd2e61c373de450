/*
 * Shows a group of question buttons on a document during QA inspection. On awake it clears the
 * button group, creates one QAQuestionItemUIComponent for each configured enum, hides the hover
 * frame and deactivates itself. It appears only when the inspect state becomes QA and at least one
 * of its questions can still be inspected, and it hides again when QA ends. Clicking a button runs
 * the QA inspection for that enum against the document given through SetDocumentBhv, then returns
 * the state to Basic.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.QA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class QADocumentFieldBhv : GameUIComponentBhv
    {
        public GameObject frame;
        public List<InterviewQAItemEnum> interviewQAItemList;
        /// <summary>
        /// Holds one entry for each button created successfully. SetDocumentBhv uses this list to
        /// pass the document on to buttons made earlier.
        /// </summary>
        private List<QAQuestionItemUIComponent> _qaQuestionItemUIComponents = new List<QAQuestionItemUIComponent>();

        public Transform qaBtnItemGroup;

        public GameObject qaBtnItemPrefab;

        private IDocumentBhv _document;
        private HoverInteractiveArea hoverInteractiveArea;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            this.hoverInteractiveArea = GetComponent<HoverInteractiveArea>();
            // Destroys every existing child of the group before generating buttons, so only the
            // generated buttons remain.
            foreach (Transform item in qaBtnItemGroup)
            {
                Object.Destroy(item.gameObject);
            }

            foreach (var qaItemEnum in interviewQAItemList)
            {
                QAQuestionItemUIComponent item = CreateComponent(qaBtnItemPrefab, qaBtnItemGroup) as QAQuestionItemUIComponent;
                if (item != null)
                {
                    _qaQuestionItemUIComponents.Add(item);
                    item.SetEnum(qaItemEnum);
                    // If SetDocumentBhv has not run yet, this passes null. SetDocumentBhv later
                    // pushes the document to every stored item.
                    item.SetDocument(_document);
                }
            }
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
            
            frame.SetActive(false);
            // Hover stays disabled except in QA state, so the frame can only light up while the
            // buttons are shown.
            hoverInteractiveArea.enabled = false;
            hoverInteractiveArea.onPointerEnter += () =>
            {
                frame.SetActive(true);
            };
            hoverInteractiveArea.onPointerExit += () =>
            {
                frame.SetActive(false);
            };
            gameObject.SetActive(false);
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            InspectManager.Instance.onStateChanged -= OnInspectStateChanged;
        }

        private void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            // Leaving QA always hides the group. The check below can show it again when the new
            // state is also QA.
            if (oldState == InspectState.QA)
            {
                hoverInteractiveArea.enabled = false;
                gameObject.SetActive(false);
            }

            if (newState == InspectState.QA)
            {
                bool canInspect = false;
                // The group is shown if any listed question can still be inspected. With an empty
                // list it stays hidden.
                foreach (var qaItemEnum in interviewQAItemList)
                {
                    if (!InspectManager.Instance.QAInspectController.CanTakeInspect(qaItemEnum)) continue;
                    canInspect = true;
                    break;
                }

                if (canInspect)
                {
                    hoverInteractiveArea.enabled = true;
                    gameObject.SetActive(true);
                }
            }
        }

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
        }

        public void SetDocumentBhv(IDocumentBhv baseDocumentBhv)
        {
            _document = baseDocumentBhv;
            foreach (var item in _qaQuestionItemUIComponents)
            {
                item.SetDocument(_document);
            }
        }
    }

    public class QAQuestionItemUIComponent : GameUIComponentBhv
    {
        private IDocumentBhv _document;
        private InterviewQAItemEnum _interviewQAItemEnum;
        private object[] _args;
        public TextMeshProUGUI text;
        public Button button;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            this.button.onClick.AddListener(OnButtonClick);
        }

        void OnButtonClick()
        {
            // A NONE item runs no inspection and leaves the inspect state unchanged.
            if(_interviewQAItemEnum == InterviewQAItemEnum.NONE)
                return;
            InspectManager.Instance.QAInspectController.TakeInspect(_interviewQAItemEnum, _document);
            // Switching to Basic raises onStateChanged. When the old state is QA, that hides the
            // whole question group.
            InspectManager.Instance.SetState(InspectState.Basic);
        }

        public void SetEnum(InterviewQAItemEnum interviewQAItemEnum)
        {
            this._interviewQAItemEnum = interviewQAItemEnum;
            // The label comes from the "Inspect" table under "QAItem_" plus the enum name; for
            // example, a value X uses the key "QAItem_X".
            this.text.text = GardeRen.Localization.GameLocalizationManager.GetTranslation("Inspect", "QAItem_" + _interviewQAItemEnum.ToString());
        }
        
        public void SetDocument(IDocumentBhv document)
        {
            _document = document;
        }
    }
}
