namespace RaldeRen.Diagnostics
{
    /// <summary>
    /// Levels rise in severity; with a threshold, All lets everything through and Nothing blocks
    /// all. The levels are ten apart, so that the finer levels the modules write sit between them;
    /// a second name of a level has the same value.
    /// </summary>
    public enum DebugTraceLevel
    {
        All = 0,
        FuncIn = 10,
        FunctionEntry = FuncIn,
        FunctionTrace = 15,
        FuncOut = 20,
        FunctionExit = FuncOut,
        Trace = 25,
        Verbose = 30,
        Detail = 31,
        Dump = 32,
        DumpEnhancedFrame = 33,
        Debug = 34,
        Internal = 35,
        TraceMeasurement = 36,
        DurationStart = 37,
        Informational = 40,
        Info = Informational,
        Information = Informational,
        Hint = 41,
        Status = 42,
        Normal = 43,
        Basic = 44,
        Operational = 45,
        Production = 46,
        UserAction = 47,
        Success = 48,
        SignificantInfo = 49,
        Important = 49,
        Warning = 50,
        Error = 55,
        Errors = Error,
        Default = Error,
        SevereError = 56,
        Critical = 57,
        Fatal = 58,
        Exception = 60,
        Nothing = 70,
        Off = Nothing,
        Undefined = 71,
    }
}
