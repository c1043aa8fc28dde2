/*
 * Holds a value as 16 raw bytes stored inline, with the struct size fixed at 16.
 */
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8, Size = 16)]
	public struct VISIVARIANT
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] value;
	}
}
