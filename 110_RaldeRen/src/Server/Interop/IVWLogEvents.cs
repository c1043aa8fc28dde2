using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
namespace RaldeRen.Server.Interop
{
	/// <summary>
	/// Callback interface for logging notifications; the client implements it. In
	/// OnRequestedLogData, every IntPtr points to an array of lLogCount entries. The same index
	/// across all arrays describes one log record, so record 2 is built from element 2 of each.
	/// lTransactionID is passed through unchanged. OnStartStopLog delivers lEventCount event ids
	/// behind plEvents. The slot order must match the native interface.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("11D71B3F-E703-4BCE-A9B1-852592915D48")]
	public interface IVWLogEvents
	{
		//
		// Zusammenfassung:
		//     Ein anderer Client hat von sich aus Loggingdaten verschickt
		//
		// Parameter:
		//   lLogCount:
		//     Anzahl der verschickten Daten
		//
		//   plCatIDs:
		//     Array, welches die ermittelten Logging Kategorien enthält
		//
		//   plEvents:
		//     Array, welches die ermittelten Logging Ursachen enthält
		//
		//   pbstrUsers:
		//     Array, welches die ermittelten Logging Benutzer enthält
		//
		//   pdTimeStamps:
		//     Array, welches die ermittelten Logging Zeitstempel enthält
		//
		//   pbstrTexts:
		//     Array, welches die ermittelten Logging Texte enthält
		//
		//   pbstrParams1:
		//     Array, welches die ermittelten Logging Parameter 1 enthält
		//
		//   plParams2:
		//     Array, welches die ermittelten Logging Parameter 2 enthält
		//
		//   pbstrHistoricalFilenames:
		//     Array, welches die Dateinamen der ermittelten Alarm-Historie enthält
		//
		//   plLogIDs:
		//     Array, welches die ermittelten Logging Log-IDs enthält
		//
		//   pbHasNotes:
		//     Array, welches die ermittelten Logging Bemerkungen enthält
		//
		//   pvArgs:
		//     Array, welches die ermittelten Logging benutzerdefinierten Parameter enthält
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnRequestedLogData([In] int lTransactionID, [In] int lLogCount, [In] IntPtr plCatIDs, [In] IntPtr plEvents, [In] IntPtr pbstrUsers, [In] IntPtr pdTimeStamps, [In] IntPtr pbstrTexts, [In] IntPtr pbstrParams1, [In] IntPtr plParams2, [In] IntPtr pbstrHistoricalFilenames, [In] IntPtr plLogIDs, [In] IntPtr pbHasNotes, [In] IntPtr pvArgs);
		//
		// Zusammenfassung:
		//     Zeigt an, dass das Starten und Stoppen des Loggings in einer bestimmten Kategorie
		//     (durch einen beliebigen Client) veranlasst wurde. Sie wird in der Regel nur von
		//     der VWOPCSRV.EXE voranlasst.
		//
		// Parameter:
		//   lCatID:
		//     Eine vwPlatform Kategorieidentifikation
		//
		//   lEventCount:
		//     Anzahl der Elemente im Array plEvents
		//
		//   plEvents:
		//     Array mit allen vwPlatform Ursacheidentifikationen
		//
		//   bStart:
		//     TRUE für Starten des Loggings, FALSE für Stoppen des Loggings
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnStartStopLog([In] int lCatID, [In] int lEventCount, [In] IntPtr plEvents, [In] bool bStart);
		//
		// Zusammenfassung:
		//     Zeigt das Fortschreiten eines Wechselverarbeitung an, diese wurde von einem anderen
		//     Client durchgeführt. Sie wird in der Regel nur von der VWOPCSRV.EXE voranlasst.
		//
		// Parameter:
		//   lEventNo:
		//     Eindeutige ID Nummer der Wechsel-Verarbeitung
		//
		//   bstrParam1:
		//     Mögliches Resultat der Wechsel-Verarbeitung
		//
		//   lParam2:
		//     Zahl mit zusätzlichen Informationen.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void OnLogTicker([In] int lEventNo, [In][MarshalAs(UnmanagedType.BStr)] string bstrParam1, [In] int lParam2);
	}
}
