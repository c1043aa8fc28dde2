/*
 * Notify-error record for LEM: the error id, the parameter count and parameters, control and
 * target group enums, and severity and priority as raw bytes.
 */
using System;

using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public interface ILEMNotifyErrorData
    {
        uint Version { get; set; }
        ushort ErrorID { get; set; }
        ushort ParameterCount { get; set; }
        ILEMEventParameters Parameters { get; set; }
        LEM_EVENT_CONTROL EventControl { get; set; }
        byte Severity { get; set; }
        byte Priority { get; set; }
        LEM_EVENT_TARGET_GROUP Group { get; set; }
    }
}
