/*
 * Builds and edits the recipe branch of a project tree stored in an OLE DB database. RecipeSystem
 * loads TrcpRecipe rows into nodes under one root node, creates and deletes recipes together with
 * their TidxGroups and TidxTexts records, and serves editor tables for the configuration node,
 * single recipes, their sub-recipes and their member variables. Most database work goes to the
 * shared script engine as pipe-separated command lines, and values move in and out through named @
 * parameters that each entry point clears with Reset first. Each Get method builds a table, and
 * after editing the table goes back to the matching Set method, which writes the changes and keeps
 * this tree and, when it is initialized, the text system's nodes in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

using MelveLor.Development;
using MelveLor.Development.Helper;

using SybeRen.PDB.AccessHelper;

namespace MelveLor.PDB.Access
{
  /// <summary>
  /// Recipe system inside the script engine's set of systems; it keeps its tree in _systemRoot and
  /// reads and writes the database through _parentScriptEngine, whose parameter store all members
  /// share.
  /// </summary>
  internal class RecipeSystem : SystemBase, ISystem
  {
    /// <summary>
    /// Key of the root node; every top-level node created here, including the configuration node
    /// and the Recipes group, names it as the parent key.
    /// </summary>
    private const string ROOTNODE_KEY = "MainRecipe";
    /// <summary>
    /// Engine that runs the command scripts and holds the @ parameters; values one script step
    /// stores are read back with GetParameterValue after Command returns.
    /// </summary>
    private ScriptEngineADONET _parentScriptEngine;

    /// <summary>
    /// Fixed type used to tag every node and event this class creates for its own tree.
    /// </summary>
    public override SystemTypes SystemType
    {
      get { return SystemTypes.RecipeSystem; }
    }

    #region Member functions
    #region Section - Constructor / Destructor
    /// <summary>
    /// Loads the localized texts for the project's LCID before the root node is built, because the
    /// root's caption is read from those texts.
    /// </summary>
    public RecipeSystem(ScriptEngineADONET parentScriptEngine) : base()
    {
      _parentScriptEngine = parentScriptEngine;

      // Resource set "Resources.Recipe" in the project language; every caption and enumeration
      // label below is looked up through _resTexts.
      _resTexts = new ResourceHelper("Resources.Recipe", _parentScriptEngine.ProjectInfo.LCID);
      _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
      // The closed and open symbols let the tree show a different icon for the root depending on
      // whether it is expanded.
      _systemRoot.Symbol = "RecipeSystem closed";
      _systemRoot.SymbolSelected = "RecipeSystem open";
    }

    #endregion
    #region Implement ISystem

    /// <summary>
    /// initialisiert die Nodes
    /// </summary>
    public override void InitializeGroups()
    {
      // Loading runs once; AddNode and RemoveNode call this method on demand, and the flag set at
      // the end stops the nodes from being added a second time.
      if (_initialized)
        return;

      // Groups auslesen
      // Datentabellenstruktur
      _parentScriptEngine.Reset();

      // Recipes
      string RecipeCommand = "SELECT * FROM TrcpRecipe ";
      // Script kept for later: it runs only at the Command call further down, after
      // @ConfigurationNode has been set, because its second step needs that node.
      string[] readRecipeData = {
        "DATAREADER | " + RecipeCommand + " | @Data | @DataStructure",
        "READNODECONFIGURATIONPARAMETERS | recipe_server | @ConfigurationNode "
      };

      // Configuration
      GetGroupsConfiguration(NodeTypes.RecipeConfiguration);

      // The configuration node sits directly under the root and offers only Edit, so it can't be
      // added to or deleted from the tree.
      Node ConfigurationNode = new Node(this.SystemType, NodeTypes.RecipeConfiguration, _resTexts.GetText("DefinitionNode.Configuration"), "RecipeSystemConfiguration", ROOTNODE_KEY);
      ConfigurationNode.Symbol = "RecipeConfiguration";
      ConfigurationNode.Functions = EditFunctions.Edit;
      // Hands the node to the engine under the name the READNODECONFIGURATIONPARAMETERS step in
      // readRecipeData refers to.
      _parentScriptEngine.SetParameterValue("@ConfigurationNode", ConfigurationNode);
      _systemRoot.AddSubNode(ConfigurationNode);

      // Temporary table used only to read the stored configuration so the plug-in flags on the
      // node can be filled; it isn't kept after initialization.
      EditorTable editorTable = new EditorTable();
      editorTable.Configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(_resTexts);

      // Flags für die Plug-In-Interaktion in die Konfigurationstabelle einfügen
      _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(ConfigurationNode, editorTable, false);
      // The READCONFIGURATIONPARAMETERS script below fills the table registered under this name.
      _parentScriptEngine.SetParameterValue("@Parameters", editorTable);

      // The section name is written "Recipe_Server" here but "recipe_server" elsewhere in this
      // class.
      string[] readConfigurationparameters = { "READCONFIGURATIONPARAMETERS | Recipe_Server | @Parameters " };
      // Only when the read succeeds does the first row exist, so the flags are copied from Rows[0]
      // just in that case.
      if (_parentScriptEngine.Command(readConfigurationparameters))
      {
        // Parameter in Knoten schreiben
        _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(ConfigurationNode, editorTable.Rows[0]);
      }

      // Recipes
      Node recipesNode = new Node(SystemType, NodeTypes.RecipeGroup, _resTexts.GetText("DefinitionNode.Recipes"), "Recipes", ROOTNODE_KEY);
      // The Recipes group shares the root's icons and offers only Add; new recipes are created
      // through AddNode with this node's key.
      recipesNode.Symbol = "RecipeSystem closed";
      recipesNode.SymbolSelected = "RecipeSystem open";
      recipesNode.Functions = EditFunctions.Add;
      // The group is attached before the recipe nodes, whose parent key "Recipes" (set in
      // CreateRecipe) points at it.
      _systemRoot.AddSubNode(recipesNode);
      // Runs the stored script: the recipe table lands in @Data and the configuration node's
      // parameters are read in its second step.
      _parentScriptEngine.Command(readRecipeData);

      // Rezepte Einlesen
      using (DataTable recipes = (DataTable)_parentScriptEngine.GetParameterValue("@Data"))
      {
        // One node per TrcpRecipe row; the using block disposes the table once all rows are copied
        // into nodes.
        foreach (DataRow row in recipes.Rows)
        {
          // The node key is "Recipe" followed by the database ID, e.g. ID 7 gives "Recipe7";
          // AddNode, SetSubGroups and the delete path find nodes by this same form.
          Node node = CreateRecipe((string)row["Name"], "Recipe" + row["ID"]);
          foreach (DataColumn column in recipes.Columns)
          {
            // Every column of the row is kept on the node as a DBParameter, so later code can read
            // values such as node.DBParameters["ID"] without another query.
            node.DBParameters.Add(column.ColumnName, new DBParameter(row[column.ColumnName]));
          }

          // Parameter für die Plug-In-Interaktion in den Knoten schreiben
          _parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, row);

          // Added through the root, although the node's own parent key is "Recipes".
          _systemRoot.AddSubNode(node);
        }
      }
      // Set only after all nodes are built, so an exception while loading leaves the flag false.
      _initialized = true;
    }

    /// <summary>
    /// Neues Rezept anlegen
    /// </summary>
    public override Node AddNode(string parentkey)
    {
      // Makes sure the tree exists before the parent key is looked up in FlatNodes.
      if (!_initialized)
        InitializeGroups();

      // Clears values left by earlier scripts so @NewName, @NewRecipeID and the others read below
      // come only from this run.
      _parentScriptEngine.Reset();
      // FlatNodes indexes the whole tree by key, so the parent can be any node; the type and Add
      // checks below decide whether anything is created.
      Node parent = _systemRoot.FlatNodes[parentkey];
      Node newNode = null;
      // Only the Recipes group with the Add flag can receive new recipes; any other parent falls
      // through to return null.
      if ((parent.NodeType == NodeTypes.RecipeGroup) && ((parent.Functions & EditFunctions.Add) == EditFunctions.Add))
      {
        // Script steps in order: read the existing names, derive a free name from the "Recipe.New"
        // text, find the recipe system's root group (ParentID 0), insert a group for the recipe,
        // insert its text entry named 'Rec' joined with the name by the & operator, insert the
        // recipe with the default path, store the new recipe ID in the group's Parameter column,
        // then read the new row joined with its text into @NewNodeParameters.
        string[] createRecipe ={
        "DATAREADER | SELECT Name FROM TrcpRecipe | @RecipeNames ",
        "TEMPLATENAME | @RecipeNames | Name | " + _resTexts.GetText("Recipe.New") + " | @NewName ",
        "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = " + ((int)NodeTypes.RecipeSystemGroups).ToString() + " AND ParentID = 0 | @SystemID ",
        "SQL | INSERT INTO TidxGroups ( ParentID, Name, Type ) VALUES (@SystemID , '@NewName' , " + ((int)NodeTypes.RecipeSystemGroups).ToString() + " ) | @NewGroupID ",
        "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + _parentScriptEngine.DevelopmentLCID + " ) VALUES (@NewGroupID , 'Rec' & '@NewName' , '@NewName' ) | @NewTextID ",
        "SQL | INSERT INTO TrcpRecipe ( Name, TextID, FilePath) VALUES ( '@NewName' , @NewTextID , '" + RecipeSystemHelper.DefaultRecipePath + "' ) | @NewRecipeID ",
        "SQL | UPDATE TidxGroups SET [Parameter] = '@NewRecipeID' WHERE ID = @NewGroupID  | @NotUsed",
        "READNODEPARAMETERS | SELECT TrcpRecipe.*, TidxTexts." + _parentScriptEngine.DevelopmentLCID + " AS LanguageText FROM TrcpRecipe INNER JOIN TidxTexts ON TrcpRecipe.TextID = TidxTexts.ID WHERE TrcpRecipe.ID = @NewRecipeID  | @NewNodeParameters "
      };
        // On failure nothing is added to the tree and the method resets the engine and returns
        // null.
        if (_parentScriptEngine.Command(createRecipe))
        {
          newNode = null;
          // Uses the same "Recipe"+ID key form as InitializeGroups, so the new node can be found
          // by later calls.
          newNode = CreateRecipe((string)_parentScriptEngine.GetParameterValue("@NewName"), "Recipe" + _parentScriptEngine.GetParameterValue("@NewRecipeID"));
          // Replaces the node's parameters with the ones read by the READNODEPARAMETERS step,
          // which include the LanguageText column from the join.
          newNode.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
          _systemRoot.AddSubNode(newNode);

          // Text-Node anlegen
          ISystem ts = _parentScriptEngine.Systems[SystemTypes.TextSystem];
          // The text system gets its node only when it has already built its tree; otherwise it
          // will pick up the new group when it loads.
          if ((ts != null) && (ts.IsInitialized))
          {
            string recipeName = (string)newNode.DBParameters["Name"].Value;
            // Text group keys use "TextGroup" plus the TidxGroups ID: the parent is the recipe
            // system's root group, the new node the group just inserted, e.g. group 42 gives
            // "TextGroup42".
            string textParentKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@SystemID")).ToString();
            string textKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@NewGroupID")).ToString();

            // The text node uses the recipe name as caption and offers no edit functions, so it
            // can't be edited from the text tree.
            Node textGroupNew = new Node(SystemTypes.TextSystem, NodeTypes.TextsGroup, recipeName, textKey, textParentKey);
            textGroupNew.Symbol = "LanguageRecipe";
            textGroupNew.Functions = EditFunctions.None;
            textGroupNew.DBParameters["Name"] = new DBParameter(recipeName);
            textGroupNew.DBParameters["ID"] = new DBParameter(_parentScriptEngine.GetParameterValue("@NewGroupID"));

            // The event is raised once from this class, tagged with the TextSystem type, so
            // listeners learn about the text node even though the text system itself raises
            // nothing.
            ts.SystemRoot.AddSubNode(textGroupNew); // Don't Fire AfterNodeAdded event !!!
            OnAfterNodeAdded(new NodeEventArgs(SystemTypes.TextSystem, textKey));
          }
          // Returns the recipe node; its text node, if any, is already attached.
          return (newNode);
        }
      }
      // Reached when the parent is invalid or the script failed; clears any partial parameter
      // values before returning null.
      _parentScriptEngine.Reset();
      return (null);
    }

    /// <summary>
    /// Rezept löschen
    /// </summary>
    public override bool RemoveNode(string key)
    {
      // Loads the tree first so the key lookup below can succeed.
      if (!_initialized)
        InitializeGroups();

      _parentScriptEngine.Reset();
      // Only recipe nodes are deleted here; an unknown key or any other node type returns false.
      Node node = _systemRoot.FlatNodes[key];
      if ((node != null) && (node.NodeType == NodeTypes.RecipeRecipe))
      {
        // Passes false so this path raises no BeforeNodeDeleted event for the recipe node itself;
        // the text node event is still raised inside RemoveRecipe.
        return RemoveRecipe(node, false);
      }
      return (false);
    }
    #endregion
    #region Serilalize members

    /// <summary>
    /// Builds an unattached recipe node with parent key "Recipes", the recipe icon and Delete and
    /// Edit functions; the callers set the DB parameters and attach it.
    /// </summary>
    private Node CreateRecipe(string name, string key)
    {
      return new Node(this.SystemType, NodeTypes.RecipeRecipe, name, key, "Recipes")
      {
        Symbol = "RecipeRecipe",
        Functions = EditFunctions.Delete | EditFunctions.Edit
      };
    }

    /// <summary>
    /// Eigenschaften einer Editierseite
    /// </summary>
    protected override EditorTable GetParameter(Node node)
    {
      // Each call starts with an empty parameter store so @Data and @Parameters hold only what
      // this read produces.
      _parentScriptEngine.Reset();
      EditorTable parameter = null;
      if (node != null)
      {
        // The configuration is built for the node's type; for types other than the two handled
        // below it is empty and the method returns null.
        ConfigurationDictionary configurationEntries = GetGroupsConfiguration(node.NodeType);
        switch (node.NodeType)
        {
          // Parameter für Konfiguration
          case NodeTypes.RecipeConfiguration:
            {
              // ConfigurationEntries werden zur Anzeige benötigt
              EditorTable configurationTable = new EditorTable();
              // Defaults apply to the three configuration columns when the stored configuration
              // lacks a value: 100 concurrent orders, file mode 0 and sort mode 0.
              configurationTable.Columns.Add("maxconcurrentorders", typeof(int)).DefaultValue = 100;
              configurationTable.Columns.Add("filemode", typeof(int)).DefaultValue = 0;
              configurationTable.Columns.Add("SortMode", typeof(int)).DefaultValue = 0;

              configurationTable.Configuration = configurationEntries;

              // Flags für die Plug-In-Interaktion in die Tabelle einfügen
              _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, configurationTable, false);
              // The READCONFIGURATIONPARAMETERS step fills the table registered here.
              _parentScriptEngine.SetParameterValue("@Parameters", configurationTable);
              string[] readConfigurationData = { "READCONFIGURATIONPARAMETERS | recipe_server | @Parameters " };
              // If the read fails, parameter stays null and the caller gets no table.
              if (_parentScriptEngine.Command(readConfigurationData))
              {
                parameter = configurationTable;
                parameter.Configuration = configurationEntries;

                // Type name of the property object the editor uses for this table; it is only
                // stored here as a string.
                parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeSystemConfigurationNode";
                parameter.Symbol = "RecipeConfiguration";
                parameter.CaptionItems = _resTexts.GetText("Configuration.Caption");
              }
            }
            break;
          // Editor für Rezept
          case NodeTypes.RecipeRecipe:
            {
              // Helper that builds the SQL parts for localized text columns, so the query includes
              // the texts of the project's languages.
              LocalizedTextsSQL_Helper localizedTextsSQL_Helper
                = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
              // Joins the recipe with its TidxTexts row to bring in the localized texts and
              // ParamNames in one row; @RecipeID restricts it to the node's recipe.
              string RecipeDataCommand
                = "SELECT TrcpRecipe.*, " + localizedTextsSQL_Helper.GetSQLGet()
                + ", TidxTexts.ParamNames AS ParamNames FROM TrcpRecipe INNER JOIN "
                + "TidxTexts ON TrcpRecipe.TextID = TidxTexts.ID WHERE TrcpRecipe.ID = @RecipeID";
              // The ID comes from the node's DB parameters, filled at load time or after AddNode.
              _parentScriptEngine.SetParameterValue("@RecipeID", node.DBParameters["ID"].Value);
              if (_parentScriptEngine.Command(new string[] { "DATAREADER | " + RecipeDataCommand + " | @Data | @DataStructure" }))
              {
                // The data reader's result is used directly as the editor table.
                parameter = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");

                // Configuration is attached before SetConfigurationEntries, which receives it and
                // adds the per-language entries.
                parameter.Configuration = configurationEntries;

                // Fremdsprachen holen, fehlende werden automatisch eingefügt
                localizedTextsSQL_Helper.SetConfigurationEntries(parameter,
                                                          parameter.Configuration,
                                                          _parentScriptEngine.GetTextMaxlengthInvalidInputs(),
                                                          "Recipe.Parameter.TextID");

                // Flags für die Plug-In-Interaktion in die Tabelle einfügen
                _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameter, false);
                // Adds the plug-in source project information next to the flags added just before.
                _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), parameter);

                // Same property object type as the recipe list in GetSubGroups, so a single recipe
                // and the list rows are shown alike.
                parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode";

                parameter.Symbol = "RecipeRecipe";
                parameter.Caption = _resTexts.GetText("Recipes.Caption");
                parameter.CaptionItems = _resTexts.GetText("Recipe.Caption");

                // Empty-string defaults for the variable and initial-value text columns, so a
                // value cleared in the editor becomes "" rather than DBNull.
                parameter.Columns["VarRecipeName"].DefaultValue = "";
                parameter.Columns["VarDescription"].DefaultValue = "";
                parameter.Columns["VarSave"].DefaultValue = "";
                parameter.Columns["VarLoad"].DefaultValue = "";
                parameter.Columns["VarRead"].DefaultValue = "";
                parameter.Columns["VarWrite"].DefaultValue = "";
                parameter.Columns["VarSetValue"].DefaultValue = "";
                parameter.Columns["VarSend"].DefaultValue = "";
                parameter.Columns["VarNameProcess"].DefaultValue = "";
                parameter.Columns["VarNameBuffer"].DefaultValue = "";
                parameter.Columns["InitialRecipeName"].DefaultValue = "";
                parameter.Columns["InitialRecipeDescription"].DefaultValue = "";

                // The four boolean columns exist only in the editor table; SetParameter packs them
                // back into Options.
                parameter.Columns.Add("WriteChangedValuesDirect", typeof(bool)).DefaultValue = false; // Bit 0 im Options-Feld
                parameter.Columns.Add("SaveChangedValuesDirect", typeof(bool)).DefaultValue = false; // Bit 1 im Options-Feld
                parameter.Columns.Add("SaveChangedVariablesKernelValuesDirect", typeof(bool)).DefaultValue = false; // Bit 2 im Options-Feld
                parameter.Columns.Add("LoadLastRecipeFileOnStartup", typeof(bool)).DefaultValue = false; // Bit 3 im Options-Feld

                // The query selects one recipe by ID, so the editor works on the first row only.
                DataRow row = parameter.Rows[0];
                // Unpacks Options into the four flags; e.g. Options = 5 has bits 0 and 2 set,
                // giving WriteChangedValuesDirect and SaveChangedVariablesKernelValuesDirect true
                // and the other two false.
                int options = (int)row["Options"];
                row["WriteChangedValuesDirect"]                  = BlobModeHelper.GetBlobModeBit(options, 0);
                row["SaveChangedValuesDirect"]                   = BlobModeHelper.GetBlobModeBit(options, 1);
                row["SaveChangedVariablesKernelValuesDirect"]    = BlobModeHelper.GetBlobModeBit(options, 2);
                row["LoadLastRecipeFileOnStartup"]               = BlobModeHelper.GetBlobModeBit(options, 3);


                // Marks the filled flags as unchanged, so RowState becomes Modified only after a
                // real user edit; SetParameter repacks Options only in that state.
                parameter.AcceptChanges();
              }
            }
            break;
        }
      }
      // Links the table to its node so later code can tell which node an edited table belongs to.
      if(parameter != null)
      {
        parameter.ParentNode = node;
      }

      return (parameter);
    }

    /// <summary>
    /// Parameter setzen
    /// </summary>
    protected override void SetParameter(Node node, EditorTable parameter)
    {
      // Clears old values before @Parameters, @RecipeID and the script results are set anew.
      _parentScriptEngine.Reset();
      if ((node != null) & (parameter != null))
      {
        // Both cases work on the table's first row, the single row GetParameter returns.
        DataRow row = parameter.Rows[0];
        string[] setParameter = null;
        // Any other node type writes nothing.
        switch (node.NodeType)
        {
          // Parameter der Konfiguration
          case NodeTypes.RecipeConfiguration:
            {
              // Flags in Knoten übertragen
              _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

              // Writes the whole table under "recipe_server" after the plug-in flags have been
              // copied into the node.
              setParameter = new string[] { "WRITECONFIGURATIONPARAMETERS | recipe_server | @Parameters " };
              _parentScriptEngine.SetParameterValue("@Parameters", parameter);
              _parentScriptEngine.Command(setParameter);
            }
            break;

          // Eigenschaften eines Rezeptes
          case NodeTypes.RecipeRecipe:
            {
              LocalizedTextsSQL_Helper localizedTextsSQL_Helper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();

              // Plug-in flags and source projects are moved from the table into the node and the
              // options before the script runs, so the update writes current values.
              _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
              _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);
              _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);

              // Options-Flags neu setzen
              if (row.RowState == DataRowState.Modified)
              {
                // Packs the four flags back into Options one bit at a time, each call starting
                // from the value the previous one stored; e.g. flags true, false, true, false turn
                // Options 0 into 5 when bit n stands for 2 to the n.
                row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 0, (bool)row["WriteChangedValuesDirect"]);
                row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 1, (bool)row["SaveChangedValuesDirect"]);
                row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 2, (bool)row["SaveChangedVariablesKernelValuesDirect"]);
                row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 3, (bool)row["LoadLastRecipeFileOnStartup"]);
              }

              // A query with WHERE ID = 0 is used below to fetch only the column layout of
              // TrcpRecipe, which the update step takes as @Schema.
              string schemaCommand = "SELECT * FROM TrcpRecipe";
              // Steps: read the schema, update the TrcpRecipe row from @Parameters matching ID =
              // $ID, rename the recipe's TidxGroups entry and set its plug-in options, update its
              // TidxTexts entry (name 'Rec' plus the recipe name, localized texts, ParamNames,
              // options), then read the group ID into @GroupID for the text system update.
              setParameter = new string[]{
            "READSCHEMA | " + schemaCommand + " WHERE ID = 0 | @Schema ",
             "UPDATEPARAMETERROW | @Parameters | TrcpRecipe | @Schema | ID, TextID |  |  | ID = $ID",
             "SQL | UPDATE TidxGroups SET  Name = '$Name', PlugInOptions = '$PlugInOptions" + "' WHERE Parameter = @RecipeID AND Type = " + ((int)NodeTypes.RecipeSystemGroups).ToString() + " | @NotUsed ",
             "SQL | UPDATE TidxTexts SET Name = 'Rec'" + " & '$Name', " + localizedTextsSQL_Helper.GetSQL_Update() + " , ParamNames = '$ParamNames', PlugInOptions = '$PlugInOptions' WHERE ( ID = $TextID ) ",
             "SQLScalar | SELECT ID FROM TidxGroups WHERE Parameter = @RecipeID AND Type = " + ((int)NodeTypes.RecipeSystemGroups).ToString() + " | @GroupID "
         };
              // @RecipeID selects the recipe's group through its Parameter column, which AddNode
              // set to the recipe ID.
              _parentScriptEngine.SetParameterValue("@RecipeID", node.DBParameters["ID"].Value);
              _parentScriptEngine.SetParameterValue("@Parameters", parameter);
              // Tree nodes are changed only after the database update succeeds.
              if (_parentScriptEngine.Command(setParameter))
              {
                // Knoten aktualisieren
                string nodeText = (string)row["Name"];
                // The update event fires only when the name really changed, so a plain field edit
                // doesn't redraw the tree.
                if (node.Text != nodeText)
                {
                  node.Text = nodeText;
                  OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                }

                // TextSystem aktualisieren
                ISystem ts = _parentScriptEngine.Systems[SystemTypes.TextSystem];
                // The text system node is updated only when that system is loaded, mirroring the
                // add and delete paths.
                if ((ts != null) && (ts.IsInitialized))
                {
                  // The key is rebuilt from @GroupID read by the script's last step, e.g. group 42
                  // gives "TextGroup42".
                  string textGroupKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@GroupID")).ToString();
                  Node textGroupNode = ts.SystemRoot.FlatNodes[textGroupKey];

                  // The text group carries the recipe name both as caption and in its Name
                  // parameter, as set in AddNode.
                  textGroupNode.Text = (string)row["Name"];
                  textGroupNode.DBParameters["Name"].Value = row["Name"];

                  _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(textGroupNode, row);

                  // Commits the changed node values before listeners hear of the update.
                  textGroupNode.ApplyChanges();
                  OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.TextSystem, textGroupKey));
                }
              }
            }
            break;
        }
      }
    }


    /// <summary>
    /// Builds the column configuration for a node type: which columns are visible, their field
    /// types, caption resource keys, enumeration values, input checks and selection filters;
    /// unknown types get an empty dictionary.
    /// </summary>
    ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
    {
      ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(_resTexts);
      switch (nodeType)
      {
        case NodeTypes.RecipeConfiguration:
          {
            // File mode offers enumeration values 0 and 1, with labels taken from the
            // ".EnumValue.0" and ".EnumValue.1" resources.
            ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("filemode", FieldType.ftInteger, "ConfigurationNode.Parameter.FileMode");
            for (int i = 0; i < 2; i++)
              configurationEntry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.FileMode.EnumValue." + i)));
            // Added through AddVisibleConfigurationEntry but then hidden, so the entry still
            // carries its type and labels without showing as a column.
            configurationEntry.Visible = false;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SortMode", FieldType.ftInteger, "ConfigurationNode.Parameter.SortMode");
            // Sort mode has three values, 0 to 2, since this loop runs with <=.
            for (int i = 0; i <= 2; i++)
              configurationEntry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.SortMode.EnumValue." + i)));
            configurationEntry.Visible = false;

            // Free integer entry, also hidden, matching the default of 100 set in GetParameter.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("maxconcurrentorders", FieldType.ftIntNumeric, "ConfigurationNode.Parameter.MaxConcurrentOrders");
            configurationEntry.Visible = false;
          }
          break;

        case NodeTypes.RecipeRecipe:
          {
            // Key and link columns are registered as invisible so the grid doesn't show them.
            configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
            configurationDictionary.AddInvisibleConfigurationEntry("ID");
            configurationDictionary.AddInvisibleConfigurationEntry("TextID");

            // ParamNames stays hidden but listed; SetSubGroups still copies it because it is named
            // there explicitly.
            ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ParamNames", FieldType.ftMemo, "Recipe.Parameter.ParamNames");
            configurationEntry.Visible = false;

            // FrozenColumnIndex 1 on Name, the first visible column, which appears meant to keep
            // the name in view while scrolling sideways.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.ftMemo, "Recipe.Parameter.Name");
            configurationEntry.FrozenColumnIndex = 1;
            // Input rules use the PLC list for the recipe system and this node type, keyed by the
            // entry's clipboard name.
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.ftMemo, "Recipe.Parameter.Comment");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);

            // Boolean settings get no input check.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("CryptEngine", FieldType.ftBoolean, "Recipe.Parameter.CryptEngine");
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.ftBoolean, "Recipe.Parameter.Enabled");
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("FileExtension", FieldType.ftMemo, "Recipe.Parameter.FileExtension");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("FilePath", FieldType.ftMemo, "Recipe.Parameter.FilePath");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SaveChanges", FieldType.ftBoolean, "Recipe.Parameter.SaveChanges");

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SaveSubRecipes", FieldType.ftBoolean, "Recipe.Parameter.SaveSubRecipes");
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StandardValue", FieldType.ftIntNumeric, "Recipe.Parameter.StandardValue");

            // Variable name columns get both a selection dialog filter for the project type and
            // the PLC input rules; FieldType ftVariableName or ftVariableNameInternal sets how
            // each is picked.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarDescription", FieldType.ftVariableName, "Recipe.Parameter.VarDescription");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarLoad", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarLoad");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRead", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarRead");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRecipeName", FieldType.ftVariableName, "Recipe.Parameter.VarRecipeName");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarSave", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarSave");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarSetValue", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarSetValue");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarWrite", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarWrite");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarSend", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarSend");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            // Column VarNameProcess takes its caption from the "VarRecipeNamePLC" resource and
            // VarNameBuffer from "VarRecipeNameBuffer".
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarNameProcess", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarRecipeNamePLC");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarNameBuffer", FieldType.ftVariableNameInternal, "Recipe.Parameter.VarRecipeNameBuffer");
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     SystemTypes.RecipeSystem, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("InitialRecipeName", FieldType.ftMemo, "Recipe.Parameter.InitialRecipeName");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("InitialRecipeDescription", FieldType.ftMemo, "Recipe.Parameter.InitialRecipeDescription");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        SystemTypes.RecipeSystem, nodeType,
                        false, configurationEntry.ClipboardName);

            // The packed Options integer stays hidden; the editor shows and edits only the four
            // boolean flags below.
            configurationDictionary.AddInvisibleConfigurationEntry("Options");
            // Flag entries are hidden too; their resource keys "Options.0" to "Options.3" follow
            // the bit order used when packing.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("WriteChangedValuesDirect", FieldType.ftBoolean, "Recipe.Parameter.Options.0");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SaveChangedValuesDirect", FieldType.ftBoolean, "Recipe.Parameter.Options.1");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SaveChangedVariablesKernelValuesDirect", FieldType.ftBoolean, "Recipe.Parameter.Options.2");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("LoadLastRecipeFileOnStartup", FieldType.ftBoolean, "Recipe.Parameter.Options.3");
            configurationEntry.Visible = false;
          }
          break;

      }
      // Callers keep the returned dictionary on their editor table.
      return (configurationDictionary);
    }

    /// <summary>
    /// Gruppen bzw. Untergruppe bereitstellen
    /// </summary>
    protected override EditorTable GetSubGroups(Node node)
    {
      // The parameter store is cleared so @Recipes, @Data and @RecipeData below hold only this
      // call's results.
      _parentScriptEngine.Reset();
      EditorTable subGroups = null;
      switch (node.NodeType)
      {
        // The Recipes group lists all recipes as rows of one table.
        case NodeTypes.RecipeGroup:
          {
            LocalizedTextsSQL_Helper localizedTextsSQL_Helper
                       = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
            // Same join as GetParameter but without a WHERE clause, ordered by recipe ID so rows
            // appear in creation order.
            string RecipeDataCommand
                  = "SELECT TrcpRecipe.*, " + localizedTextsSQL_Helper.GetSQLGet()
                  + " , TidxTexts.ParamNames AS ParamNames FROM TrcpRecipe INNER JOIN TidxTexts ON TrcpRecipe.TextID = TidxTexts.ID ORDER BY TrcpRecipe.ID";
            string[] readRecipes = { "DATAREADER | " + RecipeDataCommand + " | @Recipes " };
            _parentScriptEngine.Command(readRecipes);
            // Casts the @Recipes result straight to EditorTable, as GetParameter does with @Data.
            subGroups = (EditorTable)_parentScriptEngine.GetParameterValue("@Recipes");
            // Name is made unique in the table, so a grid edit that repeats an existing name is
            // rejected before anything reaches the database.
            subGroups.Columns["Name"].Unique = true;

            // Defaults fill rows added in the grid; the path matches the one AddNode inserts.
            subGroups.Columns["FilePath"].DefaultValue = RecipeSystemHelper.DefaultRecipePath;
            subGroups.Columns["FileExtension"].DefaultValue = "";
            subGroups.Columns["StandardValue"].DefaultValue = 0;
            subGroups.Columns["SaveSubRecipes"].DefaultValue = false;
            subGroups.Columns["Comment"].DefaultValue = "";
            subGroups.Columns["Enabled"].DefaultValue = true;
            subGroups.Columns["SaveChanges"].DefaultValue = false;
            subGroups.Columns["CryptEngine"].DefaultValue = false;
            // Options starts at 0 for new rows, so all four flags begin false.
            subGroups.Columns["Options"].DefaultValue = 0;

            subGroups.Columns["VarRecipeName"].DefaultValue = "";
            subGroups.Columns["VarDescription"].DefaultValue = "";
            subGroups.Columns["VarSave"].DefaultValue = "";
            subGroups.Columns["VarLoad"].DefaultValue = "";
            subGroups.Columns["VarRead"].DefaultValue = "";
            subGroups.Columns["VarWrite"].DefaultValue = "";
            subGroups.Columns["VarSetValue"].DefaultValue = "";
            subGroups.Columns["VarSend"].DefaultValue = "";
            subGroups.Columns["VarNameProcess"].DefaultValue = "";
            subGroups.Columns["VarNameBuffer"].DefaultValue = "";
            subGroups.Columns["InitialRecipeName"].DefaultValue = "";
            subGroups.Columns["InitialRecipeDescription"].DefaultValue = "";

            // The same configuration as a single recipe, so the list and the recipe editor share
            // visible columns and rules.
            subGroups.Configuration = GetGroupsConfiguration(NodeTypes.RecipeRecipe);
            // Fremdsprachen holen, fehlende automatisch einfügen
            localizedTextsSQL_Helper.SetConfigurationEntries(subGroups, subGroups.Configuration,
                 _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Recipe.Parameter.TextID");

            // The list allows renaming, adding, editing and deleting; SetSubGroups handles the
            // resulting row states.
            subGroups.Functions = EditFunctions.Rename | EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete;
            subGroups.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode";
            subGroups.Symbol = "RecipeRecipe";
            subGroups.Caption = _resTexts.GetText("Recipes.Caption");
            subGroups.CaptionItems = _resTexts.GetText("Recipe.Caption");
            // New grid rows get a name built from the "Recipe.New" text in the Name column.
            subGroups.CreateAddRowService(_resTexts.GetText("Recipe.New"), "Name");

            // Flag columns are added after the configuration and unpacked per row below, the same
            // way GetParameter does for a single recipe.
            subGroups.Columns.Add("WriteChangedValuesDirect", typeof(bool)).DefaultValue = false; // Bit 0 im Options-Feld
            subGroups.Columns.Add("SaveChangedValuesDirect", typeof(bool)).DefaultValue = false; // Bit 1 im Options-Feld
            subGroups.Columns.Add("SaveChangedVariablesKernelValuesDirect", typeof(bool)).DefaultValue = false; // Bit 2 im Options-Feld
            subGroups.Columns.Add("LoadLastRecipeFileOnStartup", typeof(bool)).DefaultValue = false; // Bit 3 im Options-Feld

            // Each row's Options value is split into its four flags, e.g. Options 8 sets only
            // LoadLastRecipeFileOnStartup.
            foreach (DataRow row in subGroups.Rows)
            {
              int options = (int)row["Options"];
              row["WriteChangedValuesDirect"]               = BlobModeHelper.GetBlobModeBit(options, 0);
              row["SaveChangedValuesDirect"]                = BlobModeHelper.GetBlobModeBit(options, 1);
              row["SaveChangedVariablesKernelValuesDirect"] = BlobModeHelper.GetBlobModeBit(options, 2);
              row["LoadLastRecipeFileOnStartup"]            = BlobModeHelper.GetBlobModeBit(options, 3);
            }
            // Flags für die Plug-In-Interaktion in die Tabelle einfügen
            _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, subGroups, false);
            _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), subGroups);

            // Accepting here makes the unpacked flags the baseline, so SetSubGroups repacks only
            // rows the user changed or added.
            subGroups.AcceptChanges();
          }
          break;

        case NodeTypes.RecipeRecipe:
          {
            // Sub-recipes are TrcpRecipeMember rows of this parent with a non-zero ChildID; rows
            // with ChildID 0 are member variables and are handled in GetElements.
            string SubRecipesCommand = "SELECT * FROM TrcpRecipeMember WHERE ( ParentID = @ParentID ) AND (ChildID <> 0)";
            string[] readSubRecipes = {
               "DATAREADER | " + SubRecipesCommand + " | @Data | @DataStructure",
               "DATAREADER | SELECT Name, ID FROM TrcpRecipe | @RecipeData "
             };
            // @ParentID is set before the script because its first query uses it.
            _parentScriptEngine.SetParameterValue("@ParentID", node.DBParameters["ID"].Value);
            _parentScriptEngine.Command(readSubRecipes);
            // @Data holds the sub-recipe rows; @RecipeData holds every recipe's name and ID for
            // the choice list.
            EditorTable parameterTable = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
            DataTable recipes = (DataTable)_parentScriptEngine.GetParameterValue("@RecipeData");

            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(_resTexts);
            configurationDictionary.AddInvisibleConfigurationEntry("ID");
            configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
            configurationDictionary.AddInvisibleConfigurationEntry("ParentID");
            configurationDictionary.AddInvisibleConfigurationEntry("DefaultValue");
            configurationDictionary.AddInvisibleConfigurationEntry("TextID");

            // ChildID must be unique, so the same sub-recipe can't be added twice to one parent.
            parameterTable.Columns["ChildID"].Unique = true;
            // The DefaultValue column may be missing, so its default is set only when it exists.
            if (parameterTable.Columns.Contains("DefaultValue")) //Ohne das Commit()
                parameterTable.Columns["DefaultValue"].DefaultValue = string.Empty;
            parameterTable.Columns["SortIndex"].DefaultValue = 0;
            parameterTable.Columns["Comment"].DefaultValue = "";

            ConfigurationEntry configurationEntry = null;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ChildID", FieldType.ftInteger, "SubRecipe.Column.ChildID");
            configurationEntry.FrozenColumnIndex = 1;
            // Builds the ChildID choice list from all recipes except this one, so a recipe can't
            // pick itself as sub-recipe; e.g. editing recipe 3 lists every ID but 3.
            foreach (DataRow row in recipes.Rows)
            {
              if (((int)node.DBParameters["ID"].Value) != ((int)row["ID"]))
                configurationEntry.EnumerationValues.Add((int)row["ID"], (string)row["Name"]);
            }
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRecipe", FieldType.ftVariableName, "SubRecipe.Column.VarRecipe");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        node.SystemType, NodeTypes.RecipeSubRecipe, true, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.ftMemo, "RecipeMember.Column.Comment");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        node.SystemType, NodeTypes.RecipeSubRecipe, true, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SortIndex", FieldType.ftIntNumeric, "RecipeMember.Column.SortIndex");

            // The sub-recipe table becomes the result; the common code at the end links it to the
            // node and accepts its changes.
            subGroups = parameterTable;
            subGroups.Configuration = configurationDictionary;

            //Flags für die Plug-In-Interaktion in die Tabelle einfügen
            _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, subGroups, false);
            _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), subGroups);

            subGroups.Functions = EditFunctions.Rename | EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete;
            subGroups.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SubRecipeDataRowObject";
            subGroups.Symbol = "RecipeSubRecipe";
            subGroups.Caption = _resTexts.GetText("SubRecipes.Caption");
            subGroups.CaptionItems = _resTexts.GetText("SubRecipe.Caption");
            // New rows start with an empty text and ChildID as the column to fill.
            subGroups.CreateAddRowService("", "ChildID");
          }
          break;
      }
      // Only a built table is linked and accepted; for other node types null is returned.
      if (subGroups != null)
      {
        subGroups.ParentNode = node;
        // Accepting makes the loaded state the baseline, so GetChanges in the Set methods sees
        // only user edits.
        subGroups.AcceptChanges();
      }
      return (subGroups);
    }

    /// <summary>
    /// Elemente von Indexen bereitstellen
    /// </summary>
    protected override EditorTable GetElements(Node node)
    {
      // Clears the store before the member read fills @Data and @DataStructure.
      _parentScriptEngine.Reset();
      EditorTable elements = null;
      switch (node.NodeType)
      {
        // DataTable für SubRecipeMember
        case NodeTypes.RecipeRecipe:
          {
            LocalizedTextsSQL_Helper localizedTextsSQL_Helper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
            // Members are TrcpRecipeMember rows with ChildID 0, left-joined to TidxTexts so
            // members without a text row still appear, sorted by SortIndex; the parent ID is
            // written into the SQL text.
            string RecipeMemberCommand = "SELECT TrcpRecipeMember.*, " + localizedTextsSQL_Helper.GetSQLGet() + " , TidxTexts.ParamNames FROM TrcpRecipeMember LEFT JOIN TidxTexts ON (TrcpRecipeMember.TextID = TidxTexts.ID) WHERE TrcpRecipeMember.ParentID = " +
                                         node.DBParameters["ID"].Value + " AND (TrcpRecipeMember.ChildID = 0)" +
                                         "ORDER BY TrcpRecipeMember.SortIndex";
            string[] readRecipeMembers = { "DATAREADER | " + RecipeMemberCommand + " | @Data  | @DataStructure" };
            // @ParentID is also set, although the query already contains the ID as text.
            _parentScriptEngine.SetParameterValue("@ParentID", node.DBParameters["ID"].Value);
            _parentScriptEngine.Command(readRecipeMembers);
            EditorTable parameterTable = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
            // @DataStructure is read only to be disposed further down.
            DataTable actualStructure = (DataTable)_parentScriptEngine.GetParameterValue("@DataStructure");

            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(_resTexts);
            configurationDictionary.AddInvisibleConfigurationEntry("ID");
            configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
            configurationDictionary.AddInvisibleConfigurationEntry("ParentID");
            configurationDictionary.AddInvisibleConfigurationEntry("TextID");
            configurationDictionary.AddInvisibleConfigurationEntry("ChildID");

            // New rows default to ChildID 0 and this recipe as ParentID, so they are stored as
            // members of this recipe.
            parameterTable.Columns["ChildID"].DefaultValue = 0;
            parameterTable.Columns["ParentID"].DefaultValue = node.DBParameters["ID"].Value;
            if (parameterTable.Columns.Contains("DefaultValue")) //Ohne das Commit()
                parameterTable.Columns["DefaultValue"].DefaultValue = string.Empty;
            parameterTable.Columns["SortIndex"].DefaultValue = 0;
            parameterTable.Columns["Comment"].DefaultValue = "";
            // Each variable may be listed only once per recipe.
            parameterTable.Columns["VarRecipe"].Unique = true;

            ConfigurationEntry configurationEntry;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRecipe", FieldType.ftVariableName, "RecipeMember.Column.VarRecipe");
            // The variable column is frozen as the first visible column, like Name in the recipe
            // list.
            configurationEntry.FrozenColumnIndex = 1;
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        node.SystemType, node.NodeType, true, configurationEntry.ClipboardName);
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                                     node.SystemType, node.NodeType, true, configurationEntry.ClipboardName);
            actualStructure.Dispose();
            // ParamNames stays in the table but hidden.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ParamNames", FieldType.ftMemo, "Recipe.Parameter.ParamNames");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultValue", FieldType.ftMemo, "RecipeMember.Column.DefaultValue");
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.ftMemo, "RecipeMember.Column.Comment");
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PLC,
                        node.SystemType, node.NodeType, true, configurationEntry.ClipboardName);
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SortIndex", FieldType.ftIntNumeric, "RecipeMember.Column.SortIndex");

            // The member table becomes the result, linked and accepted by the common code at the
            // end.
            elements = parameterTable;
            elements.Configuration = configurationDictionary;

            //Flags für die Plug-In-Interaktion in die Tabelle einfügen
            _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, elements, true);
            // Plug-in flags were added with true here, unlike the other tables built in this
            // class.
            _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), elements);

            // Fremdsprachen holen, fehlende automatisch einfügen
            localizedTextsSQL_Helper.SetConfigurationEntries(parameterTable, configurationDictionary,
                 _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "RecipeMember.Column.TextID");


            elements.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeMemberDataRowObject";
            elements.Functions = EditFunctions.Rename | EditFunctions.Add | EditFunctions.Edit | EditFunctions.Delete;
            elements.Symbol = "RecipeRecipe";
            elements.Caption = _resTexts.GetText("RecipeMembers.Caption");
            elements.CaptionItems = _resTexts.GetText("RecipeMembers.Caption");
            // New member rows get a name from the "RecipeMember.New" text in the VarRecipe column.
            elements.CreateAddRowService(_resTexts.GetText("RecipeMember.New"), "VarRecipe");
          }
          break;
      }
      if (elements != null)
      {
        elements.ParentNode = node;
        elements.AcceptChanges();
      }
      return (elements);
    }

    /// <summary>
    /// Untergruppe schreiben
    /// </summary>
    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      // Clears old values; SetParameter, called inside this method, resets again.
      _parentScriptEngine.Reset();
      // A null table means nothing to write.
      if (groups != null)
      {
        switch (node.NodeType)
        {
          // Rezepte schreiben
          case NodeTypes.RecipeGroup:
            {
              // Options-Flags neu setzen
              foreach (DataRow row in groups.Rows)
              {
                // Only changed or added rows are repacked; unchanged rows keep the Options value
                // they were loaded with.
                if ((row.RowState == DataRowState.Modified) || (row.RowState == DataRowState.Added))
                {
                  row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 0, (bool)row["WriteChangedValuesDirect"]);
                  row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 1, (bool)row["SaveChangedValuesDirect"]);
                  row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 2, (bool)row["SaveChangedVariablesKernelValuesDirect"]);
                  row["Options"] = BlobModeHelper.SetBlobModeBit((int)row["Options"], 3, (bool)row["LoadLastRecipeFileOnStartup"]);
                }
              }
              // GetChanges returns null when nothing changed, so the loop below is skipped.
              DataTable groupChanges = groups.GetChanges();
              if (groupChanges != null)
              {
                // changes commandos einzeln durchgehen
                foreach (DataRow changesrow in groupChanges.Rows)
                {
                  // Each changed row is handled by its state: deleted rows remove the recipe,
                  // modified rows update it, added rows create a new one.
                  switch (changesrow.RowState)
                  {
                    case DataRowState.Deleted:
                      {
                        // A deleted row only exposes its values through the Original version, so
                        // the ID is read from there to rebuild the "Recipe"+ID key.
                        Node recipeNode = _systemRoot.FlatNodes["Recipe" + changesrow["ID", DataRowVersion.Original]];
                        // true makes RemoveRecipe raise BeforeNodeDeleted for the recipe node as
                        // well.
                        RemoveRecipe(recipeNode, true);
                      }
                      break;
                    case DataRowState.Modified:
                      {
                        Node recipeNode = _systemRoot.FlatNodes["Recipe" + changesrow["ID"]];
                        // Loads the full recipe row through GetParameter, so columns absent from
                        // the list still keep their stored values when written.
                        EditorTable editorTable = GetParameter(recipeNode);
                        DataRow row = editorTable.Rows[0];
                        foreach (DataColumn changesColumn in groupChanges.Columns)
                        {
                          string key = changesColumn.ColumnName;
                          ConfigurationEntry configurationEntry = editorTable.Configuration[key];
                          // A column is copied when it has no configuration entry, is visible, is
                          // ParamNames or PlugInOptions, or has a clipboard name; other hidden
                          // ones such as ID, TextID and Options are left as GetParameter loaded
                          // them.
                          if ((configurationEntry == null) || (configurationEntry.Visible) || (key == "ParamNames") || (key == "PlugInOptions") || (configurationEntry.ClipboardName != null))
                            row[key] = changesrow[changesColumn];
                        }
                        // Writes through SetParameter, which repacks Options only when the row
                        // ended up Modified.
                        SetParameter(recipeNode, editorTable);
                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, recipeNode.Key));
                      }
                      break;
                    case DataRowState.Added:
                      {
                        // Creates a recipe with a generated name first; the copied grid values
                        // then overwrite that name before it is saved.
                        Node newnode = AddNode(node.Key);
                        EditorTable editorTable = GetParameter(newnode);
                        DataRow row = editorTable.Rows[0];
                        foreach (DataColumn changesColumn in groupChanges.Columns)
                        {
                          string key = changesColumn.ColumnName;
                          // The grid row's ID is replaced with the real database ID, found through
                          // its UniqueDataRow value by Rows.Find, so later edits of that row hit
                          // the new record.
                          if (key == "ID")
                          {
                            int changesRowUniqueDataRow = (int)changesrow["UniqueDataRow"];
                            groups.Rows.Find(changesRowUniqueDataRow)["ID"] = row["ID"];
                          }
                          ConfigurationEntry configurationEntry = editorTable.Configuration[key];
                          if ((configurationEntry == null) || (configurationEntry.Visible) || (key == "ParamNames") || (key == "PlugInOptions") || (configurationEntry.ClipboardName != null))
                            row[key] = changesrow[changesColumn];
                        }
                        // Saves the copied values into the new recipe and then raises
                        // AfterNodeAdded for it.
                        SetParameter(newnode, editorTable);
                        OnAfterNodeAdded(new NodeEventArgs(SystemType, newnode.Key));
                      }
                      break;
                  }
                }
              }
              // Marks all rows as saved so the same changes aren't written again.
              groups.AcceptChanges();
            }
            break;

          // Rezepturmember
          case NodeTypes.RecipeRecipe:
            {
              // Options Flags in den OptionsFlags setzen
              _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, groups);

              // Flags und Plug-In-Projektname für die Plug-In-Interaktion in den OptionsFlags sichern
              _parentScriptEngine.SetPlugInDataTableSourceProjects(groups);

              // Script set for a table of rows: one script for added, one for updated and one for
              // deleted rows, each run by the DATAPAGESCRIPT step.
              ScriptDataTable scriptDataTable = new ScriptDataTable();
              // New member rows are inserted into TrcpRecipeMember and get their new ID and this
              // recipe's ParentID written back.
              scriptDataTable.ScriptAddNew = new string[]{
              "INSERTROW | TrcpRecipeMember | @Schema | @ID | ID | ParentID | @ParentID ",
              "SETROWVALUE | ID | @ID ",
              "SETROWVALUE | ParentID | @ParentID "
          };
              scriptDataTable.ScriptUpdate = new string[] {
              "UPDATEROW | TrcpRecipeMember | @Schema | ID | ParentID | @ParentID | ID = $ID"
          };
              // Deleting a sub-recipe row removes only its TrcpRecipeMember record, not the recipe
              // it points to.
              scriptDataTable.ScriptDelete = new string[] { "DELETEROW | TrcpRecipeMember | ID = $ID " };
              scriptDataTable.Table = groups;
              _parentScriptEngine.SetParameterValue("@ParentID", node.DBParameters["ID"].Value);
              _parentScriptEngine.SetParameterValue("@DataPage", scriptDataTable);
              // The schema is read first because the insert and update scripts take @Schema.
              _parentScriptEngine.Command(new string[] {
           "READSCHEMA | Select * FROM TrcpRecipeMember WHERE ID = 0 | @Schema ",
           "DATAPAGESCRIPT | @DataPage"
        });
            }
            break;
        }
      }
    }


    /// <summary>
    /// Deletes a recipe's records and its nodes; returns true when the delete script succeeded and
    /// false for a null node or a failed script.
    /// </summary>
    bool RemoveRecipe(Node recipeNode, bool withEvent)
    {
      if (recipeNode != null)
      {
        // Reads the text ID and its group first, then deletes the recipe, its member rows, the
        // rows that use it as sub-recipe, every text in its group and the group itself; the order
        // matters because the last two deletes need @GroupID found before the recipe row is gone.
        string[] removeRecipe = { "SQLScalar | SELECT TextID FROM TrcpRecipe WHERE ID = @RecipeID | @TextID ",
       "SQLScalar | SELECT ParentID FROM TidxTexts WHERE ID = @TextID | @GroupID ",
       "SQL | DELETE * FROM TrcpRecipe WHERE ID = @RecipeID | NULL-Transact ",
       "SQL | DELETE * FROM TrcpRecipeMember WHERE ParentID = @RecipeID | NULL-Transact ",
       "SQL | DELETE * FROM TrcpRecipeMember WHERE ChildID = @RecipeID | NULL-Transact ",
       "SQL | DELETE * FROM TidxTexts WHERE ParentID = @GroupID | NULL-Transact ",
       "SQL | DELETE * FROM TidxGroups WHERE ID = @GroupID | NULL-Transact "
     };
        // @RecipeID is the recipe's database ID taken from the node.
        _parentScriptEngine.SetParameterValue("@RecipeID", recipeNode.DBParameters["ID"].Value);
        if (_parentScriptEngine.Command(removeRecipe))
        {
          // The event is raised before the node is removed from the tree, so listeners can still
          // find it.
          if (withEvent)
            OnBeforeNodeDeleted(new NodeEventArgs(SystemType, recipeNode.Key));

          // Removes the node from this system's tree after the database rows are gone.
          _systemRoot.RemoveSubNode(recipeNode.Key);

          // die TextGroup im TextSystem löschen
          ISystem ts = _parentScriptEngine.Systems[SystemTypes.TextSystem];
          // The text node is removed only when the text system has built its tree.
          if ((ts != null) && (ts.IsInitialized))
          {
            // Rebuilt from @GroupID read by the script, e.g. group 42 gives "TextGroup42".
            string textGroupKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@GroupID")).ToString();

            // Raised for the text node whether or not withEvent is set.
            OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.TextSystem, textGroupKey));

            ts.SystemRoot.RemoveSubNode(textGroupKey);
          }

          return true;
        }
      }
      // Also reached when the script fails; the tree is then left as it was.
      return false;
    }

    /// <summary>
    /// Elemente schreiben
    /// </summary>
    protected override void SetElements(Node node, EditorTable elements)
    {
      // Clears old values before @DataPage and @RecipeID are set.
      _parentScriptEngine.Reset();
      if ((elements != null) && (node.NodeType == NodeTypes.RecipeRecipe))
      {
        // Creates missing text rows for modified members first, so their TextID is set before the
        // update script references $TextID.
        CheckRecipeMemberTextID(node, elements);

        LocalizedTextsSQL_Helper localizedTextsSQL_Helper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
        // Item1 holds the localized column list and Item2 the matching values, both spliced into
        // the INSERT below.
        Tuple<string, string> localizedTextsSQLInsert = localizedTextsSQL_Helper.GetSQL_Insert();

        // Options Flags in den OptionsFlags setzen
        _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);

        // Flags und Plug-In-Projektname für die Plug-In-Interaktion in den OptionsFlags sichern
        _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

        // Insert, update and delete scripts for the member rows, run per row state by the
        // DATAPAGESCRIPT step.
        ScriptDataTable scriptDataTable = new ScriptDataTable();
        // For a new member: find the recipe's text group, insert a text row named after the
        // variable, store its ID in TextID, then insert the member row and write back its ID.
        scriptDataTable.ScriptAddNew = new string[]{
            "SQLScalar | SELECT ID FROM TidxGroups WHERE Type = " + ((int)NodeTypes.RecipeSystemGroups).ToString() + " AND [Parameter] = @RecipeID | @TextGroupID ",
            "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + localizedTextsSQLInsert.Item1 + " , ParamNames, PlugInOptions ) VALUES (@TextGroupID , '$VarRecipe' , " +localizedTextsSQLInsert.Item2+ " , '$ParamNames', '$PlugInOptions' ) | @NewTextID ",
            "SETROWVALUE | TextID | @NewTextID ",
            "INSERTROW | TrcpRecipeMember | @Schema | @ID | ID |  |  ",
            "SETROWVALUE | ID | @ID "
        };
        scriptDataTable.ScriptUpdate = new string[] {
            "UPDATEROW | TrcpRecipeMember | @Schema | ID |  |  | ID = $ID ",
            "SQL | Update TidxTexts SET Name = '$VarRecipe' , " + localizedTextsSQL_Helper.GetSQL_Update()  +" , TidxTexts.ParamNames = '$ParamNames', TidxTexts.PlugInOptions = '$PlugInOptions' WHERE ID = $TextID "
        };
        // Deleting a member also deletes its TidxTexts row.
        scriptDataTable.ScriptDelete = new string[] {
            "DELETEROW | TrcpRecipeMember | ID = $ID ",
            "SQL | DELETE * FROM TidxTexts WHERE ID = $TextID "
        };
        scriptDataTable.Table = elements;
        _parentScriptEngine.SetParameterValue("@DataPage", scriptDataTable);
        // @RecipeID is needed by the insert script to find the recipe's text group.
        _parentScriptEngine.SetParameterValue("@RecipeID", node.DBParameters["ID"].Value);
        _parentScriptEngine.Command(new string[] {
        "READSCHEMA | Select * FROM TrcpRecipeMember WHERE ID = 0 | @Schema ",
        "DATAPAGESCRIPT | @DataPage"
     });
      }
    }

    /// <summary>
    /// prüft und fügt die Text-Einträge in der Datenbank ein
    /// </summary>
    void CheckRecipeMemberTextID(Node node, EditorTable elements)
    {
      // Direct OleDb work outside the script engine: for modified member rows without a text
      // entry, creates one in the recipe's text group.
      if ((node != null) && (elements != null) && (node.NodeType == NodeTypes.RecipeRecipe))
      {
        int recipeID = (int)node.DBParameters["ID"].Value;
        // The group is matched by type, the recipe ID in Parameter and the node text as Name; a
        // null text is sent as an empty string.
        string recipeName = node.Text;
        // Einziges Parent-Verzeichnis von dem Rezept welches mehrere SubRecipeMember beinhaltet
        object textGroupIDValue = ReadFromCommandText(_parentScriptEngine.OleDbConnection, null, "Select * FROM TidxGroups " + "WHERE Type = " + ((int)NodeTypes.RecipeSystemGroups).ToString() + " AND Parameter = " + recipeID + " AND Name = @Name", "ID",
                                                      new OleDbParameter("Name", recipeName ?? string.Empty));

        // Continues only when a group ID was read as int; with no matching group nothing is
        // inserted.
        if (textGroupIDValue is int textGroupID)
        {
          // All inserts share one transaction and are committed together at the end.
          using (OleDbTransaction transcation = _parentScriptEngine.OleDbConnection.BeginTransaction())
          {
            foreach (DataRow row in elements.Rows)
            {
              // Added rows are skipped here, since their text row is created by the insert script
              // in SetElements.
              if (row.RowState == DataRowState.Modified)
              {
                // A TextID of DBNull or 0 counts as missing.
                if ((row["TextID"] == System.DBNull.Value) || ((int)row["TextID"] == 0))
                {
                  // Plug-in flags become bits of the text's options: External bit 0, Shared bit 1,
                  // System bit 2; DBNull counts as false.
                  int bitOptionFlag = 0;
                  if ((row["PlugInExternal"] != System.DBNull.Value) && ((bool)row["PlugInExternal"] == true))
                  {
                    bitOptionFlag = BlobModeHelper.SetBlobModeBit(bitOptionFlag, 0, true);
                  }
                  if ((row["PlugInShared"] != System.DBNull.Value) && ((bool)row["PlugInShared"] == true))
                  {
                    bitOptionFlag = BlobModeHelper.SetBlobModeBit(bitOptionFlag, 1, true);
                  }
                  if ((row["PlugInSystem"] != System.DBNull.Value) && ((bool)row["PlugInSystem"] == true))
                  {
                    bitOptionFlag = BlobModeHelper.SetBlobModeBit(bitOptionFlag, 2, true);
                  }
                  // Stores the ID InsertText returns, which is an existing text's ID when one of
                  // that name is already in the group, or -1 if the insert gave no row.
                  row["TextID"] = InsertText(_parentScriptEngine.OleDbConnection, transcation, textGroupID, (string)row["VarRecipe"],  String.Empty,  String.Empty, bitOptionFlag);
                }
              }
            }
            transcation.Commit();
            // The engine store is cleared after the direct database work.
            _parentScriptEngine.Reset();
          }
        }
      }
    }

    /// <summary>
    /// Runs a command and returns the named column from its first row, or null when there is no
    /// row.
    /// </summary>
    object ReadFromCommandText(OleDbConnection cnn, OleDbTransaction transcation, string commandText, string resultColumnName, params OleDbParameter[] parameters)
    {
      object res = null;
      using (OleDbCommand cmd = new OleDbCommand())
      {
        cmd.Connection = cnn;
        // The transaction may be null, as in CheckRecipeMemberTextID's group lookup.
        cmd.Transaction = transcation;

        cmd.CommandText = commandText;
        if (parameters != null)
          cmd.Parameters.AddRange(parameters);
        cmd.ExecuteNonQuery();
        // SingleRow tells the provider that only one row is wanted.
        using (var reader = cmd.ExecuteReader(CommandBehavior.SingleRow))
        {
          if (reader != null && reader.HasRows)
          {
            // The loop stops after the first record, so further matches are ignored.
            foreach (DbDataRecord singleRow in reader)
            {
              res = singleRow.GetValue(singleRow.GetOrdinal(resultColumnName));
              break;
            }
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Returns the ID of the text row with this parent and name, inserting one with the given
    /// plug-in options when none exists; paramNames and description are not used in the insert.
    /// </summary>
    int InsertText(OleDbConnection cnn, OleDbTransaction transcation, int parentID, string name, string paramNames = "", string description = "", int plugInOption = 0)
    {
      using (OleDbCommand cmd = new OleDbCommand(string.Empty, cnn, transcation))
      {
        // Wenn der Eintrag bereits vorhanden ist, dann Funktion sofort mit der vorhandenen TextId ausgekommen!
        object textId = ReadFromCommandText(cnn, transcation, $"Select * FROM TidxTexts WHERE ParentID = {parentID} AND Name = @Name", "ID",
                                            new OleDbParameter("Name", name ?? string.Empty));
        if (textId is int result)
          return result;

        // OleDb binds parameters by position, so they are added in the order the VALUES list uses
        // them.
        cmd.Parameters.Add(new OleDbParameter("ParentID", parentID));
        cmd.Parameters.Add(new OleDbParameter("Name", name));
        cmd.Parameters.Add(new OleDbParameter("PlugInOptions", plugInOption));
        cmd.CommandText = @"INSERT INTO TidxTexts ([ParentID], [Name], [PlugInOptions]) VALUES (@ParentID , @Name, @PlugInOptions)";

        // After a successful insert the row is read back by parent and name to learn its ID.
        if (cmd.ExecuteNonQuery() > 0)
        {
          textId = ReadFromCommandText(cnn, transcation, $"Select * FROM TidxTexts WHERE ParentID = {parentID} AND Name = @Name", "ID",
                                       new OleDbParameter("Name", name ?? string.Empty));
          if (textId is int result2)
            return result2;
        }
        // -1 means the insert affected no row or the new row couldn't be read back.
        return -1;
      }
    }

    #endregion
    #endregion
  }
}
