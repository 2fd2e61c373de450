/*
 * Keeps every document panel created under this object and controls how each one is shown, hidden
 * and brought to the front. CreateDocument instantiates a prefab as a child and records it.
 * ShowAllDocuments places inactive documents at a point, activates them and subscribes to their
 * selection event; for the CV document it also subscribes to its drag controller. HideDocument
 * removes exactly those subscriptions. Selecting a document raises it above its siblings and makes
 * it the topmost panel. CV drag start and end flip IsDraggingCV and pass the current CV document
 * to onCVDragStart and onCVDragEnd.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.UI.Common;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class DocumentsGroupUIComponent : GameUIComponentBhv
    {
        /// <summary>
        /// The document raised by the last selection. DocumentSelected sets it, and hiding or
        /// clearing documents does not reset it.
        /// </summary>
        private GameUIComponentBhv _topmostPanel;
        /// <summary>
        /// Every document made through CreateDocument, in creation order. ClearDocuments is the
        /// only method that removes entries.
        /// </summary>
        private List<GameUIComponentBhv> documents = new List<GameUIComponentBhv>();
        public Action<CVDocumentBhv> onCVDragStart;
        public Action<CVDocumentBhv> onCVDragEnd;

        private RectTransform _rectTransform;
        /// <summary>
        /// Set when the CV document is shown and cleared when it is hidden. It refers to the CV
        /// only while the CV is active and its drag handlers are attached.
        /// </summary>
        private CVDocumentBhv _cvDocument;
        public CVDocumentBhv CVDocument => _cvDocument;
        private bool _isDraggingCV;
        public bool IsDraggingCV=>_isDraggingCV;
        
        public GameUIComponentBhv GetTopmostPanel()
        {
            return _topmostPanel;
        }
        
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _rectTransform = GetComponent<RectTransform>();
        }
        public void ClearDocuments()
        {
            foreach (var document in documents)
            {
                // Skips entries whose objects were already destroyed elsewhere, because Unity
                // objects compare equal to null once destroyed.
                if (document != null)
                {
                    Destroy(document.gameObject);
                }
            }
            documents.Clear();
        }
        public void HideCVDocument()
        {
            foreach (var document in documents)
            {
                if (document is CVDocumentBhv)
                {
                    HideDocument(document);
                }
            }
        }
        public void HideAllDocuments()
        {
            foreach (var document in documents)
            {
                HideDocument(document);
            }
        }

        
        /// <summary>
        /// Must undo exactly what ShowDocument attaches. Otherwise each show and hide cycle would
        /// add another selection or drag handler, and one event would fire the handler several
        /// times.
        /// </summary>
        private void HideDocument(GameUIComponentBhv document)
        {
            document.gameObject.SetActive(false);
            (document as InterviewDocumentBhv).onDocumentSelected -= DocumentSelected;
            if (document is CVDocumentBhv cvDocument)
            {
                var component = cvDocument.GetComponent<DragControllerUIComponent>();
                component.onDragStart -= CVDragStart;
                component.onDragEnd -= CVDragEnd;
                _cvDocument = null;
            }

        }
        public void ShowAllDocuments(Vector2 position, bool force = false)
        {
            foreach (var document in documents)
            {
                ShowDocument(position, force, document);
            }
        }
        private void ShowDocument(Vector2 position, bool force, GameUIComponentBhv document)
        {
            // Without force, an already active document keeps its position and handlers. For
            // example, showing at (100,200) and then at (300,0) leaves active documents at
            // (100,200) with a single subscription.
            if (!force && document.gameObject.activeSelf)
            {
                return;
            }

            document.GetComponent<RectTransform>().position = position;
            document.gameObject.SetActive(true);

            InterviewDocumentBhv documentBhv;
            // The selection event belongs to InterviewDocumentBhv. A document that is not that
            // type is resolved through GetComponent on the same GameObject.
            if (document is InterviewDocumentBhv bhv)
            {
                documentBhv = bhv;
            }
            else
            {
                documentBhv = document.gameObject.GetComponent<InterviewDocumentBhv>();
            }
            documentBhv.onDocumentSelected += DocumentSelected;

            if (document is CVDocumentBhv cvDocument)
            {
                var component = cvDocument.GetComponent<DragControllerUIComponent>();
                component.onDragStart += CVDragStart;
                component.onDragEnd += CVDragEnd;
                _cvDocument = cvDocument;
            }

        }

        private void CVDragEnd()
        {
            _isDraggingCV = false;
            onCVDragEnd?.Invoke(_cvDocument);
            
        }

        private void CVDragStart()
        {
            _isDraggingCV = true;
            onCVDragStart?.Invoke(_cvDocument);
        }

        private void DocumentSelected(InterviewDocumentBhv documentBhv)
        {
            // UI siblings draw in order, so moving the selected document to the last sibling draws
            // it over the others.
            documentBhv.transform.SetAsLastSibling();
            _topmostPanel = documentBhv;
        }

        /// <summary>
        /// Both overloads instantiate the prefab with this transform as parent and record the
        /// result, so the Show, Hide and Clear methods reach it. This overload takes a GameObject
        /// and casts the result to GameUIComponentBhv.
        /// </summary>
        public GardeRen.UI.BaseComponent<UIPanelEnum> CreateDocument(GameObject prefab)
        {
            var component = CreateComponent(prefab, transform) as GameUIComponentBhv;
            documents.Add(component);
            return component;
            
        }
        public GardeRen.UI.BaseComponent<UIPanelEnum> CreateDocument(GameUIComponentBhv prefab)
        {
            var component = CreateComponent(prefab, transform);
            documents.Add(component);
            return component;
        }
    }
}
