/*
 * Declares a one-method dual COM interface with the IID below that carries a project string, an
 * OLE DATE stamp and a SERVER_STATE value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop;


[ComImport, Guid("36EF9B82-E703-11D2-97EA-00A024A8F6A1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IVWEMEvents
{

    [MethodImplAttribute(MethodImplOptions.InternalCall)]
    void ProjectRunning([MarshalAs(UnmanagedType.BStr)] string bstrProject, DateTime dTimeStamp, SERVER_STATE ServerState);

}
