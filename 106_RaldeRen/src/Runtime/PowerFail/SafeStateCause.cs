namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// Values are explicit, 0 to 2. PowerFailure is 0 and therefore the default value of the type.
    /// </summary>
    public enum SafeStateCause
    {
        /// <summary>
        /// Power failure
        /// </summary>
        PowerFailure = 0,

        /// <summary>
        /// Driver variable limit reached
        /// </summary>
        DriveLimit = 1,

        /// <summary>
        /// RaldeRen Runtime shutdown
        /// </summary>
        ShutDown = 2
    }
}
