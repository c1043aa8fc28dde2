/*
 * Declares the dual COM interface with the IID below. It stores a user name or a uint cookie
 * against a machine string, and it reads the user or the machine back by cookie; every string is a
 * BSTR.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, Guid("F7BA80A3-E703-4CA3-9A03-451926D9F337"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IVWCookieInfo
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void SetUser([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void SetCookie([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In] uint dwCookie);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetUser([In] uint dwCookie);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMachine([In] uint dwCookie);

}
