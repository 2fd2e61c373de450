/*
 * Wraps a reference to a ConversationSo asset so that conversation lists can hold it.
 */
using System;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class ConversationLabelConfig
    {
        public ConversationSo so;
    }
}
