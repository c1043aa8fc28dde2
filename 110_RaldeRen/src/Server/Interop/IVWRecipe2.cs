using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
namespace RaldeRen.Server.Interop
{
	[ComImport, ComConversionLoss, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("70AC8E03-E703-4FA1-8BE8-A01E26985FAB")]
	/// <summary>Zugriff auf die Rezeptur Dienste eines Servers</summary>
	public interface IVWRecipe2
	{
		//
		// Zusammenfassung:
		//     Ermittelt die Rezept-Klassen-ID anhand des Namens, der Identifikation oder dem
		//     Tag einer Rezept Variablen in der Klasse.
		//
		// Parameter:
		//   bstrClassName:
		//     Name, Identifikation oder des Tag einer Rezept Variablen in der Klasse.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetRecipeClassIDFromName([In][MarshalAs(UnmanagedType.BStr)] string bstrClassName);
		//
		// Zusammenfassung:
		//     Sperrt eine Rezeptklasse.
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   lTimeout:
		//     Wartezeit in ms bis die Sperre erfolgen soll. Kommt eine Sperre nicht innerhalb
		//     dieser Zeit zu Stande, so wird ein Fehler geliefert.
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int LockRecipe([In] uint dwCookie, [In] int lClassID, [In] int lTimeout);
		//
		// Zusammenfassung:
		//     Gibt eine zuvor gesperrte Rezeptklasse frei.
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int UnlockRecipe([In] uint dwCookie, [In] int lClassID);
		//
		// Zusammenfassung:
		//     Gibt alle gesperrten Rezeptklassen eines Clients frei.
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int UnlockAllRecipes([In] uint dwCookie);
		//
		// Zusammenfassung:
		//     Ermittelt vom Gerät die aktuellen Rezepturwerte und schreibt diese in die Rezeptur-Datenbank
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetRecipe([In] uint dwCookie, [In] int lClassID);
		//
		// Zusammenfassung:
		//     Sendet die Rezeptur-Werte (Variablenwerte und Strukturen ebenso wie Arrays) vom
		//     Rezept-Server an die Steuerung (z.B. über den OPC-Server)
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetRecipe([In] uint dwCookie, [In] int lClassID);
		//
		// Zusammenfassung:
		//     Lädt die Prozeßwerte eines Rezepts und sendet diese unabhängig von der Konfiguration
		//     (im Gegensatz zu LoadRecipe v1). Diese Funktion arbeitet wie LoadRecipe, bietet
		//     jedoch zusätzlich noch einen Parameter für die Kennzeichnung von Prozeßwerten
		//     als normalisierte Werte.
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int LoadRecipe([In] uint dwCookie, [In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile);
		//
		// Zusammenfassung:
		//     Schreibt die zu sichernden Rezepturvariablen aus der Rezeptur-Datenbank in einen
		//     Rezepturwertesatz
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		//
		//   bstrDescription:
		//     Kurzbeschreibung des Rezepturwertesatz. Diese Beschreibung wird abgelegt und bei
		//     der Ausgabe der Rezepturwertesätze angezeigt
		//
		//   bForceReplace:
		//     Vorhandene Rezepturwertesätze überschreiben
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SaveRecipe([In] uint dwCookie, [In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile, [In][MarshalAs(UnmanagedType.BStr)] string bstrDescription, [In] int bForceReplace);
		//
		// Zusammenfassung:
		//     Testet die Existenz eines Rezepturwertesatzes (BSTR Parameter)
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		//
		// Rückgabewerte:
		//     NO_ERROR wenn der Rezepturwertesatz vorhanden ist
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int IsExistingRecipeFile([In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile);
		//
		// Zusammenfassung:
		//     Enumeriert alle vorhandenen Rezept- wertesaetze
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   ppbstrFiles:
		//     BSTR-Array der Dateinamen
		//
		//   ppbstrDescriptions:
		//     BSTR-Array der Dateibeschreibungen
		//
		// Rückgabewerte:
		//     Anzahl der Rezepturwertesätze.
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int EnumRecipeFiles([In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, out IntPtr ppbstrFiles, out IntPtr ppbstrDescriptions);
		//
		// Zusammenfassung:
		//     Gibt einen Rezepturwertesatz Kurzbeschreibung zurück
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		//
		//   pbstrDescription:
		//     Kurzbeschreibung des Rezepturwertesatz
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetRecipeFileDescription([In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile, [MarshalAs(UnmanagedType.BStr)] out string pbstrDescription);
		//
		// Zusammenfassung:
		//     Sendet die Rezeptur-Werte vom Rezept-Server an die Steuerung (z.B. über den OPC-Server)
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   lCount:
		//     Die Anzahl der Elemente für das Einzelwert-Element-Array pdValues.
		//
		//   plItemHandles:
		//     Einzelwert-Element-Array
		//
		//   pvValues:
		//     Einzelwert-Element-Array mit den Werten welche zu den gleichen Feldern im plItemHanldes-
		//     Array dazugehören
		//
		//   ppHR:
		//     Einzelwert-Element-Array für Fehlermeldungen
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SetRecipeValues([In] uint dwCookie, [In] int lClassID, [In] int lCount, [In] IntPtr plItemHandles, [In] IntPtr pvValues, out IntPtr ppHR);
		//
		// Zusammenfassung:
		//     Ermittelt eine Liste von Variablen/Handles und deren Werten vom Gerät, die einer
		//     Rezepturklasse zugehören
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   lCount:
		//     Die Anzahl der Elemente für das Einzelwert-Element-Array return pdValues.
		//
		//   plItemHandles:
		//     Einzelwert-Element-Array
		//
		//   ppvValues:
		//     Einzelwert-Element-Array mit den Werten welche zu den gleichen Feldern im plItemHanldes-
		//     Array dazugehören
		//
		//   ppHR:
		//     Einzelwert-Element-Array für Fehlermeldungen
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetRecipeValues([In] uint dwCookie, [In] int lClassID, [In] int lCount, [In] IntPtr plItemHandles, out IntPtr ppvValues, out IntPtr ppHR);
		//
		// Zusammenfassung:
		//     Greift auf einzelne Rezeptvariable eines bestimmten Rezepturwertesatzes zu und
		//     liest den Wert
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		//
		//   lCount:
		//     Element-Zahl der Array
		//
		//   plItemHandles:
		//     Einzelwert-Element-Array (Rezepturvariable )
		//
		//   bNormalized:
		//     Flag, that applies to the argument pvValues indicates to the remote recipe server
		//     wether input values are process (TRUE) or normalized (FALSE).
		//
		//   ppvValues:
		//     Einzelwert-Element-Array (Rezepturwert zu jeder Variable)
		//
		//   ppHR:
		//     Einzelwert-Element-Array für Fehlermeldungen
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int GetRecipeValuesFromFile([In] uint dwCookie, [In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] int lCount, [In] IntPtr plItemHandles, [In] int bNormalized, out IntPtr ppvValues, out IntPtr ppHR);
		//
		// Zusammenfassung:
		//     Enumeriert die in einer Rezeptklasse vorhandenen Variablen und liefert deren Liste
		//     ggf. dazugehöriger Indizes
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   ppbstrItems:
		//     Array aller Variablen-Indizes der Rezept-Klasse
		//
		//   pplItemHandles:
		//     Array aller Items (Rezeptur-Variablen) der Rezept-Klasse
		//
		// Rückgabewerte:
		//     Anzahl der Variablen in der Rezeptklasse
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int EnumRecipeMembers([In] int lClassID, out IntPtr ppbstrItems, out IntPtr pplItemHandles);
		//
		// Zusammenfassung:
		//     Lädt einen Rezepturwertesatz und sendet diese unabhängig von der Konfiguration
		//     (im Gegensatz zu LoadRecipe v1). Diese Funktion arbeitet wie LoadRecipe, bietet
		//     jedoch zusätzlich noch einen Parameter für die Kennzeichnung von Prozeßwerten
		//     als normalisierte Werte.
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		//
		//   bNormalized:
		//     Flag give indication to the remote recipe server wether input values are process
		//     (FALSE) or normalized values (TRUE).
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int LoadRecipe2([In] uint dwCookie, [In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] int bNormalized);
		//
		// Zusammenfassung:
		//     Schreibt die zu sichernden Rezepturvariablen aus der Rezeptur-Datenbank in einen
		//     Rezepturwertesatz. Diese Funktion arbeitet wie SaveRecipe v1, bietet jedoch zusätzlich
		//     noch einen Parameter für die Kennzeichnung von Prozeßwerten als normalisierte
		//     Werte.
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klass
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		//
		//   bstrDescription:
		//     Kurzbeschreibung des Rezepturwertesatz. Diese Beschreibung wird abgelegt und bei
		//     der Ausgabe der Rezepturwertesätze angezeigt
		//
		//   bForceReplace:
		//     Vorhandene Rezepturwertesätze zu überschreiben
		//
		//   bNormalized:
		//     Flag give indication to the remote recipe server wether input values are process
		//     (FALSE) or normalized values (TRUE).
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SaveRecipe2([In] uint dwCookie, [In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile, [In][MarshalAs(UnmanagedType.BStr)] string bstrDescription, [In] int bForceReplace, [In] int bNormalized);
		//
		// Zusammenfassung:
		//     Löscht einen Rezepturwertesatz
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   bstrLocation:
		//     Pfadangabe der Datei, z.B. "<Startverzeichnisdes Projekts>\<Projekt>\REZEPTE"
		//
		//   bstrFile:
		//     Der physische Dateiname der Datei, z.B. "RPUMPE.DAT"
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int DeleteRecipe([In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile);
		//
		// Zusammenfassung:
		//     Gibt den lokal gültigen Servnamen einer Rezeptklasse zurück
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		// Rückgabewerte:
		//     Servernamen
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		string GetRecipePath([In] int lClassID);
		//
		// Zusammenfassung:
		//     Deallokiert Rezept Locks für einen AX oder SOAP Client und die Recipe Klasse
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int FreeRecipeLocks([In] uint dwCookie, [In] int lClassID);
		//
		// Zusammenfassung:
		//     Gibt an wie Rezeptklasse lokal gesperrt ist
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		//   plLocks:
		//     Anzahl der Locks
		//
		// Rückgabewerte:
		//     Status der Rezep-Klassensperre
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		LOCK_STATE GetRecipeLockState([In] uint dwCookie, [In] int lClassID, [Out] out int plLocks);
		//
		// Zusammenfassung:
		//     Aufzählung aller Rezepten
		//
		// Parameter:
		//   bstrClassType:
		//     Klasse Typ der e enumeriert wird (aktuell nicht beachtet)
		//
		//   ppbstrClasses:
		//     SAFEARRAY der Rezepturklassen
		//
		//   pplClassIDs:
		//     SAFEARRAY der Klassen Typen
		//
		// Rückgabewerte:
		//     Anzahl der aufgezählten Rezeptklassen
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int EnumRecipeClasses([In][MarshalAs(UnmanagedType.BStr)] string bstrClassType, out IntPtr ppbstrClasses, out IntPtr pplClassIDs);
		//
		// Zusammenfassung:
		//     Gibt den letzten Rezeptklassen-ErrorCode zurück und setzt diesen auf ERROR_OK
		//     zurück
		//
		// Parameter:
		//   lClassID:
		//     Identifikation der Rezept-Klasse
		//
		// Rückgabewerte:
		//     Error Code
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		uint GetLastRecipeError([In] int lClassID, [MarshalAs(UnmanagedType.Struct)] out object pErrorParams);
		//
		// Zusammenfassung:
		//     SendRecipe
		//
		// Parameter:
		//   dwCookie:
		//     Eindeutige Kennung des Clients (immer auf "Null" setzen)
		//
		//   lClassID:
		//     classid
		//
		//   bstrLocation:
		//     location
		//
		//   bstrFile:
		//     file
		//
		//   bNormalized:
		//     normalized
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		int SendRecipe([In] uint dwCookie, [In] int lClassID, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In][MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] int bNormalized);
	}
}
