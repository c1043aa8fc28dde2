/*
 * IUnknown-based COM interface whose single method returns an int result and hands back a raw
 * pointer to alarm definitions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComConversionLoss]
    [Guid("a1409a46-E703-4154-a232-a3899d631e02")]
    public interface IAlarmDefs
    {
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        int GetAlarmDefs(out IntPtr ppAlarms);
    }
}
