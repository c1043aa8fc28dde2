/*
 * Declares a COM interface for mapping user-group names to IDs, editing groups, reading their
 * rights and level, and changing which rights a group holds. Edits return raw HRESULTs through
 * PreserveSig. Lookups let the runtime throw on failure and hand back their value directly. Method
 * order fixes the vtable layout, so it must not change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("88C85B5D-E703-48D2-860B-F2F5EF84C953")]
	[ComConversionLoss]
	public interface IVWUserGroups
	{
		/// <summary>
		/// The int is the native retval, so any failure arrives as an exception instead of as a
		/// special ID value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int UserGroup2ID([In][MarshalAs(UnmanagedType.BStr)] string bstrUserGroupName);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		string ID2UserGroup([In] int lUserGroupID);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int AddUserGroup([In] USER_GROUP UserGroup, out int plUserGroupID);

		/// <summary>
		/// bUseRights has no MarshalAs attribute, so default COM marshaling sends this managed bool
		/// as a VARIANT_BOOL.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int ChangeUserGroup([In] int lUserGroupID, [In] USER_GROUP ChangedUserGroup, [In] bool bUseRights);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int DeleteUserGroup([In] int lUserGroupID);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int GetUserGroup([In] int lUserGroupID, out USER_GROUP pUserGroup);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetUserRights([In] int lUserGroupID, out IntPtr ppRights);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetUserLevel([In] int lUserGroupID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		int EnumUserGroups(out IntPtr pplUserGroupIDs, out IntPtr ppUserGroups);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int AddRightsToGroup([In] int lUserGroupID, [In] int lRightsCount, [In] IntPtr pbstrRights);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int RemoveRightsFromGroup([In] int lUserGroupID, [In] int lRightsCount, [In] IntPtr pbstrRights);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int ChangeGroupRights([In] int lUserGroupID, [In] int lRightsCount, [In] IntPtr pbstrNewRights);
	}
}
