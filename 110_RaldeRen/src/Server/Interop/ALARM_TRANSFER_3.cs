/*
 * Carries a full alarm record across interop in sequential order with 8-byte packing: number and
 * state, three timestamps, type, occurrence count, priority, group, parameter and class, then the
 * strings as BSTRs.
 */
using System;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// This structure holds all information about an alarm object.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ALARM_TRANSFER_3
    {
        public Int32 lAlarmNo;
        public ALARM_MODE AMState;
        public DateTime dArrivalTime;
        public DateTime dAckTime;
        public DateTime dLeftTime;
        public ALARM_TYPE ATType;
        public Int32 lOccur;
        public Int32 lPriority;
        public Int32 lGroup;
        public Int32 lParam2;
        public Int32 lClassID;

        [MarshalAs(UnmanagedType.BStr)]
        public String bstrParam1;
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrMsgText;
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrUser;
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrMachine;
        /// <summary>
        /// UnmanagedType.Struct on an object field marshals it as a VARIANT, so vCustomParams can
        /// hold any VARIANT-compatible value.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public System.Object vCustomParams;
    };
}
