namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// PowerDown is 0, so an unset ShutDownRequestCause reads as PowerDown.
    /// </summary>
    public enum ShutDownRequestCause
    {
        /// <summary>
        /// PowerDown request
        /// </summary>
        PowerDown = 0,

        /// <summary>
        /// 	Shutdown request
        /// </summary>
        Shutdown = 1
    }
}
