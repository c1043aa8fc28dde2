using System;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// contains all data of a current alarm
    /// </summary>
    [Obsolete("No longer supported", true)]
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ALARM_STATE_X
    {
        public Int32 lAlarmNo;
        public ALARM_MODE AMState;
        /// <summary>
        /// DateTime is marshalled as an OLE date, a double.
        /// </summary>
        public DateTime dTimeStamp;
    };
}
