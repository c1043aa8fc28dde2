/*
 * Pairs a recipe member name, passed as a BSTR, with an unsigned error code.
 */
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct RECIPE_MEMBER_RESULT
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrMember;
		public uint dwError;
	}
}
