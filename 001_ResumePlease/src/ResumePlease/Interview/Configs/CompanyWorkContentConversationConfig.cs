/*
 * Holds two conversation label lists, named for correct and faulty work content; both start empty,
 * so neither is null on a newly constructed instance.
 */
using System;
using System.Collections.Generic;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CompanyWorkContentConversationConfig
    {
        public List<ConversationLabelConfig> correctWorkContentConversations = new List<ConversationLabelConfig>();
        
        public List<ConversationLabelConfig> faultWorkContentConversations = new List<ConversationLabelConfig>();
    }
}
