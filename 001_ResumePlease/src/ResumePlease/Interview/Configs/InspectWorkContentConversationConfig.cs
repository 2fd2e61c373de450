/*
 * Pairs a CompanyAndDepartmentSelector with its own correct and faulty work content conversations,
 * which start as an empty instance.
 */
using System;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InspectWorkContentConversationConfig
    {
        public CompanyAndDepartmentSelector companyAndDepartment;
        public CompanyWorkContentConversationConfig workContentConversations = new CompanyWorkContentConversationConfig();
    }
}
