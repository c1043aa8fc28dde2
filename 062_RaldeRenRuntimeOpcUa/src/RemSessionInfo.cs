using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// Information about a session.
    /// </summary>
    public class RemSessionInfo
    {
        /// <summary>
        /// Name of the session.
        /// </summary>
        [Order(358)]
        public string Name { get; set; }

        /// <summary>
        /// A display name of the session.
        /// </summary>
        [Order(361)]
        public string DisplayName { get; set; }

        /// <summary>
        /// An internal session identifier.
        /// </summary>
        [Order(364)]
        public RemNodeId Id { get; set; }

        /// <summary>
        /// A time when the last request was made.
        /// </summary>
        [Order(367)]
        public DateTime ClientLastContactTime { get; set; }

        /// <summary>
        /// Value indicating whether this session was already activated.
        /// </summary>
        [Order(370)]
        public bool IsActivated { get; set; }
    }
}
