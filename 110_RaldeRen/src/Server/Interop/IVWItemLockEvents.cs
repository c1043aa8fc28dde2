using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
namespace RaldeRen.Server.Interop
{
	/// <summary>
	/// Callback interface that the client implements and the server calls after AddLockWatch, until
	/// RemoveLockWatch. Like every IUnknown interface here, its single slot must keep its signature
	/// and position. LockState carries the same three values that GetLockState returns.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("FBEABB90-E703-4AAC-A0F2-D8DE9EF05D6B")]
	/// <summary>Sperr-Informationen-Aktualisierung</summary>
	public interface IVWItemLockEvents
	{
		//
		// Zusammenfassung:
		//     Wird ausgeführt, wenn sich der Sperrzustand einer Variable ändert.
		//
		// Parameter:
		//   lItemHandle:
		//     Handle der Variablen, deren Sperrzustand sich geändert hat.
		//
		//   LockState:
		//     Neuer Sperrzustand: LOCK_STATE_UNLOCKED - Variable ist nicht gesperrt LOCK_STATE_LOCKED
		//     - Variable ist gesperrt LOCK_STATE_NOTEXISTING - Variable existiert nicht
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnLockStateChanged([In] int lItemHandle, [In] LOCK_STATE LockState);
	}
}
