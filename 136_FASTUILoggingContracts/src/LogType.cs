namespace FAST.UI.Logging.Contracts
{
    /// <summary>
    /// Level of a log line. The first five are the levels the logger writes; the other names are
    /// the ones the FAST UI services use for the same levels.
    /// </summary>
    public enum LogType
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal,

        DEBUG = Debug,
        DBG = Debug,
        Trace = Debug,
        BACKEND = Debug,

        STANDARD = Info,
        Information = Info,
        MSG = Info,
        Status = Info,
        MANDATORY = Info,

        WRN = Warning,

        ERR = Error,
        EXCEPTION = Error
    }
}
