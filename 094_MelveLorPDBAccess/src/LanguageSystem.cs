/*
 * Builds and edits the explorer tree for the language system: a root node with configuration,
 * system-text, font, font-class and language nodes, plus text groups loaded from TidxGroups. All
 * database work goes through the parent script engine. Each entry point resets it, stores inputs
 * in named parameters such as @GroupID, runs pipe-separated script lines with Command, and reads
 * results back with GetParameterValue. InitializeGroups fills the tree once and must come before
 * any FlatNodes lookup; AddNode and RemoveNode call it lazily. Get* methods turn a node into an
 * EditorTable, and Set* methods write an edited table back, with SetSubGroups reusing AddNode,
 * GetParameter, SetParameter and RemoveTextGroup for each changed row. _meyerFlag, read once at
 * construction, widens edit rights on text groups.
 */
namespace MelveLor.PDB.Access
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Text;
	using SybeRen.PDB;
	using static MelveLor.Development.Services.Settings;
	using MelveLor.PDB.Collections;
	using MelveLor.PDB.Helper;

	/// <summary>
	/// Implementation of the system for the languages.
	/// </summary>
	[GlobalSetting("Development/LanguageSystem", "SystemTextsEditable", false, Author = "Miller", DisplayName = "System texts are editable", Description = "System texts are editable on this computer.", CompanyAndProduct = GlobalSettings.VisionDevEnvCompanyAndProduct)]
	internal class LanguageSystem : SystemBase, ISystem
	{
		/// <summary>
		/// The key of the root node.
		/// </summary>
		private const string ROOTNODE_KEY = "MainLanguage";

		/// <summary>
		/// The reference to the parent script engine.
		/// </summary>
		private ScriptEngineADONET _parentScriptEngine;

		/// <summary>
		/// Indicator if system texts are editable.
		/// </summary>
		private bool _meyerFlag;

		/// <summary>
		/// Gets the system type.
		/// </summary>
		public override SystemTypes SystemType => SystemTypes.LanguageSystem;

		/// <summary>
		/// Initializes a new instance of the <see cref="LanguageSystem" /> class.
		/// </summary>
		/// <param name="parentScriptEngine">The parent script engine.</param>
		public LanguageSystem(ScriptEngineADONET parentScriptEngine)
		{
			// Every later database call dereferences this engine, and the next line already reads
			// its ProjectInfo, so a null engine fails here in the constructor.
			_parentScriptEngine = parentScriptEngine;
			// Resource texts are looked up with the project's LCID, so captions and translated
			// group names follow the project language rather than the machine's.
			this._resTexts = new ResourceHelper("Resources.Language", _parentScriptEngine.ProjectInfo.LCID);
			// ROOTNODE_KEY is the key that top-level children and database groups with ParentID 0
			// use as their parent key.
			this._systemRoot = new RootNode(this.SystemType, this._resTexts.GetText("MainNode"), ROOTNODE_KEY);
			((Node)this._systemRoot).Symbol = "LanguageSystem closed";
			((Node)this._systemRoot).SymbolSelected = "LanguageSystem open";

			// The setting is read once into the field, so a later change to it only takes effect
			// for a newly constructed instance.
			this._meyerFlag = GlobalSettings.GetValue<bool>("Development/LanguageSystem", "SystemTextsEditable", false, true);
		}

		/// <summary>
		/// Initializes the system structures.
		/// </summary>
		public override void InitializeGroups()
		{
			// The tree is built only once per instance; _initialized is set only after every node
			// has been added.
			if (_initialized)
			{
				return;
			}

			// Every entry point resets the engine before it sets its own parameters and runs its
			// own scripts.
			_parentScriptEngine.Reset();

			////--- Add Root nodes to System ---////////////////////////////////////////

			Node cfgNode = new Node(this.SystemType, NodeTypes.DefinitionNode, this._resTexts.GetText("DefinitionNode.Configuration"), "LanguageConfiguration", ROOTNODE_KEY) { Symbol = "LanguageConfiguration" };
			// This node's key, "LanguageConfiguration", is the parent key given below to the
			// fonts, font classes and languages nodes, so they hang under it.
			this._systemRoot.AddSubNode(cfgNode);

			// The ClassFolder node uses the enum name as both text and key; GetElements and
			// SetElements hand this node type to the engine's provider system-text methods.
			Node systemTextNode = new Node(this.SystemType, NodeTypes.ClassFolder, NodeTypes.ClassFolder.ToString(), NodeTypes.ClassFolder.ToString(), ROOTNODE_KEY);
			this._systemRoot.AddSubNode(systemTextNode);

			// The as-cast yields null when ProjectInfo is not a development project info, and then
			// the font nodes are left out.
			IDevelopmentProjectInfo devProjectInfo = _parentScriptEngine.ProjectInfo as IDevelopmentProjectInfo;
			if (devProjectInfo != null && devProjectInfo.UIType == UITypes.WPF)
			{
				// Fonts and font classes appear only for WPF projects of these two project types;
				// every other project gets only the languages node under configuration.
				if (devProjectInfo.ProjectType == ProjectTypes.MelveLorApplication || devProjectInfo.ProjectType == ProjectTypes.MelveLor4Operator)
				{
					Node fonts = new Node(this.SystemType, NodeTypes.FontCompilation, this._resTexts.GetText("DefinitionNode.Fonts"), "Fonts", "LanguageConfiguration") { Symbol = "LanguageFonts closed", SymbolSelected = "LanguageFonts open" };
					this._systemRoot.AddSubNode(fonts);

					Node fontClasses = new Node(this.SystemType, NodeTypes.FontClassCompilation, this._resTexts.GetText("DefinitionNode.FontClasses"), "FontClasses", "LanguageConfiguration") { Symbol = "LanguageFontClasses closed", SymbolSelected = "LanguageFontClasses open" };
					this._systemRoot.AddSubNode(fontClasses);
				}
			}

			// The languages node is added for every project type.
			Node languages = new Node(this.SystemType, NodeTypes.LanguageCompilation, this._resTexts.GetText("DefinitionNode.Languages"), "Languages", "LanguageConfiguration") { Symbol = "LanguageLanguages closed", SymbolSelected = "LanguageLanguages open" };
			this._systemRoot.AddSubNode(languages);

			////--- Load all Groups from Database ---/////////////////////////////////

			String SQLTextGroups = "SELECT TidxGroups.Name & IIf(TidxGroups.Name,'.','') & TidxGroups_1.Name & IIf(TidxGroups_1.Name,'.','') & TidxGroups_2.Name & IIf(TidxGroups_2.Name,'.','') & TidxGroups_3.Name & IIf(TidxGroups_3.Name,'.','') & TidxGroups_4.Name & IIf(TidxGroups_4.Name,'.','') & TidxGroups_5.Name & IIf(TidxGroups_5.Name,'.','') & TidxGroups_6.Name & IIf(TidxGroups_6.Name,'.','') & TidxGroups_7.Name & IIf(TidxGroups_7.Name,'.','') & TidxGroups_8.Name AS FullName, TidxGroups_8.*  FROM TidxGroups AS TidxGroups_8 LEFT JOIN (TidxGroups AS TidxGroups_7 LEFT JOIN (TidxGroups AS TidxGroups_6 LEFT JOIN (TidxGroups AS TidxGroups_5 LEFT JOIN (TidxGroups AS TidxGroups_4 LEFT JOIN (TidxGroups AS TidxGroups_3 LEFT JOIN (TidxGroups AS TidxGroups_2 LEFT JOIN (TidxGroups AS TidxGroups_1 LEFT JOIN TidxGroups ON TidxGroups_1.ParentID = TidxGroups.ID) ON TidxGroups_2.ParentID = TidxGroups_1.ID) ON TidxGroups_3.ParentID = TidxGroups_2.ID) ON TidxGroups_4.ParentID = TidxGroups_3.ID) ON TidxGroups_5.ParentID = TidxGroups_4.ID) ON TidxGroups_6.ParentID = TidxGroups_5.ID) ON TidxGroups_7.ParentID = TidxGroups_6.ID) ON TidxGroups_8.ParentID = TidxGroups_7.ID  WHERE  ((TidxGroups.ParentID = 0) OR  (TidxGroups_1.ParentID  = 0 ) OR  (TidxGroups_2.ParentID  = 0 ) OR  (TidxGroups_3.ParentID = 0 ) OR  (TidxGroups_4.ParentID = 0 ) OR  (TidxGroups_5.ParentID = 0 ) OR  (TidxGroups_6.ParentID = 0 ) OR  (TidxGroups_7.ParentID = 0 ) OR  (TidxGroups_8.ParentID = 0 ))  ORDER BY (TidxGroups.Name & IIf(TidxGroups.Name,'.','') & TidxGroups_1.Name & IIf(TidxGroups_1.Name,'.','') & TidxGroups_2.Name & IIf(TidxGroups_2.Name,'.','') & TidxGroups_3.Name & IIf(TidxGroups_3.Name,'.','') & TidxGroups_4.Name & IIf(TidxGroups_4.Name,'.','') & TidxGroups_5.Name & IIf(TidxGroups_5.Name,'.','') & TidxGroups_6.Name & IIf(TidxGroups_6.Name,'.','') & TidxGroups_7.Name & IIf(TidxGroups_7.Name,'.','') & TidxGroups_8.Name)";
			// This query is run only for the ItemSystem group, where each device becomes a channel
			// folder.
			String SQLChannels = "SELECT ID, Name FROM TpdbDevices";

			// Script line layout: command | SQL | output parameter for the rows | output parameter
			// for the column structure.
			String[] Script = new string[] { "DATAREADER | " + SQLTextGroups + " | @Data | @DataStructure" };
			this._parentScriptEngine.Command(Script);

			// The using block disposes the group table once all nodes have been built from it.
			using (DataTable GroupTable = (DataTable)this._parentScriptEngine.GetParameterValue("@Data"))
			{
				foreach (DataRow GroupRow in GroupTable.Rows)
				{
					// The group's Type column, not its ID, selects the symbol and edit rights; the
					// variable holds that type.
					int GroupID = (int)GroupRow["Type"];
					// Default rights: full editing when _meyerFlag is set, otherwise none.
					EditFunctions EditorFlags = (EditFunctions)(_meyerFlag ? (int)EditFunctions.Edit | (int)EditFunctions.AddRows | (int)EditFunctions.DeleteRows : (int)EditFunctions.None);
					String symbol = "LanguageApplication";

					// Type None marks ordinary groups; the PlugIns special group is handled on the
					// same path.
					if (GroupID == (int)NodeTypes.None || GroupID == (int)SpecialGroupIDs.PlugIns)
					{
						// When plug-in support is SourceProject or SinglePlugIn, the PlugIns group
						// gets no node. Its child groups then find no parent in FlatNodes.
						if (GroupID == (int)SpecialGroupIDs.PlugIns && (this._parentScriptEngine.ProjectInfo.PlugInSupportOption == PlugInSupportOptions.SourceProject || this._parentScriptEngine.ProjectInfo.PlugInSupportOption == PlugInSupportOptions.SinglePlugIn))
						{
							continue;
						}

						// Nested groups of these types get full editing whatever _meyerFlag says.
						if ((int)GroupRow["ParentID"] != 0)
						{
							EditorFlags = EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
						}
						else
						{
							symbol = "LanguageApplication";
							// A top-level group of type None or PlugIns may only be deleted, not
							// renamed or given rows. The depth check below only touches nested
							// groups, so this stays.
							EditorFlags = (EditFunctions)(int)EditFunctions.DeleteRows;
						}
					}
					else if (-500 <= GroupID && GroupID <= -100)
					{
						// Types from -500 to -100 inclusive, for example -250, get the components
						// symbol; -501 or -99 fall through to the later checks.
						symbol = "LanguageComponents";
					}
					else if (GroupID == (int)NodeTypes.AlarmValueAlarmGroup || GroupID == (int)NodeTypes.AlarmBitAlarmGroup || GroupID == (int)NodeTypes.AlarmTypeGroup || GroupID == (int)NodeTypes.AlarmClassGroup)
					{
						// The four alarm group types share one symbol.
						symbol = "LanguageAlarmGroup";
					}
					else if (GroupID == (int)NodeTypes.ArchiveSystem)
					{
						symbol = "LanguageTrend";
					}
					else if (GroupID == (int)NodeTypes.ItemSystem)
					{
						symbol = "LanguageItems";
					}
					else if (GroupID == (int)NodeTypes.UserSystem)
					{
						symbol = "LanguageUser";
					}
					else if (GroupID == (int)NodeTypes.RecipeSystem)
					{
						symbol = "LanguageRecipe";
					}
					else if (GroupID == (int)NodeTypes.UserGroup)
					{
						symbol = "LanguageUserGroups";
					}
					else if (GroupID == (int)NodeTypes.UserRight)
					{
						symbol = "LanguageUserRights";
					}
					else if (GroupID == (int)NodeTypes.LoggingSystem)
					{
						symbol = "LanguageLogging";
					}

					// The database name is the default caption; it is replaced below only for the
					// fixed main groups.
					String TextGroupName = (string)GroupRow["Name"];
					int orderNumber = 0;

					// For a known FullName such as "AlarmSystem.Types" this swaps in a localized
					// caption and an order number. Any other name keeps its caption and order 0.
					this.TranslateGroupNameFromDBToExplorer((string)GroupRow["FullName"], ref TextGroupName, out orderNumber);

					// Parent key: the root for top-level groups, otherwise "TextGroup" plus the
					// parent's ID, so ParentID 12 gives "TextGroup12", matching the key format
					// used for each group node below.
					string TextGroupParentKey = (int)GroupRow["ParentID"] == 0 ? ROOTNODE_KEY : "TextGroup" + GroupRow["ParentID"];
					// For nested groups of type None the earlier flags are replaced. When the
					// parent sits more than 7 levels below the top, DeleteRows is dropped; at
					// depth 7 or less the group gets full editing even without _meyerFlag.
					if (((int)GroupRow["Type"] == (int)NodeTypes.None) && ((int)GroupRow["ParentID"] != 0))
					{
						EditorFlags = GetRecursionDepth(this._systemRoot.FlatNodes[TextGroupParentKey]) > 7 ? EditFunctions.Edit | EditFunctions.AddRows : EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
					}

					// Keys are "TextGroup" plus the database ID. SetSubGroups, AddNode and the
					// parent-key rule above all depend on this format. No selected symbol is set.
					Node textGroupNode = this.CreateTextGroup(TextGroupName, "TextGroup" + GroupRow["ID"], TextGroupParentKey, symbol, null, EditorFlags);
					// ID feeds the text and subgroup queries and RemoveTextGroup; Name is the raw
					// database name read by IsUserLanguageTextGroup and GetNewNamePrefix; Type
					// becomes @ParentType when AddNode inserts a child.
					textGroupNode.DBParameters["Name"] = new DBParameter(GroupRow["Name"]);
					textGroupNode.DBParameters["ID"] = new DBParameter(GroupRow["ID"]);
					textGroupNode.DBParameters["Type"] = new DBParameter(GroupRow["Type"]);
					// OrderNum comes from the translation step and is 0 for any group other than
					// the fixed main groups.
					textGroupNode.OrderNum = orderNumber;
					// Copies the row's plug-in columns into the node's parameters so later editor
					// tables can show them.
					this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(textGroupNode, GroupRow);

					this._systemRoot.AddSubNode(textGroupNode);

					// The item-system group gets channel folders: one "Intern" folder with
					// ChannelID 0, then one per row of TpdbDevices.
					if (GroupID == (int)NodeTypes.ItemSystem)
					{
						// Script is reused for the channel query; the device rows arrive in
						// @DataChannels.
						Script = new string[] { "DATAREADER | " + SQLChannels + " | @DataChannels | @DataStructureChannels" };
						this._parentScriptEngine.Command(Script);

						// Channel keys are fresh GUIDs, so they differ on each load and are never
						// found by a "TextGroup" key. The folder carries the group's own ID, and
						// GetElements and SetElements use it for the texts.
						Node channelNode = new Node(SystemTypes.LanguageSystem, NodeTypes.TextFolder, "Intern", Guid.NewGuid().ToString(), textGroupNode.Key) { Symbol = symbol };
						channelNode.DBParameters["ID"] = new DBParameter(textGroupNode.DBParameters["ID"].Value);
						// ChannelID marks the node as a channel folder. GetElements then selects
						// texts through TpdbItems.DeviceID instead of by ParentID, and 0 selects
						// items with device 0.
						channelNode.DBParameters["ChannelID"] = new DBParameter(0);
						channelNode.DBParameters["Name"] = new DBParameter("Intern");

						this._systemRoot.AddSubNode(channelNode);

						using (DataTable ChannelTable = (DataTable)this._parentScriptEngine.GetParameterValue("@DataChannels"))
						{
							foreach (DataRow ChannelRow in ChannelTable.Rows)
							{
								// Each device folder repeats the same parameters, with the
								// device's ID and name in place of 0 and "Intern".
								channelNode = new Node(SystemTypes.LanguageSystem, NodeTypes.TextFolder, (string)ChannelRow["Name"], Guid.NewGuid().ToString(), textGroupNode.Key) { Symbol = symbol };
								channelNode.DBParameters["ID"] = new DBParameter(textGroupNode.DBParameters["ID"].Value);
								channelNode.DBParameters["ChannelID"] = new DBParameter(ChannelRow["ID"]);
								channelNode.DBParameters["Name"] = new DBParameter(ChannelRow["Name"]);

								this._systemRoot.AddSubNode(channelNode);
							}
						}
					}
				}
			}

			// Set only after every group and channel node exists, so the early-return guard at the
			// top never skips a partly built tree.
			this._initialized = true;
		}

		/// <summary>
		/// Adds a node as a child of the specified node.
		/// </summary>
		/// <param name="Parentkey">The parent node key.</param>
		/// <returns>The new node if succesfull, otherwise null.</returns>
		public override Node AddNode(string Parentkey)
		{
			// The tree is built on demand, because the parent lookup below reads FlatNodes.
			if (!this._initialized)
			{
				this.InitializeGroups();
			}

			_parentScriptEngine.Reset();
			// The parent key must already be in FlatNodes; only text folders pass the next check.
			Node parentNode = this._systemRoot.FlatNodes[Parentkey];
			// Subgroups can be added only under text folders; any other parent type returns null
			// without touching the database.
			if (parentNode.NodeType == NodeTypes.TextFolder)
			{
				string aSQL = "SELECT Name FROM TidxGroups WHERE ParentID = @ParentID";
				// The four lines run in order and pass results through parameters: sibling names
				// into @TextGroupNames, a name built from them and the prefix into @NewName, the
				// inserted row's ID into @NewID, and that row's parameters into
				// @NewNodeParameters.
				string[] Script = new string[] { "DATAREADER | " + aSQL + " | @TextGroupNames ",
				"TEMPLATENAME | @TextGroupNames | Name | " + this.GetNewNamePrefix(parentNode, "TextGroup") + " | @NewName ",
				"SQL | INSERT INTO TidxGroups (Name, ParentID, Type) VALUES ( '@NewName' , @ParentID , @ParentType ) | @NewID ",
				"READNODEPARAMETERS | SELECT * FROM TidxGroups WHERE ID = @NewID  | @NewNodeParameters "};

				// @ParentID and @ParentType must be set before Command runs, because the script
				// reads them. The new group copies its parent's Type.
				_parentScriptEngine.SetParameterValue("@ParentID", parentNode.DBParameters["ID"].Value);
				_parentScriptEngine.SetParameterValue("@ParentType", parentNode.DBParameters["Type"].Value);

				// Command returns false if the script does not complete; then no node is created
				// and null is returned.
				if (_parentScriptEngine.Command(Script))
				{
					// Same depth rule as in InitializeGroups: under a parent deeper than 7 levels
					// the new group cannot be deleted.
					EditFunctions EditorFlags = GetRecursionDepth(this._systemRoot.FlatNodes[Parentkey]) > 7 ? EditFunctions.Edit | EditFunctions.AddRows : EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;

					// The key uses the same "TextGroup" plus ID format as the loaded groups. The
					// symbol passed here is replaced on the next two lines by the parent's
					// symbols.
					Node resultNode = this.CreateTextGroup((string)_parentScriptEngine.GetParameterValue("@NewName"), "TextGroup" + _parentScriptEngine.GetParameterValue("@NewID"), Parentkey, "LanguageTextGroup", null, EditorFlags);
					resultNode.Symbol = parentNode.Symbol;
					resultNode.SymbolSelected = parentNode.SymbolSelected;
					// The node's database parameters are replaced by the freshly read row, so ID,
					// Name and Type match what was inserted.
					resultNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
					this._systemRoot.AddSubNode(resultNode);

					return resultNode;
				}
			}

			return null;
		}

		/// <summary>
		/// Deletes the specified node.
		/// </summary>
		/// <param name="Key">The node key.</param>
		/// <returns>true if succesfull, otherwise false.</returns>
		public override bool RemoveNode(string Key)
		{
			// FlatNodes needs to be filled before the lookup below.
			if (!this._initialized)
			{
				this.InitializeGroups();
			}

			_parentScriptEngine.Reset();

			// The key must be in FlatNodes.
			Node nodeToRemove = _systemRoot.FlatNodes[Key];

			// Only text folders can be removed this way. The && skips RemoveTextGroup for any
			// other type and returns false, and withEvent false means OnBeforeNodeDeleted is not
			// raised.
			return nodeToRemove.NodeType == NodeTypes.TextFolder && RemoveTextGroup(nodeToRemove, false);
		}

		/// <summary>
		/// Translates the database textgroups to Explorer textgroups.
		/// </summary>
		/// <param name="FullName">The full name.</param>
		/// <param name="GroupName">The name of the group.</param>
		/// <param name="orderNum">The oder number of the group.</param>
		private void TranslateGroupNameFromDBToExplorer(string FullName, ref string GroupName, out int orderNum)
		{
			// Default order 0. For names outside the list GroupName is left as the caller passed
			// it.
			orderNum = 0;

			// The guard list and the switch cover the same 17 full names, so every name that
			// passes the guard also gets an order number.
			if (FullName == "Application"
			|| FullName == "ApplicationServer"
			|| FullName == "ArchiveSystem"
			|| FullName == "UserSystem"
			|| FullName == "UserSystem.UserGroups"
			|| FullName == "UserSystem.Rights"
			|| FullName == "Dialogs"
			|| FullName == "Components"
			|| FullName == "AlarmSystem"
			|| FullName == "AlarmSystem.Types"
			|| FullName == "AlarmSystem.Types.ValueAlarms"
			|| FullName == "AlarmSystem.Types.BitBlockAlarms"
			|| FullName == "AlarmSystem.Groups"
			|| FullName == "AlarmSystem.Classes"
			|| FullName == "LoggingSystem"
			|| FullName == "ItemSystem"
			|| FullName == "RecipeSystem")
			{
				// Top-level groups are spaced 100 apart from 0 to 800, and children count again
				// from 0 within their parent. AlarmSystem.Classes (0), AlarmSystem.Types (100) and
				// AlarmSystem.Groups (200) therefore sort in that order under AlarmSystem (400).
				switch (FullName)
				{
					case "Application":
						orderNum = 0;
						break;
					case "ApplicationServer":
						orderNum = 0;
						break;
					case "Components":
						orderNum = 100;
						break;
					case "Dialogs":
						orderNum = 200;
						break;
					case "ItemSystem":
						orderNum = 300;
						break;
					case "AlarmSystem":
						orderNum = 400;
						break;
					case "RecipeSystem":
						orderNum = 800;
						break;
					case "AlarmSystem.Classes":
						orderNum = 0;
						break;
					case "AlarmSystem.Types":
						orderNum = 100;
						break;
					case "AlarmSystem.Types.BitBlockAlarms":
						orderNum = 0;
						break;
					case "AlarmSystem.Types.ValueAlarms":
						orderNum = 100;
						break;
					case "AlarmSystem.Groups":
						orderNum = 200;
						break;
					case "ArchiveSystem":
						orderNum = 500;
						break;
					case "UserSystem":
						orderNum = 600;
						break;
					case "UserSystem.UserGroups":
						orderNum = 0;
						break;
					case "UserSystem.Rights":
						orderNum = 100;
						break;
					case "LoggingSystem":
						orderNum = 700;
						break;
				}

				// The caption resource key is "MainGroup." plus the full name, for example
				// "MainGroup.UserSystem.Rights".
				GroupName = _resTexts.GetText("MainGroup." + FullName);
			}
		}

		/// <summary>
		/// Determines if the specified column of the table is a language column.
		/// </summary>
		/// <param name="BaseTableName">Name of the base table.</param>
		/// <param name="BaseColumnNAme">Name of the base column.</param>
		/// <returns>True if the specified column of the table is a language column.</returns>
		private bool IsLanguageColumn(string BaseTableName, string BaseColumnNAme)
		{
			// Table names are compared without regard to case, and only these three tables can
			// have language columns.
			if (BaseTableName.ToLower() == "TidxTexts".ToLower() || BaseTableName.ToLower() == "TidxFontClasses".ToLower() || BaseTableName.ToLower() == "TalaMessageOuts".ToLower())
			{
				// StartsWith here is case-sensitive, so a column named "L" plus an LCID qualifies,
				// as does any other name beginning with a capital L; "Name" and "lower" do not.
				if (BaseColumnNAme.StartsWith("L"))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the recursion depth by recursive iteration over the parent keys.
		/// </summary>
		/// <param name="node">The node to evaluate.</param>
		/// <returns>The recursion depth.</returns>
		private int GetRecursionDepth(Node node)
		{
			// Counts the parent links from the node up to one with a null or empty ParentKey. A
			// node without a parent key gives 0 and its child gives 1.
			int count = 0;
			while (node != null && (node.ParentKey != null && node.ParentKey != ""))
			{
				// If a lookup yields null the loop ends, and the count so far is returned.
				node = this._systemRoot.FlatNodes[node.ParentKey];
				count = count + 1;
			}

			return count;
		}

		/// <summary>
		/// Returns true when the node or one of its text-folder ancestors has the database name
		/// "Application" or "ApplicationServer". The raw DBParameters name is checked, not Text,
		/// because Text may hold a translated caption.
		/// </summary>
		private bool IsUserLanguageTextGroup(Node node)
		{
			while (node != null && (node.ParentKey != null && node.ParentKey != ""))
			{
				// A node that is not a text folder ends the walk with false, and so does a parent
				// that is not a text folder.
				if (node.NodeType == NodeTypes.TextFolder)
				{
					if ((string)node.DBParameters["Name"].Value == "Application" || (string)node.DBParameters["Name"].Value == "ApplicationServer")
					{
						return true;
					}
					else
					{
						Node parentNode = this._systemRoot.FlatNodes[node.ParentKey];
						// Setting node to null stops the loop when the chain of text folders ends.
						node = parentNode != null && parentNode.NodeType == NodeTypes.TextFolder ? parentNode : null;
					}
				}
				else
				{
					break;
				}
			}

			return false;
		}

		/// <summary>
		/// Single factory for text-group nodes, so all of them share this system type, the
		/// TextFolder node type and the given edit functions.
		/// </summary>
		private Node CreateTextGroup(string name, string key, string parentKey, string symbol, string symbolSelected, EditFunctions functions)
		{
			return new Node(this.SystemType, NodeTypes.TextFolder, name, key, parentKey) { Symbol = symbol, SymbolSelected = symbolSelected, Functions = functions };
		}

		/// <summary>Gets the editor table of the specified node by executing the corresponding scripts via the scriptingengine.</summary>
		/// <param name="node">Node which gives the editor table</param>
		/// <returns>Editor table</returns>
		protected override EditorTable GetParameter(Node node)
		{
			// Returns null for every node type except TextFolder, and also when the node has no ID
			// or the query fails.
			_parentScriptEngine.Reset();
			EditorTable returnDataTable = null;

			if (node != null)
			{
				switch (node.NodeType)
				{
					case NodeTypes.TextFolder:
						{
							// Nodes without an ID parameter have no database row to show.
							if (node.DBParameters["ID"] == null)
							{
								return null;
							}

							// Only one group row is read, with exactly the columns SetParameter
							// writes back.
							string sqlString = "SELECT ID, Name, PlugInOptions, PlugInSourceProjectID FROM TidxGroups WHERE ID = @GroupID";
							this._parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);

							string[] scriptSQL = new string[] { "DATAREADER | " + sqlString + " | @Data | @DataStructure" };
							if (this._parentScriptEngine.Command(scriptSQL))
							{
								returnDataTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");

								// The configuration hides the bookkeeping columns and shows only
								// Name.
								returnDataTable.Configuration = this.GetGroupsConfiguration(NodeTypes.TextFolder);

								this._parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, returnDataTable, false);
								this._parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), returnDataTable);

								// The table takes the node's edit rights. SetParameter writes only
								// when these include Edit, so a top-level group that only allows
								// DeleteRows cannot be renamed.
								returnDataTable.Functions = node.Functions;
								returnDataTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode";
								returnDataTable.Symbol = node.Symbol;
								returnDataTable.Caption = this._resTexts.GetText("TextGroups.Caption");
								returnDataTable.CaptionItems = this._resTexts.GetText("TextGroup.Caption");
							}

							break;
						}
				}
			}

			if (returnDataTable != null)
			{
				returnDataTable.ParentNode = node;
				// Accepting changes here makes the table start clean, so later edits are the only
				// pending changes.
				returnDataTable.AcceptChanges();
			}

			return returnDataTable;
		}

		/// <summary>Sets the specified editor table by executing the corresponding scripts via the scriptingengine.</summary>
		/// <param name="node">Node which gives the editor table</param>
		/// <param name="parameter">Editor table with all informations about the node</param>
		protected override void SetParameter(Node node, EditorTable parameter)
		{
			_parentScriptEngine.Reset();

			if (node != null && parameter != null)
			{
				// Assumes at least one row, as in a table from GetParameter.
				DataRow parameterDataRow = parameter.Rows[0];
				// Nothing is written for other node types or when the table's functions lack Edit.
				if (node.NodeType == NodeTypes.TextFolder && (parameter.Functions & EditFunctions.Edit) != (EditFunctions)0)
				{
					this._parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, parameterDataRow);
					this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
					this._parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);

					string[] script = new string[] {
					"SQL | UPDATE TidxGroups SET Name = '@NewName' , PlugInOptions = @PlugInOptions , PlugInSourceProjectID = @PlugInSourceProjectID WHERE ID = @GroupID" };

					// Values are taken from the first row: the ID picks the group to update, and
					// Name, PlugInOptions and PlugInSourceProjectID become the new values.
					_parentScriptEngine.SetParameterValue("@GroupID", parameterDataRow["ID"]);
					_parentScriptEngine.SetParameterValue("@NewName", parameterDataRow["Name"]);

					_parentScriptEngine.SetParameterValue("@PlugInOptions", parameterDataRow["PlugInOptions"]);
					_parentScriptEngine.SetParameterValue("@PlugInSourceProjectID", parameterDataRow["PlugInSourceProjectID"]);

					if (_parentScriptEngine.Command(script))
					{
						// Text changes only after the update succeeds, so the tree keeps the old
						// caption if the script fails.
						node.Text = (string)parameterDataRow["Name"];
						if (node.DBParameters.Contains("Name"))
						{
							// The stored database name is brought in line with Text when it is
							// DBNull or differs, so later name checks such as
							// IsUserLanguageTextGroup see the new name.
							if (node.DBParameters["Name"].Value == DBNull.Value || ((string)node.DBParameters["Name"].Value != node.Text))
							{
								node.DBParameters["Name"].Value = node.Text;
								node.DBParameters["Name"].ApplyChanges();
							}
						}

						// Listeners are told about the update only after the database write
						// succeeds.
						this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
					}
				}
			}
		}

		/// <summary>
		/// Gets the configuration dictionary for groups.
		/// </summary>
		/// <param name="nodeType">A member of the <see cref="NodeTypes" /> enumeration.</param>
		/// <returns>A ConfigurationDictionary.</returns>
		private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
		{
			// Any node type other than TextFolder gets an empty dictionary.
			ConfigurationDictionary cfgDictionary = new ConfigurationDictionary(this._resTexts);

			if (nodeType == NodeTypes.TextFolder)
			{
				// These columns stay in the table but are hidden in the editor.
				cfgDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
				cfgDictionary.AddInvisibleConfigurationEntry("ID");
				cfgDictionary.AddInvisibleConfigurationEntry("ParentID");
				cfgDictionary.AddInvisibleConfigurationEntry("Type");
				cfgDictionary.AddInvisibleConfigurationEntry("Delete");
				cfgDictionary.AddInvisibleConfigurationEntry("Rename");
				cfgDictionary.AddInvisibleConfigurationEntry("Parameter");

				ConfigurationEntry nameEntry = cfgDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "Text.Column.Name");
				// Name is frozen as the first column and checked against the grid's invalid-input
				// rules for this system and node type.
				nameEntry.FrozenColumnIndex = 1;
				nameEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Grid, SystemTypes.LanguageSystem, nodeType, false, nameEntry.ClipboardName);
			}

			return cfgDictionary;
		}

		private ConfigurationDictionary GetElementsConfiguration(Node node)
		{
			// Only fonts and languages are configured here; any other node type gets an empty
			// dictionary.
			ConfigurationDictionary cfgDictionary = new ConfigurationDictionary(this._resTexts);

			switch (node.NodeType)
			{
				case NodeTypes.FontCompilation:
					cfgDictionary.AddInvisibleConfigurationEntry("ID");
					cfgDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");

					ConfigurationEntry fontEntry = cfgDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "Font.Column.Name");
					fontEntry.FrozenColumnIndex = 1;
					fontEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Grid, node.SystemType, node.NodeType, true, fontEntry.ClipboardName);
					fontEntry = cfgDictionary.AddVisibleConfigurationEntry("FontName", FieldType.Enumeration, "Font.Column.FontName");

					// The font-name choices are the font families installed on this computer at
					// the moment of the call; the collection is disposed after listing them.
					using (InstalledFontCollection installedFonts = new InstalledFontCollection())
					{
						foreach (FontFamily oneFont in installedFonts.Families)
						{
							fontEntry.EnumerationValues.Add(new EnumerationValue(oneFont.Name, oneFont.Name));
						}
					}

					cfgDictionary.AddVisibleConfigurationEntry("Size", FieldType.LongInteger, "Font.Column.Size");
					cfgDictionary.AddInvisibleConfigurationEntry("CharSet");

					// Bold is shown while Weight stays hidden. GetElements derives Bold from
					// Weight, and SetElements turns it back into a weight.
					cfgDictionary.AddVisibleConfigurationEntry("Italic", FieldType.Boolean, "Font.Column.Italic");
					cfgDictionary.AddVisibleConfigurationEntry("Underline", FieldType.Boolean, "Font.Column.Underline");
					cfgDictionary.AddVisibleConfigurationEntry("Strikethrough", FieldType.Boolean, "Font.Column.Strikethrough");
					cfgDictionary.AddInvisibleConfigurationEntry("Weight");
					cfgDictionary.AddVisibleConfigurationEntry("Bold", FieldType.Boolean, "Font.Column.Bold");
					break;

				case NodeTypes.LanguageCompilation:
					cfgDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");

					// LCID is a dropdown of known locales. InsertCustomerLanguages later adds any
					// stored LCID missing from this list.
					ConfigurationEntry langEntry = cfgDictionary.AddVisibleConfigurationEntry("LCID", FieldType.Enumeration, "Language.Column.LCID");
					langEntry.EnumerationValues = LanguageHelper.GetLocalesEnumeration();
					langEntry.FrozenColumnIndex = 1;

					langEntry = cfgDictionary.AddVisibleConfigurationEntry("KBLayout", FieldType.Enumeration, "Language.Column.KBLayout");
					langEntry.EnumerationValues = LanguageHelper.GetKeyboardLayoutEnumeration();

					// The Font column stays hidden but keeps its value, so it is still written on
					// save.
					cfgDictionary.AddInvisibleConfigurationEntry("Font");

					break;
			}

			return cfgDictionary;
		}

		/// <summary>Gets the editor table of the subgroups of a specified node by executing the corresponding scripts via the scriptingengine</summary>
		/// <param name="node">Node which gives the parameters</param>
		/// <returns>Editor table</returns>
		protected override EditorTable GetSubGroups(Node node)
		{
			_parentScriptEngine.Reset();
			EditorTable returnDataTable = null;

			switch (node.NodeType)
			{
				case NodeTypes.TextFolder:
					{
						// Groups whose parent lies more than 7 levels down get no subgroup table.
						// This matches the depth limit that stops deeper groups being created or
						// deleted.
						if (GetRecursionDepth(this._systemRoot.FlatNodes[node.ParentKey]) > 7)
						{
							return null;
						}

						if (node.DBParameters["ID"] == null)
						{
							return null;
						}

						// The ID parameter must hold a boxed int, or this cast throws.
						int GroupID = (int)node.DBParameters["ID"].Value;
						// Direct children only, in ID order, which is creation order if IDs rise
						// with each insert.
						string SQLString = "SELECT * FROM TidxGroups WHERE ParentID = " + GroupID + " ORDER BY TidxGroups.ID";
						string[] Script = new string[] { "DATAREADER | " + SQLString + " | @Data |  @DataStructure" };

						_parentScriptEngine.Command(Script);

						returnDataTable = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
						// Sibling names must be unique, so the DataTable rejects an edit that
						// duplicates one.
						returnDataTable.Columns["Name"].Unique = true;

						EditFunctions EditorFlags = EditFunctions.None;
						// The table is editable when _meyerFlag is set or the group lies under
						// Application or ApplicationServer. The node's own Functions are not used
						// here.
						if (_meyerFlag || this.IsUserLanguageTextGroup(node))
						{
							EditorFlags = EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
						}

						returnDataTable.Configuration = this.GetGroupsConfiguration(node.NodeType);
						_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, returnDataTable, false);
						_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), returnDataTable);
						returnDataTable.Functions = EditorFlags;
						returnDataTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode";
						returnDataTable.Symbol = node.Symbol;
						returnDataTable.Caption = _resTexts.GetText("TextGroups.Caption");
						returnDataTable.CaptionItems = _resTexts.GetText("TextGroup.Caption");
						// New rows get a default name from GetNewNamePrefix, which picks a
						// different prefix under ApplicationServer in shell plug-in projects.
						returnDataTable.CreateAddRowService(this.GetNewNamePrefix(node, "TextGroup"), "Name");
					}

					break;
			}

			if (returnDataTable != null)
			{
				returnDataTable.ParentNode = node;
				returnDataTable.AcceptChanges();
			}

			return returnDataTable;
		}

		/// <summary>Gets the editor table of the elements of a specified node by executing the corresponding scripts via the scriptingengine.</summary>
		/// <param name="node">Node which gives the parameters</param>
		/// <returns>Editor table</returns>
		protected override EditorTable GetElements(Node node)
		{
			// Each case fills returnDataTable; any node type not listed returns null.
			this._parentScriptEngine.Reset();
			EditorTable returnDataTable = null;

			switch (node.NodeType)
			{
				case NodeTypes.ClassFolder:
					// System texts come from the engine's provider, not from a query here.
					returnDataTable = this._parentScriptEngine.GetProviderSystemTexts(node);
					break;

				case NodeTypes.TextFolder:
					string SQLString = null;
					string[] Script = null;

					// Channel folders list the texts linked to items of their device, across all
					// groups. Other folders list the texts whose ParentID is the group's ID.
					if (node.DBParameters["ChannelID"] != null)
					{
						// Kanalbezogene Zeilen
						SQLString = "SELECT TidxTexts.* FROM (Tidxtexts INNER JOIN TpdbItems ON Tidxtexts.ID = TpdbItems.TextID) WHERE TpdbItems.DeviceID = " + node.DBParameters["ChannelID"].Value + " ORDER BY TidxTexts.ID";
						Script = new string[] { "DATAREADER | " + SQLString + " | @Data | @DataStructure" };
					}
					else
					{
						// Normale Zeilen
						SQLString = "SELECT * FROM Tidxtexts WHERE ParentID = " + node.DBParameters["ID"].Value + " ORDER BY TidxTexts.ID";
						Script = new string[] { "DATAREADER | " + SQLString + " | @Data | @DataStructure" };
					}

					this._parentScriptEngine.Command(Script);

					// Texts are editable under Application or ApplicationServer, or when
					// _meyerFlag is set.
					EditFunctions EditorFlags = EditFunctions.None;
					if (this.IsUserLanguageTextGroup(node) || _meyerFlag)
					{
						EditorFlags = EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
					}

					// Elemente auslesen
					returnDataTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");

					// Speicher von überflüssigen Tabellen freigeben
					this._parentScriptEngine.SetParameterValue("@DataTexts", null);

					// Text names must be unique within the loaded table.
					returnDataTable.Columns["Name"].Unique = true;

					ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this._resTexts);

					// Spalten für den Editor konfigurieren
					configurationDictionary.AddInvisibleConfigurationEntry("ID");
					// ParentID, ID and UniqueDataRow are hidden because SetElements fills ParentID
					// from @GroupID.
					configurationDictionary.AddInvisibleConfigurationEntry("ParentID");
					configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
					configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Text.Column.ParamNames");

					ConfigurationEntry cfgEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "Text.Column.Name");
					cfgEntry.FrozenColumnIndex = 1;
					// Name is locked when the node itself has no functions, even if the table's
					// flags allow editing.
					cfgEntry.Locked = node.Functions == EditFunctions.None;
					cfgEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
						InvalidInputs.InvalidInputFileType.Grid, node.SystemType, node.NodeType, true, cfgEntry.ClipboardName);

					cfgEntry = configurationDictionary.AddVisibleConfigurationEntry("Description", FieldType.String, "Text.Column.Description");
					cfgEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
						InvalidInputs.InvalidInputFileType.Grid, node.SystemType, node.NodeType, true, cfgEntry.ClipboardName);

					using (DataTable dtStructure = (DataTable)_parentScriptEngine.GetParameterValue("@DataStructure"))
					{
						// The structure table has one row per result column. Every TidxTexts
						// column starting with L becomes a language column with the engine's
						// maximum-length rules, so the editor shows as many language columns as
						// the table has.
						foreach (DataRow rowStructure in dtStructure.Rows)
						{
							if (this.IsLanguageColumn(rowStructure["BaseTableName"].ToString(), rowStructure["BaseColumnName"].ToString()))
							{
								cfgEntry = configurationDictionary.AddLanguageConfigurationEntry(rowStructure["ColumnName"].ToString());
								cfgEntry.InvalidInputs = this._parentScriptEngine.GetTextMaxlengthInvalidInputs();
							}
						}
					}

					returnDataTable.Configuration = configurationDictionary;
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, returnDataTable, true);
					_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), returnDataTable);
					returnDataTable.Functions = EditorFlags;
					returnDataTable.Caption = _resTexts.GetText("Texts.Caption");
					returnDataTable.Symbol = node.Symbol;
					returnDataTable.CreateAddRowService(this.GetNewNamePrefix(node, "Text"), "Name");
					// With this false, a new row's language texts are not filled from its name.
					returnDataTable.UseNameForDefaultTextOnNewRow = false;
					break;

				case NodeTypes.FontCompilation:
					DataColumn boldColumn;

					// Fonts are always fully editable, whatever _meyerFlag says.
					SQLString = "SELECT * FROM TidxFonts";
					Script = new string[] { "DATAREADER | " + SQLString + " | @Data | @DataStructure" };
					this._parentScriptEngine.Command(Script);

					returnDataTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");

					configurationDictionary = this.GetElementsConfiguration(node);

					// These defaults apply to rows added in the editor: size 8 and weight 400,
					// which maps to Bold false below.
					returnDataTable.Columns["Size"].DefaultValue = 8;
					returnDataTable.Columns["Weight"].DefaultValue = 400;

					returnDataTable.Columns["FontName"].DefaultValue = "Microsoft Sans Serif";
					returnDataTable.Columns["CharSet"].DefaultValue = 0;
					returnDataTable.Columns["Italic"].DefaultValue = false;
					returnDataTable.Columns["Underline"].DefaultValue = false;
					returnDataTable.Columns["StrikeThrough"].DefaultValue = false;
					returnDataTable.Columns["Name"].Unique = true;

					// Bold is a column added only in memory, so it has no database counterpart.
					// SetElements turns it back into Weight before saving.
					boldColumn = returnDataTable.Columns.Add("Bold", typeof(bool));
					boldColumn.DefaultValue = false;

					foreach (DataRow oneFontRow in returnDataTable.Rows)
					{
						// The cast requires Weight to be stored as a 16-bit integer. A weight of
						// 600 or more shows as bold, so 700 gives true and 400 gives false.
						oneFontRow["Bold"] = (short)oneFontRow["Weight"] >= 600;
					}

					// Accepting here keeps the computed Bold values from counting as user edits.
					returnDataTable.AcceptChanges();

					returnDataTable.Configuration = configurationDictionary;
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, returnDataTable, true);
					_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), returnDataTable);
					returnDataTable.Functions = EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
					returnDataTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.FontDataRowObject";
					returnDataTable.Symbol = "LanguageFont";
					returnDataTable.Caption = this._resTexts.GetText("Fonts.Caption");
					returnDataTable.CaptionItems = this._resTexts.GetText("Font.Caption");
					returnDataTable.CreateAddRowService(this._resTexts.GetText("Font.New"), "Name");

					break;

				case NodeTypes.FontClassCompilation:
					SQLString = "SELECT * FROM TidxFontClasses";
					// The second line loads all fonts by name into @DataFonts to build the
					// dropdown of font IDs.
					Script = new string[] { "DATAREADER | " + SQLString + " | @Data | @DataStructure", "DATAREADER | SELECT ID, Name FROM TidxFonts ORDER BY Name | @DataFonts " };
					this._parentScriptEngine.Command(Script);

					returnDataTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");

					// Spalten der Tabelle konfigurieren
					configurationDictionary = new ConfigurationDictionary(this._resTexts);

					configurationDictionary.AddInvisibleConfigurationEntry("ID");
					configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");

					cfgEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "FontClass.Column.Name");
					cfgEntry.FrozenColumnIndex = 1;
					cfgEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
						InvalidInputs.InvalidInputFileType.Grid, node.SystemType, node.NodeType, true, cfgEntry.ClipboardName);

					using (DataTable dtStructure = (DataTable)_parentScriptEngine.GetParameterValue("@DataStructure"))
					{
						using (DataTable dtFonts = (DataTable)_parentScriptEngine.GetParameterValue("@DataFonts"))
						{
							EnumerationValueCollection enums = new EnumerationValueCollection();
							foreach (DataRow rowData in dtFonts.Rows)
							{
								// Each entry maps a font ID to its name, so a language column
								// shows a font name but stores its ID.
								enums.Add(Convert.ToInt32(rowData["ID"]), rowData["Name"].ToString());
							}

							foreach (DataRow rowStructure in dtStructure.Rows)
							{
								if (this.IsLanguageColumn(rowStructure["BaseTableName"].ToString(), rowStructure["BaseColumnName"].ToString()))
								{
									cfgEntry = configurationDictionary.AddLanguageConfigurationEntry(rowStructure["ColumnName"].ToString());
									// Every language column of a font class holds a font ID; new
									// rows start at 0 and pick from the fonts dropdown.
									returnDataTable.Columns[rowStructure["ColumnName"].ToString()].DefaultValue = 0;
									cfgEntry.FieldType = FieldType.Enumeration;
									cfgEntry.EnumerationValues = enums;
								}
							}
						}
					}

					returnDataTable.Columns["Name"].Unique = true;

					returnDataTable.Configuration = configurationDictionary;
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, returnDataTable, true);
					_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), returnDataTable);
					returnDataTable.Functions = EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
					returnDataTable.Caption = this._resTexts.GetText("FontClasses.Caption");
					returnDataTable.Symbol = "LanguageFontClass";
					returnDataTable.CreateAddRowService(this._resTexts.GetText("FontClass.New"), "Name");

					break;

				case NodeTypes.LanguageCompilation:
					SQLString = "SELECT * FROM TcfgLanguages";
					Script = new string[] { "DATAREADER | " + SQLString + " | @Data | @DataStructure" };
					this._parentScriptEngine.Command(Script);

					returnDataTable = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");
					// Each language may appear only once, keyed by LCID.
					returnDataTable.Columns["LCID"].Unique = true;

					configurationDictionary = this.GetElementsConfiguration(node);

					// Defaults for new language rows; the Font string keeps its fixed-width
					// layout.
					returnDataTable.Columns["Font"].DefaultValue = "Arial                           8   0   0   0   0   0   400 ";
					returnDataTable.Columns["kbLayout"].DefaultValue = 67568647;

					returnDataTable.Configuration = configurationDictionary;
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, returnDataTable, true);
					_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), returnDataTable);
					// Must run after the configuration is set, because it reads the LCID entry
					// from it.
					this.InsertCustomerLanguages(returnDataTable);
					returnDataTable.Functions = EditFunctions.Edit | EditFunctions.AddRows | EditFunctions.DeleteRows;
					returnDataTable.Caption = this._resTexts.GetText("Languages.Caption");
					returnDataTable.Symbol = "LanguageLanguage";
					// An empty prefix is passed, with LCID as the column the add-row service
					// fills.
					returnDataTable.CreateAddRowService(string.Empty, "LCID");

					break;
			} //// end switch

			if (returnDataTable != null)
			{
				// Every returned table records its node and starts with no pending changes, so the
				// Set* methods see only the user's edits through GetChanges.
				returnDataTable.ParentNode = node;
				returnDataTable.AcceptChanges();
			}

			return returnDataTable;
		}

		/// <summary>
		/// Inserts the customer's languages.
		/// </summary>
		/// <param name="editorTable">The editor table.</param>
		private void InsertCustomerLanguages(EditorTable editorTable)
		{
			// Makes sure every stored LCID can be shown. A row whose LCID is not among the
			// enumeration values gets an entry using the LCID as both value and text.
			if (editorTable.Configuration["LCID"].EnumerationValues != null)
			{
				foreach (DataRow row in editorTable.Rows)
				{
					bool load = false;
					foreach (EnumerationValue value in editorTable.Configuration["LCID"].EnumerationValues)
					{
						// Both sides are cast to int, so the LCID column and the enumeration
						// values must hold boxed ints.
						if ((int)row["LCID"] == (int)value.Value)
						{
							load = true;
							break;
						}
					}

					if (!load)
					{
						// The list grows while later rows are checked, so a second row with the
						// same unknown LCID finds the first one's entry and adds nothing.
						editorTable.Configuration["LCID"].EnumerationValues.Add(new EnumerationValue(row["LCID"], row["LCID"]));
					}
				}
			}
		}

		/// <summary>Sets the specified editor table of the subgroups of a specified nodeby executing the corresponding scripts via the scriptingengine</summary>
		/// <param name="node">Node which gives the parameters</param>
		/// <param name="groups">Editor table with all informations about the subgroups of the specified node</param>
		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			// Only text-folder tables are saved; for any other node nothing is written and the
			// table's changes stay pending.
			_parentScriptEngine.Reset();
			if (groups != null && node.NodeType == NodeTypes.TextFolder)
			{
				this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, groups);
				this._parentScriptEngine.SetPlugInDataTableSourceProjects(groups);

				// GetChanges returns null when nothing changed, and then only AcceptChanges runs.
				DataTable changeTable = groups.GetChanges();
				if (changeTable != null)
				{
					// Bearbeitet
					foreach (DataRow changedRow in changeTable.Rows)
					{
						Node changedNode;
						EditorTable subEditorTable;
						DataRow subEditorTableRow;

						switch (changedRow.RowState)
						{
							case DataRowState.Deleted: // Gelöschte TextGruppen
								// A deleted row's current values cannot be read, so the ID comes
								// from its original version. Deletion goes through RemoveTextGroup
								// with the event raised.
								changedNode = this._systemRoot.FlatNodes["TextGroup" + changedRow["ID", DataRowVersion.Original]];
								this.RemoveTextGroup(changedNode, true);
								break;
							case DataRowState.Modified: // Geänderte TextGruppen
								// A modified group is saved through a fresh single-row table from
								// GetParameter, so SetParameter's edit check and name sync apply.
								changedNode = this._systemRoot.FlatNodes["TextGroup" + changedRow["ID"]];
								subEditorTable = this.GetParameter(changedNode);
								subEditorTableRow = subEditorTable.Rows[0];

								foreach (DataColumn column in changeTable.Columns)
								{
									string columnName = column.ColumnName;
									ConfigurationEntry configurationEntry = subEditorTable.Configuration[columnName];
									// Only visible columns, columns without configuration,
									// ParamNames, PlugInOptions and entries with a clipboard name
									// are copied; hidden bookkeeping columns keep the database
									// values.
									if (configurationEntry == null || configurationEntry.Visible || columnName == "ParamNames" || configurationEntry.ClipboardName != null || columnName == "PlugInOptions")
									{
										subEditorTableRow[columnName] = changedRow[column];
									}
								}

								this.SetParameter(changedNode, subEditorTable);
								this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, changedNode.Key));
								break;
							case DataRowState.Added: // Neue TextGruppen
								// AddNode first inserts the group under a generated name; the name
								// from the grid is written afterwards by SetParameter.
								changedNode = this.AddNode(node.Key);
								subEditorTable = this.GetParameter(changedNode);
								subEditorTableRow = subEditorTable.Rows[0];

								foreach (DataColumn column in changeTable.Columns)
								{
									string columnName = column.ColumnName;

									if (columnName == "ID")
									{
										// Finds the grid row through its UniqueDataRow key, so the
										// table's primary key must be that column. It then copies
										// in the ID the database assigned, so the grid row matches
										// the new group.
										DataRow toUpdateRow = groups.Rows.Find((int)changedRow["UniqueDataRow"]);
										if (toUpdateRow != null)
										{
											toUpdateRow["ID"] = subEditorTableRow["ID"];
										}
									}

									ConfigurationEntry configurationEntry = subEditorTable.Configuration[columnName];
									if (configurationEntry == null || configurationEntry.Visible || columnName == "ParamNames" || configurationEntry.ClipboardName != null || columnName == "PlugInOptions")
									{
										subEditorTableRow[columnName] = changedRow[column];
									}
								}

								this.SetParameter(changedNode, subEditorTable);
								// Added groups raise OnAfterNodeAdded here, on top of the update
								// event SetParameter raises.
								this.OnAfterNodeAdded(new NodeEventArgs(this.SystemType, changedNode.Key));
								break;
						}
					}
				}

				// All rows of the grid are marked as saved after the loop.
				groups.AcceptChanges();
			}
		}

		/// <summary>
		/// Removes the text group.
		/// </summary>
		/// <param name="textGroupNode">The text group node.</param>
		/// <param name="withEvent">Indicator to allow to raise the event.</param>
		/// <returns>True if it works.</returns>
		private bool RemoveTextGroup(Node textGroupNode, bool withEvent)
		{
			// A null node returns false with no database access.
			if (textGroupNode != null)
			{
				// Deletes every text whose group is the given group or has it among up to eight
				// ancestors, so texts in nested subgroups go too.
				string SQL1 = "DELETE TidxTexts.* FROM TidxTexts LEFT JOIN (TidxGroups AS TidxGroups_8 LEFT JOIN (TidxGroups AS TidxGroups_7 LEFT JOIN (TidxGroups AS TidxGroups_6 LEFT JOIN (TidxGroups AS TidxGroups_5 LEFT JOIN (TidxGroups AS TidxGroups_4 LEFT JOIN (TidxGroups AS TidxGroups_3 LEFT JOIN (TidxGroups AS TidxGroups_2 LEFT JOIN (TidxGroups AS TidxGroups_1 LEFT JOIN TidxGroups AS TidxGroups_0 ON TidxGroups_1.ParentID = TidxGroups_0.ID) ON TidxGroups_2.ParentID = TidxGroups_1.ID) ON TidxGroups_3.ParentID = TidxGroups_2.ID) ON TidxGroups_4.ParentID = TidxGroups_3.ID) ON TidxGroups_5.ParentID = TidxGroups_4.ID) ON TidxGroups_6.ParentID = TidxGroups_5.ID) ON TidxGroups_7.ParentID = TidxGroups_6.ID) ON TidxGroups_8.ParentID = TidxGroups_7.ID) ON TidxTexts.ParentID = TidxGroups_8.ID  WHERE ((TidxGroups_8.ID= @GroupID ) OR (TidxGroups_7.ID = @GroupID ) OR (TidxGroups_6.ID= @GroupID ) OR (TidxGroups_5.ID= @GroupID ) OR (TidxGroups_4.ID= @GroupID ) OR (TidxGroups_3.ID= @GroupID ) OR (TidxGroups_2.ID= @GroupID ) OR (TidxGroups_1.ID= @GroupID ) OR (TidxGroups_0.ID= @GroupID ))";
				// Deletes the group and every group below it within the same nine levels. Texts
				// are removed first, then the groups.
				string SQL2 = "DELETE TidxGroups_8.* FROM TidxGroups AS TidxGroups_8 LEFT JOIN (TidxGroups AS TidxGroups_7 LEFT JOIN (TidxGroups AS TidxGroups_6 LEFT JOIN (TidxGroups AS TidxGroups_5 LEFT JOIN (TidxGroups AS TidxGroups_4 LEFT JOIN (TidxGroups AS TidxGroups_3 LEFT JOIN (TidxGroups AS TidxGroups_2 LEFT JOIN (TidxGroups AS TidxGroups_1 LEFT JOIN TidxGroups AS TidxGroups_0 ON TidxGroups_1.ParentID = TidxGroups_0.ID) ON TidxGroups_2.ParentID = TidxGroups_1.ID) ON TidxGroups_3.ParentID = TidxGroups_2.ID) ON TidxGroups_4.ParentID = TidxGroups_3.ID) ON TidxGroups_5.ParentID = TidxGroups_4.ID) ON TidxGroups_6.ParentID = TidxGroups_5.ID) ON TidxGroups_7.ParentID = TidxGroups_6.ID) ON TidxGroups_8.ParentID = TidxGroups_7.ID  WHERE ( (TidxGroups_8.ID = @GroupID ) OR (TidxGroups_7.ID = @GroupID ) OR (TidxGroups_6.ID = @GroupID ) OR (TidxGroups_5.ID = @GroupID ) OR (TidxGroups_4.ID = @GroupID ) OR (TidxGroups_3.ID = @GroupID ) OR (TidxGroups_2.ID = @GroupID ) OR (TidxGroups_1.ID = @GroupID ) OR (TidxGroups_0.ID = @GroupID )  )";

				string[] Script = new string[] { "SQL | " + SQL1 + " | NULL-Transact", "SQL | " + SQL2 + " " };

				// Both statements read the group ID from @GroupID.
				this._parentScriptEngine.SetParameterValue("@GroupID", textGroupNode.DBParameters["ID"].Value);
				if (this._parentScriptEngine.Command(Script))
				{
					// The event is raised only after the database delete succeeded, and while the
					// node is still in the tree.
					if (withEvent)
					{
						this.OnBeforeNodeDeleted(new NodeEventArgs(this.SystemType, textGroupNode.Key));
					}

					// The tree node is removed only on success; on failure the method returns
					// false and the node stays.
					this._systemRoot.RemoveSubNode(textGroupNode.Key);

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the new name prefix.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="resourcePrefix">The resource prefix.</param>
		/// <returns>A string.</returns>
		private string GetNewNamePrefix(Node node, string resourcePrefix)
		{
			try
			{
				// Only shell plug-in system plug-in projects take the special path. A null engine
				// or project info skips it and returns the default prefix.
				if (this._parentScriptEngine?.ProjectInfo != null && this._parentScriptEngine.ProjectInfo.ProjectType.IsShellPlugInSystemPlugIn())
				{
					int counter = 0;
					string groupName = string.Empty;
					Node parentNode = node;
					// Walks up from the node itself and overwrites groupName at each level that
					// has a Name, so the name kept is that of the highest named ancestor below the
					// root.
					do
					{
						if (parentNode.DBParameters.Contains("Name") && parentNode.DBParameters["Name"].Value != null)
						{
							groupName = (string)parentNode.DBParameters["Name"].Value;
						}

						parentNode = this._systemRoot.FlatNodes[parentNode.ParentKey];
						counter++;
					}
					while (parentNode.NodeType != NodeTypes.RootNode && counter < 20);

					// Under an ApplicationServer tree the prefix resource is resourcePrefix plus
					// ".ApplicationServer.New", for example "TextGroup.ApplicationServer.New".
					if (groupName == "ApplicationServer")
					{
						return this._resTexts.GetText(resourcePrefix + ".ApplicationServer.New");
					}
				}
			}
			catch (Exception)
			{
				// Any exception on the special path is only traced, and the default prefix is
				// returned.
				Debug.Indent();
				Debug.WriteLine("PdbAccessDb Warning: Could not get PlugInSupportOption");
				Debug.Unindent();
			}

			// Default resource key: resourcePrefix plus ".New", for example "Text.New".
			return this._resTexts.GetText(resourcePrefix + ".New");
		}

		/// <summary>Sets the specified editor table of the elements of a specified nodeby executing the corresponding scripts via the scriptingengine</summary>
		/// <param name="node">Node which gives the parameters</param>
		/// <param name="elements">Editor table with all informations about the elements of the specified node</param>
		protected override void SetElements(Node node, EditorTable elements)
		{
			this._parentScriptEngine.Reset();
			// A null table writes nothing.
			if (elements != null)
			{
				ScriptDataTable dataTableScript;
				string[] removeSystemTables;

				switch (node.NodeType)
				{
					case NodeTypes.ClassFolder:
						// System texts are saved by the engine's provider, not by scripts here.
						this._parentScriptEngine.SetProviderSystemTexts(node, elements);
						break;
					case NodeTypes.TextFolder:
						this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
						this._parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
						dataTableScript = new ScriptDataTable();

						// Inserted and updated texts get ParentID from @GroupID. A channel folder
						// carries its group's ID, so texts saved there land in that group.
						dataTableScript.ScriptAddNew = new string[] { "INSERTROW | TidxTexts | @Schema | @ID | ID | ParentID | @GroupID ", "SETROWVALUE | ID | @ID " };
						dataTableScript.ScriptUpdate = new string[] { "UPDATEROW | TidxTexts | @Schema | ID | ParentID | @GroupID | ID = $ID" };
						dataTableScript.ScriptDelete = new string[] { "DELETEROW | TidxTexts | ID = $ID " };
						dataTableScript.Table = elements;

						_parentScriptEngine.SetParameterValue("@DataPage", dataTableScript);
						// @GroupID is the node's database ID, as used for ParentID by both
						// INSERTROW and UPDATEROW.
						_parentScriptEngine.SetParameterValue("@GroupID", node.DBParameters["ID"].Value);

						// READSCHEMA fills @Schema with the table layout before DATAPAGESCRIPT
						// applies the add, update and delete scripts to the changed rows.
						_parentScriptEngine.Command(new string[] { "READSCHEMA | Select * FROM TidxTexts WHERE ID = 0 | @Schema ", "DATAPAGESCRIPT | @DataPage" });
						break;
					// Font classes and fonts use the same script pattern with no parent column, so
					// their rows are not tied to a group.
					case NodeTypes.FontClassCompilation:
						dataTableScript = new ScriptDataTable();

						dataTableScript.ScriptAddNew = new string[] { "INSERTROW | TidxFontClasses | @Schema | @ID | ID | | " };
						dataTableScript.ScriptUpdate = new string[] { "UPDATEROW | TidxFontClasses | @Schema | ID |  |  | ID = $ID" };
						dataTableScript.ScriptDelete = new string[] { "DELETEROW | TidxFontClasses | ID = $ID " };
						dataTableScript.Table = elements;

						_parentScriptEngine.SetParameterValue("@DataPage", dataTableScript);

						_parentScriptEngine.Command(new string[] { "READSCHEMA | Select * FROM TidxFontClasses WHERE ID = 0 | @Schema ", "DATAPAGESCRIPT | @DataPage" });
						break;

					case NodeTypes.FontCompilation:

						foreach (DataRow fontRow in elements.Rows)
						{
							// Weight is recalculated only for added or modified rows. Bold true
							// gives 800 and false gives 400, while unchanged rows keep a stored
							// 700.
							if (fontRow.RowState != DataRowState.Deleted && fontRow.RowState != DataRowState.Unchanged)
							{
								fontRow["Weight"] = (bool)fontRow["Bold"] ? 800 : 400;
							}
						}

						dataTableScript = new ScriptDataTable();

						dataTableScript.ScriptAddNew = new string[] { "INSERTROW | TidxFonts | @Schema | @ID | ID | | " };
						dataTableScript.ScriptUpdate = new string[] { "UPDATEROW | TidxFonts | @Schema | ID |  |  | ID = $ID" };
						dataTableScript.ScriptDelete = new string[] { "DELETEROW | TidxFonts | ID = $ID " };
						dataTableScript.Table = elements;

						this._parentScriptEngine.SetParameterValue("@DataPage", dataTableScript);

						this._parentScriptEngine.Command(new string[] { "READSCHEMA | Select * FROM TidxFonts WHERE ID = 0 | @Schema ", "DATAPAGESCRIPT | @DataPage" });
						break;

					case NodeTypes.LanguageCompilation:
						this._parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
						this._parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

						// Bearbeitet
						removeSystemTables = new string[] { };

						DataTable dataChangedTable = elements.GetChanges(DataRowState.Deleted);
						if (dataChangedTable != null)
						{
							// The engine is told about the language change before the rows are
							// processed.
							this._parentScriptEngine.LanguageChanged(dataChangedTable.Rows.Count > 0);
						}

						if (dataChangedTable != null)
						{
							foreach (DataRow dataChangedRow in dataChangedTable.Rows)
							{
								// Sprachen löschen
								this._parentScriptEngine.Reset();
								// The language's column name is "L" plus the original LCID.
								// Remove(0, 1) strips the "L" again for the row delete.
								string LanguageID = "L" + dataChangedRow["LCID", DataRowVersion.Original];
								removeSystemTables = new string[] { "DeleteLanguage | " + LanguageID, "SQL | DELETE FROM [TcfgLanguages] WHERE LCID = " + LanguageID.Remove(0, 1) + " " };
								if (!this._parentScriptEngine.Command(removeSystemTables))
								{
									// A failed command rejects that row's changes instead of
									// stopping the loop.
									dataChangedRow.RejectChanges();
								}
							}
						}

						dataChangedTable = elements.GetChanges(DataRowState.Modified);
						if (dataChangedTable != null)
						{
							this._parentScriptEngine.LanguageChanged(dataChangedTable.Rows.Count > 0);
						}

						if (dataChangedTable != null)
						{
							foreach (DataRow dataChangedRow in dataChangedTable.Rows)
							{
								// Sprachen updaten
								this._parentScriptEngine.Reset();
								string LanguageID = "L" + dataChangedRow["LCID", DataRowVersion.Original];
								// When the LCID itself changed, the language is renamed from the
								// old L-name to the new one, and the row is found by @ORGLCID.
								// Otherwise only layout, font and plug-in columns are updated.
								if (!Equals(dataChangedRow["LCID", DataRowVersion.Current], dataChangedRow["LCID", DataRowVersion.Original]))
								{
									removeSystemTables = new string[] { "RenameLanguage | " + LanguageID + " | L" + dataChangedRow["LCID", DataRowVersion.Current], "SQL | Update [TcfgLanguages] SET LCID = @LCID , KBLayout = @kbLayout , " + "PlugInOptions" + " = @" + "PlugInOptions" + " , " + "PlugInSourceProjectID"
                                        + " = @" + "PlugInSourceProjectID" + " , Font = '@Font' WHERE LCID = @ORGLCID " };
								}
								else
								{
									removeSystemTables = new string[] { "SQL | Update [TcfgLanguages] SET KBLayout = @kbLayout , " + "PlugInOptions" + " = @" + "PlugInOptions" + " , " + "PlugInSourceProjectID"
                                        + " = @" + "PlugInSourceProjectID" + " , Font = '@Font' WHERE LCID = @LCID "};
								}

								// Every parameter is set before Command, because either script may
								// read it.
								this._parentScriptEngine.SetParameterValue("@ORGLCID", dataChangedRow["LCID", DataRowVersion.Original]);
								this._parentScriptEngine.SetParameterValue("@LCID", dataChangedRow["LCID"]);
								this._parentScriptEngine.SetParameterValue("@kbLayout", dataChangedRow["kbLayout"]);
								this._parentScriptEngine.SetParameterValue("@Font", dataChangedRow["Font"]);
								this._parentScriptEngine.SetParameterValue("@" + "PlugInOptions", dataChangedRow["PlugInOptions"]);
								this._parentScriptEngine.SetParameterValue("@" + "PlugInSourceProjectID", dataChangedRow["PlugInSourceProjectID"]);

								if (!this._parentScriptEngine.Command(removeSystemTables))
								{
									dataChangedRow.RejectChanges();
								}
							}
						}

						dataChangedTable = elements.GetChanges(DataRowState.Added);
						if (dataChangedTable != null)
						{
							this._parentScriptEngine.LanguageChanged(dataChangedTable.Rows.Count > 0);
						}

						if (dataChangedTable != null)
						{
							foreach (DataRow dataChangedRow in dataChangedTable.Rows)
							{
								// Sprachen hinzufügen
								this._parentScriptEngine.Reset();
								// A new language is added first under its L-name, and then its row
								// is inserted into TcfgLanguages.
								removeSystemTables = new string[] { "AddLanguage | L" + dataChangedRow["LCID"], "SQL | INSERT INTO TcfgLanguages (LCID, KBlayout, " + "PlugInOptions" + " , "
                                    + "PlugInSourceProjectID" + " , Font) VALUES ( @" + "LCID" + " , @kbLayout , @" + "PlugInOptions" + " , @" + "PlugInSourceProjectID" + " ,  '@Font' ) " };

                                this._parentScriptEngine.SetParameterValue("@" + "LCID", dataChangedRow["LCID"]);
								this._parentScriptEngine.SetParameterValue("@kbLayout", dataChangedRow["kbLayout"]);
								this._parentScriptEngine.SetParameterValue("@Font", dataChangedRow["Font"]);
								this._parentScriptEngine.SetParameterValue("@" + "PlugInOptions", dataChangedRow["PlugInOptions"]);
								this._parentScriptEngine.SetParameterValue("@" + "PlugInSourceProjectID", dataChangedRow["PlugInSourceProjectID"]);

								if (!this._parentScriptEngine.Command(removeSystemTables))
								{
									dataChangedRow.RejectChanges();
								}
							}
						}

						// All rows of the editor table are marked as saved after the three passes.
						elements.AcceptChanges();
						break;
				}
			}
		}
	}
}
