using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Alarm commands from a client to the native alarm server: set, clear and acknowledge alarms by id, name, group or class.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("60B536AD-4D9F-4B6A-95C4-236FD56038D2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAlarmToServer3
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnect([In] uint dwClientCookie);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAlarm3([In] int lAlarmID, [In] DateTime dtTimestamp, [In, Out] ref object textParams, [In, Out] ref object alarmParams, [In, Out] ref object customParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAlarmByName3([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp, [In, Out] ref object textParams, [In, Out] ref object alarmParams, [In, Out] ref object customParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNewAlarm3([In] int lAlarmID, [In, MarshalAs(UnmanagedType.BStr)] string bstrGroupFullName, [In, MarshalAs(UnmanagedType.BStr)] string bstrClassName, [In] int nPriority, [In, MarshalAs(UnmanagedType.BStr)] string bstrText, [In] DateTime dtTimestamp, [In, Out] ref object textParams, [In, Out] ref object alarmParams, [In, Out] ref object customParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearAlarm([In] int lAlarmID, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearAlarmByName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearAll([In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearGroupByName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearClassByName([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AcknowledgeAll([In] uint dwClientCookie, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AcknowledgeGroupByName([In] uint dwClientCookie, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AcknowledgeClassByName([In] uint dwClientCookie, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AcknowledgeAlarm([In] uint dwClientCookie, [In] int lAlarmID, [In] DateTime dtTimestamp);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AcknowledgeAlarmByName([In] uint dwClientCookie, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] DateTime dtTimestamp);

        /// <summary>
        /// Returns the number of alarm classes; the native MSGCLASS_TRANSFER array is freed by the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetMsgClasses(out IntPtr ppClasses);

        /// <summary>
        /// Returns the number of alarm groups; the native GROUP_TRANSFER array is freed by the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetGroups(out IntPtr ppGroups);
    }
}
