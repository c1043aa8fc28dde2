/*
 * IUnknown-based COM interface that receives new alarms and alarm changes; each method takes a
 * count and a raw pointer, so the receiver must read that many records from unmanaged memory
 * itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    [ComImport()]
    [Guid("3718C4A4-E703-4F85-902D-6F6D5CDF296A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAlarmFromServer3
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnNewAlarmX(
           [In] Int32 nAlarmCount,
           [Out, In] IntPtr pAlarms
        );

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnAlarmChangeX(
           [In] Int32 nAlarmCount,
           [Out, In] IntPtr pStates
        );

        /// <summary>
        /// The X and 3 variants have identical signatures, so only the method that is called tells
        /// them apart.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnNewAlarm3(
           [In] Int32 nAlarmCount,
           [Out, In] IntPtr pAlarms
        );

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnAlarmChange3(
           [In] Int32 nAlarmCount,
           [Out, In] IntPtr pStates
        );
    }
}
