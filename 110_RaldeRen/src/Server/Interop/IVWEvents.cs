/*
 * Declares the dual COM interface with the IID below. Its four methods carry a value change, an
 * init-ready stamp, and system-alarm set and clear notices, each stamped with a DateTime marshaled
 * as an OLE DATE.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, Guid("5BE21343-E703-11D2-97EA-00A024A8F6A1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IVWEvents
{

    /// <summary>
    /// vValue is a VARIANT, so a SAFEARRAY inside it arrives as a boxed managed array.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void OnValueChange([In] int nVarCount, [In, MarshalAs(UnmanagedType.Struct)] object vValue, [In] DateTime dTimeStamp);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void OnInitReady([In] DateTime dTimeStamp);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void OnSetSystemAlarm([In] int nAlarmNo, [In] int nPrior, [In, MarshalAs(UnmanagedType.BStr)] string bsIndex, [In] DateTime dTimeStamp);

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void OnClearSystemAlarm([In] int nAlarmNo, [In] DateTime dTimeStamp);

}
