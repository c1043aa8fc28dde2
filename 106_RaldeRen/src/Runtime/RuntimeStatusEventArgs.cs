/*
 * Event data reporting the server runtime status and a client count; both properties can be set
 * freely.
 */
using System;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public class RuntimeStatusEventArgs : EventArgs
    {
        public RemServerRuntimeStatus Status
        {
            get;
            set;
        }

        public int ClientCount
        {
            get;
            set;
        }
    }
}
