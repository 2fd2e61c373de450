/*
 * Serializable settings for a special character: a name, the document prefabs it uses, and a flag
 * for unlocking the next button after hello.
 */
using System;
using System.Collections.Generic;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CharacterSpecialGenerateConfig
    {
        public string name;
        public List<DocumentPrefabConfig> documents;
        public bool unlockNextButtonAfterHello;
    }
}
