/*
 * Declares the dual COM interface with the IID below. It looks up a unit ID by name, item ID
 * string or item handle, and reads that unit's conversion values and names. It also converts an
 * item's value in both directions. Raw and cooked values cross as VARIANTs, so their managed types
 * pick the VARTYPE.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, Guid("7C1A9017-E703-4CA8-A97D-780CAA9ED194"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IVWDisplayUnit
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    int GetDisplayUnitFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    int GetDisplayUnitFromItemID([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    int GetDisplayUnitFromItemHandle([In] int lItemHandle);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void GetDisplayUnitConversionValues([In] int lUnitID, [In] int lSwitchID, out double pdftX1, out double pdftX2, out double pdftY1, out double pdftY2, out int plDecPointDisp, [MarshalAs(UnmanagedType.BStr)] out string pbstrText);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    int GetUnitInfo([In] int lUnitID, [MarshalAs(UnmanagedType.BStr)] out string pbstrName, [MarshalAs(UnmanagedType.BStr)] out string pbstrSwitch);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object CalculateValue([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID, [In] uint lcidCurrent, [In, MarshalAs(UnmanagedType.Struct)] object vRawValue, out int plDecPoint, [MarshalAs(UnmanagedType.BStr)] out string pbstrUnitText);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object ReverseCalculateValue([In, MarshalAs(UnmanagedType.BStr)] string bstrItemID, [In] uint lcidCurrent, [In, MarshalAs(UnmanagedType.Struct)] object vCookedValue, [In] ushort vtRequested);

}
