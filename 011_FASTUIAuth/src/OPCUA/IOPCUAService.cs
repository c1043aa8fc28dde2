using System;

namespace FAST.UI.Auth.OPCUA
{
    /// <summary>
    /// Provides methods for communicating with an OPC UA service.
    /// </summary>
    public interface IOPCUAService
    {
        /// <summary>
        /// Raised with the changed item's path in the event args.
        /// </summary>
        event EventHandler<OPCUAChangedEventArgs> OPCUAChanged;
    }
}
