/*
 * Declares a COM interface whose two methods each take a rights count and a raw IntPtr, matching
 * the parameters of DisableRights and EnableRights in IVWRights.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("179A35BE-E703-468D-8E2C-6D03CCE3E371")]
	public interface IVWUserEvents
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnRightsDisabled([In] int lRightsCount, [In] IntPtr pbstrRights);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnRightsEnabled([In] int lRightsCount, [In] IntPtr pbstrRights);
	}
}
