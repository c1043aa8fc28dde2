/*
 * Describes one error notification: its event ID, severity, priority, target group and event
 * control, plus a parameter count and an unmanaged pointer to the parameters, all behind a
 * structure version.
 */
using FAST.UI.Runtime;
using System;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public struct LEMNotifyErrorData
    {

        public uint Version;

        public LEM_EVENT_ID ErrorID;

        public ushort ParameterCount;

        public IntPtr Parameters;

        public LEM_EVENT_CONTROL EventControl;

        public LEM_SEVERITY Severity;

        public LEM_EVENT_PRIORITY Priority;

        public LEM_EVENT_TARGET_GROUP Group;
    }
}
