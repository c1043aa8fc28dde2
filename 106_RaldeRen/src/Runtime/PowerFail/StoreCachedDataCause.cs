namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// Shutdown is 0, so an unset cause reads as Shutdown, not EnterSafeState.
    /// </summary>
    public enum StoreCachedDataCause
    {
        /// <summary>
        /// Shutdown request
        /// </summary>
        Shutdown = 0,

        /// <summary>
        /// enter the safe state request (safe state = secured operating state)
        /// </summary>
        EnterSafeState = 1,
        // Used by the project runtime (109).
        PowerFailure = 2,
    }
}
