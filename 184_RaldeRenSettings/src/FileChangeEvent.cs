namespace RaldeRen.Settings
{
    /// <summary>
    /// When an archive starts a new file; on an external trigger a variable starts it.
    /// </summary>
    public enum FileChangeEvent
    {
        ExternalTrigger,
    }

    /// <summary>
    /// When the logging starts a new file; variable triggered means a variable starts it.
    /// </summary>
    public enum FileChangeEventConfiguration
    {
        VariableTriggered,
    }
}
