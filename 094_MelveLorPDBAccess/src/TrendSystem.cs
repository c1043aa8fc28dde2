/*
 * Maps the trend archives in the TchrArchives and TchrTrends tables, with their TidxGroups and
 * TidxTexts rows, onto an editable node tree and editor tables, and writes edits back through text
 * scripts run by one script engine. InitializeGroups builds the tree once: a configuration node,
 * an "Archives" group node and one archive node per database row, keyed "Archive" plus its ID. The
 * archive tables get helper columns FileMode, MakeCopy and ArchiveType, decoded from the packed
 * Type integer on read and encoded back into Type before saving. The add, remove, get and set
 * methods call Reset on the engine first, and pass values such as @ArchiveID, @GroupID and
 * @Parameters between C# and script lines through that engine. When the language system is present
 * and initialized, archive adds, renames and deletions are mirrored there under keys "TextGroup"
 * plus the TidxGroups ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Access
{
  /// <summary>
  /// Integrated class for the Trend module
  /// </summary>
  internal class TrendSystem : SystemBase, ISystem
  {
    /// <summary>
    /// Key of the root node
    /// </summary>
    private const string ROOTNODE_KEY = "MainTrend";

    /// <summary>
    /// Mask of the archive mode bits in the archive type
    /// </summary>
    private const int ARCHIVE_MODE_MASK = 3;

    /// <summary>
    /// Bit of the archive type for continuous writing
    /// </summary>
    private const int BLOBBIT_CONTINUOUS = 3;

    /// <summary>
    /// Bit of the archive type for data blocks
    /// </summary>
    private const int BLOBBIT_DATA_BLOCKS = 4;

    /// <summary>
    /// Bit of the archive type for making a copy
    /// </summary>
    private const int BLOBBIT_COPY = 6;

    /// <summary>
    /// Engine passed in by the constructor; it runs the pipe-separated script lines, holds the
    /// named @ parameters they read and write, and gives access to the project info, the plug-in
    /// helper and the Systems collection used to reach the language system.
    /// </summary>
    private ScriptEngineADONET _parentScriptEngine;

    /// <summary>
    /// SystemType
    /// </summary>
    public override SystemTypes SystemType
    {
      // Used as the system type of the trend nodes and events raised here; the mirrored language
      // nodes and their events use SystemTypes.Language instead.
      get { return SystemTypes.Trend; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="parentScriptEngine">Custom script engine object</param>
    public TrendSystem(ScriptEngineADONET parentScriptEngine)
      : base()
    {
      _parentScriptEngine = parentScriptEngine;
      // Texts come from the Resources.Trend set for the project's LCID, so captions, enumeration
      // texts and the Archive.New name template follow the project language.
      _resTexts = new ResourceHelper(@"Resources.Trend", _parentScriptEngine.ProjectInfo.LCID);

      // The root carries ROOTNODE_KEY; InitializeGroups hangs the configuration node and the
      // Archives group under it by passing that same key as the parent key.
      _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY );
      _systemRoot.Symbol = "TrendSystem closed";
      _systemRoot.SymbolSelected = "TrendSystem open";
    }

    /// <summary>
    /// Loads the system initialy
    /// </summary>
    public override void InitializeGroups()
    {
      // Makes repeated calls harmless; AddNode and RemoveNode call this lazily, and without the
      // guard a second call would add the configuration, group and archive nodes to the tree
      // again.
      if (_initialized)
        return;

      // Hardware-type node standing for the trend server configuration; GetParameter and
      // SetParameter treat NodeTypes.Hardware as this node and read or write it with the
      // READCONFIGURATIONPARAMETERS and WRITECONFIGURATIONPARAMETERS script commands.
      Node nodeTrendConfiguration = new Node(SystemType, NodeTypes.Hardware, _resTexts.GetText("DefinitionNode.Configuration"), "TrendSystemConfiguration", ROOTNODE_KEY);
      nodeTrendConfiguration.Symbol = "TrendConfiguration";
      nodeTrendConfiguration.Functions = EditFunctions.Edit;
      this._systemRoot.AddSubNode(nodeTrendConfiguration);

      // This table is filled only to pick up the plug-in flags of the configuration node: the flag
      // columns are added first, the engine then reads the server configuration into the table,
      // and only if that command succeeds are the first row's flags copied into the node
      // parameters.
      EditorTable parameterTable = new EditorTable();
      parameterTable.Configuration = new ConfigurationDictionary(_resTexts);
      _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(nodeTrendConfiguration, parameterTable, false);
      // The table is handed to the script by name; the READCONFIGURATIONPARAMETERS line below
      // refers to it as @Parameters, so this must be set before Command runs.
      _parentScriptEngine.SetParameterValue("@Parameters", parameterTable);
      if (_parentScriptEngine.Command(new string[] { "READCONFIGURATIONPARAMETERS | Trend_Server | @Parameters " }))
        _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeTrendConfiguration, parameterTable.Rows[0]);

      // Group node with key "Archives"; CreateArchive uses the same string as parent key, and it
      // is the node created here with EditFunctions.AddElement, which AddNode requires of a
      // parent.
      Node nodeGroup = new Node(SystemTypes.Trend, NodeTypes.Group, _resTexts.GetText("DefinitionNode.Archives"), "Archives", ROOTNODE_KEY);
      nodeGroup.Symbol = "TrendSystem closed";
      nodeGroup.SymbolSelected = "TrendSystem open";
      nodeGroup.Functions = EditFunctions.AddElement;
      this._systemRoot.AddSubNode(nodeGroup);

      LocalizedTextsSQL_Helper textHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
      // Reads every archive joined to its text row; the localized text columns in the select list
      // come from the text helper's GetSQLGet.
      string sql = "SELECT TchrArchives.*, " + textHelper.GetSQLGet() + " FROM TchrArchives INNER JOIN TidxTexts ON TchrArchives.TextID = TidxTexts.ID";
      string[] script = new string[1] { "DATAREADER | " + sql + " | @Archives " };
      _parentScriptEngine.Command(script);

      ConfigurationDictionary cc = GetGroupsConfiguration(NodeTypes.Archive);
      // The table is only needed while the nodes are built, so the using block disposes it once
      // the loop ends.
      using (DataTable tblArchives = (DataTable)_parentScriptEngine.GetParameterValue("@Archives"))
      {
        foreach (DataRow row in tblArchives.Rows)
        {
          // The key is "Archive" plus the database ID, e.g. ID 7 gives "Archive7"; SetSubGroups
          // rebuilds keys the same way from row IDs, and the ID is also stored as a DBParameter
          // because the archive queries take it as @ArchiveID.
          Node node = CreateArchive((string)row["Name"], "Archive" + row["ID"], cc);
          node.DBParameters.Add("ID", new DBParameter((int)row["ID"]));
          _parentScriptEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(node, row);
          this._systemRoot.AddSubNode(node);
        }
      }

      // Set only after every archive node has been added.
      _initialized = true;
    }




    /// <summary>
    /// fills the file change event enumeration    
    /// </summary>
    private void FillFileChangedEventEnumeration(ConfigurationEntry cc)
    {
      // Maps stored values to localized texts for the file change list. The keys are not
      // consecutive: 0 to 3, then 5 to 9, so EveryDay is 5 and Never is 9, and a stored value of 4
      // has no entry here.
      cc.EnumerationValues.Add(0, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.TriggerSet"));
      cc.EnumerationValues.Add(1, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.MaxCount"));
      cc.EnumerationValues.Add(2, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryYear"));
      cc.EnumerationValues.Add(3, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryMonth"));
      cc.EnumerationValues.Add(5, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryDay"));
      cc.EnumerationValues.Add(6, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryHour"));
      cc.EnumerationValues.Add(7, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryMinute"));
      cc.EnumerationValues.Add(8, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EverySecond"));
      cc.EnumerationValues.Add(9, _resTexts.GetText("Archive.Parameter.NewFile.EnumValue.Never"));  
    }


    /// <summary>
    /// AddNode
    /// </summary>
    /// <param name="parentkey">Key of the parent node</param>
    /// <returns>The new added group node or null if nothing added</returns>
    public override Node AddNode(string parentkey)
    {
      // Building the tree first makes sure parentkey and the Archives group are present in
      // FlatNodes before they are looked up.
      if (!_initialized)
        InitializeGroups();

      _parentScriptEngine.Reset();
      Node node = null;
      // The indexer result is used without a null check, so parentkey must name a node already in
      // the tree.
      Node parentNode = _systemRoot.FlatNodes[parentkey];
      // Of the nodes built in this class only the Archives group passes this test; for any other
      // parent nothing is written and null is returned.
      if (parentNode.NodeType == NodeTypes.Group && (parentNode.Functions & EditFunctions.AddElement) != 0)
      {
        // Lines run top to bottom and the last field of each names the parameter that receives its
        // result for later lines. A free name is derived from existing names and the Archive.New
        // text, the top trend group (Type -2, ParentID 0) is found, then a group, its text (named
        // 'Arch' followed by the name) and the archive row (Type 16, SampleMode 1, ScanTime 1000,
        // CacheSize 0) are inserted, each using the previous ID. The group's Parameter then stores
        // the archive ID, which SetParameter and SetElements use to find the group.
        string[] script = new string[]
              { //get a free new name
                 "DATAREADER | SELECT Name FROM TchrArchives | @ArchiveNames "
                ,"TEMPLATENAME | @ArchiveNames | Name | " + this._resTexts.GetText("Archive.New") + " | @NewName "
                 //find the parent position for the system node
                ,"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -2 AND ParentID = 0 | @SystemID "
                 //Insert the archive group - result: unique identifier of the new group
                , "SQL | INSERT INTO TidxGroups ( ParentID, Name, Type ) VALUES (@SystemID , '@NewName' , -2 ) | @NewGroupID "
                 //Insert archive text belonging to group - result: unique identifier of the new text
                , "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + this._parentScriptEngine.DevelopmentLCID+ " ) VALUES (@NewGroupID , 'Arch' & '@NewName' , '@NewName' ) | @NewTextID "
                 //Insert archive element belonging to new archive text
                , "SQL | INSERT INTO TchrArchives ( Name, TextID, Type, SampleMode, ScanTime, CacheSize) VALUES ( '@NewName' , @NewTextID , 16, 1, 1000, 0 ) | @NewArchiveID "
                  //Set group parameter to point to the table TchrArchives in order to delete the archive by deleting the group
                , "SQL | UPDATE TidxGroups SET [Parameter] = '@NewArchiveID' WHERE ID = @NewGroupID  | @NotUsed"
                   //Read back new added command for hmi
                 , "READNODEPARAMETERS | SELECT TchrArchives.*, TidxTexts." + this._parentScriptEngine.DevelopmentLCID+ " AS LanguageText FROM TchrArchives INNER JOIN TidxTexts ON TchrArchives.TextID = TidxTexts.ID WHERE TchrArchives.ID = @NewArchiveID  | @NewNodeParameters "
              };

        // On success the node's name and key come from @NewName and @NewArchiveID, and its
        // DBParameters are replaced by the read-back row in @NewNodeParameters, so they hold the
        // ID that GetParameter, GetElements and RemoveArchive read.
        if (_parentScriptEngine.Command(script))
        {
          node = CreateArchive((string)_parentScriptEngine.GetParameterValue("@NewName"), "Archive" + _parentScriptEngine.GetParameterValue("@NewArchiveID"), GetGroupsConfiguration(NodeTypes.Archive));
          node.DBParameters = (DBParameterDictionary)_parentScriptEngine.GetParameterValue("@NewNodeParameters");
          this._systemRoot.AddSubNode(node);

          // If the language system is present add a node to this system
          ISystem systemLanguage = _parentScriptEngine.Systems[SystemTypes.Language];
          // Mirrors the archive in the language tree as a single-text node keyed "TextGroup" plus
          // the new TidxGroups ID, under the node of the top trend group; RemoveArchive and
          // SetParameter rebuild the same key from @GroupID. Nothing is mirrored when the language
          // system is missing or not initialized.
          if (systemLanguage != null && systemLanguage.IsInitialized)
          {
            string name = (string)node.DBParameters["Name"].Value;
            string nodeParentKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@SystemID")).ToString();
            string newKey = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@NewGroupID")).ToString();
            Node newNode = new Node(SystemTypes.Language, NodeTypes.SingleText, name, newKey, nodeParentKey);
            newNode.Symbol = "LanguageTrend";
            newNode.Functions = EditFunctions.None;
            newNode.DBParameters["Name"] = new DBParameter(name);
            newNode.DBParameters["ID"] = new DBParameter(_parentScriptEngine.GetParameterValue("@NewGroupID"));
            systemLanguage.SystemRoot.AddSubNode(newNode);
            // Only the language event is raised here; no trend event is raised for the new
            // archive, and SetSubGroups raises one itself after AddNode returns.
            OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, newKey));
          }
        }
      }
      // Null when the parent is not an eligible group or the script failed.
      return node;
    }
    
    /// <summary>
    /// RemoveNode
    /// </summary>
    /// <param name="key">Key of the node to delete</param>
    /// <returns>true if successful</returns>
    public override bool RemoveNode(string key)
    {
      if (!_initialized)
        InitializeGroups();

      this._parentScriptEngine.Reset();
      // The key must already be in the tree, since the node is used without a null check.
      Node node = _systemRoot.FlatNodes[key];
      // Only archive nodes can be removed; other nodes yield false. No trend delete event is
      // raised on this path, but RemoveArchive still raises the language node's delete event.
      if (node.NodeType == NodeTypes.Archive)
      {
        return RemoveArchive(node, false);
      }
      return false;
    }

    /// <summary>
    /// Removes an archive
    /// </summary>
    /// <param name="archiveNode">Node to remove</param>
    /// <param name="withEvent">Raise the delete event for the archive node</param>
    /// <returns>true on success</returns>
    private bool RemoveArchive(Node archiveNode, bool withEvent)
    {
      // A null node counts as nothing removed and returns false.
      if (archiveNode != null)
      {
        //Delete the archive with its trends, texts and group from the tables
        string[] deletePlugIn = new string[]
        {
          //Read the ID of archive and the text from database
          "SQLScalar | SELECT TextID FROM TchrArchives WHERE ID = @ArchiveID | @TextID "
          ,"SQLScalar | SELECT ParentID FROM TidxTexts WHERE ID = @TextID | @GroupID "
          ,"SQL | DELETE * FROM TchrArchives WHERE ID = @ArchiveID | NULL-Transact "
          ,"SQL | DELETE * FROM TchrTrends WHERE ArchiveID = @ArchiveID | NULL-Transact "
          ,"SQL | DELETE * FROM TidxTexts WHERE ParentID = @GroupID | NULL-Transact "
          ,"SQL | DELETE * FROM TidxGroups WHERE ID = @GroupID | NULL-Transact "    
        };
        // @ArchiveID is the only input. The two SQLScalar lines must run before the deletes,
        // because they read TextID from the archive row and the group as that text's ParentID. The
        // deletes then remove the archive, its trends, every text under the group (the archive's
        // 'Arch' text and the trends' 'Trd' texts, which SetElements files under the same group)
        // and finally the group.
        _parentScriptEngine.SetParameterValue("@ArchiveID", archiveNode.DBParameters["ID"].Value);
        if (_parentScriptEngine.Command(deletePlugIn))
        {
          // The trend delete event is raised only on request, after the database rows are gone but
          // before the node leaves the tree, so handlers can still find the node by its key.
          if(withEvent)
            OnBeforeNodeDeleted(new NodeEventArgs(SystemType, archiveNode.Key));
          this._systemRoot.RemoveSubNode(archiveNode.Key);

          // If the language system is present delete the node there too
          ISystem systemLanguage = _parentScriptEngine.Systems[SystemTypes.Language];
          // @GroupID was set by the delete script and gives the key of the mirrored language node;
          // its delete event is raised regardless of withEvent.
          if (systemLanguage != null && systemLanguage.IsInitialized)
          {
            string nodeKey ="TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@GroupID")).ToString();
            OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, nodeKey));
            systemLanguage.SystemRoot.RemoveSubNode(nodeKey);
           
          }
          return true;
        }
      }
      // False also when the script fails; the tree is left unchanged then.
      return false;
    }

    /// <summary>
    /// Creates a new archive node
    /// </summary>
    /// <param name="name">The internal name of the element</param>
    /// <param name="key">The unique key</param>
    /// <param name="parameterConfiguration">The parameter configuration dictionary</param>
    /// <returns></returns>
    private Node CreateArchive(string name, string key, ConfigurationDictionary parameterConfiguration)
    {
      // Archive nodes always hang under the "Archives" group key and allow editing and removal.
      Node node = new Node(SystemType, NodeTypes.Archive, name, key, "Archives");
      node.Symbol = "TrendArchive";
      node.Functions = EditFunctions.Edit | EditFunctions.Remove;
      return node;
    }

    /// <summary>
    /// Gets the parameters of a node
    /// </summary>
    /// <param name="node">Node to read</param>
    protected override EditorTable GetParameter(Node node)
    {
      // Returns null for a null node, for root and group nodes and when a script fails; otherwise
      // a table whose first row holds the node's values.
      _parentScriptEngine.Reset();
      EditorTable result = null;
      if (node != null)
      {
       
        // Built for every node type; only Hardware and Archive get entries, so other types get an
        // empty dictionary that is not used here.
        ConfigurationDictionary cc = GetGroupsConfiguration(node.NodeType);

        switch (node.NodeType)
        {
          case NodeTypes.MainNode:
          case NodeTypes.Group:
            break;
          case NodeTypes.Hardware:
            // The table gets a FlushFileBuffers bool column (default false) and the plug-in flag
            // columns before the engine reads the server configuration into it; its configuration
            // entry is invisible with its own text key.
            EditorTable parameterTable = new EditorTable();
            parameterTable.Columns.Add("FlushFileBuffers", typeof(bool)).DefaultValue = false;
            parameterTable.Configuration = cc;
            _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, parameterTable, false);
            _parentScriptEngine.SetParameterValue("@Parameters", parameterTable);
            string[] script = new string[] { "READCONFIGURATIONPARAMETERS | trend_server | @Parameters " };
            if (_parentScriptEngine.Command(script))
            {
              result = parameterTable;
              result.Configuration = cc;
              result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendConfigurationNode";
              result.Symbol = "TrendConfiguration";
              result.CaptionItems = _resTexts.GetText("ConfigurationNode.Caption");
              // Accepting here marks the values just read as unchanged, so SetParameter's Modified
              // test later reacts only to edits.
              result.AcceptChanges();
            }
            break;
          case NodeTypes.Archive:
            LocalizedTextsSQL_Helper textHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
            // Loads the one archive selected by @ArchiveID with its localized texts; the text's
            // ParamNames is aliased as TextParamNames to keep it apart from the archive's own
            // ParamNames column.
            string sql = "SELECT TchrArchives.*, " + textHelper.GetSQLGet() + ", TidxTexts.ParamNames AS TextParamNames FROM TchrArchives INNER JOIN TidxTexts ON TchrArchives.TextID = TidxTexts.ID WHERE TchrArchives.ID = @ArchiveID";
            _parentScriptEngine.SetParameterValue("@ArchiveID", node.DBParameters["ID"].Value);
            if (_parentScriptEngine.Command(new string[] { "DATAREADER | " + sql + " | @Data | @DataStructure" }))
            {
              result = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
              result.Configuration = cc;
              textHelper.SetConfigurationEntries(result, result.Configuration, _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Archive.Parameter.TextID");
              _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, result, false);
              _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), result);
              result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode";
              result.Symbol = "TrendArchive";
              result.Caption = _resTexts.GetText("Archives.Caption");
              result.CaptionItems = _resTexts.GetText("Archive.Caption");
              // Defaults apply to rows added in the editor. Type 16, SampleMode 1, ScanTime 1000
              // and CacheSize 0 equal the values AddNode inserts, and GetSubGroups sets the same
              // list, so a change here belongs in both places.
              result.Columns["Name"].Unique = true;
              result.Columns["Type"].DefaultValue = 16;
              result.Columns["SampleMode"].DefaultValue = 1;
              result.Columns["ScanTime"].DefaultValue = 1000;
              result.Columns["MaxSamples"].DefaultValue = 1000;
              result.Columns["AuthorizationLevel"].DefaultValue = 0;
              result.Columns["FilePath"].DefaultValue = "<ProjectDir>\\Archive";
              result.Columns["CacheSize"].DefaultValue = 0;
              result.Columns["MaxFiles"].DefaultValue = 0;
              result.Columns["MaxSizeKb"].DefaultValue = 0;
              result.Columns["LanguageText"].DefaultValue = "";
              result.Columns["ParamNames"].DefaultValue = "";
              result.Columns["Comment"].DefaultValue = "";
              result.Columns["NewFile"].DefaultValue = "";
              result.Columns["RedundancyFilePath"].DefaultValue = "";
              result.Columns["FileName"].DefaultValue = "";
              result.Columns["StartStop"].DefaultValue = "";
              result.Columns["Trigger"].DefaultValue = "";
              result.Columns["XVar"].DefaultValue = "";
              result.Columns["Reset"].DefaultValue = "";
               
              
              //add dummy columns to simplify the archive configuration
              result.Columns.Add("FileMode", typeof(int)).DefaultValue = (int)FileModes.Millisecond;
              // FileMode, MakeCopy and ArchiveType exist only in the editor table; Columns.Add
              // would reject a duplicate name, so the query result has none of them, and
              // SetParameter and SetSubGroups fold them back into Type.
              result.Columns.Add("MakeCopy", typeof(bool)).DefaultValue = false;
              result.Columns.Add("ArchiveType", typeof(ArchiveTypes)).DefaultValue = ArchiveTypes.PatchEvent;
              //fill the columns with the current values
              DataRow row = result.Rows[0];
              // Type is packed: the two low bits (ARCHIVE_MODE_MASK 3) hold the archive mode, and
              // the bit numbers 3, 4 and 6 passed to BlobModeHelper give continuous saving, data
              // blocks (Millisecond file mode, otherwise Daily) and the copy flag. For example
              // Type 18 gives 18 & 3 = 2 as the mode value.
              int intType = (int)row["Type"];
              row["FileMode"] = (BlobModeHelper.GetBlobModeBit(intType, BLOBBIT_DATA_BLOCKS) ? FileModes.Millisecond : FileModes.Daily);
              row["MakeCopy"] = BlobModeHelper.GetBlobModeBit(intType, BLOBBIT_COPY);
              ArchiveModes trArchiveMode = (ArchiveModes)(intType & ARCHIVE_MODE_MASK);
              SaveModes trSaveMode = BlobModeHelper.GetBlobModeBit(intType, BLOBBIT_CONTINUOUS) ? SaveModes.TRBLOB_SAVE_CONT : SaveModes.TRBLOB_SAVE_NOT;
              // The mode pair is reduced to one of the three editor choices by ConvertArchiveType.
              row["ArchiveType"] = ConvertArchiveType(trArchiveMode, trSaveMode);
              
              // Accepting after filling the helper columns keeps the derived values from counting
              // as edits.
              result.AcceptChanges();
            }
          break;
        }
      }
      // Shared tail for every non-null result: the node is stored as ParentNode and the table is
      // accepted once more.
      if (result != null)
      {
        result.ParentNode = node;
        result.AcceptChanges();
      }
      return result;
    }

    /// <summary>
    /// Normal mode with continuous saving gives ContinuousWritingOnEvent, normal without it gives
    /// PatchEvent, manual without it gives ManualPatch, and any other pair falls through to
    /// PatchEvent. Since the reverse conversion turns PatchEvent into normal mode without
    /// continuous saving, such other pairs are stored as that pair when the row is saved as
    /// modified.
    /// </summary>
    private ArchiveTypes ConvertArchiveType(ArchiveModes archiveMode, SaveModes saveMode)
    {
      if (archiveMode == ArchiveModes.TRBLOB_ARCHIVE_NORMAL)
      {
        //one of them can be set
        if (saveMode == SaveModes.TRBLOB_SAVE_CONT)
          return ArchiveTypes.ContinuousWritingOnEvent;

        if (saveMode == SaveModes.TRBLOB_SAVE_NOT)
          return ArchiveTypes.PatchEvent;
      }

      if (archiveMode == ArchiveModes.TRBLOB_ARCHIVE_MANUAL && saveMode == SaveModes.TRBLOB_SAVE_NOT)
        return ArchiveTypes.ManualPatch;
      
      return ArchiveTypes.PatchEvent;
    }


    /// <summary>
    /// Inverse of the method above for the three editor choices; the out values are set up front,
    /// so any other ArchiveTypes value yields normal mode without continuous saving, the same pair
    /// as PatchEvent.
    /// </summary>
    private void ConvertArchiveType(ArchiveTypes archiveType, out ArchiveModes archiveMode, out SaveModes saveMode)
    {
      //Initialize out values
      archiveMode = ArchiveModes.TRBLOB_ARCHIVE_NORMAL;
      saveMode = SaveModes.TRBLOB_SAVE_NOT;
      //convert
      switch (archiveType)
      {
        case ArchiveTypes.PatchEvent:
          archiveMode = ArchiveModes.TRBLOB_ARCHIVE_NORMAL;
          saveMode = SaveModes.TRBLOB_SAVE_NOT;
          return;
        case ArchiveTypes.ContinuousWritingOnEvent:
          archiveMode = ArchiveModes.TRBLOB_ARCHIVE_NORMAL;
          saveMode = SaveModes.TRBLOB_SAVE_CONT;
          return;
        case ArchiveTypes.ManualPatch:
          archiveMode = ArchiveModes.TRBLOB_ARCHIVE_MANUAL;
          saveMode = SaveModes.TRBLOB_SAVE_NOT;
          return;
        default:
          return;
      }
    }

    /// <summary>
    /// Sets the parameters of a node
    /// </summary>
    /// <param name="node">Node to write</param>
    /// <param name="parameter">Parameters to write</param>
    protected override void SetParameter(Node node, EditorTable parameter)
    {
      _parentScriptEngine.Reset();
      // Nothing happens when either argument is null; otherwise the first row of parameter holds
      // the values to write.
      if (node != null && parameter != null)
      {
        DataRow row = parameter.Rows[0];
        switch (node.NodeType)
        {
          case NodeTypes.Archive:
            // read the text data
            LocalizedTextsSQL_Helper textHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
            // Plug-in options and Type are recomputed only for an edited row; an unchanged row is
            // still written by the script below.
            if (row.RowState == DataRowState.Modified)
            { // PlugIn text node updates
              _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
              _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);
              _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
              //Set type
              ArchiveModes archiveMode = ArchiveModes.TRBLOB_ARCHIVE_NORMAL;
              SaveModes saveMode = SaveModes.TRBLOB_SAVE_NOT;
              this.ConvertArchiveType((ArchiveTypes)row["ArchiveType"], out archiveMode, out saveMode);
              // The two low bits are cleared and the mode value added in their place, e.g. Type 17
              // with a mode value of 2 gives (17 & ~3) + 2 = 16 + 2 = 18. The three SetBlobModeBit
              // calls then set or clear the continuous, data-block and copy bits from the helper
              // columns, each starting from the previous result.
              row["Type"] = ((int)row["Type"] & ~ARCHIVE_MODE_MASK) + (int)archiveMode;
              row["Type"] = BlobModeHelper.SetBlobModeBit((int)row["Type"], BLOBBIT_CONTINUOUS, saveMode == SaveModes.TRBLOB_SAVE_CONT);
              row["Type"] = BlobModeHelper.SetBlobModeBit((int)row["Type"], BLOBBIT_DATA_BLOCKS, (FileModes)row["FileMode"] == FileModes.Millisecond);
              row["Type"] = BlobModeHelper.SetBlobModeBit((int)row["Type"], BLOBBIT_COPY, (bool)row["MakeCopy"]);
            }

            // The WHERE ID = 0 clause is appended to this SELECT to read the table's schema for
            // UPDATEPARAMETERROW. The group is found through its Parameter column, which AddNode
            // set to the archive ID, the text through $TextID, and the last line fetches @GroupID
            // for the language update below.
            string tableName = "SELECT * FROM TchrArchives";
            string[] script = new string[] 
            { "READSCHEMA | " + tableName + " WHERE ID = 0 | @Schema "
              ,"UPDATEPARAMETERROW | @Parameters | TchrArchives | @Schema | ID, TextID |  |  | ID = $ID"
              ,"SQL | UPDATE TidxGroups SET  Name = '$Name', PlugInOptions = '$PlugInOptions' WHERE Parameter = @ArchiveID AND Type = -2 | @NotUsed "
              ,"SQL | UPDATE TidxTexts SET Name = 'Arch' & '$Name', " + textHelper.GetSQL_Update() + " , ParamNames = '$TextParamNames', PlugInOptions = '$PlugInOptions' WHERE ( ID = $TextID ) "
              , "SQLScalar | SELECT ID FROM TidxGroups WHERE Parameter = @ArchiveID AND Type = -2 | @GroupID "
            };

            // Both values must be set before Command because the script reads them; the $Name,
            // $TextID, $TextParamNames and $PlugInOptions tokens match columns of the row passed
            // as @Parameters.
            _parentScriptEngine.SetParameterValue("@ArchiveID", node.DBParameters["ID"].Value);
            _parentScriptEngine.SetParameterValue("@Parameters", parameter);
            if (_parentScriptEngine.Command(script))
            {
              string name = (string)row["Name"];
              // The tree text and the trend update event change only on a rename.
              if (node.Text != name)
              {
                node.Text = name;
                OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
              }
              // if the language system is available update this, too
              ISystem systemLanguage = _parentScriptEngine.Systems[SystemTypes.Language];
              // The language node is looked up by "TextGroup" plus @GroupID and used without a
              // null check; its text, Name parameter and plug-in flags follow the archive, and
              // ApplyChanges runs before the event is raised.
              if (systemLanguage != null && systemLanguage.IsInitialized)
              {
                //search node 
                string key = "TextGroup" + ((int)_parentScriptEngine.GetParameterValue("@GroupID")).ToString();
                Node languageNode = systemLanguage.SystemRoot.FlatNodes[key];
                languageNode.Text = (string)row["Name"];
                languageNode.DBParameters["Name"].Value = row["Name"];
                _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(languageNode, row);
                languageNode.ApplyChanges();
                OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, key ));
              }
            }
            break;
          case NodeTypes.Hardware:
            // The server configuration is written only when the row was edited; plug-in flags go
            // to the node parameters first, then the table is passed as @Parameters.
            if (row.RowState == DataRowState.Modified)
            {
              _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);
              string[] script1 = new string[] { "WRITECONFIGURATIONPARAMETERS | trend_server | @Parameters " };
              _parentScriptEngine.SetParameterValue("@Parameters", parameter);
              _parentScriptEngine.Command(script1);
            }
            break;
        }
      }
    }

    /// <summary>
    /// Returns the configuration dictionary of a group node
    /// </summary>
    /// <param name="nodeType">The node type to handle</param>
    /// <returns>The configuration Dictionary</returns>
    private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
    {
      // Creates a new dictionary on every call; only Hardware and Archive get entries, and any
      // other type returns an empty one.
      ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
      switch (nodeType)
      {
        case NodeTypes.Hardware:
          config.AddInvisibleConfigurationEntry("FlushFileBuffers", "ConfigurationNode.Parameter.BypassWindowsCashe");
          break;
        case NodeTypes.Archive:
          // Key and type columns are registered as invisible entries. Entries added as visible and
          // then hidden still keep their text key, invalid input rules and selection filters;
          // SetSubGroups copies a column when its entry is visible or has a ClipboardName, among
          // other cases.
          config.AddInvisibleConfigurationEntry("UniqueDataRow");
          config.AddInvisibleConfigurationEntry("ID");
          config.AddInvisibleConfigurationEntry("TextID");
          ConfigurationEntry columnConfig = config.AddVisibleConfigurationEntry("TextParamNames", FieldType.String, "Archive.Parameter.TextParamNames");
          columnConfig.Visible = false;
          config.AddInvisibleConfigurationEntry("Type");
          config.AddInvisibleConfigurationEntry("AuthorizationLevel");
          config.AddInvisibleConfigurationEntry("ArchiveMode", "Archive.Parameter.ArchiveMode");
          config.AddInvisibleConfigurationEntry("SaveMode", "Archive.Parameter.SaveMode");
          config.AddInvisibleConfigurationEntry("MakeCopy", "Archive.Parameter.MakeCopy");         
          
          // Name is frozen at column index 1 and checked against the text-file invalid input list;
          // the same GetInvalidInputs call recurs for the free-text and reference columns below.
          columnConfig = config.AddVisibleConfigurationEntry("Name", FieldType.String, "Archive.Parameter.Name");
          columnConfig.FrozenColumnIndex = 1;
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);

          columnConfig = config.AddVisibleConfigurationEntry("ParamNames", FieldType.String, "Archive.Parameter.FileNameParams");
          columnConfig.Visible = false;
          
          columnConfig = config.AddVisibleConfigurationEntry("CacheSize", FieldType.Int32, "Archive.Parameter.CacheSize");
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("Comment", FieldType.String, "Archive.Parameter.Comment");
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);

          columnConfig = config.AddVisibleConfigurationEntry("FileName", FieldType.FileName, "Archive.Parameter.FileName");
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("FilePath", FieldType.String, "Archive.Parameter.FilePath");
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("MaxFiles", FieldType.Int32, "Archive.Parameter.MaxFiles");
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("MaxSamples", FieldType.Int32, "Archive.Parameter.MaxSamples");
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("MaxSizeKb", FieldType.Int32, "Archive.Parameter.MaxSizeKb");
          columnConfig.Visible = false;

          // The reference columns NewFile, Reset, StartStop, Trigger and XVar also get an item
          // selection filter for the data access layer.
          columnConfig = config.AddVisibleConfigurationEntry("NewFile", FieldType.RaldeRenObject, "Archive.Parameter.NewFile");
          columnConfig.Visible = false;
          columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName);
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);
          
          columnConfig = config.AddVisibleConfigurationEntry("RedundancyFilePath", FieldType.String, "Archive.Parameter.RedundancyFilePath");
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("Reset", FieldType.Connection, "Archive.Parameter.Reset");
          columnConfig.Visible = false;
          columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName);
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);

          columnConfig = config.AddVisibleConfigurationEntry("ScanTime", FieldType.Int32, "Archive.Parameter.ScanTime");
          columnConfig.Visible = false;

          columnConfig = config.AddVisibleConfigurationEntry("StartStop", FieldType.Connection, "Archive.Parameter.StartStop");
          columnConfig.Visible = false;
          columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName);
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);

          columnConfig = config.AddVisibleConfigurationEntry("Trigger", FieldType.RaldeRenObject, "Archive.Parameter.Trigger");
          columnConfig.Visible = false;
          columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName);
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);

          columnConfig = config.AddVisibleConfigurationEntry("XVar", FieldType.Connection, "Archive.Parameter.XVar");
          columnConfig.Visible = false;          
          columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName);
          columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, SystemTypes.Trend, nodeType, false, columnConfig.ClipboardName, -1);

          
          //only archive type was specified as user interface requested
          columnConfig = config.AddVisibleConfigurationEntry("ArchiveType", FieldType.Enumeration, "Archive.Parameter.Type.ArchiveMode");
          // ArchiveType stays visible with three choices; index 0, 1 and 2 select the texts ending
          // in EnumValue.0 to EnumValue.2.
          for (int index = 0; index < 3; index++)
          {
            columnConfig.EnumerationValues.Add(new EnumerationValue(index, this._resTexts.GetText("Archive.Parameter.Type.ArchiveTypes.EnumValue." + index.ToString())));
          }
          //only file mode was specified as user interface requested
          columnConfig = config.AddVisibleConfigurationEntry("FileMode", FieldType.Enumeration, "Archive.Parameter.FileMode");
          // FileMode gets the two choices 0 and 1.
          for (int index = 0; index < 2; index++)
          {
            columnConfig.EnumerationValues.Add(new EnumerationValue(index, this._resTexts.GetText("Archive.Parameter.Type.FileMode.EnumValue." + index.ToString())));
          }

          // Applies to FileMode, not ArchiveType, because columnConfig was reassigned above.
          columnConfig.Visible = false;
          
          // FileChangeEvents is added without a text key and filled by
          // FillFileChangedEventEnumeration.
          columnConfig = config.AddVisibleConfigurationEntry("FileChangeEvents", FieldType.Enumeration);
          FillFileChangedEventEnumeration(columnConfig);

          // SampleMode lists the values 0 to 4, 6 and 7, each with the text of the same number,
          // and is hidden afterwards.
          columnConfig = config.AddVisibleConfigurationEntry("SampleMode", FieldType.Enumeration, "Archive.Parameter.SampleMode");
          columnConfig.EnumerationValues.Add(new EnumerationValue(0, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0.ToString())));
          columnConfig.EnumerationValues.Add(new EnumerationValue(1, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 1.ToString())));
          columnConfig.EnumerationValues.Add(new EnumerationValue(2, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 2.ToString())));
          columnConfig.EnumerationValues.Add(new EnumerationValue(3, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 3.ToString())));
          columnConfig.EnumerationValues.Add(new EnumerationValue(4, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 4.ToString())));
          columnConfig.EnumerationValues.Add(new EnumerationValue(6, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 6.ToString())));
          columnConfig.EnumerationValues.Add(new EnumerationValue(7, this._resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 7.ToString())));
          columnConfig.Visible = false;
          break;
        case NodeTypes.Group:
          break;
      }
      return config;
    }

    /// <summary>
    /// Returns the configuration dictionary with the columns
    /// </summary>
    /// <param name="node">the node of the table</param>
    /// <returns>The configuration Dictionary</returns>
    private ConfigurationDictionary GetElementsConfiguration(Node node)
    {
      // Columns of the trend rows shown under an archive; any other node type gets an empty
      // dictionary. GetInvalidInputs and GetFilter receive true here where the archive columns
      // pass false.
      ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);

      if (node.NodeType == NodeTypes.Archive)
      {
        ConfigurationEntry columnConfig = config.AddVisibleConfigurationEntry("Name", FieldType.String, "Trend.Column.Name");
        columnConfig.FrozenColumnIndex = 1;
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("Comment", FieldType.String, "Trend.Column.Comment");
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("TrendVar", FieldType.Variant, "Trend.Column.TrendVar");
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        // ItemAliasCanBeDoubleValue is set for the Maximum, Minimum, surrogate, error and
        // hysteresis columns but not for TrendVar.
        columnConfig = config.AddVisibleConfigurationEntry("Maximum", FieldType.Variant, "Trend.Column.Maximum");
        columnConfig.ItemAliasCanBeDoubleValue = true;
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("Minimum", FieldType.Variant, "Trend.Column.Minimum");
        columnConfig.ItemAliasCanBeDoubleValue = true;
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("SurrogateMax", FieldType.Variant, "Trend.Column.SurrogateMax");
        columnConfig.ItemAliasCanBeDoubleValue = true;
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("SurrogateMin", FieldType.Variant, "Trend.Column.SurrogateMin");
        columnConfig.ItemAliasCanBeDoubleValue = true;
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("ErrorValue", FieldType.Variant, "Trend.Column.ErrorValue");
        columnConfig.ItemAliasCanBeDoubleValue = true;
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        columnConfig = config.AddVisibleConfigurationEntry("Hysteresis", FieldType.Variant, "Trend.Column.Hysteresis");
        columnConfig.ItemAliasCanBeDoubleValue = true;
        columnConfig.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, node.SystemType, node.NodeType, true, columnConfig.ClipboardName);
        columnConfig.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TextFile, node.SystemType, node.NodeType, true, columnConfig.ClipboardName, -1);

        // HysteresisMode has choices 0 to 3, Filter 0 to 4 and VDrawMode 0 to 1, each text looked
        // up by its index.
        columnConfig = config.AddVisibleConfigurationEntry("HysteresisMode", FieldType.Enumeration, "Trend.Column.HysteresisMode");
        for (int i = 0; i < 4; i++)
        {
          columnConfig.EnumerationValues.Add(i, this._resTexts.GetText("Trend.Column.HysteresisMode.EnumValue." + i.ToString()));
        }

        columnConfig = config.AddVisibleConfigurationEntry("Filter", FieldType.Enumeration, "Trend.Column.Filter");
        for (int i = 0; i < 5; i++)
        {
          columnConfig.EnumerationValues.Add(i, this._resTexts.GetText("Trend.Column.Filter.EnumValue." + i.ToString()));
        }

        columnConfig = config.AddVisibleConfigurationEntry("VDrawMode", FieldType.Enumeration, "Trend.Column.VDrawMode");
        for (int i = 0; i < 2; i++)
        {
          columnConfig.EnumerationValues.Add(i, this._resTexts.GetText("Trend.Column.VDrawMode.EnumValue." + i.ToString()));
        }
        config.AddVisibleConfigurationEntry("FilterDepth", FieldType.Int32, "Trend.Column.FilterDepth");
        config.AddVisibleConfigurationEntry("VMax", FieldType.Double, "Trend.Column.VMax");
        config.AddVisibleConfigurationEntry("VMin", FieldType.Double, "Trend.Column.VMin");
        config.AddVisibleConfigurationEntry("VUpper", FieldType.Double, "Trend.Column.VUpper");
        config.AddVisibleConfigurationEntry("VLower", FieldType.Double, "Trend.Column.VLower");
        config.AddVisibleConfigurationEntry("VLineColor", FieldType.Color, "Trend.Column.VLineColor");
        config.AddVisibleConfigurationEntry("VLineWidth", FieldType.Int32, "Trend.Column.VLineWidth");
        config.AddVisibleConfigurationEntry("VUpperColor", FieldType.Color, "Trend.Column.VUpperColor");
        config.AddVisibleConfigurationEntry("VLowerColor", FieldType.Color, "Trend.Column.VLowerColor");

        //not visible parameters
        config.AddInvisibleConfigurationEntry("UniqueDataRow");
        config.AddInvisibleConfigurationEntry("ID");
        config.AddInvisibleConfigurationEntry("ArchiveID");
        config.AddInvisibleConfigurationEntry("TextID");
        config.AddInvisibleConfigurationEntry("Factor");
        config.AddInvisibleConfigurationEntry("Offset");
        config.AddInvisibleConfigurationEntry("Unit");
        config.AddInvisibleConfigurationEntry("VConfig");
        config.AddInvisibleConfigurationEntry("VLineStyle");
        config.AddInvisibleConfigurationEntry("VMaxSamples");
        config.AddInvisibleConfigurationEntry("VUnitID");

        columnConfig = config.AddVisibleConfigurationEntry("ParamNames", FieldType.String, "Trend.Column.ParamNames");
        columnConfig.Visible = false;
      }
      return config;
    }

    /// <summary>
    /// Gets sub groups
    /// </summary>
    /// <param name="node">Node of the group to get</param>
    /// <returns>Sub groups of the group</returns>
    protected override EditorTable GetSubGroups(Node node)
    {
      // Only the Archives group yields a table, one row per archive ordered by ID; other nodes
      // return null.
      _parentScriptEngine.Reset();
      EditorTable result = null;
      switch (node.NodeType)
      {
        case NodeTypes.Group:
          LocalizedTextsSQL_Helper textHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
          string sql = "SELECT TchrArchives.*, " + textHelper.GetSQLGet() + " , TidxTexts.ParamNames AS TextParamNames FROM TchrArchives INNER JOIN TidxTexts ON TchrArchives.TextID = TidxTexts.ID ORDER BY TchrArchives.ID";
          string[] script = new string[] { "DATAREADER | " + sql + " | @Archives " };
          _parentScriptEngine.Command(script);
          result = (EditorTable)_parentScriptEngine.GetParameterValue("@Archives");

          // Defaults and helper columns repeat those of GetParameter's archive branch;
          // SetSubGroups opens each changed archive through GetParameter and copies values by
          // column name, so both tables need the same columns.
          result.Columns["Name"].Unique = true;
          result.Columns["Type"].DefaultValue = 16;
          result.Columns["SampleMode"].DefaultValue = 1;
          result.Columns["ScanTime"].DefaultValue = 1000;
          result.Columns["MaxSamples"].DefaultValue = 1000;
          result.Columns["AuthorizationLevel"].DefaultValue = 0;
          result.Columns["FilePath"].DefaultValue = "<ProjectDir>\\Archive";
          result.Columns["CacheSize"].DefaultValue = 0;
          result.Columns["MaxFiles"].DefaultValue = 0;
          result.Columns["MaxSizeKb"].DefaultValue = 0;
          result.Columns["LanguageText"].DefaultValue = "";
          result.Columns["ParamNames"].DefaultValue = "";
          result.Columns["Comment"].DefaultValue = "";
          result.Columns["NewFile"].DefaultValue = "";
          result.Columns["RedundancyFilePath"].DefaultValue = "";
          result.Columns["FileName"].DefaultValue = "";
          result.Columns["StartStop"].DefaultValue = "";
          result.Columns["Trigger"].DefaultValue = "";
          result.Columns["XVar"].DefaultValue = "";
          result.Columns["Reset"].DefaultValue = "";

          result.Configuration = this.GetGroupsConfiguration(NodeTypes.Archive);
          textHelper.SetConfigurationEntries(result, result.Configuration, _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Archive.Parameter.TextID");
          _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, result, false);
          _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), result);
          result.Functions = EditFunctions.Copy | EditFunctions.Edit | EditFunctions.AddElement | EditFunctions.Remove;
          result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode";
          result.Symbol = "TrendArchive";
          result.Caption = this._resTexts.GetText("Archives.Caption");
          result.CaptionItems = this._resTexts.GetText("Archive.Caption");
          result.CreateAddRowService(this._resTexts.GetText("Archive.New"), "Name");

          //add dummy columns to simplify the archive configuration
          result.Columns.Add("FileMode", typeof(int)).DefaultValue = (int)FileModes.Millisecond;
          result.Columns.Add("MakeCopy", typeof(bool)).DefaultValue = false;
          result.Columns.Add("ArchiveType", typeof(ArchiveTypes)).DefaultValue = ArchiveTypes.PatchEvent;
          // Each row gets the same Type decoding as in GetParameter, and one AcceptChanges below
          // covers the whole table so none of these rows counts as modified.
          foreach (DataRow row in result.Rows)
          {
            int intType = (int)row["Type"];
            row["FileMode"] = (BlobModeHelper.GetBlobModeBit(intType, BLOBBIT_DATA_BLOCKS) ? FileModes.Millisecond : FileModes.Daily);
            row["MakeCopy"] = BlobModeHelper.GetBlobModeBit(intType, BLOBBIT_COPY);
            ArchiveModes trArchiveMode = (ArchiveModes)(intType & ARCHIVE_MODE_MASK);
            SaveModes trSaveMode = BlobModeHelper.GetBlobModeBit(intType, BLOBBIT_CONTINUOUS) ? SaveModes.TRBLOB_SAVE_CONT : SaveModes.TRBLOB_SAVE_NOT;
            row["ArchiveType"] = ConvertArchiveType(trArchiveMode, trSaveMode);
          }

          result.AcceptChanges();
          break;
        case NodeTypes.Archive:
          break;
      }
      if (result != null)
      {
        result.ParentNode = node;
        result.AcceptChanges();
      }
      return result;
    }

    /// <summary>
    /// Gets elements
    /// </summary>
    /// <param name="node">Node of the group where the elements are to be get</param>
    /// <returns>Template table</returns>
    protected override EditorTable GetElements(Node node)
    {
      // Only archive nodes give a table: the trends of that archive with their localized texts and
      // the text's ParamNames, ordered by ID.
      _parentScriptEngine.Reset();
      EditorTable result = null;
      switch (node.NodeType)
      {
        case NodeTypes.MainNode:
        case NodeTypes.Group:
          break;
        case NodeTypes.Archive:
          LocalizedTextsSQL_Helper textHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
          string sql = "SELECT TchrTrends.*, " + textHelper.GetSQLGet() + " , TidxTexts.ParamNames FROM TchrTrends INNER JOIN TidxTexts ON TchrTrends.TextID = TidxTexts.ID WHERE ArchiveID = @ArchiveID ORDER BY TchrTrends.ID";
          string[] script = new string[] { "DATAREADER | " + sql + " | @Data " };
          _parentScriptEngine.SetParameterValue("@ArchiveID", node.DBParameters["ID"].Value);
          _parentScriptEngine.Command(script);
          EditorTable elementTable = (EditorTable)_parentScriptEngine.GetParameterValue("@Data");
          elementTable.Columns["Name"].Unique = true;
          // ArchiveID defaults to this archive's ID, so rows added in the editor belong to it when
          // SetElements inserts them.
          elementTable.Columns["ArchiveID"].DefaultValue = node.DBParameters["ID"].Value;
          elementTable.Columns["TrendVar"].DefaultValue = "";
          elementTable.Columns["Maximum"].DefaultValue = "";
          elementTable.Columns["Minimum"].DefaultValue = "";
          elementTable.Columns["SurrogateMax"].DefaultValue = "";
          elementTable.Columns["SurrogateMin"].DefaultValue = "";
          elementTable.Columns["ErrorValue"].DefaultValue = "";
          elementTable.Columns["Hysteresis"].DefaultValue = "";
          // HysteresisMode defaults to 3, the last of the four choices set in
          // GetElementsConfiguration.
          elementTable.Columns["HysteresisMode"].DefaultValue = 3;
          elementTable.Columns["Filter"].DefaultValue = 0;
          elementTable.Columns["FilterDepth"].DefaultValue = 0;
          elementTable.Columns["VMax"].DefaultValue = 0.0;
          elementTable.Columns["VMin"].DefaultValue = 0.0;
          elementTable.Columns["VLineColor"].DefaultValue = 0;
          elementTable.Columns["VLineWidth"].DefaultValue = 0;
          elementTable.Columns["VDrawMode"].DefaultValue = 0;
          elementTable.Columns["VMaxSamples"].DefaultValue = 0;
          elementTable.Columns["VUpper"].DefaultValue = 0;
          elementTable.Columns["VLower"].DefaultValue = 0;
          elementTable.Columns["VUpperColor"].DefaultValue = 0;
          elementTable.Columns["VLowerColor"].DefaultValue = 0;
          elementTable.Columns["Comment"].DefaultValue = "";
          elementTable.Columns["TrendVar"].DefaultValue = "";
          elementTable.Columns["Factor"].DefaultValue = 1.0;
          elementTable.Columns["Offset"].DefaultValue = 0.0;
          elementTable.Columns["Unit"].DefaultValue = "";
          elementTable.Columns["VConfig"].DefaultValue = 0;
          elementTable.Columns["VLineStyle"].DefaultValue = 0;
          elementTable.Columns["VUnitID"].DefaultValue = 0;
          elementTable.Columns["LanguageText"].DefaultValue = "";
          elementTable.Columns["ParamNames"].DefaultValue = "";

          ConfigurationDictionary cc = GetElementsConfiguration(node);
          // The localized text entries are added to the configuration before it is attached;
          // plug-in flags are added with true here, unlike the false used for archive tables.
          textHelper.SetConfigurationEntries(elementTable, cc, _parentScriptEngine.GetTextMaxlengthInvalidInputs(), "Trend.Column.TextID");
          result = elementTable;
          result.Configuration = cc;
          _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, result, true);
          _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), result);
          result.Functions = EditFunctions.Copy | EditFunctions.Edit | EditFunctions.AddElement | EditFunctions.Remove;
          result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject";
          result.Symbol = "TrendTrend";
          result.Caption = this._resTexts.GetText("Trends.Caption");
          result.CaptionItems = this._resTexts.GetText("Trend.Caption");
          result.CreateAddRowService(this._resTexts.GetText("Trend.New"), "Name");
          break;
      }

      if (result != null)
      {
        result.ParentNode = node;
        result.AcceptChanges();
      }
      return result;
    }

    /// <summary>
    /// Sets archives
    /// </summary>
    /// <param name="node">RootNode where the archives are organized</param>
    /// <param name="groups">Archive table</param>
    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      _parentScriptEngine.Reset();
      if (groups != null)
      {
        switch (node.NodeType)
        {
          case NodeTypes.Group:
            //the new dummy column have to be copied for all edited rows
            foreach(DataRow groupsRow in groups.Rows)
            {
              // First pass: the helper columns of each added or edited row are folded into Type as
              // SetParameter does. It runs before GetChanges so the copy made there already holds
              // the new Type.
              if (groupsRow.RowState == DataRowState.Modified || groupsRow.RowState == DataRowState.Added)
              {                
                ArchiveModes archiveMode = ArchiveModes.TRBLOB_ARCHIVE_NORMAL;
                SaveModes saveMode = SaveModes.TRBLOB_SAVE_NOT;
                this.ConvertArchiveType((ArchiveTypes)groupsRow["ArchiveType"], out archiveMode, out saveMode);
                groupsRow["Type"] = ((int)groupsRow["Type"] & ~ARCHIVE_MODE_MASK) + (int)archiveMode;
                groupsRow["Type"] = BlobModeHelper.SetBlobModeBit((int)groupsRow["Type"], BLOBBIT_CONTINUOUS, saveMode == SaveModes.TRBLOB_SAVE_CONT);
                groupsRow["Type"] = BlobModeHelper.SetBlobModeBit((int)groupsRow["Type"], BLOBBIT_DATA_BLOCKS, (FileModes)groupsRow["FileMode"] == FileModes.Millisecond);
                groupsRow["Type"] = BlobModeHelper.SetBlobModeBit((int)groupsRow["Type"], BLOBBIT_COPY, (bool)groupsRow["MakeCopy"]);
              }
            }

            // GetChanges returns a separate table of only the added, modified and deleted rows, or
            // null when there are none; values written to it do not reach groups.
            DataTable changedGroups = groups.GetChanges();
            if (changedGroups != null)
            {
              foreach (DataRow groupsRow in changedGroups.Rows)
              {
                switch (groupsRow.RowState)
                {
                  case DataRowState.Deleted:
                    // A deleted row's current values cannot be read, so the ID comes from the
                    // original version to rebuild the "Archive" key; RemoveArchive then deletes
                    // the archive and raises the delete event.
                    Node deleteNode = this._systemRoot.FlatNodes["Archive" + groupsRow["ID", DataRowVersion.Original]];
                    this.RemoveArchive(deleteNode ,true );
                    break;
                  case DataRowState.Modified:
                    Node modifyNode = this._systemRoot.FlatNodes["Archive" + groupsRow["ID"]];
                    // The grid row is not written directly: the archive's parameter table is read
                    // fresh, qualifying columns are copied into its first row and SetParameter
                    // saves it. A column is copied when it has no configuration entry, is visible,
                    // has a ClipboardName, or is ParamNames or PlugInOptions; these assignments
                    // are what can put the freshly accepted row into the Modified state that
                    // SetParameter checks.
                    EditorTable modifyTable = this.GetParameter(modifyNode);
                    DataRow modifyRow = modifyTable.Rows[0];
                    foreach (DataColumn column in changedGroups.Columns)
                    {
                      string columnName = column.ColumnName;
                      ConfigurationEntry columnConfig = modifyTable.Configuration[columnName];
                      if (columnConfig == null || columnConfig.Visible == true || columnName == "ParamNames" || columnConfig.ClipboardName != null || columnName == "PlugInOptions")  //update all columns or parameter columns that are visible
                      {
                        modifyRow[columnName] = groupsRow[column];
                      }
                    }
                    this.SetParameter(modifyNode, modifyTable);
                    OnAfterNodeUpdated(new NodeEventArgs(SystemType, modifyNode.Key));
                    break;
                  case DataRowState.Added:
                    //A new row was added in the archive table -> adding the new node
                    Node newNode = this.AddNode(node.Key);
                    //get the default parameter table for configurations
                    EditorTable addTable = this.GetParameter(newNode);
                    // AddNode has already created a complete archive with a template name and
                    // defaults; its parameter table is then overwritten with the new row's values
                    // by the same column rule as for modified rows.
                    DataRow addRow = addTable.Rows[0];
                    //copy all values from the added row except for some special handling of read only columns
                    foreach (DataColumn column in changedGroups.Columns)
                    {
                      string columnName = column.ColumnName;
                      // The real ID of the new archive is written into the matching row of groups,
                      // found by Rows.Find on the UniqueDataRow value, which needs groups to have
                      // a primary key; writing into groupsRow would only change the GetChanges
                      // copy.
                      if (columnName =="ID")
                      {
                        int groupsRowID = (int)groupsRow["UniqueDataRow"];
                        DataRow linkRow = groups.Rows.Find(groupsRowID);
                        linkRow["ID"] = addRow["ID"];
                      }
                      ConfigurationEntry columnConfig = addTable.Configuration[column.ColumnName];
                      if ( columnConfig == null || columnConfig.Visible == true || columnName == "ParamNames" || columnConfig.ClipboardName != null || columnName == "PlugInOptions")
                      {
                        addRow[columnName] = groupsRow[column];
                      }
                      
                    }
                    this.SetParameter(newNode,addTable);
                    // The trend add event follows the language event already raised inside
                    // AddNode.
                    OnAfterNodeAdded(new NodeEventArgs(SystemType, newNode.Key));
                    break;
                }
              }
            }

            // accept changes anyway, even if no database update was needed
            groups.AcceptChanges();
            break;
          case NodeTypes.Archive:
            break;
        }
      }
    }

    /// <summary>
    /// Sets elements
    /// </summary>
    /// <param name="node">Node of the group where the elements are set</param>
    /// <param name="elements">Elements to set</param>
    protected override void SetElements(Node node, EditorTable elements)
    {
      _parentScriptEngine.Reset();
      if (elements != null)
      {
        switch (node.NodeType)
        {
          case NodeTypes.MainNode:
          case NodeTypes.Group:
            break;
          case NodeTypes.Archive:
            LocalizedTextsSQL_Helper textHelper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
            // Item1 holds the text column list and Item2 the matching value list for the INSERT
            // into TidxTexts.
            Tuple<string, string> fields = textHelper.GetSQL_Insert();
            _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
            _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);

            //try to find the related text group of the parent archive
            ScriptDataTable dataPage = new ScriptDataTable();
            // ScriptAddNew, ScriptUpdate and ScriptDelete hold the lines for added, changed and
            // deleted rows. For an added row the archive's group is found through its Parameter
            // column, a 'Trd' text is inserted under it, its ID becomes the row's TextID, the
            // trend row is inserted and its new ID set on the row; the text comes first because
            // the trend row stores its ID.
            dataPage.ScriptAddNew = new string[] {"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -2 AND [Parameter] = @ArchiveID | @TextGroupID "
              , "SQL | INSERT INTO TidxTexts ( ParentID, Name, " + fields.Item1 + " , ParamNames, PlugInOptions ) VALUES (@TextGroupID , 'Trd' & '$Name' , " + fields.Item2 + " , '$ParamNames', '$PlugInOptions' ) | @NewTextID "
              , "SETROWVALUE | TextID | @NewTextID "
              , "INSERTROW | TchrTrends | @Schema | @ID | ID |  |  "              
              , "SETROWVALUE | ID | @ID "
              };
            // An update rewrites the trend row and its text; a delete removes both, selected by
            // the row's $ID and $TextID.
            dataPage.ScriptUpdate = new string[] { "UPDATEROW | TchrTrends | @Schema | ID |  |  | ID = $ID ", "SQL | Update TidxTexts SET TidxTexts.Name =  'Trd' & '$Name' , " + textHelper.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames', TidxTexts.PlugInOptions = '$PlugInOptions' WHERE ID = $TextID " };
            dataPage.ScriptDelete = new string[] { "DELETEROW | TchrTrends | ID = $ID ", "SQL | DELETE * FROM TidxTexts WHERE ID = $TextID " };
            dataPage.Table = elements;
            _parentScriptEngine.SetParameterValue("@DataPage", dataPage);
            _parentScriptEngine.SetParameterValue("@ArchiveID", node.DBParameters["ID"].Value);
            // @Schema is read before DATAPAGESCRIPT because the INSERTROW and UPDATEROW lines
            // refer to it; @DataPage and @ArchiveID are set beforehand for the same reason.
            string[] script = new string[] {"READSCHEMA | Select * FROM TchrTrends WHERE ID = 0 | @Schema ",
                                             "DATAPAGESCRIPT | @DataPage"
            };
            _parentScriptEngine.Command(script);
            break;
        }
      }
    }
  }
}
