/*
 * Holds one trend's ID and sample count together with its X, Y and S data, each passed as a
 * VARIANT.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct TREND_DATA
	{
		public int lTrendID;
		public int lSamples;
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vX;
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vY;
		[MarshalAs(UnmanagedType.Struct)]
		public System.Object vS;
	}
}
