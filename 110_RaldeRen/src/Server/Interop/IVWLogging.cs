using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
namespace RaldeRen.Server.Interop
{
	/// <summary>
	/// Writes log entries and starts or stops logging per event. Arrays are passed as IntPtr, as
	/// ComConversionLoss indicates, and must hold at least the stated count of elements. LogState
	/// returns the start flags through ppbStarted as a raw pointer that the caller reads itself.
	/// Log passes dTimeStamp as an OLE Automation DATE.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("389C8808-E703-496A-B422-C9C751E58AEB"), ComConversionLoss]
	/// <summary>Schicht zum Zugriff auf Logging-Daten</summary>
	public interface IVWLogging
	{
		/// <summary>
		/// plEvents must point to lEventCount contiguous int event ids of category lCatID. bStart
		/// true starts logging for them and false stops it. Other clients are told of the change
		/// through IVWLogEvents.OnStartStopLog. A failing HRESULT is thrown as an exception,
		/// because the method is not PreserveSig.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void StartStopLog([In] uint dwClientCookie, [In] int lCatID, [In] int lEventCount, [In] IntPtr plEvents, [In] bool bStart);
		//
		// Zusammenfassung:
		//     Ein einzelner Log-Vorgang
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lCatID:
		//     Eine vwPlatform Kategorieidentifikation
		//
		//   lEvent:
		//     Eine vwPlatform Ursachenidentifikation
		//
		//   dTimeStamp:
		//     Der Zeitpunkt des Eintretens für den Log-Vorgang
		//
		//   bstrText:
		//     Log-Text
		//
		//   bstrParam1:
		//     Eine Zeichenkette für benutzerdefinierte Informationen.
		//
		//   lParam2:
		//     Eine Zahl für benutzerdefinierte Informationen
		//
		//   pvArg:
		//     Variablen für benutzerdefinierte Informationen (zusätzlich zu bstrParam1 und
		//     lParam2)
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Log([In] uint dwClientCookie, [In] int lCatID, [In] int lEvent, [In] DateTime dTimeStamp, [In][MarshalAs(UnmanagedType.BStr)] string bstrText, [In][MarshalAs(UnmanagedType.BStr)] string bstrParam1, [In] int lParam2, [In][Out][MarshalAs(UnmanagedType.Struct)] ref object pvArg);
		//
		// Zusammenfassung:
		//     Prüft ob für gegebene Eventes das Logging gestartet ist
		//
		// Parameter:
		//   dwClientCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lCatID:
		//     Eine vwPlatform Kategorieidentifikation
		//
		//   lEventCount:
		//     Anzahl der Elemente im Array plEvents
		//
		//   plEvents:
		//     Array mit mehreren vwPlatform Ursacheidentifikationen
		//
		//   ppbStarted:
		//     für alle gegebenen Ereignisse FALSE sonst TRUE
		//
		// Rückgabewerte:
		//     das erste Ereignis mit Logging-Status FALSE
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int LogState([In] uint dwClientCookie, [In] int lCatID, [In] int lEventCount, [In] IntPtr plEvents, out IntPtr ppbStarted);
	}
}
