/*
 * Imports the OPC common COM interface for locale, error text and client name; only
 * QueryAvailableLocaleIDs hands back its HRESULT.
 */
using System;
using System.Runtime.InteropServices;


namespace OPC.Common
{
	#region comGUID
	[ComImport, Guid("F31DFDE2-07B6-11d2-B2D8-0060083BA1FB"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComVisible(true)]
	interface IOPCCommon
	{
		void SetLocaleID(
			[In] int dwLcid);

		void GetLocaleID(
			[Out] out int pdwLcid);

		/// <summary>
		/// pdwLcid points to pdwCount unmanaged ints, which the marshaler leaves for the caller to
		/// read.
		/// </summary>
		[PreserveSig]
		Int32 QueryAvailableLocaleIDs(
			[Out] out Int32	pdwCount,
			[Out] out IntPtr pdwLcid);

		void GetErrorString(
			[In] int dwError,
			[Out, MarshalAs(UnmanagedType.LPWStr)] out string ppString);

		void SetClientName(
		[In, MarshalAs(UnmanagedType.LPWStr)] string szName);
		
	}
	#endregion
}
