/*
 * Declares an IUnknown-based COM interface of commands keyed by an archive ID, several also taking
 * a trend ID, counts and raw pointers. Every member except AddTrend uses PreserveSig, so they
 * return the raw HRESULT and raise no exception on failure. Callers must test that value
 * themselves.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    [ComImport]
    [Guid("69271FA0-E703-11D4-8549-0080C8462341")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITrendControl
    {
        /// <summary>
        /// Without PreserveSig, the int returned here is the native out-value and a failing HRESULT
        /// is thrown as a COMException. Both IntPtr arguments are passed untouched, so the caller
        /// owns their memory.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddTrend([In] int lArchiveID, [In] int lColumns, [In] IntPtr pbstrColumnNames, [In] IntPtr pvColumnEntries, [In] int bStore);

        /// <summary>
        /// The return is the HRESULT itself, where negative means failure and zero is S_OK, so an
        /// ignored result hides errors silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int DeleteTrend([In] int lArchiveID, [In] int lTrendID);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int Start([In] int lArchiveID);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int Stop([In] int lArchiveID);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int Reset([In] int lArchiveID);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int NewFile([In] int lArchiveID, [In][MarshalAs(UnmanagedType.BStr)] string bstrFilename);

        /// <summary>
        /// Nothing here checks that lTrends agrees with the memory at plTrendID, and the native
        /// side receives both exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int RecordOneSample([In] int lArchiveID, [In] int lTrends, [In] IntPtr plTrendID);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int SetScantime([In] int lArchiveID, [In] int lScantime, [In] int bStore);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int SetAuthorizationLevel([In] int lArchiveID, [In] int lAuthorizationLevel, [In] int bStore);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int SetVisualParameters([In] int lArchiveID, [In] int lTrendID, [In] int lColumns, [In] IntPtr pbstrColumnNames, [In] IntPtr pvColumnEntries, [In] int bStore);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int SetFilePath([In] int lArchiveID, [In][MarshalAs(UnmanagedType.BStr)] string bstrPath);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        int SetRedundancyPath([In] int lArchiveID, [In][MarshalAs(UnmanagedType.BStr)] string bstrPath);
    }
}
