/*
 * Keeps the channel's browser settings and device list in static fields, and maps symbol type
 * names and access codes onto the browser's data types and access rights. LoadConfig reads the
 * settings from the XML file named after the channel in the project folder, or from the older user
 * config format when only that file exists. SaveDialogConfig writes the XML form back. The loaders
 * and the saver share the static fields, so the state is process-wide and each load overwrites the
 * last. TypeValid reads _Filename for ARRAY types, so that field must be set before such calls.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using GarbeMex;
using GarbeMex.Base;
using MelveLor.Browser.Shared;
using MelveLor.Development;
using MelveLor.PDB;
using AccessRights = MelveLor.Browser.Shared.AccessRights;

namespace MelveLor.CoDeSysOPCUA.Brw
{
	public class CoDeSysHelper
	{
		public const char FLAGSPLIT = '#';
		/// <summary>
		/// Bit mask that IsDirectAddress tests against the hex part of a flags string.
		/// </summary>
		public const int xFLAGDIRECTADDRESS = 0x20; //32 Dec

		public static string GetText(string text)
		{
			// Looks up the text in the GarbeMex.Resources.Texts resources of the assembly that
			// contains this class.
			return CText.GetText(Assembly.GetExecutingAssembly(), "GarbeMex.Resources.Texts", text);
		}

		public static string GetTextParams(string text, params object[] parameters)
		{
			return CText.GetTextParams(Assembly.GetExecutingAssembly(), "GarbeMex.Resources.Texts", text, parameters);
		}

		/// <summary>
		/// The match ignores case. "B" or "READWRITE" give read-write, "W" or "WRITE" give write,
		/// and anything else, including an empty string, gives read. A null argument throws in
		/// ToUpper.
		/// </summary>
		public static AccessRights GetAccessRight(string access)
		{
			switch (access.ToUpper())
			{
				case "B":
				case "READWRITE":
					return AccessRights.ReadWrite;
				case "W":
				case "WRITE":
					return AccessRights.Write;
				default:
					return AccessRights.Read;
			}
		}

		/// <summary>
		/// Expects exactly one '#' followed by a hex number. For "X#21", 0x21 &amp; 0x20 = 0x20, so
		/// the result is true; for "X#1F", 0x1F &amp; 0x20 = 0, so it is false. With no '#', or
		/// with more than one, the split gives no two parts and the result is false. A hex part
		/// that does not parse makes int.Parse throw.
		/// </summary>
		public static bool IsDirectAddress(string Flags)
		{
			bool ret = false;
			string[] Val = Flags.Split(FLAGSPLIT);
			if (Val.Length == 2)
			{
				if ((int.Parse(Val[1], NumberStyles.AllowHexSpecifier) & xFLAGDIRECTADDRESS) == xFLAGDIRECTADDRESS)
					ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Matches the upper-cased name. ENUM#1, #2 and #4 map to SINT, INT and DINT. TIME and the
		/// L-prefixed date and time types give NONE, while DATE and DATE_AND_TIME share TOD with
		/// TIME_OF_DAY.
		/// </summary>
		public static EvbevioDataTypes GetDataType(string dataType)
		{
			switch (dataType.ToUpper())
			{
				case "BIT":
				case "BOOL":
					return EvbevioDataTypes.BOOL;
				case "INT":
				case "ENUM#2":
					return EvbevioDataTypes.INT;
				case "BYTE":
				case "USINT":
					return EvbevioDataTypes.USINT;
				case "DINT":
				case "ENUM#4":
					return EvbevioDataTypes.DINT;
				case "UDINT":
				case "DWORD":
					return EvbevioDataTypes.UDINT;
				case "TIME":
					return EvbevioDataTypes.NONE;
				case "SINT":
				case "ENUM#1":
					return EvbevioDataTypes.SINT;
				case "WORD":
				case "UINT":
					return EvbevioDataTypes.UINT;
				case "REAL":
					return EvbevioDataTypes.REAL;
				case "LREAL":
					return EvbevioDataTypes.LREAL;
				case "LDATE":
				case "LTIME":
				case "LDATE_AND_TIME":
					return EvbevioDataTypes.NONE;
				case "TIMEOFDAY":
				case "TIME_OF_DAY":
					return EvbevioDataTypes.TOD;
				case "DATE":
				case "DATEANDTIME":
				case "DATE_AND_TIME":
					return EvbevioDataTypes.TOD;
				default:
					// An exact STRING or WSTRING also lands here, since neither has its own case,
					// as does a longer name such as STRING(80).
					if (dataType.ToUpper().StartsWith("STRING"))
						return EvbevioDataTypes.STRING;
					else if (dataType.ToUpper().StartsWith("WSTRING"))
						return EvbevioDataTypes.STRING;
					else
						return EvbevioDataTypes.NONE;
			}
		}

		/// <summary>
		/// Accepts the listed names whatever their case.
		/// </summary>
		public static bool TypeValid(string typeclass)
		{
			switch (typeclass.ToUpper())
			{
				case "BIT":
				case "INT":
				case "BOOL":
				case "BYTE":
				case "DINT":
				case "DATE":
				case "DATA":
				case "SINT":
				case "WORD":
				case "UINT":
				case "REAL":
				case "ENUM":
				case "USINT":
				case "UDINT":
				case "DWORD":
				case "LREAL":
				case "STRING":
				case "ENUM#1":
				case "ENUM#2":
				case "ENUM#4":
				case "WSTRING":
				case "TIMEOFDAY":
				case "TIME_OF_DAY":
				case "DATEANDTIME":
				case "DATE_AND_TIME":
					return true;
				default:
					// && binds tighter than ||, so an ARRAY type (prefix checked case-sensitively)
					// counts only when _Filename ends in SYM, while any STRING# name counts on its
					// own.
					if (typeclass.StartsWith("ARRAY") && _Filename.ToUpper().EndsWith("SYM") ||
						typeclass.ToUpper().StartsWith("STRING#"))
						return true;
					else
						return false;
			}
		}

		/// <summary>
		/// Paths are built as folder + backslash + channel name + suffix. The older format is used
		/// only when its file exists and the XML file does not. When neither file exists, all
		/// fields keep their current values.
		/// </summary>
		public static void LoadConfig(IProjectInfo projectInfo, string channelInfo)
		{
			try
			{
				string strPath = projectInfo.ProjectPath;
				string ChannelInfo = channelInfo;

				if (File.Exists(strPath + "\\" + ChannelInfo + ".MelveLor.LanrovelVariables2.Brw.User.config")
					&& !File.Exists(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml"))
				{
					LoadV2ConfigFile(strPath + "\\" + ChannelInfo + ".MelveLor.LanrovelVariables2.Brw.User.config");
					return;
				}

				if (File.Exists(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml"))
				{
					FileInfo fi = new FileInfo(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml");
					if (fi.Exists)
						XElement.Load(fi.FullName);
					else
						throw new FileNotFoundException(fi.FullName);

					XElement xml = XElement.Load(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml");

					// Each setting element must exist and hold text that bool.Parse accepts, such
					// as "true" or "False". A missing element or bad text throws, and the catch
					// below handles it.
					_MessagesFlag = bool.Parse(xml.Element("Messages").Value);
					_SplitArrays = bool.Parse(xml.Element("SplitArrays").Value);
					_SplitStructures = bool.Parse(xml.Element("SplitStructs").Value);
					_SyncBrowserWithProject = bool.Parse(xml.Element("SyncBrowserWithProject").Value);
					_SyncProjectWithSymbolConfig = bool.Parse(xml.Element("SyncProjectWithSymbolConfig").Value);

					_Devices.Clear();
					// Rebuilds the device list from each Device element in document order; every
					// Device needs all four child elements.
					foreach (XElement el in xml.Elements(("Device")))
					{
						DeviceItem item = new DeviceItem();
						item.Alias = el.Element("Alias").Value;
						item.Filename = el.Element("Filename").Value;
						item.NamespaceIndex = el.Element("NamespaceIndex").Value;
						item.DeviceType = el.Element("DeviceType").Value;
						_Devices.Add(item);
					}
				}
			}
			catch
			{
				// On any failure, including one from the V2 loader, messages and both split
				// options reset to true and the devices are cleared. The two sync flags keep
				// whatever value they hold, which may be one that was just parsed.
				_MessagesFlag = true;
				_SplitArrays = true;
				_SplitStructures = true;
				_Devices.Clear();
			}
		}
		/// <summary>
		/// Follows the same steps as the overload above, but takes the folder and channel name from
		/// BrowserHelper.InitInfo.
		/// </summary>
		public static void LoadConfig()
		{
			try
			{
				string strPath = BrowserHelper.InitInfo.ProjectInfo.Path;
				string ChannelInfo = BrowserHelper.InitInfo.ChannelInfo.Name;

				if (File.Exists(strPath + "\\" + ChannelInfo + ".MelveLor.LanrovelVariables2.Brw.User.config")
					&& !File.Exists(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml"))
				{
					LoadV2ConfigFile(strPath + "\\" + ChannelInfo + ".MelveLor.LanrovelVariables2.Brw.User.config");
					return;
				}

				if (File.Exists(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml"))
				{
					FileInfo fi = new FileInfo(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml");
					if (fi.Exists)
						XElement.Load(fi.FullName);
					else
						throw new FileNotFoundException(fi.FullName);

					XElement xml = XElement.Load(strPath + "\\" + ChannelInfo + ".BrowserConfig.xml");
					_MessagesFlag = bool.Parse(xml.Element("Messages").Value);
					_SplitArrays = bool.Parse(xml.Element("SplitArrays").Value);
					_SplitStructures = bool.Parse(xml.Element("SplitStructs").Value);
					_SyncBrowserWithProject = bool.Parse(xml.Element("SyncBrowserWithProject").Value);
					_SyncProjectWithSymbolConfig = bool.Parse(xml.Element("SyncProjectWithSymbolConfig").Value);

					_Devices.Clear();
					foreach (XElement el in xml.Elements(("Device")))
					{
						DeviceItem item = new DeviceItem();
						item.Alias = el.Element("Alias").Value;
						item.Filename = el.Element("Filename").Value;
						item.NamespaceIndex = el.Element("NamespaceIndex").Value;
						item.DeviceType = el.Element("DeviceType").Value;
						_Devices.Add(item);
					}
				}
			}
			catch
			{
				_MessagesFlag = true;
				_SplitArrays = true;
				_SplitStructures = true;
				_Devices.Clear();
			}
		}

		/// <summary>
		/// Each BrowseSettings element under the root becomes one device. The split flags are read
		/// only from the first such element, and the two sync flags from elements directly under
		/// the root. Trailing dots are trimmed from the alias, so "Dev1.." becomes "Dev1". With no
		/// BrowseSettings elements, the device list ends up empty. Exceptions pass up to the
		/// caller's catch.
		/// </summary>
		private static void LoadV2ConfigFile(string fileName)
		{
			XElement xml = XElement.Load(fileName);
			_MessagesFlag = true; //V2: no usability so it is always true

			bool first = true;
			_Devices.Clear();

			foreach (XElement el in xml.Elements("BrowseSettings"))
			{
				if (first)
				{
					_SplitArrays = bool.Parse(el.Element("SplitArrays").Value);
					_SplitStructures = bool.Parse(el.Element("SplitStructures").Value);
					_SyncBrowserWithProject = bool.Parse(xml.Element("SyncBrowserWithProject").Value);
					_SyncProjectWithSymbolConfig = bool.Parse(xml.Element("SyncProjectWithSymbolConfig").Value);
					first = false;
				}
				DeviceItem item = new DeviceItem();
				item.Alias = el.Element("DeviceAlias").Value.TrimEnd('.'); //remove trailing dot
				item.Filename = el.Element("FileName").Value;
				item.NamespaceIndex = el.Element("NamespaceIndex").Value;
				item.DeviceType = el.Element("DeviceType").Value;
				_Devices.Add(item);
			}
		}

		/// <summary>
		/// Writes the current settings and each device under the element names that LoadConfig
		/// reads, replacing any existing file. The booleans are written as "true" or "false" text,
		/// which bool.Parse reads back.
		/// </summary>
		public static void SaveDialogConfig()
		{
			string strPath = BrowserHelper.InitInfo.ProjectInfo.Path;
			string channelInfo = BrowserHelper.InitInfo.ChannelInfo.Name;

			XElement xml =
				new XElement("Config",
					new XElement("SplitArrays", _SplitArrays),
					new XElement("SplitStructs", _SplitStructures),
					new XElement("SyncBrowserWithProject", _SyncBrowserWithProject),
					new XElement("SyncProjectWithSymbolConfig", _SyncProjectWithSymbolConfig),
					new XElement("Messages", _MessagesFlag)
				);
			foreach (DeviceItem item in _Devices)
			{
				XElement nXml = new XElement("Device",
						new XElement("Alias", item.Alias),
						new XElement("Filename", item.Filename),
						new XElement("NamespaceIndex", item.NamespaceIndex),
						new XElement("DeviceType", item.DeviceType)
						);
				xml.Add(nXml);
			}
			xml.Save(strPath + "\\" + channelInfo + ".BrowserConfig.xml");
		}
		public static string _Filename = "";
		public static string _Namespace = "";
		public static string _Alias = "";
		public static string _NamespaceIndex = "";
		public static string _DeviceType = "";
		/// <summary>
		/// These are the values before any load; the catch in LoadConfig resets messages and both
		/// split options to these same true values.
		/// </summary>
		public static bool _MessagesFlag = true;
		public static bool _SplitArrays = true;
		public static bool _SplitStructures = true;
		public static bool _SyncBrowserWithProject = false;
		public static bool _SyncProjectWithSymbolConfig = false;
		public static string _Configuration = "";
		public static bool _IsEmptyNamespace = false;
		public static List<DeviceItem> _Devices = new List<DeviceItem>();
		public static int _DeviceIndex = -1;
	}
}
