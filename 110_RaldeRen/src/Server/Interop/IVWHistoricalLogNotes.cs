using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Notes on entries of a historical log file. The Get methods return the count and hand over native arrays that the caller converts and frees.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("1D86BC31-1593-442E-8C85-39D0C6F1BAFE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVWHistoricalLogNotes
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddLogNote([In] uint dwClientCookie, [In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nHistoricalLogID, [In] DateTime dtTimestamp, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveLogNote([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nNoteID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ChangeLogNote([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nNoteID, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetLogNotes([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In] int nHistoricalLogID, out IntPtr ppNoteIDs, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppNotes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetLogFileNotes([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dtFrom, [In] DateTime dtTo, out IntPtr ppNoteIDs, out IntPtr ppHistoricalLogIDs, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppNotes);
    }
}
