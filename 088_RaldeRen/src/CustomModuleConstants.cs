namespace RaldeRen.Runtime
{
    /// <summary>
    /// Names of the custom runtime modules a client configures by name.
    /// </summary>
    public static class CustomModuleConstants
    {
        /// <summary>
        /// The module that gives the alarm and log file managers access to network shares under
        /// another user (PDBLinker's ALARM_FILEMANAGER_CONFIG, LOG_FILEMANAGER_CONFIG).
        /// </summary>
        public const string IMPERSONATEDNETWORKSHARES_MODULE_NAME = "ImpersonatedNetworkShares";
    }
}
