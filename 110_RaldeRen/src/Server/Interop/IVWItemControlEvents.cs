/*
 * Declares the dual COM interface with the IID below. Its two methods report read and write
 * results for a batch of item handles, with an overall HRESULT, a transaction ID and per-item
 * buffers passed as raw IntPtr.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, Guid("6D0711EC-E703-4E76-8893-FCF705E34743"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IVWItemControlEvents
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void OnReadItemsResult([In, MarshalAs(UnmanagedType.Error)] int hr, [In] int lItems, [In] IntPtr plItemHandles, [In] IntPtr plClientHandles, [In] IntPtr pvValues, [In] IntPtr pwQualities, [In] IntPtr pftTimestamps, [In] IntPtr pErrors, [In] int lTransactionID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void OnWriteItemsResult([In, MarshalAs(UnmanagedType.Error)] int hr, [In] int lItems, [In] IntPtr plItemHandles, [In] IntPtr plClientHandles, [In] IntPtr pErrors, [In] int lTransactionID);

}
