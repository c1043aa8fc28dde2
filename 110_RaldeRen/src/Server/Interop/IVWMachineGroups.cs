using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Assigns user groups to client machines. Results are VWResult codes; the Enum methods return the count and hand over native arrays.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("9311C645-8443-4F30-B8F4-AF90D401900D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVWMachineGroups
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetUserGroupsForMachine([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In] int cNumUsers, [In] IntPtr pUsers, [In] IntPtr pGroupIDs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetMachineGroupsForUser([In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] int cNumGroups, [In] IntPtr pGroupIDs, [In] IntPtr pMachines);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumUserGroupsForMachine([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, out IntPtr ppUserNames, out IntPtr ppGroupIDs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumMachineGroupsForUser([In, MarshalAs(UnmanagedType.BStr)] string bstrUser, out IntPtr ppGroupIDs, out IntPtr ppMachines);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int MGDeleteUserOnMachine([In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In, MarshalAs(UnmanagedType.BStr)] string bstrMachine);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int MGDeleteMachine([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int MGDeleteUserGroup([In] int nGroupID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int MGDeleteUser([In, MarshalAs(UnmanagedType.BStr)] string bstrUser);
    }
}
