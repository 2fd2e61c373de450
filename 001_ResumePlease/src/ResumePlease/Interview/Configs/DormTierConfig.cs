/*
 * Serializable wrapper that holds one dorm tier level value.
 */
using System;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DormTierConfig
    {
        public DormTierEnum level;
    }
}
