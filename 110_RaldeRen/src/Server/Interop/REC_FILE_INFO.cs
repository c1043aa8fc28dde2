/*
 * Describes a recipe file by location, file name, description, user, machine and timestamp, with
 * the five strings passed as BSTRs and 8-byte packing.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct REC_FILE_INFO
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrLocation;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrFile;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrDescription;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrUser;
		[MarshalAs(UnmanagedType.BStr)]
		public string bstrMachine;
		/// <summary>
		/// A DateTime field marshals as an OLE DATE double.
		/// </summary>
		public DateTime dTimeStamp;
	}
}
