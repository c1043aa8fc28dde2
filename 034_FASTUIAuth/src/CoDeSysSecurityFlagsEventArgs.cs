/*
 * Event data carrying one settable boolean for security flags.
 */
using System;

namespace FAST.UI.Auth
{
    public class CoDeSysSecurityFlagsEventArgs : EventArgs
    {
        public bool CoDeSysSecurityFlags { get; set; }
    }
}
