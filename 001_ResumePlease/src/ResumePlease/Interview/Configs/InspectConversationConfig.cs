/*
 * Pairs an inspect point type with the conversation labels configured for it.
 */
using System;
using System.Collections.Generic;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InspectConversationConfig
    {
        public InspectPointType pointType;

        public List<ConversationLabelConfig>  conversationLabels;
    }
}
