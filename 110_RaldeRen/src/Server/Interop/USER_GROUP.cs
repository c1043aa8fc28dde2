/*
 * Describes a user group with 4-byte packing: name, comment, text ID, auto-logoff, rights, level,
 * failed-logon limit, delete guard and password renewal.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[System.Runtime.InteropServices.ComConversionLoss()]
	public struct USER_GROUP
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrGroupName;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrGroupNameComment;
		public int lTextID;
		public int lAutoLogoff;
		/// <summary>
		/// The marshaler passes this pointer through unchanged, so code must read whatever it
		/// points to by hand.
		/// </summary>
		[System.Runtime.InteropServices.ComConversionLoss()]
		public System.IntPtr pbstrRights;
		public int lRightsCount;
		public int lLevel;
		public int lInvalidateAfterFailedLogOns;
		/// <summary>
		/// This is a 2-byte integer flag, not a marshaled bool.
		/// </summary>
		public short bDontDelete;
		public int lRenewPassword;
	}
}
