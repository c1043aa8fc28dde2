using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
namespace RaldeRen.Server.Interop
{
	/// <summary>
	/// Configures logging categories and their events (causes). ComConversionLoss marks that some
	/// native parameters could only be declared as IntPtr. The enumeration methods return a count
	/// and hand back three parallel arrays as raw pointers. The marshaler neither converts nor
	/// releases that memory, so the caller reads the entries itself, using the returned count as
	/// the length of each array. In AddCategory and AddEvent the id is passed by reference: an
	/// existing id selects the entry to rename, otherwise a new entry is created and its id is
	/// written back.
	/// </summary>
	[ComImport, ComConversionLoss, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("EAC4D7DA-E703-424E-82D7-BAE26676FB34")]
	/// <summary>Kommunikationsschicht zum Logging</summary>
	public interface IVWLogConfig
	{
		//
		// Zusammenfassung:
		//     Innerhalb der Logging-Konfiguration wird eine neue Kategorie angelegt
		//
		// Parameter:
		//   bstrName:
		//     Name der neu anzulegenden Kategorie
		//
		//   lNameID:
		//     vwPlatform Kategorie Identifikation
		//
		//   plCatID:
		//     Bei Änderung des Namen der Kategorie wird die unter diesem Wert erreichbare bereits
		//     existierende Kategorie geändert, ansonsten eine neue Kategorie angelegt.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddCategory([In][MarshalAs(UnmanagedType.BStr)] string bstrName, [In] int lNameID, [In][Out] ref int plCatID);
		//
		// Zusammenfassung:
		//     Innerhalb der Logging-Konfiguration wird eine neue Logging Ursache angelegt
		//
		// Parameter:
		//   lCatID:
		//     Kategorie für die die Logging Ursache angelegt werden soll
		//
		//   bstrName:
		//     Name der Logging Ursache
		//
		//   lNameID:
		//     vwPlatform Identifikation für eine Logging Ursache
		//
		//   plEvent:
		//     Bei Änderung des Namen der Ursache wird die unter diesem Wert erreichbare bereits
		//     existierende Ursache geändert, ansonsten eine neue Ursache angelegt.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void AddEvent([In] int lCatID, [In][MarshalAs(UnmanagedType.BStr)] string bstrName, [In] int lNameID, [In][Out] ref int plEvent);
		//
		// Zusammenfassung:
		//     Aufzählung aller Lognig-Kategorien
		//
		// Parameter:
		//   pplCatIDs:
		//     Array, das die IDs der aufgezählten Kategorien enthält
		//
		//   ppbstrNames:
		//     Array, das die Namen der aufgezählten Kategorien enthält
		//
		//   pplNameIDs:
		//     Array, das die Name IDs der aufgezählten Kategorien enthält
		//
		// Rückgabewerte:
		//     Anzahl der aufgezählten Kategorien
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int EnumCategories(out IntPtr pplCatIDs, out IntPtr ppbstrNames, out IntPtr pplNameIDs);
		//
		// Zusammenfassung:
		//     Wandelt einen Kategorie-Referenz in einen Kategoriename um
		//
		// Parameter:
		//   pbstrName:
		//     Kategoriename
		//
		//   plNameID:
		//     vwPlatform Kategorieidentifikation
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void CatID2Name([In] int lCatID, [MarshalAs(UnmanagedType.BStr)] out string pbstrName, out int plNameID);
		//
		// Zusammenfassung:
		//     Aufzählung aller Ursachen innerhalb einer Kategorie
		//
		// Parameter:
		//   lCatID:
		//     ID der Kategorie für welche die Ursachen aufgezählt werden sollen
		//
		//   pplEvents:
		//     Array, welches die IDs der ermittelten Ursachen enthält
		//
		//   ppbstrNames:
		//     Array, welches die Namen der festgestellten Ursachen enthält
		//
		//   pplNameIDs:
		//     Array, welches die Name IDs der festgestellten Ursachen enthält
		//
		// Rückgabewerte:
		//     Anzahl der aufgezählten Ursachen
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int EnumEvents([In] int lCatID, out IntPtr pplEvents, out IntPtr ppbstrNames, out IntPtr pplNameIDs);
		//
		// Zusammenfassung:
		//     Wandelt einen Ursachen-Referenz in einen Ursachenname um
		//
		// Parameter:
		//   lCatID:
		//     vwPlatform ID der zuzuordnenden Kategorie
		//
		//   lEvent:
		//     vwPlatform ID der zu wandelnden Ursache
		//
		//   pbstrName:
		//     Ursachenname
		//
		//   plNameID:
		//     vwPlatform Ursachenidentifikation
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Event2Name([In] int lCatID, [In] int lEvent, [MarshalAs(UnmanagedType.BStr)] out string pbstrName, out int plNameID);
	}
}
