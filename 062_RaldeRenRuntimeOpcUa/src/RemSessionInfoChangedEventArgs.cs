using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// Reports about a change on session info.
    /// </summary>
    public class RemSessionInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The cause of the change.
        /// </summary>
        [Order(8)]
        public RemInfoChangeCause ChangeCause { get; set; }

        /// <summary>
        /// The info.
        /// </summary>
        [Order(10)]
        public RemSessionInfo SessionInfo { get; set; }
    }
}
