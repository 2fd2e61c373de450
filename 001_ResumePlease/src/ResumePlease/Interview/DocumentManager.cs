/*
 * Owns the school and company stamp documents for the interview. Awake creates them and Setup
 * initialises them, so Setup must run after Awake.
 */
using ResumePlease.Interview.Document;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview
{
    public class DocumentManager : Entity
    {
        public static DocumentManager Instance => SingletonEntity<InterviewManager>.Instance.documentManager;
        
        
        public void Setup()
        {
            schoolStamp.Init();
            companyStamp.Init();
        }

        public SchoolStampDocument schoolStamp;
        public CompanyStampDocument companyStamp;
        
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            schoolStamp = new();
            companyStamp = new();
        }
    }
}
