/*
 * Has the same fields and layout as ALARM_STATE_3, but the error-level Obsolete makes any
 * reference to this struct fail to compile, so callers must use ALARM_STATE_3.
 */
using System;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// contains all data of a current alarm
    /// </summary>
    [Obsolete("No longer supported", true)]
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ALARM_STATE_XX
    {
        public Int32 lAlarmNo;
        public ALARM_MODE AMState;
        public DateTime dTimeStamp;
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrUser;
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrMachine;
    }
}
