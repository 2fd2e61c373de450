namespace ResumePlease.Interview.QA
{
    public enum InterviewQAItemEnum
    {
        NONE,
        WorkContent = 1, // 【A档演出】关于工作内容提问
        JobApplicationReason = 3, // 【无任何】关于应聘原因提问
        ResignReason = 4, // 【B/C档演出】关于离职原因提问
        Teamwork = 5, // 【D档演出】关于团队合作提问
        CV, // 关于简历提问
        EmployeeSheet, // 关于员工表提问
        GradCert, // 关于毕业证提问
    }
}
