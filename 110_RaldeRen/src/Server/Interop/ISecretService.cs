using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Licence service of the native runtime's communicator. GetALicenseToSolder returns the
    /// licence number that Communicator.EvalLicense maps (0-999999 granted, 1000000 too many
    /// clients, 2000000 hard lock, below 0 invalid); ReleaseLicense gives it back.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("AEA55C43-C179-447C-94DD-DC17696DEB6C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISecretService
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetALicenseToSolder([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In] int nAccessMode, [In, MarshalAs(UnmanagedType.BStr)] string bstrProject, [In, MarshalAs(UnmanagedType.BStr)] string bstrReserved, [In] int nReserved);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReleaseLicense([In] int nLicense);
    }
}
