/*
 * Declares the dual COM interface with the IID below. Through it, managed code starts and stops a
 * native engine with a mode and project string, reads and writes numbered values and arrays,
 * connects and disconnects cookies, adds and releases forms, queries object and variable info, and
 * sets or clears system alarms. Strings cross as BSTRs, object parameters as VARIANTs and DateTime
 * values as OLE DATEs. No method uses PreserveSig, so a failing HRESULT comes back as a thrown
 * COMException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


/// <summary>
/// The Guid must equal the native IID, because casting a COM object to this type queries for it.
/// The dual layout puts these methods after the IDispatch slots in declaration order, so reordering
/// or inserting members calls the wrong native function.
/// </summary>
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("5BE21341-E703-11D2-97EA-00A024A8F6A1")]
public interface IVWControl
{

    /// <summary>
    /// InternalCall leaves the body to the runtime, which dispatches the call through the COM
    /// vtable slot.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void StartEngine([In] uint dwReserved, [In] ENGINE_MODE Mode, [In, MarshalAs(UnmanagedType.BStr)] string bstrProject);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetRunMode(out int pnLoadMode, out int pnRunMode);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetActualProject([MarshalAs(UnmanagedType.BStr)] out string pbstrProject);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void SetValue([In] int nVarNo, [In] VISIVARIANT vvValue, [In, MarshalAs(UnmanagedType.BStr)] string bstrText);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetValue([In] int nVarNo, out VISIVARIANT pvvValue, [MarshalAs(UnmanagedType.BStr)] out string pbstrText);

    /// <summary>
    /// Six values come back from one call; the marshaler turns each out BSTR into a managed string.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void CheckInByName([In] uint dwCookie, [In, MarshalAs(UnmanagedType.BStr)] string bsName, [In] MESSAGE_MODE MessageMode, [In] int lHandle, out int pnVarNo, out int pnVarType, out int pnDrvType, out int pnVarCount, out VISIVARIANT pvvValue, [MarshalAs(UnmanagedType.BStr)] out string pbstrText);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void CheckInByNo([In] uint dwCookie, [In] int nVarNo, [In] MESSAGE_MODE MessageMode, [In] int lHandle, out VISIVARIANT pvvValue, [MarshalAs(UnmanagedType.BStr)] out string pbstrText);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void CheckOut([In] uint dwCookie, [In] int nVarNo);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void AddRunningForm([In, MarshalAs(UnmanagedType.BStr)] string bstrForm, out int pnFormID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void ReleaseRunningForm([In] int nFormID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void Connect([In] uint dwClientCookie);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void Disconnect([In] uint dwClientCookie);

    /// <summary>
    /// vtValue travels as a VARIANT, so the managed type picks the VARTYPE the native side
    /// receives; for example, an int[] becomes a SAFEARRAY of VT_I4.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void SetArray([In] int nVarNo, [In] int nOffset, [In] int nCount, [In, MarshalAs(UnmanagedType.Struct)] object vtValue);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetArray([In] int nVarNo, [In] int nOffset, [In] int nCount, [MarshalAs(UnmanagedType.Struct)] out object pvtValue);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetObjectInfo([In] int nOCTypeMask, out int pnCount, [MarshalAs(UnmanagedType.Struct)] out object pvtInfo);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetVarInfo(out int pnStructCount, out int pnVarCount, [MarshalAs(UnmanagedType.Struct)] out object pvtInfo);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void StopEngine([In] uint dwReserved);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void SetSystemAlarm([In] int nAlarmNo, [In] int nPrior, [In, MarshalAs(UnmanagedType.BStr)] string bsIndex, [In] DateTime dTimeStamp);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void ClearSystemAlarm([In] int nAlarmNo, [In] DateTime dTimeStamp);

    /// <summary>
    /// The int result is the native method's retval. [In][Out] ref sends plVersion's current value
    /// and copies back whatever the native side writes.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    int IsNewDatabase([In][Out] ref int plVersion);

}
