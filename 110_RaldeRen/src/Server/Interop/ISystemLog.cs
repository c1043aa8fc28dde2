using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// System log of the native runtime's manager object (Communicator.SystemLog writes its
    /// entries there). Declared from the Communicator's call; the IID of the native type library
    /// is not in the tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("0E4C2D1A-6B7F-4C2E-9E61-3D2A8F51C7B4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISystemLog
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TraceIt([In, MarshalAs(UnmanagedType.BStr)] string bstrSource, [In, MarshalAs(UnmanagedType.BStr)] string bstrText);
    }
}
