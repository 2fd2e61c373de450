/*
 * A string field that also stores a SchoolConfig handed in through HandelSchool.
 */
using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Document.Fields
{
    public class SchoolStampDepartmentsDocumentField : StringDocumentField
    {
        public SchoolConfig config;

        public void HandelSchool(SchoolConfig config)
        {
            this.config = config;
        }
    }
}
