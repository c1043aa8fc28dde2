/*
 * Declares the dual COM interface with the IID below. It reads an item's extended info string with
 * its max and min doubles, and reads a named property as a VARIANT boxed in an object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, Guid("0714AC83-E703-4785-93A8-4ACF416A9F58"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IVWItemInfo
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetExtItemInfo([In] int lItemHandle, out double pdftMaxVal, out double pdftMinVal);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetProperty([In] int lItemHandle, [In, MarshalAs(UnmanagedType.BStr)] string bstrProperty, [MarshalAs(UnmanagedType.Struct)] out object pvValue);

}
