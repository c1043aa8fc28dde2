namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// The only member is 0, so default(LeaveSafeStateCause) is PowerUp.
    /// </summary>
    public enum LeaveSafeStateCause
    {
        /// <summary>
        /// Power up
        /// </summary>
        PowerUp = 0
    }
}
