namespace SybeRen.PlugInManager.Shared
{
    /// <summary>
    /// How serious an entry written to the studio's output window is.
    /// </summary>
    public enum LoggingSeverity
    {
        Info,
        Error,
        Warning
    }
}
