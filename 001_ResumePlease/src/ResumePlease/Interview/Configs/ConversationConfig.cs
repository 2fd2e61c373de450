/*
 * Defines a conversation as an id plus a list of lines. Each line records an index, its speaker,
 * its localized text, QA and electric inspection flags, a score item, and a time that defaults to
 * 1.5. ConversationConfig exposes the id through GetID and the enable flag through IsEnable.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Level;
using GardeRen.ConfigSo;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class ConversationLine
    {
        public enum CoversationSpeakerEnum
        {
            Interviewer,
            Player
        }
        public int index;

        public CoversationSpeakerEnum speaker;
        
        public LocalizationLabel label;
        
        public bool qaInspect  = false;
        
        public bool eletricInspect = false;
        
        public InterviewScoreItemEnum scoreItem;

        public float time = 1.5f;
    }


    [Serializable]
    public class ConversationConfig : BaseConfigSo
    {
        public string id;

        public List<ConversationLine> lines;

        public string GetID()
        {
            return id;
        }

        public bool enable = true;

        public bool IsEnable()
        {
            return enable;
        }
    }
}
