namespace Ublockly
{
    /// <summary>
    /// Block日志的种类 (以名字传给 UBlocklyManager.BlockLogger)
    /// </summary>
    public static class UBlockLogger
    {
        public enum LoggerType
        {
            LogicLog
        }
    }
}
