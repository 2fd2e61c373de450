/*
 * Pairs a document kind with conversation labels, named for the case where that document is not
 * shown.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InspectNotShowConversationConfig
    {
        public DocumentEnum documentEnum;

        public List<ConversationLabelConfig>  conversationLabels;
    }
}
