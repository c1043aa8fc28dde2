/*
 * Declares the dual COM interface with the IID below. It maps item ID strings to int handles and
 * back, and reads or sets an item's access string. It also reads, writes or changes the states of
 * a batch of handles, either synchronously or under a transaction ID. Batch arguments cross as
 * IntPtr, so the caller lays out and reads the native buffers itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


/// <summary>
/// ComConversionLoss flags that some native signatures could not be expressed in managed types;
/// batch data here travels as IntPtr.
/// </summary>
[ComImport, Guid("617D41AE-E703-489B-80A6-F287D915EDFF"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComConversionLoss()]
public interface IVWItemControl
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    int ItemID2Handle([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string Handle2ItemID([In] int lItemHandle);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetItemAccess([In] int lItemHandle);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void SetItemAccess([In] int lItemHandle, [In, MarshalAs(UnmanagedType.BStr)] string bstrNewAccess);

    /// <summary>
    /// bool parameters marshal as VARIANT_BOOL by default in COM interop. The IntPtr return is the
    /// native retval.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    IntPtr ReadSyncItems([In] uint dwCtrlCookie, [In] int lItems, [In] IntPtr plItemHandles, [In] bool bAvoidCache, [In] bool bInitialRead, out nint ppvValues, out nint ppwQualities, out nint ppftTimestamps);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    IntPtr WriteSyncItems([In] uint dwCtrlCookie, [In] int lItems, [In] IntPtr plItemHandles, [In] IntPtr pvValues);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void ReadAsyncItems([In] uint dwCookie, [In] uint dwCtrlCookie, [In] int lItems, [In] IntPtr plItemHandles, [In] bool bAvoidCache, [In] int lTransactionID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void WriteAsyncItems([In] uint dwCookie, [In] uint dwCtrlCookie, [In] int lItems, [In] IntPtr plItemHandles, [In] IntPtr pvValues, [In] int lTransactionID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    IntPtr ChangeItemStates([In] uint dwCtrlCookie, [In] int lItems, [In] IntPtr plItemHandles, [In] IntPtr plClientHandles, [In] IntPtr pbActivations);
}
