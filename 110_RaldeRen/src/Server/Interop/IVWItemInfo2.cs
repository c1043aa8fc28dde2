/*
 * Declares the dual COM interface with the IID below. It returns a VARIABLE_INFO for one item
 * name, or a raw nint for a list of names.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("00FB2243-E703-47CC-B5A7-B5E457525E19")]
public interface IVWItemInfo2
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    VARIABLE_INFO GetExtItemInfo2([In, MarshalAs(UnmanagedType.BStr)] string bstrItemName);

    /// <summary>
    /// SizeParamIndex = 1 points at lSize, so lSize should equal pbstrItemNames.Length, for example
    /// 3 for three names.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    nint GetExtItemInfos2([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr, SizeParamIndex = 1)] string[] pbstrItemNames, [In] int lSize);
}
