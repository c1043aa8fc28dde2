namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// Process manager for the Mdb runtime server, adding the user-session choice.
    /// </summary>
    public interface IMdbRuntimeServerProcessManager : IRuntimeServerProcessManager
    {
        /// <summary>
        /// Flag, if the project runs under the active user session.
        /// </summary>
        bool RunProjectOnCurrentUserSession { get; set; }
    }
}
