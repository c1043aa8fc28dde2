/*
 * Supplies read-only selection data from a project database to an editor, and keeps two
 * unique-name registries in step with edits to an item table. Each system creates a root node and
 * adds child nodes when its groups are initialised. When the editor asks for a node's elements,
 * the system resets the shared script engine, sends it a DATAREADER command built from the node's
 * key or type, and reads the result back from the @Data parameter. The design system treats node
 * keys as table names, and the date/time system lists format texts. The font-class system makes
 * one node per font class and shows that class's font for a language that callers can change
 * through the parameter methods.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
	internal partial class DataAccessSystem : SystemBase, ISystem
	{
		#region Properties

		#endregion

		#region Methods

		#region Help

		private partial class AdapterItemUniqueNamesHelper
		{
			#region Methods

			/// <summary>
			/// Brings the Item and DefaultItem name registries up to date with the pending changes
			/// in the table, before those changes are accepted. It reads each row's Original and
			/// Current versions to find names that are freed and names that are now taken. All
			/// removals run before any additions, so a name freed by one row can be taken by
			/// another row in the same call. For example, if row 1 changes from A to B and row 2
			/// from B to A, then A and B are both removed before B and A are added again. Both name
			/// columns must hold strings, because a DBNull value would fail the casts.
			/// </summary>
			internal void Refresh(EditorTable elements)
			{
				List<string> removeNames = new List<string>();
				List<string> removeDefNames = new List<string>();
				foreach (DataRow row in elements.Rows)
				{
					// A deleted row only exposes its Original version; reading its current values
					// would throw. That is why only the Original names are taken here.
					if (row.RowState == DataRowState.Deleted)
					{
						removeNames.Add((string)row[Item.ColumnName, DataRowVersion.Original]);
						removeDefNames.Add((string)row[DefaultItem.ColumnName, DataRowVersion.Original]);
					}
				}
				List<string> newNames = new List<string>();
				List<string> newDefNames = new List<string>();
				foreach (DataRow row in elements.Rows)
				{
					// Rows in the Modified state report a name only if that column's value
					// actually changed, so an edit to some other column leaves both registries
					// alone. The old and new names are checked separately for each of the two
					// columns.
					if (row.RowState == DataRowState.Modified)
					{
						if ((string)row[Item.ColumnName] != (string)row[Item.ColumnName, DataRowVersion.Original])
						{
							removeNames.Add((string)row[Item.ColumnName, DataRowVersion.Original]);
							newNames.Add((string)row[Item.ColumnName]);
						}
						if ((string)row[DefaultItem.ColumnName] != (string)row[DefaultItem.ColumnName, DataRowVersion.Original])
						{
							removeDefNames.Add((string)row[DefaultItem.ColumnName, DataRowVersion.Original]);
							newDefNames.Add((string)row[DefaultItem.ColumnName]);
						}
					}
				}
				// An added row has no Original version, so only its current names are collected.
				foreach (DataRow row in elements.Rows)
				{
					if (row.RowState == DataRowState.Added)
					{
						newNames.Add((string)row[Item.ColumnName]);
						newDefNames.Add((string)row[DefaultItem.ColumnName]);
					}
				}

				foreach (string n in removeNames)
				{
					Item.TryToRemove(n);
				}
				foreach (string n in removeDefNames)
				{
					DefaultItem.TryToRemove(n);
				}
				// New names are added with a null second argument, after every old name from every
				// row has been removed.
				foreach (string n in newNames)
				{
					Item.TryToAdd(n, null);
				}
				foreach (string n in newDefNames)
				{
					DefaultItem.TryToAdd(n, null);
				}
			}
			#endregion
		}

		private delegate bool RemoveNodeDelegate(Node node, bool withEvent);

		#endregion
		#endregion
	}

	/// <summary>
	/// Liefert die Daten für Selektionen im Editorframe (DbAccess).
	/// </summary>
	internal class DesignSystem : SystemBase
	{
		#region Properties

		/// <summary>
		/// The root key also serves as the parent key of every table node that InitializeGroups
		/// creates.
		/// </summary>
		private const string ROOTNODE_KEY = "MainDesign";

		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.SYSTEM_TYPE_DESIGN;
			}
		}

		/// <summary>
		/// Reports that this system is not visible, the same as the other two systems in this file.
		/// </summary>
		public override bool	 IsVisible
		{
			get { return false; }				//Das System soll nicht angezeigt werden
		}
		#endregion

		#region Member
		private ScriptEngineADONET _parentScriptEngine;
		#endregion

		#region Methode

		public DesignSystem(ScriptEngineADONET parentScriptEngine)
		{
			_parentScriptEngine = parentScriptEngine;

			_systemRoot = new RootNode(SystemType, "DesignSystem", ROOTNODE_KEY); //Wurzel
		}

		/// <summary>
		/// Runs only once, guarded by _initialized. Each node uses the same string as its name and
		/// its key, and GetElements later puts that key into the SQL as the table name.
		/// </summary>
		public override void InitializeGroups()
		{
			if (_initialized)
			{
				return;
			}

			Node newNode;

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TcfgLanguages", "TcfgLanguages", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TcfgSystem", "TcfgSystem", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TidxTexts", "TidxTexts", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TidxGroups_Texts", "TidxGroups_Texts", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TidxFonts", "TidxFonts", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TidxFontClasses", "TidxFontClasses", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbDevices", "TpdbDevices", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbItems", "TpdbItems", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMappingGroups", "TpdbMappingGroups", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMappingItems", "TpdbMappingItems", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMappingOuts", "TpdbMappingOuts", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMappingStates", "TpdbMappingStates", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMultiplex", "TpdbMultiplex", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMultiplexItems", "TpdbMultiplexItems", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMultiplexOuts", "TpdbMultiplexOuts", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbMultiplexStates", "TpdbMultiplexStates", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbStructMembers", "TpdbStructMembers", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbUnitClasses", "TpdbUnitClasses", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemTypes.SYSTEM_TYPE_DESIGN, NodeTypes.TABLENODE, "TpdbUnits", "TpdbUnits", ROOTNODE_KEY);
			_systemRoot.AddSubNode(newNode);
			_initialized = true;
		}

		/// <summary>
		/// Returns the rows of the table named by the node key, or null if the engine reports that
		/// the command failed. Two keys are special: TidxGroups_Texts gets a joined text query, and
		/// TidxFonts gets an extra computed column.
		/// </summary>
		protected override EditorTable GetElements(Node node)
		{
			_parentScriptEngine.Reset();

			// The key goes into the SQL as it is, so it has to be a table name that the database
			// accepts.
			string strCommand = String.Format("SELECT * FROM {0}", node.Key);
			if (node.Key == "TidxGroups_Texts")
			{
				// Joins each text to a chain of up to nine ancestor groups. TidxGroups_8 is the
				// text's own group, and each alias further up is the parent of the one below it.
				// The LEFT JOINs leave missing ancestors as null. FullName puts the group names in
				// order from the topmost alias down, followed by the text name, with an IIf on
				// each group name choosing '.' or ''. A text is kept only if some alias in its
				// chain is a top-level group (ParentID = 0) named Application, Dialogs or
				// Components. For example, with Dialogs above Main above the text, _8 is Main, _7
				// is Dialogs, and _7.ParentID = 0 matches.
				strCommand = "SELECT TidxGroups.Name & " +
										"IIf(TidxGroups.Name,'.','') & " +
										"TidxGroups_1.Name & " +
										"IIf(TidxGroups_1.Name,'.','') & " +
										"TidxGroups_2.Name & " +
										"IIf(TidxGroups_2.Name,'.','') & " +
										"TidxGroups_3.Name & " +
										"IIf(TidxGroups_3.Name,'.','') & " +
										"TidxGroups_4.Name & " +
										"IIf(TidxGroups_4.Name,'.','') & " +
										"TidxGroups_5.Name & " +
										"IIf(TidxGroups_5.Name,'.','') & " +
										"TidxGroups_6.Name & " +
										"IIf(TidxGroups_6.Name,'.','') & " +
										"TidxGroups_7.Name & " +
										"IIf(TidxGroups_7.Name,'.','') & " +
										"TidxGroups_8.Name & " +
										"IIf(TidxGroups_8.Name,'.','') & " +
										"TidxTexts.Name AS FullName, TidxTexts.* FROM TidxTexts " +
										"INNER JOIN " +

										"(TidxGroups AS TidxGroups_8 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_7 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_6 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_5 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_4 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_3 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_2 LEFT JOIN " +

										"(TidxGroups AS TidxGroups_1 LEFT JOIN " +
										"TidxGroups ON TidxGroups_1.ParentID = TidxGroups.ID) " +
										"ON TidxGroups_2.ParentID = TidxGroups_1.ID) " +
										"ON TidxGroups_3.ParentID = TidxGroups_2.ID) " +
										"ON TidxGroups_4.ParentID = TidxGroups_3.ID) " +
										"ON TidxGroups_5.ParentID = TidxGroups_4.ID) " +
										"ON TidxGroups_6.ParentID = TidxGroups_5.ID) " +
										"ON TidxGroups_7.ParentID = TidxGroups_6.ID) " +
										"ON TidxGroups_8.ParentID = TidxGroups_7.ID) " +

										"ON TidxTexts.ParentID = TidxGroups_8.ID WHERE " +

										"(TidxGroups.ParentID = 0 AND (TidxGroups.Name = 'Application' OR TidxGroups.Name = 'Dialogs' OR TidxGroups.Name = 'Components')) " +
										"OR (TidxGroups_1.ParentID  = 0 AND (TidxGroups_1.Name = 'Application' OR TidxGroups_1.Name = 'Dialogs' OR TidxGroups_1.Name = 'Components')) " +
										"OR (TidxGroups_2.ParentID  = 0 AND (TidxGroups_2.Name = 'Application' OR TidxGroups_2.Name = 'Dialogs' OR TidxGroups_2.Name = 'Components')) OR " +
										"(TidxGroups_3.ParentID = 0 AND (TidxGroups_3.Name = 'Application' OR TidxGroups_3.Name = 'Dialogs' OR TidxGroups_3.Name = 'Components')) " +
										"OR (TidxGroups_4.ParentID = 0 AND (TidxGroups_4.Name = 'Application' OR TidxGroups_4.Name = 'Dialogs' OR TidxGroups_4.Name = 'Components')) " +
										"OR (TidxGroups_5.ParentID = 0 AND (TidxGroups_5.Name = 'Application' OR TidxGroups_5.Name = 'Dialogs' OR TidxGroups_5.Name = 'Components')) " +
										"OR (TidxGroups_6.ParentID = 0 AND (TidxGroups_6.Name = 'Application' OR TidxGroups_6.Name = 'Dialogs' OR TidxGroups_6.Name = 'Components')) " +
										"OR (TidxGroups_7.ParentID = 0 AND (TidxGroups_7.Name = 'Application' OR TidxGroups_7.Name = 'Dialogs' OR TidxGroups_7.Name = 'Components')) " +
										"OR (TidxGroups_8.ParentID = 0 AND (TidxGroups_8.Name = 'Application' OR TidxGroups_8.Name = 'Dialogs' OR TidxGroups_8.Name = 'Components')) " +
										"ORDER BY " +
										"(TidxGroups.Name & " +
										"IIf(TidxGroups.Name,'.','') & " +
										"TidxGroups_1.Name & " +
										"IIf(TidxGroups_1.Name,'.','') & " +
										"TidxGroups_2.Name & " +
										"IIf(TidxGroups_2.Name,'.','') & " +
										"TidxGroups_3.Name & " +
										"IIf(TidxGroups_3.Name,'.','') & " +
										"TidxGroups_4.Name & " +
										"IIf(TidxGroups_4.Name,'.','') & " +
										"TidxGroups_5.Name & " +
										"IIf(TidxGroups_5.Name,'.','') & " +
										"TidxGroups_6.Name & " +
										"IIf(TidxGroups_6.Name,'.','') & " +
										"TidxGroups_7.Name & " +
										"IIf(TidxGroups_7.Name,'.','') & " +
										"TidxGroups_8.Name);";
			}
			// The command string gives the operation, the SQL and the output parameter, separated
			// by pipe characters.
			string[] getCommands = { "DATAREADER | " + strCommand + " | @Data " };
			if (!_parentScriptEngine.Command(getCommands))
			{
				return null;
			}

			EditorTable data = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
			// Column configuration is built from _resTexts. This constructor does not set
			// _resTexts itself.
			data.Configuration = new ConfigurationDictionary(_resTexts);
			data.Functions = EditFunctions.FNC_NONE;

			//Für die Anzeige der Attributes bold und strikethrough, die nicht in der Datenbank stehen werden neue Spalten eingefügt.
			if (node.Key == "TidxFonts")
			{
				// Bold is derived from Weight. As an example, a Weight of 700 gives true and a
				// Weight of 400 gives false. Weight must be stored as Int16, or the cast to short
				// fails.
				DataColumn newColumn = data.Columns.Add("Bold", typeof(bool));
				newColumn.DefaultValue = false;

				foreach (DataRow row in data.Rows)
				{
					row["Bold"] = (short)row["Weight"] >= 600;
				}
				// Sets ID as the primary key so that rows can be located by ID once the new column
				// has been added.
				data.PrimaryKey = new DataColumn[] { data.Columns["ID"] };
				// Accepting the changes stops the computed Bold values from leaving every row in
				// the Modified state.
				data.AcceptChanges();
			}

			return data;
		}

		/// <summary>
		/// This method and the ones below do nothing, return null or return false, so this system
		/// neither writes data nor changes its node tree.
		/// </summary>
		protected override void SetElements(Node node, EditorTable elements)
		{
		}

		protected override EditorTable GetParameter(Node node)
		{
			return null;
		}

		protected override void SetParameter(Node node, EditorTable parameter)
		{
		}

		protected override EditorTable GetSubGroups(Node node)
		{
			return null;
		}

		protected override void SetSubGroups(Node node, EditorTable groups)
		{
		}

		public override Node AddNode(string parentkey)
		{
			return null;
		}

		public override bool RemoveNode(string key)
		{
			return false;
		}

		#endregion
	}

	/// <summary>
	/// Diese Klasse verwaltet ein System, in dem die unterschiedlichen Formate (Datum und Uhrzeit) in einem Projekt zur Auswahl verfügbar sind.
	/// </summary>
	internal class DateTimeSelectionSystem : SystemBase, ISystem
	{
		#region Properties

		private const string ROOTNODE_KEY = "MainDateTimeSelection";

		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.SYSTEM_TYPE_DATETIMESELECTION;
			}
		}

		public override bool IsVisible
		{
			get { return false; }/*Das System soll nicht angezeigt werden*/
		}

		#endregion

		#region Member
		private ScriptEngineADONET _parentScriptEngine;
		#endregion

		#region Methods

		/// <summary>
		/// Unlike DesignSystem, this constructor loads resource texts in the project's LCID, and
		/// GetElementsConfiguration uses them later.
		/// </summary>
		public DateTimeSelectionSystem(ScriptEngineADONET parentScriptEngine)
		{
			_parentScriptEngine = parentScriptEngine;

			_resTexts = new ResourceHelper("Resources.Language", _parentScriptEngine.ProjectInfo.LCID);

			_systemRoot = new RootNode(SystemType, "DateTimeSelectionSystem", ROOTNODE_KEY); //Wurzel
		}

		/// <summary>
		/// Runs only once. It creates fixed nodes for date and time formats, both under the root
		/// key, and reads nothing from the database.
		/// </summary>
		public override void InitializeGroups()
		{
			if (_initialized)
			{
				return;
			}

			_parentScriptEngine.Reset();
			Node newNode;

			newNode = new Node(SystemType, NodeTypes.DATEFORMATNODE, "DateFormats", "DateFormatSelectionNode", ROOTNODE_KEY);
			newNode.Symbol = "LanguageComponents";
			newNode.Functions = EditFunctions.FNC_SELECTROOTNODE;
			_systemRoot.AddSubNode(newNode);

			newNode = new Node(SystemType, NodeTypes.TIMEFORMATNODE, "TimeFormats", "TimeFormatSelectionNode", ROOTNODE_KEY);
			newNode.Symbol = "LanguageComponents";
			newNode.Functions = EditFunctions.FNC_SELECTROOTNODE;
			_systemRoot.AddSubNode(newNode);
			_initialized = true;
		}

		public override Node AddNode(string parentkey)
		{
			return null;
		}

		public override bool RemoveNode(string key)
		{
			return false;
		}

		protected override EditorTable GetParameter(Node node)
		{
			return null;
		}

		protected override void SetParameter(Node node, EditorTable parameter)
		{
		}

		/// <summary>
		/// For both format node types, it hides UniqueDataRow and leaves the other columns with
		/// their default configuration.
		/// </summary>
		private ConfigurationDictionary GetElementsConfiguration(Node node)
		{
			ConfigurationDictionary tableConfig = new ConfigurationDictionary(_resTexts);
			NodeTypes type = node.NodeType;
			if (type == NodeTypes.DATEFORMATNODE ||
					type == NodeTypes.TIMEFORMATNODE)
			{
				tableConfig.AddInvisibleConfigurationEntry("UniqueDataRow");
			}

			return tableConfig;
		}

		protected override EditorTable GetSubGroups(Node node)
		{
			_parentScriptEngine.Reset();
			NodeTypes type = node.NodeType;
			switch (type)
			{
				default:
					return null;
			}
		}

		/// <summary>
		/// Diese Methode liefert die verfügbaren Datums- bzw. Zeitformate in der Entwicklungssprache.
		/// </summary>
		protected override EditorTable GetElements(Node node)
		{
			_parentScriptEngine.Reset();
			string strCommand = null;
			string[] getCommands = null; /*Commands for a SQL-string*/
			// The node type decides which text group is read. The RALDERENROOTNODE type returns
			// null before any command is sent.
			switch (node.NodeType)
			{
				case NodeTypes.DATEFORMATNODE:
					{
						// Reads the texts whose parent is the group named DateFormats with one of
						// the two listed Type values. The value of DevelopmentLCID goes into the
						// select list aliased as LanguageText. Because the comparison uses "=",
						// the subquery must match no more than one group.
						strCommand = "SELECT Name, " + _parentScriptEngine.DevelopmentLCID +" AS LanguageText FROM TidxTexts WHERE ParentID = (Select ID From TidxGroups WHERE Name='DateFormats' AND (Type = -113 OR Type = -100))";
						getCommands = new string[] { "DATAREADER | " + strCommand + " | @Data " };
					}
					break;
				case NodeTypes.TIMEFORMATNODE:
					{
						// This is the same query as for dates, but it uses the TimeFormats group
						// and its own Type value.
						strCommand = "SELECT Name, " + _parentScriptEngine.DevelopmentLCID + " AS LanguageText FROM TidxTexts WHERE ParentID = (Select ID From TidxGroups WHERE Name='TimeFormats' AND (Type = -114 OR Type = -100))";
						getCommands = new string[] { "DATAREADER | " + strCommand + " | @Data " };
					}
					break;
				case NodeTypes.RALDERENROOTNODE:
					{
						return null;
					}
			}
			// The result of Command is not checked here, so the method goes on to read @Data.
			_parentScriptEngine.Command(getCommands);
			EditorTable tableData = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
			tableData.Configuration = GetElementsConfiguration(node);
			tableData.Functions = EditFunctions.FNC_NONE;

			return tableData;
		}

		/// <summary>
		/// Does nothing with the groups in either case; the early return on null has no other
		/// effect.
		/// </summary>
		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			if (groups == null)
			{
				return;
			}
		}

		protected override void SetElements(Node node, EditorTable elements)
		{
		}

		#endregion
	}

	/// <summary>
	/// Diese Klasse verwaltet ein System, das zur Auswahl der verschiedenen Fontklassen im Projekt dient.
	/// </summary>
	internal class FontClassesSelectionSystem : SystemBase, ISystem
	{
		#region Properties

		private const string ROOTNODE_KEY = "MainFontClassesSelection";

		public override SystemTypes SystemType
		{
			get
			{
				return SystemTypes.SYSTEM_TYPE_FONTCLASSESSELECTION;
			}
		}

		public override bool IsVisible
		{
			get { return false; }/*Das System soll nicht angezeigt werden*/
		}

		#endregion

		#region Member

		private ScriptEngineADONET _parentScriptEngine;
		/// <summary>
		/// Holds the LCIDs read from TcfgLanguages. SetParameter can replace the list.
		/// </summary>
		private int[] _projectLanguages = new int[0];
		/// <summary>
		/// The LCID used to choose which font-class column GetElements reads. It is -1 until
		/// InitializeGroups runs.
		/// </summary>
		private int _actualLanguage = -1;

		#endregion

		#region Methods
		public FontClassesSelectionSystem(ScriptEngineADONET parentScriptEngine)
		{
			_parentScriptEngine = parentScriptEngine;

			_resTexts = new ResourceHelper("Resources.Language", _parentScriptEngine.ProjectInfo.LCID);

			_systemRoot = new RootNode(SystemType, "FontClassesSelectionSystem", ROOTNODE_KEY); //Wurzel
		}

		/// <summary>
		/// Has no _initialized guard, so every call clears the old root's flat node list and
		/// rebuilds the tree from the database.
		/// </summary>
		public override void InitializeGroups()
		{
			_parentScriptEngine.Reset();

			//Liste aktualisieren
			_systemRoot?.FlatNodes.Clear();

			//RootNode erzeugen
			_systemRoot = new RootNode(SystemType, "FontClassesSelectionSystem", ROOTNODE_KEY); //Wurzel

			//Die Fontklassennamen werden für die unterschiedlichen Sprachen ausgelesen.
			string[] strCommands = { "DATAREADER | SELECT * FROM TidxFontClasses | @FontClasses | @FontClassesStucture",
															"DATAREADER | SELECT LCID FROM TcfgLanguages | @Languages | @LanguagesStucture" };

			// A single call runs both reads. The font classes and languages then come back from
			// the @FontClasses and @Languages parameters.
			_parentScriptEngine.Command(strCommands);


			List<int> languages = new List<int>();
			// Each table is disposed right after it has been read, and only the LCID values are
			// kept. LCID must come back as an int.
			using (DataTable tableContent = (DataTable)_parentScriptEngine.GetParameterValue("@Languages"))
			{
				foreach (DataRow row in tableContent.Rows)
				{
					languages.Add((int)row["LCID"]);
				}
			}
			_projectLanguages = languages.ToArray();

			// At least one language row must exist, because the first one is read here as the
			// starting language.
			_actualLanguage = languages[0];

			using (DataTable tableContent = (DataTable)_parentScriptEngine.GetParameterValue("@FontClasses"))
			{
				foreach (DataRow row in tableContent.Rows)
				{
					// Each node key is "FontClassesSelection" followed by the class ID, and the
					// node stores Name and ID as parameters. GetElements reads that ID to find the
					// class.
					Node newNode = new Node(SystemType, NodeTypes.TABLENODE, (string)row["Name"], "FontClassesSelection" + row["ID"], ROOTNODE_KEY);
					newNode.Symbol = "LanguageFontClass";
					newNode.Functions = EditFunctions.FNC_SELECTROOTNODE;
					newNode.DBParameters.Add("Name", new DBParameter(row["Name"]));
					newNode.DBParameters.Add("ID", new DBParameter(row["ID"]));
					_systemRoot.AddSubNode(newNode);
				}
			}
			_initialized = true;
		}

		public override Node AddNode(string parentkey)
		{
			return null;
		}

		public override bool RemoveNode(string key)
		{
			return false;
		}

		/// <summary>
		/// For a RECORDSETROOTNODE, returns a one-row table that holds the language list and the
		/// current language. For any other node type it returns null.
		/// </summary>
		protected override EditorTable GetParameter(Node node)
		{
			_parentScriptEngine.Reset();
			EditorTable tableData = null;
			if (node.NodeType == NodeTypes.RECORDSETROOTNODE)
			{
				tableData = new EditorTable();

				tableData.Columns.Add("ProjectLanguages", typeof(int[]));
				tableData.Columns.Add("ActualLanguage", typeof(int)).DefaultValue = -1;
				DataRow newRow = tableData.NewRow();
				newRow["ProjectLanguages"] = _projectLanguages;
				newRow["ActualLanguage"] = _actualLanguage;
				tableData.Rows.Add(newRow);
				tableData.Configuration = new ConfigurationDictionary(null);
			}
			return tableData;
		}

		/// <summary>
		/// Takes the one-row table from GetParameter and writes its values back into the language
		/// fields. This changes which language GetElements uses. Nothing happens if node or
		/// parameter is null.
		/// </summary>
		protected override void SetParameter(Node node, EditorTable parameter)
		{
			_parentScriptEngine.Reset();
			if (node == null || parameter == null)
			{
				return;
			}

			// Row 0 is read before the node type is checked, so the table passed in must have at
			// least one row.
			DataRow parameterRow = parameter.Rows[0];
			if (node.NodeType == NodeTypes.RECORDSETROOTNODE)
			{
				_projectLanguages = (int[])parameterRow["ProjectLanguages"];
				_actualLanguage = (int)parameterRow["ActualLanguage"];
			}
		}

		/// <summary>
		/// For table nodes it hides ID, UniqueDataRow and Weight, and shows the font fields,
		/// including the computed Bold, under resource text keys. Other node types get an empty
		/// configuration.
		/// </summary>
		private ConfigurationDictionary GetElementsConfiguration(Node node)
		{
			ConfigurationDictionary tableConfig = new ConfigurationDictionary(_resTexts);
			NodeTypes type = node.NodeType;
			switch (type)
			{
				case NodeTypes.TABLENODE:
					{
						tableConfig.AddInvisibleConfigurationEntry("ID");
						tableConfig.AddInvisibleConfigurationEntry("UniqueDataRow");
						tableConfig.AddVisibleConfigurationEntry("Name", FieldType.TYPE_STRING, "Font.Column.Name");
						tableConfig.AddVisibleConfigurationEntry("FontName", FieldType.TYPE_STRING, "Font.Column.FontName");
						tableConfig.AddVisibleConfigurationEntry("Size", FieldType.TYPE_NUMBER, "Font.Column.Size");
						tableConfig.AddVisibleConfigurationEntry("CharSet", FieldType.TYPE_DROPDOWN, "Font.Column.CharSet");
						tableConfig.AddVisibleConfigurationEntry("Italic", FieldType.TYPE_CHECKBOX, "Font.Column.Italic");
						tableConfig.AddVisibleConfigurationEntry("Underline", FieldType.TYPE_CHECKBOX, "Font.Column.Underline");
						tableConfig.AddVisibleConfigurationEntry("Strikethrough", FieldType.TYPE_CHECKBOX, "Font.Column.Strikethrough");
						tableConfig.AddInvisibleConfigurationEntry("Weight");
						tableConfig.AddVisibleConfigurationEntry("Bold", FieldType.TYPE_CHECKBOX, "Font.Column.Bold");
					}
					break;
				case NodeTypes.RALDERENROOTNODE:
					{
					}
					break;
			}

			return tableConfig;
		}

		/// <summary>
		/// Every node type falls to the default case, so this returns null for every node.
		/// </summary>
		protected override EditorTable GetSubGroups(Node node)
		{
			_parentScriptEngine.Reset();
			NodeTypes type = node.NodeType;
			switch (type)
			{
				default:
					return null;
			}
		}

		/// <summary>
		/// Diese Methode liefert die Fonteinstellungen einer Fontklasse in der aktuell gewählten Sprache.
		/// </summary>
		protected override EditorTable GetElements(Node node)
		{
			// Reads the font settings for a class in the current language. Each language column of
			// TidxFontClasses holds the ID of a TidxFonts row. For example, with _actualLanguage
			// 1031 and class ID 5, the query reads column L1031 of class 5 and then selects that
			// font row. Node types other than TABLENODE return null.
			_parentScriptEngine.Reset();
			EditorTable tableData = null;

			NodeTypes type = node.NodeType;
			switch (type)
			{
				case NodeTypes.TABLENODE:
				{
					//Ermittlung der korrekten Sprache
					string languageName = $"L{_actualLanguage}";
					//String für die Verbindung von der aktuell ausgewählten Sprache und der FontClasses-Tabelle gebildet
					string strFontClassContainer = $"SELECT * FROM TidxFonts WHERE ID = (SELECT {languageName} FROM TidxFontClasses WHERE ID = {node.DBParameters["ID"].Value}) ";
					
					string[] getCommands = { "DATAREADER | " + strFontClassContainer + " | @Data " };
					_parentScriptEngine.Command(getCommands);
					// The result is used without checking whether the command succeeded.
					EditorTable data = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");

					ConfigurationDictionary tableConfig = GetElementsConfiguration(node);

					//Für die Anzeige der Attributes bold und strikethrough, die nicht in der Datenbank stehen werden neue Spalten eingefügt.
					DataColumn newColumn = data.Columns.Add("Bold", typeof(bool));
					newColumn.DefaultValue = false;

					foreach (DataRow row in data.Rows)
					{
						// Uses the same rule as in DesignSystem: a Weight of 600 or more marks the
						// font as bold, so 600 gives true and 599 gives false.
						row["Bold"] = (short)row["Weight"] >= 600;
					}
					tableData = data;

					tableData.Configuration = tableConfig;
					tableData.Functions = EditFunctions.FNC_NONE;
				}
					break;
				default:
					return null;
			}

			return tableData;
		}

		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			if (groups == null)
			{
				return;
			}
		}

		/// <summary>
		/// Edits are not written back, so font classes can only be selected here.
		/// </summary>
		protected override void SetElements(Node node, EditorTable elements)
		{
		}
		#endregion
	}
}
