/*
 * Event data for IOPCUAService.OPCUAChanged, carrying only a settable Path string.
 */
using System;

namespace FAST.UI.Auth.OPCUA
{
    public class OPCUAChangedEventArgs : EventArgs
    {
        #region Public Properties
        public string Path { get; set; }
        #endregion
    }
}
