namespace RaldeRen.Driver
{
    /// <summary>
    /// Suspend the communication directly
    /// </summary>
    public interface IDriverSuspend
    {
        /// <summary>
        /// Suspend communication
        /// </summary>
        /// <returns>true when successful</returns>
        bool SuspendCommunication();
        /// <summary>
        /// Resume Communication
        /// </summary>
        /// <returns></returns>
        bool ResumeCommunication();
    }
}
