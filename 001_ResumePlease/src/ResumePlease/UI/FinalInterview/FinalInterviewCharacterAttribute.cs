namespace ResumePlease.UI.FinalInterview
{
    public enum FinalInterviewCharacterAttribute
    {
        PersonalityIndex, //性格指数
        SelfAwarenessIndex, //自我意识指数
        BI, //指数BI
        HeartRate, //心率
    }   
}
