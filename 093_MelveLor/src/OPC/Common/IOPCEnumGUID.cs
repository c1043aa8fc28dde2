/*
 * Imports a typed GUID enumerator whose Next fills a managed Guid array, so no pointer handling is
 * needed.
 */
namespace OPC.Common
{
	using System;
	using System.Runtime.InteropServices;

	[
		ComImport,
		Guid("55C382C8-21C7-4E88-96C1-BECFB1E3F483"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IOPCEnumGUID
	{
		/// <summary>
		/// Pass an array of at least celt entries; only the first pceltFetched are set.
		/// </summary>
		void Next(
			[In]  Int32  celt,
			[Out, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.Struct)]
			Guid[] rgelt,
			[Out]  out Int32  pceltFetched
		);

		void Skip(
			[In]  Int32  celt
		);

		void Reset();

		void Clone(
			[Out, MarshalAs(UnmanagedType.Interface)]
			out IOPCEnumGUID ppenum
		);
	}
}
