/*
 * Pairs a document kind from DocumentEnum with the prefab GameObject configured for it.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DocumentPrefabConfig
    {
        public DocumentEnum  document;
        public GameObject prefab;
    }
}
