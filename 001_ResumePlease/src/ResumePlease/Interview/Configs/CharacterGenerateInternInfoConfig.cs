/*
 * Holds serializable weighted tables for generating a character's internship history: one table
 * weights how many internships to give, and the other weights which company entry to pick, each
 * entry carrying a time value and an optional fixed department ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CharacterGenerateInternInfoConfig
    {
        public List<InternCountWeight> interncount = new List<InternCountWeight>();
        
        public List<InternWeight> interns = new List<InternWeight>();
        
        [Serializable]
        public class InternWeight
        {
            public CompanySo company;
            public int time;
            public int weight = 1;
            
            public bool lockDepartment = false;
            
            [SerializeField]
            public string departmentId;
        }
        
        [Serializable]
        public class InternCountWeight
        {
            public int count;
            public int weight = 1;
        }
    }
}
