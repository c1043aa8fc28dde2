using RaldeRen.Server;

namespace RaldeRen.Runtime.Mdb
{
    /// <summary>
    /// Provides additional context for a <see cref="RecipeExtension.ServerTerminated"/> event.
    /// </summary>
    public class ServerTerminatedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The current <see cref="Server.Communicator"/>
        /// </summary>
        public Communicator Communicator { get; set; }
    }
}
