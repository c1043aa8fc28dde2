/*
 * Imports a COM enumerator of GUIDs for use through runtime interop, so failing HRESULTs are
 * raised as exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace OPC.Common
{
	#region comGUID

	[ComImport, Guid("0002E000-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	interface IEnumGUID 
	{
		/// <summary>
		/// rgelt must have room for celt GUIDs, and pceltFetched tells how many were written into
		/// it.
		/// </summary>
		void Next(
			[In] int celt,
			[In] IntPtr rgelt,
			[Out] out int pceltFetched);

		void Skip(
			[In] int celt);

		void Reset();

		void Clone(
			[Out, MarshalAs(UnmanagedType.IUnknown)] out object ppUnk);
	}
	#endregion
}
