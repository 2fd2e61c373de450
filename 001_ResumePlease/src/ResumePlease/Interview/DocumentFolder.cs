/*
 * Holds the current interview's documents and custom document prefabs, and separately tracks
 * GameObjects created from those prefabs so they can be destroyed later. Adding or removing
 * content raises onDocumentAddnew or onDocumentRemove for listeners to rebuild their views.
 * RemoveDocuments clears only data and prefabs; ClearCustomDocumentInstances must be called on its
 * own to destroy the spawned objects.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Document;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ResumePlease.Interview
{
    public class DocumentFolder
    {
        private List<InterviewBaseDocument> documents = new();
        private List<GameObject> customDocumentPrefabs = new();
        private List<GameObject> customDocumentInstances = new();

        public event System.Action onDocumentAddnew;
        public event System.Action onDocumentRemove;

        public void AddDocument(List<InterviewBaseDocument> tmpdocuments, List<GameObject> customDocumentPrefabs)
        {
            // Returns early only when both lists are null or empty, so the add event fires
            // whenever either list has content.
            if (tmpdocuments == null || tmpdocuments.Count == 0)
            {
                if (customDocumentPrefabs == null || customDocumentPrefabs.Count == 0)
                {
                    return;
                }
            }

            if (tmpdocuments != null)
            {
                this.documents.AddRange(tmpdocuments);
            }

            if (customDocumentPrefabs != null)
            {
                this.customDocumentPrefabs.AddRange(customDocumentPrefabs);
            }

            onDocumentAddnew?.Invoke();
        }

        public void RemoveDocuments()
        {
            this.documents.Clear();
            this.customDocumentPrefabs.Clear();
            onDocumentRemove?.Invoke();
        }

        public void ForEachDocument(System.Action<InterviewBaseDocument> action)
        {
            foreach (var doc in this.documents)
            {
                action.Invoke(doc);
            }
        }

        /// <summary>
        /// Returns the folder's own list, not a copy, so changes made by callers change the folder.
        /// </summary>
        public List<GameObject> GetAllCustomDocumentPrefabs()
        {
            return this.customDocumentPrefabs;
        }

        public void AddCustomDocumentInstance(GameObject gameObject1)
        {
            this.customDocumentInstances.Add(gameObject1);
        }

        public void ClearCustomDocumentInstances()
        {
            foreach (var go in this.customDocumentInstances)
            {
                // A destroyed Unity object compares equal to null, so objects already destroyed
                // elsewhere are skipped.
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }

            this.customDocumentInstances.Clear();
        }
    }
}
