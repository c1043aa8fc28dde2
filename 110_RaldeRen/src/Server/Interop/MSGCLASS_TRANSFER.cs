/*
 * Carries one message class across COM in declaration order with 4-byte packing: four back colors,
 * four fore colors, event and handling codes, four icon streams, an ID, four signs, a name and a
 * text ID.
 */
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct MSGCLASS_TRANSFER
	{
		public int lBackColor1;
		public int lBackColor2;
		public int lBackColor3;
		public int lBackColor4;
		public int lForeColor1;
		public int lForeColor2;
		public int lForeColor3;
		public int lForeColor4;
		public int lEvent;
		public int lHandling;
		/// <summary>
		/// Each icon marshals as a COM interface pointer, so a null field crosses as a null
		/// pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.Interface)]
		public System.Runtime.InteropServices.ComTypes.IStream pIcon1;
		[MarshalAs(UnmanagedType.Interface)]
		public System.Runtime.InteropServices.ComTypes.IStream pIcon2;
		[MarshalAs(UnmanagedType.Interface)]
		public System.Runtime.InteropServices.ComTypes.IStream pIcon3;
		[MarshalAs(UnmanagedType.Interface)]
		public System.Runtime.InteropServices.ComTypes.IStream pIcon4;
		public int lID;
		public int lSign1;
		public int lSign2;
		public int lSign3;
		public int lSign4;
		/// <summary>
		/// The name crosses as a BSTR that the marshaler allocates.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrName;
		public int lTextID;
	}
}
