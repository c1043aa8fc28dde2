using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains the definition of a communication channel.
    /// </summary>
    public class DiagnosticChannelDefinition
    {
        /// <summary>
        /// Contains the name of the channel.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// If true, the channel is enabled.
        /// </summary>
        public Boolean Enabled { get; set; }

        /// <summary>
        /// Contains a comment to the connection, like the devices address.
        /// </summary>
        public String Comment { get; set; }

        /// <summary>
        /// Contains the name of the computer, the connection is established to.
        /// This is either a Hostname or a IP address.
        /// </summary>
        /// <remarks>
        /// The computer's name may be <c>null</c>.
        /// </remarks>
        public String ComputerName { get; set; }

        /// <summary>
        /// Contains the name of the driver, which is responsible for this channel.
        /// </summary>
        /// <remarks>
        /// In general, this value should not be <c>null</c>, except the represented channel is
        /// a default channel. A default channel may not be instantiated.
        /// </remarks>
        public String DriverName { get; set; }
    }
}
