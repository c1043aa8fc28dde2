/*
 * Declares a COM interface for managing named rights and assigning them to user groups. Rights are
 * named by BSTR strings, and groups are passed as raw ID arrays. Methods bind to vtable slots in
 * declaration order after IUnknown, so moving or inserting one shifts every later slot. Most
 * methods use PreserveSig and return the raw HRESULT, which callers must check.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("FA51B384-E703-4A5C-BA04-D1BE36641582")]
	[ComConversionLoss]
	public interface IVWRights
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int AddRight([In] USER_RIGHT Right);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int DeleteRight([In][MarshalAs(UnmanagedType.BStr)] string bstrRight);

		/// <summary>
		/// Without PreserveSig, the int is the native retval and a failing HRESULT surfaces as an
		/// exception. ppRights comes back as an unconverted pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int EnumRights(out IntPtr ppRights);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int GetRight([In][MarshalAs(UnmanagedType.BStr)] string bstrRight, out USER_RIGHT pRight);

		/// <summary>
		/// The rights arrive as a raw IntPtr instead of marshaled strings, so the caller builds the
		/// native memory itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int DisableRights([In] int lRightsCount, [In] IntPtr pbstrRights);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int EnableRights([In] int lRightsCount, [In] IntPtr pbstrRights);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int EnumUserGroupsToRight([In][MarshalAs(UnmanagedType.BStr)] string bstrRight, out IntPtr pplUserGroupIDs, out IntPtr ppUserGroups);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int AddRightToGroups([In][MarshalAs(UnmanagedType.BStr)] string bstrRight, [In] int lGroupsCount, [In] IntPtr plUserGroupIDs);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int RemoveRightFromGroups([In][MarshalAs(UnmanagedType.BStr)] string bstrRight, [In] int lGroupsCount, [In] IntPtr plUserGroupIDs);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int ChangeRightGroups([In][MarshalAs(UnmanagedType.BStr)] string bstrRight, [In] int lGroupsCount, [In] IntPtr plNewUserGroupIDs);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int ChangeRight([In] USER_RIGHT Right);
	}
}
