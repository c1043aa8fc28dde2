/*
 * Names a unit class by a BSTR name and an int ID, along with its variable name and an int unit
 * type. VARIABLE_INFO embeds it twice inline.
 */
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct UNIT_CLASS_INFO
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrName;
		public int nID;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrVariableName;
		public int nUnitType;
	}
}
