namespace RaldeRen.Driver
{
    /// <summary>
    /// Suspend the communication in channel level
    /// The requests were be break, no IO transaction permitted
    /// </summary>
    public interface ISuspendChannel
    {
        /// <summary>
        /// Suspend or resume the channel
        /// </summary>
        /// <param name="suspendChannel"></param>
        void SuspendChannel(bool suspendChannel);
    }
}
