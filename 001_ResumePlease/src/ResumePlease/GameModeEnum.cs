namespace ResumePlease
{
    public enum GameModeEnum
    {
        /// <summary>
        /// 轻松
        /// </summary>
        Easy,
        
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
    }
}
