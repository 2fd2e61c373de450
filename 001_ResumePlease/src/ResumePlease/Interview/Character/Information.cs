/*
 * Data record for one interview applicant: identity, head portrait, school and department, key
 * dates, residence reason and the contents of the optional documents. The nested classes hold the
 * fields for internships, mental, personality and employee-sheet documents. Only InternInformation
 * has logic, which randomises its length and department.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;
using GardeRen.Utils.Extensions;


namespace ResumePlease.Interview.Character
{

    public class Information
    {
        public string name;
        public InterviewCharacterConfig.ApplicantCategory applicantCategory;
        public bool illegalHeader;
        public HeadImg headImg;
        public SchoolConfig school;
        public DepartmentConfig department;
        public DateTime gradTime;
        public DateTime birthDate;
        public ResidenceReasonType residenceReason;
        public DateTime idExpiryDate;

        public bool temporary = false;

        /// <summary>
        /// Starts null rather than as an empty list.
        /// </summary>
        public List<InternInformation> intern = null;
        public MentalInformation mental;
        public PersonalityInformation personality;
        public EmployeeSheetInformation employeeSheet;
        public class InternInformation
        {
            public int internTime;
            public int RandomInternTime()
            {
                // Unity's integer Range excludes the upper bound, so the result is 1 to 6.
                internTime = UnityEngine.Random.Range(1, 7);
                return internTime;
            }

            public CompanyAndDepartmentSelector company = new CompanyAndDepartmentSelector();

            public void RandomDepartment()
            {
                // Uses the company currently held by the selector and assigns one of its
                // departments at random.
                company.SetDepartmentConfig(company.GetCompanyConfig().departments.GetRandomItem());
            }

        }

        public class PersonalityInformation
        {
            /// <summary>
            /// Two fixed, non-overlapping expiry ranges, one faulty and one correct, shared by all
            /// instances.
            /// </summary>
            public static readonly GameConfig.DateTimeRange FaultDate = new GameConfig.DateTimeRange(new DateTime(2064, 12, 1), new DateTime(2066, 12, 1));
            public static readonly GameConfig.DateTimeRange RightDate = new GameConfig.DateTimeRange(new DateTime(2067, 1, 1), new DateTime(2068, 12, 1));
            public DateTime expiryDate;
            public float extroversion;
            public float teamwork;

        }

        public class  EmployeeSheetInformation
        {
            public int entryDate;
            public int dailySalary;
            public EmployeeSheetPerformanceLevel performance;
        }
        public class MentalInformation
        {
            public int BI;
            public int SI;
            public int PI;
            public DateTime date;
        }
    }
}
