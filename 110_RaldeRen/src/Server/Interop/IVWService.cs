/*
 * Declares a COM interface for initialising, starting, pinging, stopping and shutting down a
 * server. None of its methods use PreserveSig, so a failing HRESULT becomes a managed exception
 * instead of a return code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("3CF6D3E1-E703-11D2-97EA-00A024A8F6A1")]
	public interface IVWService
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SInitServer(long lParam, out SERVER_STATE pServerState);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SExitServer();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SVersionInfo([MarshalAs(UnmanagedType.BStr)] out string pbstrDescription, [MarshalAs(UnmanagedType.BStr)] out string pbstrVersion);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SPing(out long plLiveCounter, out SERVER_STATE pServerState);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SShutDown(int nMode);

		/// <summary>
		/// The state is passed by ref here, unlike the out in SInitServer, so the caller's current
		/// value goes in and may be overwritten. lParam is a 64-bit long.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SStartServer(long lParam, ref SERVER_STATE pServerState);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SStopServer();
	}
}
