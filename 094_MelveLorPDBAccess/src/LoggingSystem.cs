/*
 * Builds and edits the logging part of a project tree, reading and writing categories, their
 * events and the logging server configuration through the parent script engine. InitializeGroups
 * builds the tree once: a configuration node, a "Categories" container and one DataRow node per
 * category from TlogCategories joined with its localized text in TidxTexts. Every database step is
 * a pipe-separated command string sent to the engine, with values passed in and out through named
 * @ parameters; each overridden operation calls Reset first. Category IDs below 1000 are treated
 * as system categories and are protected from renaming and deletion unless the SystemTextsEditable
 * setting is on. Adding, renaming and removing a category also updates the matching text-group
 * node of the Language system when that system is initialized.
 */
namespace MelveLor.PDB.Access
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	using MelveLor.PDB.Helper;
	using MelveLor.PDB.Collections;

	/// <summary>
	///
	/// </summary>
	internal class LoggingSystem : SystemBase, ISystem
	{
		// RaldeRen special SystemNodes:
		private const string ROOTNODE_KEY = "MainLogging";

		// private MemberVariabl
		private ScriptEngineADONET _parentScriptEngine;

		// ISystem.SystemType
		public override SystemTypes SystemType { get { return SystemTypes.Logging; } }
		// system texts editable flag
		private bool _quadatoFlag = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public LoggingSystem(ScriptEngineADONET parentScriptEngine)
		{
			// member intialization
			_parentScriptEngine = parentScriptEngine;
			// to read the ressource-strings that belong to this system
			_resTexts = new ResourceHelper("Resources.Logging", _parentScriptEngine.ProjectInfo.LCID);
			// to "populate" sub-groups logging node
			_systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
			// fix the node symbols
			_systemRoot.Symbol = "LoggingSystem closed";
			// The setting read below is stored in _quadatoFlag; when true, system categories get
			// every edit function, may be renamed and deleted, and no system names are collected
			// for the editors.
			_systemRoot.SymbolSelected = "LoggingSystem open";
			// Init flag for editing system texts like builtin-categories
			_quadatoFlag = MelveLor.Development.Services.Settings.GlobalSettings.GetValue<bool>("Development/LanguageSystem", "SystemTextsEditable", false, true);
		}

		/// <summary>
		///
		/// </summary>
		public override void InitializeGroups()
		{
			// This LoggingSystem information are initialized in system account.
			// Is not resettable in run time. Need restart of the Development System after
			// adding or changing logging categories.

			if (_initialized)
				return;

			// reset collections
			_parentScriptEngine.Reset();

			// localized texts
			LocalizedTextsSQL_Helper locTexts = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

			// read all configuration categories
			string query = "SELECT TlogCategories.*, " + locTexts.GetSQLGet() + " , TidxTexts.ParamNames " + "FROM TlogCategories INNER JOIN TidxTexts ON TlogCategories.TextID = TidxTexts.ID";

			// get configuration helper
			GetGroupsConfiguration(NodeTypes.Configuration);

			// create logging system node ---------------------------------------------------------------------------

			Node loggingConfiguration = new Node(SystemType, NodeTypes.Configuration, _resTexts.GetText("DefinitionNode.Configuration"), "LoggingSystemConfiguration", ROOTNODE_KEY);
			// The configuration node offers only Edit; its values live in the server
			// configuration, not in a table row.
			loggingConfiguration.Symbol = "LoggingConfiguration";
			loggingConfiguration.Functions = EditFunctions.Edit;
			// Stored in the engine under @ConfigurationNode so the READNODECONFIGURATIONPARAMETERS
			// command run later with the category read can find this node.
			_parentScriptEngine.SetParameterValue("@ConfigurationNode", loggingConfiguration);
			_systemRoot.AddSubNode(loggingConfiguration);

			// An empty table with a configuration dictionary is passed as @Parameters; the read
			// command fills it and its first row then supplies the plug-in flags for the node.
			EditorTable editorTable = new EditorTable();
			editorTable.Configuration = new ConfigurationDictionary(_resTexts);
			_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(loggingConfiguration, editorTable);
			_parentScriptEngine.SetParameterValue("@Parameters", editorTable);

			// Runs only when Command reports success; on failure the node keeps the flags added
			// just above.
			string[] commands = new string[] { "READCONFIGURATIONPARAMETERS | Log_Server | @Parameters " };
			if (_parentScriptEngine.Command(commands))
				_parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(loggingConfiguration, editorTable.Rows[0]);

			// create categories node -------------------------------------------------------------------------------

			Node categoriesNodeContainer = new Node(SystemTypes.Logging, NodeTypes.DefinitionNode, _resTexts.GetText("DefinitionNode.Categories"), "Categories", ROOTNODE_KEY);
			// fix the node symbols
			categoriesNodeContainer.Symbol = "LoggingCategories closed";
			// The container key "Categories" must stay equal to the parent key that CreateCategory
			// gives every category node.
			categoriesNodeContainer.SymbolSelected = "LoggingCategories open";
			// fix the node functions
			categoriesNodeContainer.Functions = (EditFunctions.Add);
			// Only this container carries EditFunctions.Add, which is the condition AddNode checks
			// before creating a category.
			_systemRoot.AddSubNode(categoriesNodeContainer);

			// create the categorie nodes
			string[] commands3 = new string[] { "DATAREADER | " + query + " | @Categories ", // read the category collection
				"READNODECONFIGURATIONPARAMETERS | log_Server | @ConfigurationNode " }; // read the configuration for correct node symbol

			// Both commands run in one call; the category rows come back in @Categories, and the
			// second command uses the @ConfigurationNode set earlier.
			_parentScriptEngine.Command(commands3);
			// The table is disposed when this block ends, so each node keeps its own DBParameter
			// entries built from the row values inside the loop.
			using (DataTable categoriesDataTable = (DataTable)_parentScriptEngine.GetParameterValue("@Categories"))
			{
				// One node is created per category row; an empty table leaves the container
				// without category nodes but still marks the system initialized.
				foreach (DataRow row in categoriesDataTable.Rows)
				{
					// Example: CatID 7 gives symbol LoggingCategorySystem, Edit only and OrderNum
					// -100; CatID 1003 gives LoggingCategory, Edit and Delete, and OrderNum 0.
					bool systemCategory = (int)row["CatID"] < 1000;
					string symbol = systemCategory ? "LoggingCategorySystem" : "LoggingCategory";
					EditFunctions editFuctions = systemCategory ? EditFunctions.Edit : (EditFunctions.Edit | EditFunctions.Delete);

					// With the flag set, system and user categories alike get Refresh, Edit,
					// Delete and Add.
					if (_quadatoFlag)
					{
						editFuctions = (EditFunctions.Refresh | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Add);
					}

					// The key has the form "Category" plus the ID, e.g. "Category1003"; AddNode,
					// GetElements' callers and SetSubGroups look nodes up by this exact form.
					Node categorieNode = CreateCategory((string)row["Name"], "Category" + row["CatID"]?.ToString(), symbol, editFuctions);
					// System categories get a lower order number than user categories.
					categorieNode.OrderNum = systemCategory ? -100 : 0;

					// Plug-in flags come from the same row before the remaining columns are
					// copied.
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(categorieNode, row);

					// for editing system texts
					if (systemCategory)
						MemorySystemCategorie(categorieNode.Text);

					// Every column becomes a DBParameter under its column name, including the
					// localized text and ParamNames; later methods read "CatID" from here.
					foreach (DataColumn column in categoriesDataTable.Columns)
						categorieNode.DBParameters.Add(column.ColumnName, new DBParameter(row[column.ColumnName]));
					_systemRoot.AddSubNode(categorieNode);
				}
			}

			// Set only after the whole pass, so the early return at the top skips the work only
			// once it has completed.
			_initialized = true;
		}

		/// <summary>
		///
		/// </summary>
		public override Node AddNode(string parentkey)
		{
			// Operations may be called before the tree exists, so the tree is built on demand.
			if (!_initialized)
				InitializeGroups();

			// reset collections
			_parentScriptEngine.Reset();

			Node newNode = null;
			// A new category is created only under a DefinitionNode that allows Add, which in this
			// class is the "Categories" container; any other parent makes the method return null.
			Node parentNode = _systemRoot.FlatNodes[parentkey];
			if ((parentNode.NodeType == NodeTypes.DefinitionNode) && ((parentNode.Functions & EditFunctions.Add) != 0))
			{
				// Get a number for index. No help from GetValidLogIndex().
				// All system Categories of LoggingSystem are permanent
				int catID = -1;
				int catIdREF = 1000; // IfNr of userCategories
				while (true)  // search with enough time all free IDs
				{
					// Despite its name, notFound becomes true when the candidate ID is already
					// taken.
					bool notFound = false;
					foreach (Node node in parentNode.Children)
					{
						if ((node.NodeType == NodeTypes.DataRow) && (catIdREF == (int)node.DBParameters["CatID"].Value))
						{
							notFound = true;
							break;
						}
					}
					if (notFound == false) // found one
					{
						catID = catIdREF;
						break;
					}
					catIdREF++;
				}

				// The steps feed each other through parameters: existing names give a unique
				// @NewName, the top group ID gives @SystemID, the new group gives @NewGroupID, the
				// new text gives @NewTextID, and the last step reads the stored category back as
				// @NewNodeParameters. The new group keeps @NewCatID in its Parameter column, which
				// SetParameter and SetElements later use to find it.
				string[] commands = new string[] { "DATAREADER | SELECT Name FROM TlogCategories | @TextGroupNames ", // read all Logging Categories texts
					"TEMPLATENAME | @TextGroupNames | Name | " + _resTexts.GetText("Category.New") + " | @NewName ", // create a unique name
					"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -5 AND ParentID = 0 | @SystemID ",// read the top Group ID
					"SQL | INSERT INTO TidxGroups ( ParentID, Name, Type, Parameter ) VALUES (@SystemID , '@NewName' , -5, @NewCatID ) | @NewGroupID ", // new textgroup in tbl IDXGroups
					"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + _parentScriptEngine.DevelopmentLCID + " ) VALUES (@NewGroupID , 'Cat' & '@NewName' , '@NewName' ) | @NewTextID ", // insert new textID with the Category name as text
					"SQL | INSERT INTO TlogCategories ( CatID, Name, TextID, Enabled, Comment ) VALUES ( @NewCatID , '@NewName' , @NewTextID , true, '') | @NotUsed ", // finally insert new category into categories
					// The new category
					"READNODEPARAMETERS | SELECT TlogCategories.*, TidxTexts." + _parentScriptEngine.DevelopmentLCID + " AS LanguageText, TidxTexts.ParamNames " + "FROM TlogCategories INNER JOIN TidxTexts ON TlogCategories.TextID = TidxTexts.ID WHERE CatID = @NewCatID  | @NewNodeParameters " };

				// Must be set before Command runs, since several of the scripted statements refer
				// to @NewCatID.
				_parentScriptEngine.SetParameterValue("@NewCatID", catID);
				// If any step fails, no node is created and null is returned.
				if (_parentScriptEngine.Command(commands))
				{
					// generate new node (has to fit with  LoggingSystem.InitializeGroups)
					newNode = CreateCategory((string)_parentScriptEngine.GetParameterValue("@NewName"), "Category" + catID.ToString(), "LoggingCategory", (EditFunctions.Edit | EditFunctions.Delete));
					// The node's parameters are replaced by the row read back from the database
					// rather than built column by column.
					newNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
					_systemRoot.AddSubNode(newNode);

					// ADD cat-name to TextGroups-collection
					ISystem textSystem = _parentScriptEngine.Systems[SystemTypes.Language];
					// The Language tree is updated only when that system is already initialized;
					// otherwise nothing is added to it here.
					if (textSystem != null && textSystem.IsInitialized)
					{
						string text = (string)newNode.DBParameters["Name"].Value;
						// Example: @SystemID 12 and @NewGroupID 57 give parent key "TextGroup12"
						// and key "TextGroup57"; RemoveCategory and SetParameter build the same
						// key form.
						string parentKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@SystemID")).ToString();
						string key = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@NewGroupID")).ToString();

						Node languageLGText = new Node(SystemTypes.Language, NodeTypes.LanguageTextGroup, text, key, parentKey);
						languageLGText.Symbol = "LanguageLogging";
						languageLGText.Functions = EditFunctions.None;
						languageLGText.DBParameters["Name"] = new DBParameter(text);
						languageLGText.DBParameters["ID"] = new DBParameter(_parentScriptEngine.GetParameterValue("@NewGroupID"));
						textSystem.SystemRoot.AddSubNode(languageLGText);

						// Only the Language node raises an event here; callers such as
						// SetSubGroups raise the added event for the logging node themselves.
						OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, key));
					}
				}
			}

			// Null when the parent does not allow adding or when the command chain fails.
			return newNode;
		}

		/// <summary>
		/// Removes a category node.
		/// </summary>
		/// <param name="key">Category node key that ought to be removed.</param>
		/// <returns><c>True</c> if the node was deleted, <c>false</c> otherwise.</returns>
		public override bool RemoveNode(string key)
		{
			if (!_initialized)
				InitializeGroups();

			// reset collections
			_parentScriptEngine.Reset();

			// Only category (DataRow) nodes are removed; the false argument suppresses the logging
			// node's before-delete event, while the Language node still gets its event.
			Node selectedNode = _systemRoot.FlatNodes[key];
			if ((selectedNode.NodeType == NodeTypes.DataRow) && RemoveCategory(selectedNode, false))
				return true;

			// Also returned when RemoveCategory refuses a protected system category or its
			// commands fail.
			return false;
		}

		/// <summary>
		///
		/// </summary>
		private Node CreateCategory(string name, string key, string symbol, EditFunctions functions)
		{
			// Every category node hangs under the "Categories" container through this fixed parent
			// key.
			Node node= new Node(
				SystemTypes.Logging,	// systemType
				NodeTypes.DataRow,		// nodeType
				name,					// Name or text displayes to user
				key,					// Key used internal for example DBParameter NodeID in Grid
				"Categories")			// ParentKey
			{
				Symbol = symbol,
				Functions = functions
			};
			return node;
		}

		/// <summary>
		///
		/// </summary>
		protected override EditorTable GetParameter(Node node)
		{
			// reset collections
			_parentScriptEngine.Reset();

			// Node types other than DataRow and Configuration, and a null node, leave the result
			// null.
			EditorTable result = null;
			if (node != null)
			{
				// The configuration is built once and attached to whichever table the chosen case
				// produces.
				ConfigurationDictionary config = GetGroupsConfiguration(node.NodeType);

				switch (node.NodeType)
				{
					case NodeTypes.DataRow:
					{// create logging category parameter
						// localized texts
						LocalizedTextsSQL_Helper locTexts = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
						string query = "SELECT TlogCategories.*, " + locTexts.GetSQLGet() + " , TidxTexts.ParamNames " + "FROM TlogCategories INNER JOIN TidxTexts ON TlogCategories.TextID = TidxTexts.ID WHERE TlogCategories.CatID = @CatID";
						// The query reads only the category whose CatID is stored in the node's
						// own parameters.
						_parentScriptEngine.SetParameterValue("@CatID", node.DBParameters["CatID"].Value);

						// A failed read leaves the result null, so nothing below runs.
						if (_parentScriptEngine.Command(new string[] { "DATAREADER | " + query + " | @Data | @DataStructure" }))
						{ // fix the configuration
							result = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");

							result.Configuration = config;

							// Adds entries for the localized text columns, limited by the engine's
							// text maximum length.
							locTexts.SetConfigurationEntries(result, result.Configuration, _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Category.Parameter.TextID");
							_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, result);
							_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), result);
							result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode";
							result.Symbol = node.Symbol;
							result.Caption = _resTexts.GetText("Categories.Caption");
							result.CaptionItems = _resTexts.GetText("Category.Caption");
						}
						break;
					}
					case NodeTypes.Configuration:
					{ // create logging system configuartion parameters
						// Each column here has a matching entry in GetGroupsConfiguration for
						// Configuration nodes; the read command below fills the table with the
						// server's stored values.
						EditorTable pReturn = new EditorTable();
						pReturn.Columns.Add("SaveUsers", typeof(bool)).DefaultValue = false;
						pReturn.Columns.Add("DontLogInitialValues", typeof(bool)).DefaultValue = false;
						pReturn.Columns.Add("MaxSizeKb", typeof(int)).DefaultValue = 0;
						pReturn.Columns.Add("MaxFiles", typeof(int)).DefaultValue = 0;
						pReturn.Columns.Add("FastSave", typeof(int)).DefaultValue = 0;
						pReturn.Columns.Add("ParamNames", typeof(string)).DefaultValue = "";
						pReturn.Columns.Add("DataSystem", typeof(int)).DefaultValue = 0;
						pReturn.Columns.Add("DataServer", typeof(string)).DefaultValue = "(local)";
						pReturn.Columns.Add("DataServerUsername", typeof(string)).DefaultValue = "";
						pReturn.Columns.Add("SystemUserText", typeof(string)).DefaultValue = "";
						pReturn.Columns.Add("FileName", typeof(string)).DefaultValue = "";
						pReturn.Columns.Add("LogPath", typeof(string)).DefaultValue = "<ProjectDir>";
						pReturn.Columns.Add("UseMachineName", typeof(bool)).DefaultValue = false;
						pReturn.Columns.Add("Trigger", typeof(string)).DefaultValue = "";
						pReturn.Columns.Add("DataServerPassword", typeof(string)).DefaultValue = "";
						pReturn.Columns.Add("PageEvent", typeof(int)).DefaultValue = 0;
						pReturn.Columns.Add("FlushFileBuffers", typeof(bool)).DefaultValue = false;
						pReturn.Columns.Add("ConnectionTimeout", typeof(int)).DefaultValue = 0;
						pReturn.Columns.Add("DontLogProcessValues", typeof(bool)).DefaultValue = false;

						pReturn.Columns.Add("PageEventInterval", typeof(string)).DefaultValue = "1.00:00:00";

						// The configuration must be attached before the plug-in flags are added to
						// the table.
						pReturn.Configuration = config;
						_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, pReturn);

						_parentScriptEngine.SetParameterValue("@Parameters", pReturn);

						// The table is returned only if the read succeeds; otherwise the result
						// stays null.
						if (_parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | log_Server | @Parameters " }))
						{
							result = pReturn;
							result.Configuration = config;
							result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode";
							result.Symbol = "LoggingConfiguration";
							result.CaptionItems = _resTexts.GetText("Configuration.Caption");
						}
						break;
					}
				}
			}

			if (result != null)
			{
				// AcceptChanges makes the loaded values the Original version, which SetParameter
				// compares against to detect a rename and GetChanges relies on to see only user
				// edits.
				result.ParentNode = node;
				result.AcceptChanges();
			}

			return result;
		}

		/// <summary>
		///
		/// </summary>
		protected override void SetParameter(Node node, EditorTable parameter)
		{
			// reset collections
			_parentScriptEngine.Reset();

			if ((node != null) && (parameter != null))
			{
				// The table is expected to hold the single row that GetParameter produces.
				DataRow pRow = parameter.Rows[0];
				switch (node.NodeType)
				{
					case NodeTypes.DataRow:
					{ // Logging category parameter
						// localized texts
						LocalizedTextsSQL_Helper locTexts = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
						// set the plug-in options
						_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);

						// update NodeParameters

						_parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, pRow);

						// Plug-in options and source projects are stored before the SQL updates,
						// which write $PlugInOptions.
						_parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);

						// System categories may not be renamed
						if (!_quadatoFlag && (int)node.DBParameters["CatID"].Value < 1000)
						{
							// Example: with the flag off, renaming system category "A" to "B" sets
							// the name back to "A" before anything is written, so the key used for
							// its event system names stays valid.
							if ((string)pRow["Name", DataRowVersion.Current] != (string)pRow["Name", DataRowVersion.Original])
								// reset name of systemcategory
								pRow["Name"] = (string)pRow["Name", DataRowVersion.Original];
						}

						string schemaQuery = "SELECT * FROM TlogCategories";

						// The schema read uses CatID = 0 only to get the row structure. The $
						// tokens match column names of the row in @Parameters. The last command
						// stores the category's text group ID in @GroupID for the Language update
						// below.
						string[] commands = new string[] { "READSCHEMA | " + schemaQuery + " WHERE CatID = 0 | @Schema ", // data row schema
						"UPDATEPARAMETERROW | @Parameters | TlogCategories | @Schema | CatID, TextID |  |  | CatID = $CatID", // update tbl_LoggingCategories
						"SQL | UPDATE TidxGroups SET  Name = '$Name', PlugInOptions = '$PlugInOptions' WHERE Parameter = $CatID AND Type = -5 | @NotUsed ",  // update category texts in TidxGroups
						"SQL | UPDATE TidxTexts SET Name = 'Cat$Name', " + locTexts.GetSQL_Update() + " , ParamNames = '$ParamNames', PlugInOptions = '$PlugInOptions'" +
							" WHERE ( ID = $TextID ) ", // update category texts
						"SQLScalar | SELECT ID FROM TidxGroups WHERE Parameter = $CatID AND Type = -5 | @GroupID " }; // read groupID to the region inserted

						// @Parameters must be set before Command, since the update step reads the
						// row from it.
						_parentScriptEngine.SetParameterValue("@Parameters", parameter);
						if (_parentScriptEngine.Command(commands))
						{ // refresh the logging node
							// The row is read again after the commands so the node and Language
							// tree get the values as they stand after the update.
							pRow = parameter.Rows[0];

							string name = (string)pRow["Name"];
							// The updated event is raised only when the displayed name actually
							// changed.
							if (node.Text != name)
							{
								node.Text = name;
								OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
							}

							// reset language parameters
							ISystem textSystem = _parentScriptEngine.Systems[SystemTypes.Language];
							if (textSystem != null && textSystem.IsInitialized)
							{
								// Same "TextGroup" key form as in AddNode, built from the @GroupID
								// the last command read.
								string guid = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@GroupID"));
								Node language = textSystem.SystemRoot.FlatNodes[guid];
								language.Text = (string)pRow["Name"];
								language.DBParameters["Name"].Value = pRow["Name"];
								_parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(language, pRow);
								// Applies the changed name and flags on the Language node before
								// its update event is raised.
								language.ApplyChanges();
								OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, guid));
							}
						}
						break;
					}
					case NodeTypes.Configuration:
					{ // Logging system configuration parameter
						// The node's plug-in flags are updated even though the write's result is
						// not checked.
						_parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, pRow);

						// update the configuration
						string[] commands = new string[] { "WRITECONFIGURATIONPARAMETERS | log_Server | @Parameters " };

						_parentScriptEngine.SetParameterValue("@Parameters", parameter);

						_parentScriptEngine.Command(commands);
						break;
					}
				}
			}
		}

		/// <summary>
		///
		/// </summary>
		private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
		{
			ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
			ConfigurationEntry entry;

			switch (nodeType)
			{
				case NodeTypes.DataRow:
				{// create configuration for logging categories
					// UniqueDataRow and CatID are hidden; SetSubGroups uses UniqueDataRow to find
					// a newly added grid row again.
					config.AddInvisibleConfigurationEntry("UniqueDataRow");
					config.AddInvisibleConfigurationEntry("CatID");
					config.AddInvisibleConfigurationEntry("TextID");
					// ParamNames is created as a visible entry and then hidden; SetSubGroups
					// copies it by name despite that.
					entry = config.AddVisibleConfigurationEntry("ParamNames", FieldType.TextBox, "Category.Parameter.ParamNames");
					entry.Visible = false;
					entry = config.AddVisibleConfigurationEntry("Name", FieldType.TextBox, "Category.Parameter.Name");
					// The Name column is frozen, and Name and Comment get invalid-input rules for
					// logging categories.
					entry.FrozenColumnIndex = 1;
					entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.References, SystemTypes.Logging, nodeType, false, entry.ClipboardName, -1);
					entry = config.AddVisibleConfigurationEntry("Comment", FieldType.TextBox, "Category.Parameter.Comment");
					entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.References, SystemTypes.Logging, nodeType, false, entry.ClipboardName, -1);
					config.AddVisibleConfigurationEntry("Enabled", FieldType.CheckBox, "Category.Parameter.Enabled");
					// Protected system category names are attached to the Name entry.
					AddCategorieSystemNamesToConfiguration(config);
					break;
				}
				case NodeTypes.Configuration:
				{ // create configuration for logging system
					// Each enumeration value i is paired with the localized text whose key ends in
					// i. FastSave and DataSystem offer 0 and 1; PageEvent offers 0 to 6, e.g. key
					// "ConfigurationNode.Parameter.FileChangeEvent.EnumValue.3".
					entry = config.AddVisibleConfigurationEntry("FastSave", FieldType.Enumeration, "ConfigurationNode.Parameter.FileMode");
					for (int i = 0; i < 2; i++)
						entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.FileMode.EnumValue." + i.ToString())));

					entry = config.AddVisibleConfigurationEntry("DataSystem", FieldType.Enumeration, "ConfigurationNode.Parameter.FileFormat");
					for (int i = 0; i < 2; i++)
						entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.FileFormat.EnumValue." + i.ToString())));

					entry = config.AddVisibleConfigurationEntry("PageEvent", FieldType.Enumeration, "ConfigurationNode.Parameter.FileChangeEvent");
					for (int i = 0; i <= 6; i++)
						entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.FileChangeEvent.EnumValue." + i.ToString())));

					// Hidden entries still carry localized text keys; LogPath also gets
					// invalid-input rules.
					entry = config.AddInvisibleConfigurationEntry("LogPath", "ConfigurationNode.Parameter.LogPath");
					entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.References, SystemTypes.Logging, NodeTypes.Configuration, false, entry.ClipboardName, -1);
					config.AddInvisibleConfigurationEntry("FileName", "ConfigurationNode.Parameter.FileName");
					config.AddInvisibleConfigurationEntry("MaxFiles", "ConfigurationNode.Parameter.MaxFilesCount");
					config.AddInvisibleConfigurationEntry("MaxSizeKb", "ConfigurationNode.Parameter.MaxFilesSize");

					// Trigger gets an item selection filter for the project type but is then
					// hidden.
					entry = config.AddVisibleConfigurationEntry("Trigger", FieldType.ItemSelector, "ConfigurationNode.Parameter.TriggerVariable");
					entry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType,
						MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Item, SystemTypes.Logging, nodeType, false, entry.ClipboardName);
					entry.Visible = false;
					config.AddInvisibleConfigurationEntry("ParamNames", "ConfigurationNode.Parameter.FileNameParameters");
					config.AddInvisibleConfigurationEntry("DataServer", "ConfigurationNode.Parameter.DataServer");
					config.AddInvisibleConfigurationEntry("DataServerUsername", "ConfigurationNode.Parameter.DataServerUsername");
					config.AddInvisibleConfigurationEntry("DataServerPassword", "ConfigurationNode.Parameter.DataServerPassword");
					config.AddInvisibleConfigurationEntry("SystemUserText", "ConfigurationNode.Parameter.SystemUserText");
					config.AddInvisibleConfigurationEntry("SaveUsers", "ConfigurationNode.Parameter.SaveUsers");
					config.AddInvisibleConfigurationEntry("DontLogInitialValues", "ConfigurationNode.Parameter.DontLogInitialValues");
					config.AddInvisibleConfigurationEntry("UseMachineName", "ConfigurationNode.Parameter.FilePath.IncludeVWEComputernameInDatabaseName");
					config.AddInvisibleConfigurationEntry("FlushFileBuffers", "ConfigurationNode.Parameter.BypassWindowsCashe");
					config.AddInvisibleConfigurationEntry("ConnectionTimeout", "ConfigurationNode.Parameter.ConnectionTimeout");
					config.AddInvisibleConfigurationEntry("DontLogProcessValues", "ConfigurationNode.Parameter.DontLogProcessValues");
					config.AddInvisibleConfigurationEntry("PageEventInterval", "ConfigurationNode.Parameter.FileChangeTimeout");
					break;
				}
			}

			return config;
		}

		/// <summary>
		///
		/// </summary>
		private ConfigurationDictionary GetElementsConfiguration(Node node)
		{
			// Builds the event grid configuration; for any node other than a category, the
			// dictionary stays empty.
			ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);

			if (node.NodeType == NodeTypes.DataRow)
			{
				config.AddInvisibleConfigurationEntry("UniqueDataRow");
				ConfigurationEntry entry = config.AddVisibleConfigurationEntry("ParamNames", FieldType.TextBox, "Event.Column.ParamNames");
				entry.Visible = false;
				entry = config.AddVisibleConfigurationEntry("Name", FieldType.TextBox, "Event.Column.Name");
				entry.FrozenColumnIndex = 1;
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.References,
					node.SystemType, node.NodeType, true, entry.ClipboardName, -1);
				config.AddVisibleConfigurationEntry("Enabled", FieldType.CheckBox, "Event.Column.Enabled");
				entry = config.AddVisibleConfigurationEntry("Comment", FieldType.TextBox, "Event.Column.Comment");
				entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.References, node.SystemType, node.NodeType, true, entry.ClipboardName, -1);
				// Event, CatID and TextID are hidden because the scripts in SetElements use them
				// as keys.
				config.AddInvisibleConfigurationEntry("Event");
				config.AddInvisibleConfigurationEntry("CatID");
				config.AddInvisibleConfigurationEntry("TextID");
			}
			return config;
		}

		/// <summary>
		///
		/// </summary>
		protected override EditorTable GetSubGroups(Node node)
		{
			// reset collections
			_parentScriptEngine.Reset();

			EditorTable result = null;

			// Only the "Categories" container returns a category table; other nodes get null.
			if (node.NodeType == NodeTypes.DefinitionNode)
			{
				// localized texts
				LocalizedTextsSQL_Helper locTexts = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

				// get the categories
				string query = "SELECT TlogCategories.*, " + locTexts.GetSQLGet() + " , TidxTexts.ParamNames " + "FROM TlogCategories INNER JOIN TidxTexts ON TlogCategories.TextID = TidxTexts.ID" + " ORDER BY TlogCategories.CatID";

				string[] commands = new string[] { "DATAREADER | " + query + " | @Categories " };
				_parentScriptEngine.Command(commands);
				result = (EditorTable)_parentScriptEngine.GetParameterValue("@Categories");

				// Because Name is unique, the grid table rejects two categories with the same
				// name; the defaults fill new rows added in the grid.
				result.Columns["Name"].Unique = true;
				result.Columns["Comment"].DefaultValue = "";
				result.Columns["Enabled"].DefaultValue = true;
				result.Columns["LanguageText"].DefaultValue = "";

				result.Configuration = GetGroupsConfiguration(NodeTypes.DataRow);

				locTexts.SetConfigurationEntries(result, result.Configuration, _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Category.Parameter.TextID");

				AddCategorieSystemNamesToConfiguration(result.Configuration);

				_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, result);
				_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), result);
				// The table offers all functions; protection of system categories is enforced per
				// row in SetParameter and RemoveCategory.
				result.Functions = (EditFunctions.Refresh | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Add);
				result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode";
				result.Symbol = "LoggingCategory";
				result.Caption = _resTexts.GetText("Categories.Caption");
				result.CaptionItems = _resTexts.GetText("Category.Caption");
				// New rows added through the grid take a name built from the localized "new
				// category" text.
				result.CreateAddRowService(_resTexts.GetText("Category.New"), "Name");
			}
			if (result != null)
			{
				// AcceptChanges marks the loaded rows unchanged, so SetSubGroups later receives
				// only the user's edits from GetChanges.
				result.ParentNode = node;
				result.AcceptChanges();
			}

			return result;
		}

		/// <summary>
		///
		/// </summary>
		protected override EditorTable GetElements(Node node)
		{
			// reset collections
			_parentScriptEngine.Reset();

			EditorTable result = null;
			switch (node.NodeType)
			{
				case NodeTypes.DataRow:
				{
					// localized texts
					LocalizedTextsSQL_Helper locTexts = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

					// The CatID value is placed directly into the query text, and events are
					// sorted by Event.
					string query = "SELECT TlogEvents.*, " + locTexts.GetSQLGet() + " , TidxTexts.ParamNames " + "FROM TlogEvents INNER JOIN TidxTexts ON TlogEvents.TextID = TidxTexts.ID "
						+ "WHERE CatID = " + node.DBParameters["CatID"].Value?.ToString()
						+ " ORDER BY TlogEvents.Event";
					string[] commands = new string[] { "DATAREADER | " + query + " | @Data " };
					// @Data is seeded with a LoggingEditorTable before the read, and the result is
					// read back from the same parameter.
					_parentScriptEngine.SetParameterValue("@Data", new LoggingEditorTable());
					_parentScriptEngine.Command(commands);

					EditorTable data = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
					data.Columns["Name"].Unique = true;
					// New event rows default to this category's CatID and to enabled.
					data.Columns["CatID"].DefaultValue = node.DBParameters["CatID"].Value;
					data.Columns["Enabled"].DefaultValue = true;

					// System event names are recorded only for categories already recorded by
					// InitializeGroups; MemorySystemEvent ignores the rest.
					bool isSystemCategorie = (int)node.DBParameters["CatID"].Value < 1000;

					// for the next time we may edit system texts (but not names of events)
					if (isSystemCategorie)
					{
						foreach (DataRow row in data.Rows)
						{
							MemorySystemEvent(node.Text, (string)row["Name"]);
						}
					}

					// The configuration is completed with localized text entries and the protected
					// event names before it is attached.
					ConfigurationDictionary controllerConfig = GetElementsConfiguration(node);
					locTexts.SetConfigurationEntries(data, controllerConfig, _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Event.Column.TextID");
					AddEventSystemNamesToConfiguration(node, controllerConfig);
					result = data;
					result.Configuration = controllerConfig;
					// The extra true argument distinguishes this event table from the category
					// tables in the plug-in helper call.
					_parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, result, true);
					_parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), result);
					// Example: with the flag off, CatID 5 gives a read-only table (None); CatID
					// 1002 gets Refresh, Edit, Delete and Add.
					result.Functions = (isSystemCategorie && !_quadatoFlag) ? EditFunctions.None : (EditFunctions.Refresh | EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Add);
					result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.EventDataRowObject";
					result.Symbol = "LoggingEvent";
					result.Caption = _resTexts.GetText("Events.Caption");
					result.CaptionItems = _resTexts.GetText("Event.Caption");
					result.CreateAddRowService(_resTexts.GetText("Event.New"), "Name");
					break;
				}
			}
			if (result != null)
			{
				// AcceptChanges is needed so SetElements' scripts see only the user's later edits.
				result.ParentNode = node;
				result.AcceptChanges();
			}

			// return the groups collection
			return result;
		}

		/// <summary>
		/// set categories
		/// </summary>
		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			// reset collections
			_parentScriptEngine.Reset();

			// The edits arrive from the table GetSubGroups produced; only the "Categories"
			// container is handled.
			if (groups != null && node.NodeType == NodeTypes.DefinitionNode)
			{
				// GetChanges returns null when nothing changed, so no row is processed, but
				// AcceptChanges still runs.
				System.Data.DataTable changes = groups.GetChanges();
				if (changes != null)
				{
					foreach (DataRow row in changes.Rows)
						switch (row.RowState)
						{
							// A deleted row's values are reachable only through the Original
							// version, which is why CatID is read that way.
							case DataRowState.Deleted:
								{
									Node catNode = _systemRoot.FlatNodes["Category" + row["CatID", DataRowVersion.Original]?.ToString()];
									// The true argument raises the before-delete event for the
									// logging node; system categories are refused when the flag is
									// off.
									RemoveCategory(catNode, true);
									break;
								}
							// A fresh parameter table is loaded, the edited values are copied in,
							// and SetParameter performs the database update and rename handling.
							case DataRowState.Modified:
								{
									Node catNode = _systemRoot.FlatNodes["Category" + row["CatID"]?.ToString()];
									EditorTable pCat = GetParameter(catNode);
									DataRow pRow = pCat.Rows[0];

									foreach (DataColumn column in changes.Columns)
									{
										string columnName = column.ColumnName;
										ConfigurationEntry ce = pCat.Configuration[columnName];
										// A column is copied if it has no entry, is visible, is
										// ParamNames or PlugInOptions, or has a ClipboardName;
										// other hidden columns such as CatID keep their stored
										// values.
										if (ce == null || ce.Visible || columnName == "ParamNames"
											|| ce.ClipboardName != null || columnName == "PlugInOptions")
											pRow[columnName] = row[column];
									}

									SetParameter(catNode, pCat);

									OnAfterNodeUpdated(new NodeEventArgs(SystemType, catNode.Key));
									break;
								}
							// AddNode first creates the database rows with a generated CatID and
							// name; the user's values then overwrite them through SetParameter.
							case DataRowState.Added:
								{
									// add a new cat entry
									Node catNode = AddNode(node.Key);

									EditorTable pCat = GetParameter(catNode);
									DataRow pRow = pCat.Rows[0];

									foreach (DataColumn column in changes.Columns)
									{
										string columnName = column.ColumnName;

										// Rows.Find looks up by the table's primary key, so this
										// relies on UniqueDataRow being that key; the grid row
										// then receives the generated CatID.
										if (columnName == "CatID")
										{ // fill back the unique row number in the vLBData data set
											int uid = (int)row["UniqueDataRow"];
											groups.Rows.Find(uid)["CatID"] = pRow["CatID"];
										}

										// avoid setting rows that aren't visible and do not contain any special data
										ConfigurationEntry ce = pCat.Configuration[columnName];
										if (ce == null || ce.Visible || columnName == "ParamNames"
											|| ce.ClipboardName != null || columnName == "PlugInOptions")
											pRow[columnName] = row[column];
									}

									SetParameter(catNode, pCat);

									OnAfterNodeAdded(new NodeEventArgs(SystemType, catNode.Key));
									break;
								}
							default:
								break;
						}
				}
				// Accepting the changes prevents the same edits from being applied again on the
				// next call.
				groups.AcceptChanges();
			}
		}

		/// <summary>
		/// remove logging category
		/// </summary>
		private bool RemoveCategory(Node categoryNode, bool withEvent)
		{
			if (categoryNode != null)
			{
				// System categories must not be deleted
				if (!_quadatoFlag && (int)categoryNode.DBParameters["CatID"].Value < 1000)
					return false;

				// TextID and GroupID are looked up first because the rows they come from are
				// deleted by the later statements.
				string[] commands = new string[] { "SQLScalar | SELECT TextID FROM TlogCategories WHERE CatID = @CatID | @TextID ",  // find the text ID of the category
					"SQLScalar | SELECT ParentID FROM TidxTexts WHERE ID = @TextID | @GroupID ",  // find the ID of the text group
					"SQL | DELETE * FROM TlogCategories WHERE CatID = @CatID | NULL-Transact ", "SQL | DELETE * FROM TlogEvents WHERE CatID = @CatID | NULL-Transact ", "SQL | DELETE * FROM TidxTexts WHERE ID = @TextID | NULL-Transact ",  // delete the category, its events and its text
					"SQL | DELETE * FROM TidxGroups WHERE ID = @GroupID | NULL-Transact " }; // delete the text group of the logging category

				// Taken from the node's parameters, so the node must have been built with its
				// CatID column.
				_parentScriptEngine.SetParameterValue("@CatID", categoryNode.DBParameters["CatID"].Value);

				if (_parentScriptEngine.Command(commands))
				{
					// The before-delete event comes after the database delete but before the node
					// leaves the tree.
					if (withEvent)
						OnBeforeNodeDeleted(new NodeEventArgs(SystemType, categoryNode.Key));

					_systemRoot.RemoveSubNode(categoryNode.Key);

					// Child should be removed in TextSystem
					ISystem textSystem = _parentScriptEngine.Systems[SystemTypes.Language];
					if (textSystem != null && textSystem.IsInitialized)
					{
						// @GroupID was filled by the second command; the key form matches
						// AddNode's.
						string taskGuid = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@GroupID"));

						OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, taskGuid));
						textSystem.SystemRoot.RemoveSubNode(taskGuid);
					}

					// True only after the command chain succeeded and the tree was updated.
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// set logging events
		/// </summary>
		protected override void SetElements(Node node, EditorTable elements)
		{
			// reset collections
			_parentScriptEngine.Reset();

			// Only a category node's event table is written; null or other node types do nothing.
			if (elements != null && node.NodeType == NodeTypes.DataRow)
			{
				// localized texts
				LocalizedTextsSQL_Helper locTexts = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

				// The tuple supplies the column list and the value list for the localized text
				// insert.
				var str = locTexts.GetSQL_Insert();

				_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
				_parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

				ScriptDataTable scriptTable = new ScriptDataTable();

				// For a new event, the category's text group is found through the CatID stored in
				// its Parameter column, a text row is inserted, its ID is put into the row's
				// TextID, and the event row is inserted.
				scriptTable.ScriptAddNew = new string[] { "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -5 AND [Parameter] = @CatID | @TextGroupID ", // find the top logging group
					"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + str.Item1 + " , ParamNames, PlugInOptions ) VALUES (@TextGroupID , 'Evt' & '$Name' , " + str.Item2 + " , '$ParamNames' , '$PlugInOptions' ) | @NewTextID ",
					"SETROWVALUE | TextID | @NewTextID ", "INSERTROW | TlogEvents | @Schema | @ID | |  |  " }; // new event
				// Updates locate the event by Event and CatID, then update its text through
				// $TextID; deletes remove the event row and then its text.
				scriptTable.ScriptUpdate = new string[] { "UPDATEROW | TlogEvents | @Schema | CatID, Event |  |  | Event = $Event AND CatID = @CatID ", "SQL | Update TidxTexts SET TidxTexts.Name = 'Evt' & '$Name' , "
					+ locTexts.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames' , TidxTexts.PlugInOptions = '$PlugInOptions' " + " WHERE ID = $TextID " }; //Update the logging event
				scriptTable.ScriptDelete = new String[] { "DELETEROW | TlogEvents | Event = $Event  AND CatID = @CatID ", "SQL | DELETE * FROM TidxTexts WHERE ID = $TextID " }; // delete event
				// The scripts run per changed row of this table.
				scriptTable.Table = elements;

				_parentScriptEngine.SetParameterValue("@DataPage", scriptTable);
				_parentScriptEngine.SetParameterValue("@CatID", node.DBParameters["CatID"].Value);

				// READSCHEMA must run first because the insert and update scripts refer to
				// @Schema.
				_parentScriptEngine.Command(new String[] { "READSCHEMA | Select * FROM TlogEvents WHERE CatID = 0 | @Schema ", "DATAPAGESCRIPT | @DataPage" });
			}
		}

		/// <summary>
		/// all Cat system names go in this list (for quicker editSysems)
		/// </summary>
		private List<string> _listOfCategorieSystemNames = new List<string>();

		/// <summary>
		/// Stores each system category name once; with the flag on nothing is stored, so no names
		/// are protected.
		/// </summary>
		private void MemorySystemCategorie(string categorieName)
		{
			if (!_quadatoFlag && _listOfCategorieSystemNames != null)
			{
				if (!_listOfCategorieSystemNames.Contains(categorieName))
				{
					_listOfCategorieSystemNames.Add(categorieName);
				}
			}
		}

		/// <summary>
		/// Expects a configuration with a "Name" entry, as the category configuration provides.
		/// </summary>
		private void AddCategorieSystemNamesToConfiguration(ConfigurationDictionary config)
		{
			if (!_quadatoFlag && (config != null))
			{
				foreach (string str in _listOfCategorieSystemNames)
				{
					config["Name"].AddSystemName(str);
				}
			}
		}

		/// <summary>
		/// all Event system names go in this dictionary (for quicker editSysems)
		/// </summary>
		private Dictionary<string, List<string>> _listOfEventSystemNames = new Dictionary<string, List<string>>();

		/// <summary>
		/// Example: category "A" recorded by InitializeGroups, then GetElements with events E1 and
		/// E2, gives A → [E1, E2]; a repeat call adds nothing, and names of unrecorded categories
		/// are ignored.
		/// </summary>
		private void MemorySystemEvent(string categorieName, string eventName)
		{
			if (!_quadatoFlag)
			{
				if (_listOfCategorieSystemNames.Contains(categorieName))
				{
					List<string> list = null;
					if (_listOfEventSystemNames.ContainsKey(categorieName))
					{
						list = _listOfEventSystemNames[categorieName];
						if ((list != null) && !list.Contains(eventName))
						{
							list.Add(eventName);
						}
					}
					else
					{
						list = new List<string>();
						_listOfEventSystemNames.Add(categorieName, list);
						list.Add(eventName);
					}
				}
			}
		}

		/// <summary>
		/// The lookup uses the node's display text, which SetParameter keeps unchanged for system
		/// categories while the flag is off.
		/// </summary>
		private void AddEventSystemNamesToConfiguration(Node nd, ConfigurationDictionary config)
		{
			if (!_quadatoFlag)
			{
				if ((config != null) && (nd.NodeType == NodeTypes.DataRow))
				{
					if (_listOfEventSystemNames.ContainsKey(nd.Text))
					{
						foreach (string str in _listOfEventSystemNames[nd.Text])
						{
							config["Name"].AddSystemName(str);
						}
					}
				}
			}
		}
	}
}
