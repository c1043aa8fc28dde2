/*
 * Declares the dual COM interface with the IID below. It lists log files, reads or sets the log
 * path, starts a new file, and reads a file's time range. It also fetches entries filtered by
 * categories, user, machine, file and time. Bulk results leave as raw nint addresses that the
 * runtime does not marshal, so callers read them with Marshal or unsafe code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("8C093B5A-E703-4942-B624-ECFE26E2F8A5")]
public interface IVWHistoricalLogs2
{

    /// <summary>
    /// ref passes plCatIDs by address, so the native side receives a pointer to the int. The eleven
    /// nint outputs are addresses whose element layout is set natively.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetLogData([In] uint dwClientCookie, [In] int lRequiredCategories, [In] ref int plCatIDs, [In] uint lcidCurrent, [In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dFromStamp, [In] DateTime dToStamp, [In] int bAsync, out nint pplCatIDs, out nint pplEvents, out nint ppbstrUsers, out nint ppdTimeStamps, out nint ppbstrTexts, out nint ppbstrParams1, out nint pplParams2, out nint ppbstrHistoricalFilenames, out nint pplLogIDs, out nint ppbHasNotes, out nint ppvArgs);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int EnumLogFiles(out nint ppbstrFilename);

    [MethodImpl(MethodImplOptions.InternalCall)]
    void NewLogFile([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLogFilePath();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetLogFilePath([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCurrentLogFile();

    [MethodImpl(MethodImplOptions.InternalCall)]
    void LogFileInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, out DateTime pdFromStamp, out DateTime pdToStamp);

    /// <summary>
    /// Unlike GetLogData, it returns nothing and takes its category and event lists as raw nint
    /// pointers.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetLogData2([In] uint dwClientCookie, [In] int lTransactionID, [In] int lRequiredCategories, [In] nint plCatIDs, [In] int lRequiredEvents, [In] nint plEvents, [In] uint lcidCurrent, [In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In] DateTime dFromStamp, [In] DateTime dToStamp);
}
