/*
 * Serializable holder for a single company ID string.
 */
using System;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CompanySelector
    {
        public string  companyId;
    }
}
