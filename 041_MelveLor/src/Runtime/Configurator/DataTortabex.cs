using System.Xml;
using System.Xml.Linq;

namespace MelveLor.Runtime.Configurator
{
	/// <summary> Daten für RaldeRen-Markup-Language Applicationsarchitektur </summary>
	internal class DataTortabex
	{
		/// <summary> Stellt fest, ob die Datei eine Projektdatei der TORTABEX-Applicationsarchitektur ist</summary>
		/// <param name="projectPath">Pfad der Projektdatei</param>
		internal static bool IsTortabexProjectFile(string projectPath)
		{
			// Im Vergleich zur Classic-Applicationsarchietektur sind die Projektekte im XML-Format komplett anders aufgebaut
			XmlDocument xmlDoc = new XmlDocument();
			// No resolver is set, so external DTDs and entities are not fetched while the file
			// loads.
			xmlDoc.XmlResolver = null;
			XNamespace xmlns = "clr-namespace:RaldeRen.ProjectFileModel;assembly=SybeRen.ProjectFileModel";
			// Load throws on a missing file or malformed XML; the exception goes to the caller.
			xmlDoc.Load(projectPath);
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
			nsmgr.AddNamespace("x", xmlns.NamespaceName);
			// Detects the format only by a root ProjectFile element in the namespace above; the
			// path is relative to the document node, so only the root is checked.
			return (xmlDoc.SelectSingleNode("x:ProjectFile", nsmgr) != null);
		}


		/// <summary> Should say something like this: 
		/// Die ausgewählte Datei liegt im TORTABEX-Format vor.
		/// Dieses Format kann mit diesem Programm nicht bearbeitet werden!
		/// Soll die Datei stattdessen mit Notepad.exe geöffnet werden?
		/// </summary>
		/// <param name="lcid">locale der Sprachvariante</param>
		/// <returns>Ausgabetext in entsprechender Sprach-Variante</returns>
		internal static string GetNotSupportedFormatText(int lcid = 1033)
		{
			// The German text is returned only for LCID 1031; every other locale, including the
			// default 1033, gets English.
			if (lcid == 1031) // 1031 => german
				return "Die ausgewählte Datei liegt im TORTABEX-Format vor.\nDieses Format kann mit diesem Programm nicht bearbeitet werden!\n\nSoll die Datei stattdessen mit Notepad.exe geöffnet werden?";
			return "The selected file is in TORTABEX-format.\nThis format cannot be edited with this program!\n\nShould the file be opened with Notepad.exe instead?";
		}
	}
}
