namespace RaldeRen.Diagnostics
{
    /// <summary>
    /// Levels rise in severity; with a threshold, All lets everything through and Nothing at 7
    /// blocks all.
    /// </summary>
    public enum DebugTraceLevel
    {
        All = 0,
        FuncIn = 1,
        FuncOut = 2,
        Verbose = 3,
        Informational = 4,
        Error = 5,
        Exception = 6,
        Nothing = 7
    }
}
