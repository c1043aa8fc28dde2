/*
 * Pairs a value with a timestamp and a quality word, using 8-byte packing.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct QUALIFIED_VALUE
	{
		public DateTime dTimeStamp;
		public ushort wQuality;
		/// <summary>
		/// The value marshals as a VARIANT.
		/// </summary>
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vValue;
	}
}
