using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Notes on entries of a historical alarm file. The Get methods return the count and hand over native arrays that the caller converts and frees.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("C7427802-A8CC-44E8-836E-504A604AD549")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHistoricalAlarmNotes
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddAlarmNote([In] uint dwClientCookie, [In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nHistoricalAlarmID, [In] DateTime dtTimestamp, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAlarmNote([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nNoteID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ChangeAlarmNote([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nNoteID, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetAlarmNotes([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nHistoricalAlarmID, out IntPtr ppNoteIDs, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppNotes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetFileNotes([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dtFrom, [In] DateTime dtTo, out IntPtr ppNoteIDs, out IntPtr ppAlarmIDs, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppNotes);
    }
}
