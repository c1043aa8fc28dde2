using System;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// contains all data of a current alarm
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    #pragma warning disable 618
    public struct ALARM_STATE_3
    {
        public Int32 lAlarmNo;
        /// <summary>
        /// Marshalled as a 4 byte integer because ALARM_MODE has an int base type.
        /// </summary>
        public ALARM_MODE AMState;
        public DateTime dTimeStamp;
        /// <summary>
        /// BStr fields are allocated as COM strings and must be freed by whichever side owns the
        /// memory.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrUser;
        [MarshalAs(UnmanagedType.BStr)]
        public String bstrMachine;
    };
    #pragma warning restore 618
}
