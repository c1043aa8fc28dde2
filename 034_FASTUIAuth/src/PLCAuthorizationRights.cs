/*
 * Bit flags for PLC rights that combine, e.g. View|Change gives 3.
 */
using System;

namespace FAST.UI.Auth
{
    [Flags]
    public enum PLCAuthorizationRights
    {
        // 1
        View = 1,
        // 2
        Change = 2,
        // 4
        Execute = 4,
        // 0
        None = 0,
    }
}
