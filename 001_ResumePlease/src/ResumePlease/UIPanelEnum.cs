namespace ResumePlease
{
    public enum UIPanelEnum
    {
        None = 0,
        FailSafe = -1,
        //开始界面
        Start = 1,
        //面试界面
        Interview = 2,
        //归档界面
        InterviewSettlement = 3,
        //档案存储界面
        Save = 4,
        //档案读取界面
        Load = 5,
        //汇总界面
        DemoAssessment = 6,
        //宿舍场景主界面
        Dorm = 7,
        //电脑界面
        DormScreen = 8,
        //窗户界面
        DormWindows = 9,
        //最终面试界面标识
        FinalInterview = 10,
        //旧流程面试结算界面
        OldInterviewSettlement = 11,
        //最终结算面板
        FinalEnd = 12,
        //第二段面试结束存档页面
        A02SavePanel = 13,
        //最终结算面板跳槽版本
        FinalEnd_JobHop = 14,
        //CG界面
        CGPanel = 15,

        // 下班界面
        Afterwork = 20,

        // 简历汇总界面
        EndInterview = 30,

        //命令行界面
        CommandLine = 100,
        //调试界面
        Debug = 101,
        //加载界面
        Loading = 102,
        
    }
}
