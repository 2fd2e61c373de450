/*
 * Groups the conversation label lists that an interview character uses: hello, accept and reject,
 * inspections, documents not shown, QA items, electric checks, and referrals. Accept and reject
 * each have default labels; accept adds inspect labels, while reject adds per-inspect-point
 * configs. QA entries map a QA item to labels and to optional override trash inspect configs.
 * Electric entries pair labels with an index that defaults to 1. A useSchoolConfig flag is stored
 * alongside these lists.
 */
using System;
using System.Collections.Generic;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class AcceptConversationConfig
    {
        public List<ConversationLabelConfig>  defaultLabels;
        public List<ConversationLabelConfig>  inspectLabels;
    }
    [Serializable]
    public class RejectConversationConfig
    {
        public List<ConversationLabelConfig>  defaultLabels;
        public List<InspectConversationConfig> conversationConfigs;
    }
    [Serializable]
    public class EletricConversationConfig
    {
        public List<ConversationLabelConfig>  conversationConfigs;
        public int index = 1;
    }
    
    [Serializable]
    public class QAConversationConfig
    {
        public QA.InterviewQAItemEnum  interviewQAItemEnum;

        public List<ConversationLabelConfig>  conversationLabels;
        
        public List<InspectConversationConfig> overrideTrashInspectConfig;
        
        
        
    }

    [Serializable]
    public class InterviewCharacterConversationsConfig
    {
        public List<InspectConversationConfig>  inspects;
        
        public List<InspectNotShowConversationConfig> inspectnotshows;
        
        public List<QAConversationConfig>  qaConversationConfigs;
        
        public List<EletricConversationConfig>  eletricConversations;

        public bool useSchoolConfig;

        public List<ConversationLabelConfig> helloConversation;
        
        public AcceptConversationConfig accepts;
        
        public RejectConversationConfig rejects;

        public List<ConversationLabelConfig>  referralConversations;

    }
}
