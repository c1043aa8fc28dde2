using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
namespace RaldeRen.Server.Interop
{
	/// <summary>
	/// IUnknown-only COM interface for locking process variables. The runtime calls its methods by
	/// vtable slot in the order they are declared, so reordering, inserting or removing a member
	/// calls the wrong native function. None of its methods is marked PreserveSig. A failing
	/// HRESULT therefore surfaces as a COMException, and a declared return value is the native
	/// [retval] output, not a status code. Every method takes the client cookie first, and the
	/// existing comments say to pass zero. ReadLockedItem and WriteLockedItem move their value as a
	/// VARIANT, which .NET exposes as object. GetLockState can report LOCK_STATE_NOTEXISTING for an
	/// unknown handle.
	/// </summary>
	[ComImport]
	[Guid("C9E36F0C-E703-4CA2-8546-0D363388EDAC")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	/// <summary>Zugriff auf die Verwaltungsinformationen</summary>
	public interface IVWItemLock
	{
		/// <summary>
		/// Locks the variable behind lItemHandle for this client. It stays locked until UnlockItem
		/// is called for the same handle or UnlockClient releases all of the client's locks.
		/// Because the method is not PreserveSig, a lock that cannot be obtained within lTimeout
		/// arrives as an exception, not as a return code.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void LockItem([In] uint dwClientCookie, [In] int lItemHandle, [In] int lTimeout);
		//
		// Zusammenfassung:
		//     Hebt eine Sperre für eine Variable auf, die durch IVWItemLock::LockItem gesperrt
		//     wurde.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lItemHandle:
		//     Handle der Variable, deren Sperre aufgehoben werden soll.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void UnlockItem([In] uint dwClientCookie, [In] int lItemHandle);
		//
		// Zusammenfassung:
		//     Überprüft den aktuellen Sperrzustand einer Variable.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lItemHandle:
		//     Handle der Variable, deren Sperrzustand abgefragt werden soll.
		//
		// Rückgabewerte:
		//     LOCK_STATE_UNLOCKED - wenn die Variable existiert und nicht gesperrt ist LOCK_STATE_LOCKED
		//     - wenn die Variable existiert und gesperrt ist LOCK_STATE_NOTEXISTING - wenn die
		//     Variable (lItemHandle) nicht existiert
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		LOCK_STATE GetLockState([In] uint dwClientCookie, [In] int lItemHandle);
		//
		// Zusammenfassung:
		//     Registriert den Client als Sperr-Watcher für eine Variable. Das Steuerelement
		//     pActiveXCtrl wird dabei als Sperr-Watcher eingerichtet.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lItemHandle:
		//     Handle der Variablen, für die der Sperr-Watcher eingerichtet werden soll.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddLockWatch([In] uint dwClientCookie, [In] int lItemHandle);
		//
		// Zusammenfassung:
		//     Hebt die Watch-Sperre des mit IVWItemLock::AddLockWatch registrierten Clients
		//     auf.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lItemHandle:
		//     Handle einer Variable, auf der die Watch-Sperre des Clients aufgehoben werden
		//     muss.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void RemoveLockWatch([In] uint dwClientCookie, [In] int lItemHandle);
		//
		// Zusammenfassung:
		//     Ermöglicht einem Dienst das Lesen eines von einem anderen Client gesperrten Werts.
		//     Dabei darf die Sperre auch von einem Dienst stammen.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lItemHandle:
		//     Handle der Variablen, deren Wert gelesen werden soll.
		//
		//   bAvoidCache:
		//     BOOL-Flag, das angibt (TRUE), ob eine Variable, für die ein OPC Server die Verwendung
		//     eines OPC-Cache unterstützt, auf Geräteebene gelesen oder vom Cache abgerufen
		//     werden soll.
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		object ReadLockedItem([In] uint dwClientCookie, [In] int lItemHandle, [In] bool bAvoidCache);
		//
		// Zusammenfassung:
		//     Ermöglicht einem Dienst das Schreiben eines von einem anderen Client gesperrten
		//     Werts. Dabei darf die Sperre auch von einem Dienst stammen.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lItemHandle:
		//     Handle der Variablen, deren Wert geschrieben werden soll.
		//
		//   vValue:
		//     Wert, der in die Variable geschrieben werden soll.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void WriteLockedItem([In] uint dwClientCookie, [In] int lItemHandle, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
		//
		// Zusammenfassung:
		//     Entsperrt sämtliche Sperren eines Clients.
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void UnlockClient([In] uint dwClientCookie);
	}
}
