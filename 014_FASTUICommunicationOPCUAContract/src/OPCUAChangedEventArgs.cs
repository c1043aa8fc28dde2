/*
 * Event data for IOPCUAService.OPCUAChanged, carrying only a settable Path.
 */
using System;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public class OPCUAChangedEventArgs : EventArgs
    {
        public string Path { get; set; }
        public OPCUAChangedEventArgs()
        { }
    }
}
