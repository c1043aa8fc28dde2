/*
 * Declares the vtable for user and log-on management, where the AuthorizationMode getter takes the
 * first slot ahead of the methods, so the declaration order must match the native one. A failing
 * HRESULT throws, while the int results carry the native status. Users are addressed by name, and
 * the code argument travels as an in/out VARIANT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// User management of the native runtime: users, passwords, log-on and log-off. Results are
    /// the native status codes (0 is success); the code is passed as a VARIANT by reference.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("5218ACB5-452F-49D2-86A7-63BC59361809")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVWUserMgt
    {
        /// <summary>0: the runtime's own user management, else the operating system's.</summary>
        int AuthorizationMode
        {
            // The property getter takes a vtable slot just as a method would.
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Old and new passwords go as BSTRs; the int result is the retval status.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ChangePassword([In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In, MarshalAs(UnmanagedType.BStr)] string bstrOldPassword, [In, MarshalAs(UnmanagedType.BStr)] string bstrNewPassword);

        /// <summary>
        /// varCode is sent and then replaced by whatever the native side writes back; eState
        /// crosses as its underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddUser([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPassword, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In, MarshalAs(UnmanagedType.BStr)] string bstrComment, [In] int nGroupID, [In] DateTime dtDeactivation, [In] VWEUserState eState, [In, Out] ref object varCode);

        /// <summary>
        /// Has the same parameters and VARIANT code handling as AddUser.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int ChangeUser([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPassword, [In, MarshalAs(UnmanagedType.BStr)] string bstrFullName, [In, MarshalAs(UnmanagedType.BStr)] string bstrComment, [In] int nGroupID, [In] DateTime dtDeactivation, [In] VWEUserState eState, [In, Out] ref object varCode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int RemoveUser([In, MarshalAs(UnmanagedType.BStr)] string bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetUserState([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] VWEUserState eState);

        /// <summary>
        /// The full name comes back as an out BSTR that the marshaler frees after copying it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetUser([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.BStr)] out string pbstrFullName, out int pnGroupID, [In, Out] ref object varCode);

        /// <summary>
        /// pdtDeactivation arrives from a native DATE, and peState from its underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetExtUserInfo([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.BStr)] out string pbstrFullName, [MarshalAs(UnmanagedType.BStr)] out string pbstrComment, out VWEUserState peState, out int pnRemainingLogons, out DateTime pdtDeactivation, out int pnRenewDays);

        /// <summary>
        /// Returns six parallel raw native arrays, including ppUnused, which the caller converts by
        /// index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumUsers([In] int nGroupID, out IntPtr ppNames, out IntPtr ppFullNames, out IntPtr ppComments, out IntPtr ppUnused, out IntPtr ppGroups, out IntPtr ppCodes);

        /// <summary>
        /// The machine name goes along with the name and password, and varCode is exchanged in both
        /// directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int VerifyUser([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPassword, [In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In, Out] ref object varCode);

        /// <summary>
        /// pnDisplayView is an extra output next to the status and the VARIANT code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int LogOn([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPassword, [In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, out int pnDisplayView, [In, Out] ref object varCode);

        /// <summary>
        /// bAuto is a bool, so it uses the COM interop default of VARIANT_BOOL, unlike the int
        /// flags used elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int LogOff([In, MarshalAs(UnmanagedType.BStr)] string bstrMachine, [In] bool bAuto);
    }
}
