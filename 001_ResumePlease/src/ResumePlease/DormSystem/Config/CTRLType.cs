namespace ResumePlease.DormSystem.Config
{
    //组合键枚举
    public enum CTRLType 
    {
        CTRL_1,//识别存档
        CTRL_2,//宿舍摄像头
        CTRL_3,//电脑开机
        CTRL_Q,//电脑邮件
        CTRL_Tab,//电脑邮件
        CTRL_4,//仅在剧情中
    }
}
