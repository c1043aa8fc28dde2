namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Only Running (0) means the server is usable.
    /// </summary>
    public enum PDBProjectServerStatus
    {
        Running = 0,
        ProjectStartupFailed = 1,
        UnknownProject = 2,
        DisconnectedByError = 3,
        NoConnectionToRemoteHost = 4,
        // Used by the runtime client link (088 ServerProxyRemoteBase.GetStatusAsync).
        Error,
        ProjectIsOutOfDate,
        Connecting
    }
}
