/*
 * Connects the project file's plug-in placeholder table and its plug-in system settings to
 * grid-style EditorTable views. Reading builds a grid from the stored rows, and writing pushes the
 * user's edits back. PlugInPlaceHolderHelper delegates to a nested ItemDefinitionHelper, which
 * ties each grid row to its stored row through a hidden ModelDefinition column so that later edits
 * can be written straight onto that row. Saving runs removals, then additions, then modifications,
 * and only then accepts the grid's changes. A second grid with no edit functions lists
 * user-defined devices as §Name§ placeholders, and PlugInSystemConfigHelper maps eight boolean
 * switches between a single grid row and named system settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Access.Systems.Project.Helper;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Project.Helper.PlugIn
{
  /// <summary>
  /// Front end for the placeholder view: loading and saving are both forwarded to the nested
  /// ItemDefinitionHelper, and this class adds only the grid finishing steps and the separate
  /// device subgroup grid.
  /// </summary>
  internal class PlugInPlaceHolderHelper : ItemsHelper<ProjectSystemHelper>
  {
    #region private Field

    // Members
    private ProjectSystemHelper projectSystemHelper;
    /// <summary>
    /// Created once in the constructor and reused for every load and save, so it holds the same
    /// table reference for the life of this helper.
    /// </summary>
    private ItemDefinitionHelper definitionHelper;
    #endregion

    #region internal Constructors

    //Constructor
    public PlugInPlaceHolderHelper( ProjectSystemHelper systemHelper )
      : base( systemHelper )
    {
      this.projectSystemHelper = systemHelper;
      // Built from the same system helper passed to the base class, so both read from one project
      // file.
      this.definitionHelper = new ItemDefinitionHelper( this.projectSystemHelper );
    }
    #endregion

    /// <summary>
    /// Returns null when the definition helper produces no table; otherwise returns a grid already
    /// bound to the view node, with every loaded row marked unchanged.
    /// </summary>
    internal override EditorTable GetItemsForView( Node viewNode )
    {

      EditorTable editorTable = this.definitionHelper.GetDefinitions( viewNode );
      if( editorTable != null )
      {
        editorTable.ParentNode = viewNode;
        // Accepting here means the rows copied in from the stored table do not count as user edits
        // when the grid is saved later.
        editorTable.AcceptChanges();
        editorTable.EndInit();
        return editorTable;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Applies one save of the grid: the helper built from the grid is shared by all three steps,
    /// so each step sees the same set of deleted, added and modified rows.
    /// </summary>
    internal override void SetItemsFromView( Node viewNode, EditorTable editorTable )
    {
      // The Name column is given here, and the nested helper later reads it back as
      // DataRowInfo.Name to match grid rows against stored placeholders.
      EditorTableHelper editorTableHelper = new EditorTableHelper( editorTable, "Name" );

      // Removals run first because RemoveDefinitions snapshots the stored rows before any are
      // added, so rows created by AddDefinitions cannot be picked up when deleted names are
      // matched.
      this.definitionHelper.RemoveDefinitions( viewNode, editorTableHelper );
      this.definitionHelper.AddDefinitions( viewNode, editorTableHelper );
      this.definitionHelper.ModifyDefinitions( viewNode, editorTableHelper );
      // The grid's pending changes are accepted only after all three steps have written to the
      // stored table, so a failure in any step leaves them still pending.
      editorTable.AcceptChanges();
    }

    /// <summary>
    /// Builds a separate grid from the devices table rather than the placeholder table: one row per
    /// user-defined device, with no add, copy or delete functions.
    /// </summary>
    internal EditorTable GetSubGroupsForView( Node viewNode )
    {
      EditorTable editorTable = new EditorTable();
      editorTable.BeginInit();

      ConfigurationDictionary configuration = new ConfigurationDictionary( this.projectSystemHelper.ResTexts );
      // IsSystem is stored on each row but hidden; only Name, PlaceHolder and Comment are shown,
      // with Name held as the frozen column.
      configuration.AddInvisibleConfigurationEntry( "IsSystem" );
      configuration.AddVisibleConfigurationEntry( "Name", FieldType.Symbol, "PlugInPlaceHolders.Column.Name" ).FrozenColumnIndex = 1;
      configuration.AddVisibleConfigurationEntry( "PlaceHolder", FieldType.Symbol, "PlugInPlaceHolders.Column.PlaceHolder" );
      configuration.AddVisibleConfigurationEntry( "Comment", FieldType.Symbol, "PlugInPlaceHolders.Column.Comment" );
      editorTable.Columns.Add<string>( "Name", "", true );
      editorTable.Columns.Add( "PlaceHolder", typeof( string ) ).DefaultValue = string.Empty;
      editorTable.Columns.Add( "Comment", typeof( string ) ).DefaultValue = string.Empty;
      editorTable.Columns.Add( "IsSystem", typeof( bool ) ).DefaultValue = false;

      editorTable.Configuration = configuration;
      // No edit functions are offered, so nothing in this grid is meant to be written back through
      // SetItemsFromView.
      editorTable.Functions = EditFunctions.None;
      editorTable.Symbol = "ItemChannel";
      editorTable.Caption = this.projectSystemHelper.ResTexts.GetText( "PlugInPlaceHolders.VirtualChannel.Captions" );
      editorTable.CaptionItems = this.projectSystemHelper.ResTexts.GetText( "PlugInPlaceHolders.VirtualChannel.Captions" );
      editorTable.Configuration = configuration;

      // When the project file has no devices table, the loop is skipped and the grid is returned
      // with its columns but no rows.
      TpdbDevices tpdbDevices = projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbDevices>();
      if( tpdbDevices != null )
      {
        foreach( Row<TpdbDevicesColumns> device in tpdbDevices.Rows )
        {
          // The cast requires IsUserDefined to hold a boolean; devices that are not user-defined
          // are skipped.
          if( (bool)device[TpdbDevicesColumns.IsUserDefined] == true )
          {
            DataRow newRow = editorTable.NewRow();
            newRow["Name"] = device[TpdbDevicesColumns.Name];
            // The placeholder is the device name wrapped in section signs, for example a device
            // named Pump1 gives §Pump1§.
            newRow["PlaceHolder"] = $"§{device[TpdbDevicesColumns.Name]}§";
            newRow["Comment"] = device[TpdbDevicesColumns.Comment];
            // Rows built from devices are always flagged as system rows, unlike placeholders
            // loaded from the placeholder table, which take IsSystem from the stored value.
            newRow["IsSystem"] = true;

            editorTable.Rows.Add( newRow );

          }
        }
      }

      editorTable.ParentNode = viewNode;
      // Accepted so the generated device rows start out as unchanged rather than as added rows.
      editorTable.AcceptChanges();
      editorTable.EndInit();
      return editorTable;
    }

    #region Nested Types

    /// <summary>
    /// Does the row-level work for the placeholder grid: it builds the grid schema, copies stored
    /// placeholder rows in, and turns the grid's deleted, added and modified rows into changes on
    /// the stored table.
    /// </summary>
    private class ItemDefinitionHelper : ItemDefinitionHelper<ProjectSystemHelper, Row<TcfgPlugInPlaceHoldersColumns>>
    {
      #region private Field Types
      // Field
      private readonly ProjectSystemHelper projectSystemHelper;
      /// <summary>
      /// Looked up once in the constructor; GetDefinitions checks it for null before reading, the
      /// other methods use it directly.
      /// </summary>
      private readonly TcfgPlugInPlaceHolders tcfgPlugInPlaceHolders;
      #endregion

      #region internal Constructors

      // Constructor
      public ItemDefinitionHelper( ProjectSystemHelper systemHelper )
          : base( systemHelper )
      {
        this.projectSystemHelper = systemHelper;
        // The table is taken from the project file's table container at construction, so later
        // methods all work on this one instance.
        this.tcfgPlugInPlaceHolders = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgPlugInPlaceHolders>();
      }
      #endregion

      #region internal Methods
      /// <summary>
      /// Returns the empty schema from GetEditorTable filled with one grid row per stored
      /// placeholder that is not marked deleted; if the stored table is missing, the grid comes
      /// back with columns only.
      /// </summary>
      internal override EditorTable GetDefinitions( Node viewNode )
      {
        EditorTable editorTable = this.GetEditorTable( viewNode );
        if( ( editorTable != null ) && ( this.tcfgPlugInPlaceHolders != null ) )
        {
          // ToList takes a copy of the rows, so the loop reads a fixed list of the stored rows.
          foreach( Row<TcfgPlugInPlaceHoldersColumns> item in this.tcfgPlugInPlaceHolders.Rows.ToList() )
          {
            this.CreateNewDataRow( viewNode, editorTable, item );
          }
        }
        return editorTable;
      }

      /// <summary>
      /// For each added grid row, a stored row is first created carrying only the name, then every
      /// other field is copied across by WriteInModelDefinition.
      /// </summary>
      internal override void AddDefinitions( Node viewNode, EditorTableHelper editorTableHelper )
      {
        foreach( DataRowInfo dataRowInfo in editorTableHelper.AddedRows )
        {
          Row<TcfgPlugInPlaceHoldersColumns> placeHolder = this.CreateNewPlaceHolder( viewNode, dataRowInfo );
          // Because CreateNewPlaceHolder has already set the name from the same grid row, the name
          // comparison in WriteInModelDefinition normally finds them equal and only the other
          // columns are assigned.
          this.WriteInModelDefinition( viewNode, placeHolder, dataRowInfo );
        }
      }

      /// <summary>
      /// Does nothing when no helper is passed; otherwise each deleted grid row is matched to a
      /// stored row by name, and only matched rows are deleted.
      /// </summary>
      internal override void RemoveDefinitions( Node viewNode, EditorTableHelper editorTableHelper )
      {
        if( editorTableHelper != null )
        {
          // Snapshot of the stored rows taken before any deletion or addition, so the matching
          // below works against the rows as they were when the save began.
          List<Row<TcfgPlugInPlaceHoldersColumns>> tableRowsInDB = new List<Row<TcfgPlugInPlaceHoldersColumns>>();
          foreach( Row<TcfgPlugInPlaceHoldersColumns> row in this.tcfgPlugInPlaceHolders.Rows.ToList() )
          {
            tableRowsInDB.Add( row );
          }

          List<Row<TcfgPlugInPlaceHoldersColumns>> placeHoldersToDelete = new List<Row<TcfgPlugInPlaceHoldersColumns>>();
          foreach( DataRowInfo dataRowInfo in editorTableHelper.DeletedRows )
          {
            // Matching is by exact name, and FirstOrDefault takes only the first stored row with
            // that name; a deleted grid row whose name has no stored match is skipped.
            Row<TcfgPlugInPlaceHoldersColumns> placeHoldersRow = tableRowsInDB.FirstOrDefault( y => (string)y[TcfgPlugInPlaceHoldersColumns.Name] == dataRowInfo.Name );
            if( placeHoldersRow != null )
            {
              placeHoldersToDelete.Add( placeHoldersRow );
            }
          }

          // DeletePlaceHolders returns once every row is gone, so SetItemsFromView calls
          // AcceptChanges afterwards, and an exception thrown by DeleteRowAsync reaches this caller.
          this.DeletePlaceHolders( placeHoldersToDelete );
        }
      }

      /// <summary>
      /// Applies edits only to rows whose hidden ModelDefinition cell holds a stored placeholder
      /// row; modified rows without one are ignored.
      /// </summary>
      internal override void ModifyDefinitions( Node viewNode, EditorTableHelper editorTableHelper )
      {
        foreach( DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows )
        {
          // The as cast yields null when the cell is empty or holds another type, which is what
          // makes the null check below skip such rows.
          var placeHolder = dataRowInfo.GetValue( "ModelDefinition", null ) as Row<TcfgPlugInPlaceHoldersColumns>;
          if( placeHolder != null )
          {
            this.WriteInModelDefinition( viewNode, placeHolder, dataRowInfo );
          }
        }
      }

      /// <summary>
      /// Builds the empty placeholder grid schema; GetDefinitions fills it, and it is returned
      /// still inside BeginInit so the caller ends initialisation.
      /// </summary>
      internal override EditorTable GetEditorTable( Node viewNode )
      {
        EditorTable editorTable = new EditorTable();
        editorTable.BeginInit();

        editorTable.Configuration = this.GetConfiguration( viewNode );
        // Unlike the device subgroup grid, this one allows adding, copying, deleting and writing
        // rows.
        editorTable.Functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.WriteData | EditFunctions.Delete;
        editorTable.Symbol = "ProjectPlugInPlaceHolders";
        editorTable.Caption = this.projectSystemHelper.ResTexts.GetText( "PlugInPlaceHolders.Caption" );
        editorTable.CaptionItems = this.projectSystemHelper.ResTexts.GetText( "PlugInPlaceHolders.Captions" );
        // New rows get the localised New text placed in the Name column.
        editorTable.CreateAddRowService( this.projectSystemHelper.ResTexts.GetText( "PlugInPlaceHolders.New" ), "Name" );
        //Spalten

        editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement( "UniqueDataRow" ) };
        // Holds the stored placeholder row object itself, which is how ModifyDefinitions finds the
        // row to update without searching by name.
        editorTable.Columns.Add( "ModelDefinition", typeof( Row<TcfgPlugInPlaceHoldersColumns> ) );
        editorTable.Columns.Add<string>( "Name", "", true );
        editorTable.Columns.Add( "PlaceHolder", typeof( string ) ).DefaultValue = string.Empty; 
        editorTable.Columns.Add( "Comment", typeof( string ) ).DefaultValue = string.Empty;
        editorTable.Columns.Add( "IsSystem", typeof( bool ) ).DefaultValue = false;

        // DefaultValue and PossibleValues default to empty strings, which WriteInModelDefinition
        // uses as the fallback when a grid cell has no value.
        editorTable.Columns.Add( "DefaultValue", typeof( string ) ).DefaultValue = string.Empty;
        editorTable.Columns.Add( "PossibleValues", typeof( string ) ).DefaultValue = string.Empty;

        return editorTable;
      }

      /// <summary>
      /// UniqueDataRow and ModelDefinition are registered as invisible, and IsSystem is registered
      /// as a bit field and then hidden, so the user sees Name, PlaceHolder, Comment, DefaultValue
      /// and PossibleValues.
      /// </summary>
      internal override ConfigurationDictionary GetConfiguration( Node viewNode )
      {
        ConfigurationDictionary configuration = new ConfigurationDictionary( this.projectSystemHelper.ResTexts );
        configuration.AddInvisibleConfigurationEntry( "UniqueDataRow" );
        configuration.AddInvisibleConfigurationEntry( "ModelDefinition" );

        configuration.AddVisibleConfigurationEntry( "Name", FieldType.Symbol, "PlugInPlaceHolders.Column.Name" ).FrozenColumnIndex = 1;
        configuration.AddVisibleConfigurationEntry( "PlaceHolder", FieldType.Symbol, "PlugInPlaceHolders.Column.PlaceHolder" );
        configuration.AddVisibleConfigurationEntry( "Comment", FieldType.Symbol, "PlugInPlaceHolders.Column.Comment" );
        configuration.AddVisibleConfigurationEntry( "IsSystem", FieldType.Bit, "PlugInPlaceHolders.Column.IsSystem" ).Visible = false;
        configuration.AddVisibleConfigurationEntry( "DefaultValue", FieldType.Symbol, "PlugInPlaceHolders.Column.DefaultValue" );
        configuration.AddVisibleConfigurationEntry( "PossibleValues", FieldType.Symbol, "PlugInPlaceHolders.Column.PossibleValues" );


        return configuration;
      }
      /// <summary>
      /// Stored rows already marked deleted are left out, so placeholders deleted in an earlier
      /// save do not appear again in the grid.
      /// </summary>
      internal override void CreateNewDataRow( Node viewNode, EditorTable editorTable, Row<TcfgPlugInPlaceHoldersColumns> placeHolder )
      {
        if( placeHolder.State != RowState.Deleted )
        {
          DataRow dataRow = editorTable.NewRow();
          this.WriteInDataRow( viewNode, placeHolder, dataRow );
          editorTable.Rows.Add( dataRow );
        }
      }

      /// <summary>
      /// Copies every stored field into the grid row and keeps the stored row in ModelDefinition;
      /// if either argument is null, nothing is written.
      /// </summary>
      internal override void WriteInDataRow( Node viewNode, Row<TcfgPlugInPlaceHoldersColumns> placeHolder, DataRow dataRow )
      {
        if( ( placeHolder != null ) && ( dataRow != null ) )
        {
          dataRow["ModelDefinition"] = placeHolder;
          dataRow["Name"] = placeHolder[TcfgPlugInPlaceHoldersColumns.Name];
          dataRow["PlaceHolder"] = placeHolder[TcfgPlugInPlaceHoldersColumns.PlaceHolder];
          dataRow["Comment"] = placeHolder[TcfgPlugInPlaceHoldersColumns.Comment];
          dataRow["IsSystem"] = placeHolder[TcfgPlugInPlaceHoldersColumns.IsSystem];
          dataRow["DefaultValue"] = placeHolder[TcfgPlugInPlaceHoldersColumns.DefaultValue];
          dataRow["PossibleValues"] = placeHolder[TcfgPlugInPlaceHoldersColumns.PossibleValues];
        }
      }

      /// <summary>
      /// Writes the grid values back onto the stored row: Name is assigned only when it differs, so
      /// an unchanged name leaves that column untouched, while the other five columns are always
      /// assigned.
      /// </summary>
      internal override void WriteInModelDefinition( Node viewNode, Row<TcfgPlugInPlaceHoldersColumns> placeHolder, DataRowInfo dataRowInfo )
      {
        if( (string)placeHolder[TcfgPlugInPlaceHoldersColumns.Name] != (string)dataRowInfo.GetValue( "Name", string.Empty ) )
        {
          placeHolder[TcfgPlugInPlaceHoldersColumns.Name] = dataRowInfo.GetValue( "Name", string.Empty );
        }
        // Missing grid values fall back to the grid column's default, for example an empty
        // PlaceHolder becomes an empty string and an empty IsSystem becomes false; this reads the
        // grid row's table, so the row must still belong to one.
        placeHolder[TcfgPlugInPlaceHoldersColumns.PlaceHolder] = dataRowInfo.GetValue( "PlaceHolder", dataRowInfo.DataRow.Table.Columns["PlaceHolder"].DefaultValue );
        placeHolder[TcfgPlugInPlaceHoldersColumns.Comment] = dataRowInfo.GetValue( "Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue );
        placeHolder[TcfgPlugInPlaceHoldersColumns.IsSystem] = dataRowInfo.GetValue( "IsSystem", dataRowInfo.DataRow.Table.Columns["IsSystem"].DefaultValue );
        placeHolder[TcfgPlugInPlaceHoldersColumns.DefaultValue] = dataRowInfo.GetValue( "DefaultValue", dataRowInfo.DataRow.Table.Columns["DefaultValue"].DefaultValue );
        placeHolder[TcfgPlugInPlaceHoldersColumns.PossibleValues] = dataRowInfo.GetValue( "PossibleValues", dataRowInfo.DataRow.Table.Columns["PossibleValues"].DefaultValue );
      }
      #endregion

      #region private Methods
      /// <summary>
      /// Creates and adds the stored row with only its name set, leaving the remaining fields for
      /// WriteInModelDefinition.
      /// </summary>
      private Row<TcfgPlugInPlaceHoldersColumns> CreateNewPlaceHolder( Node viewNode, DataRowInfo dataRowInfo )
      {
        var newRow = this.tcfgPlugInPlaceHolders.NewRow();
        newRow[TcfgPlugInPlaceHoldersColumns.Name] = dataRowInfo.Name;
        this.tcfgPlugInPlaceHolders.AddRow( newRow, false );
        return newRow;
      }
      /// <summary>
      /// Callers can catch its exceptions. The rows are deleted one at a time, in list order.
      /// </summary>
      private void DeletePlaceHolders( List<Row<TcfgPlugInPlaceHoldersColumns>> placeHoldersToDelete )
      {
        foreach( var placeHoldersRow in placeHoldersToDelete )
        { 
          // GetAwaiter().GetResult() blocks until each delete finishes and rethrows the task's
          // exception directly rather than wrapped in an AggregateException, so rows after a
          // failing one are not deleted.
          this.tcfgPlugInPlaceHolders.DeleteRowAsync( placeHoldersRow ).GetAwaiter().GetResult();
        }

      }
      #endregion
    }
    #endregion

  }
  /// <summary>
  /// Each name below is used both as a grid column name and as the key of a stored system setting,
  /// so renaming one changes which stored value it reads and writes.
  /// </summary>
  internal class PlugInSystemConfigConsts
  {
    public PlugInSystemConfigConsts()
    {
    }

    #region internal Classes
    /// <summary>
    /// Names of the eight boolean plug-in switches.
    /// </summary>
    internal class Columns
    {
      internal const string ManageLanguageConfiguration = "ManageLanguageConfiguration";
      internal const string ManageVariableConfiguration = "ManageVariableConfiguration";
      internal const string ManageAlarmConfiguration = "ManageAlarmConfiguration";
      internal const string ManageTrendConfiguration = "ManageTrendConfiguration";
      internal const string ManageRecipeConfiguration = "ManageRecipeConfiguration";
      internal const string ManageUserConfiguration = "ManageUserConfiguration";
      internal const string ManageLoggingConfiguration = "ManageLoggingConfiguration";
      internal const string ManageProjectConfiguration = "ManageProjectConfiguration";
    }

    #endregion
  }


  /// <summary>
  /// Maps the eight boolean plug-in switches between one grid row and system settings, reading them
  /// in GetParameterForView and writing them back in SetParameterFromView.
  /// </summary>
  internal class PlugInSystemConfigHelper : ParameterHelper<ProjectSystemHelper>
  {
    #region protected Field Types
    // Members
    private ProjectSystemHelper projectSystemHelper;
    /// <summary>
    /// Fetched from the project file's table container and passed straight to the settings helper
    /// in the constructor.
    /// </summary>
    private readonly TcfgSystem tcfgSystem;
    #endregion
    /// <summary>
    /// Bound to the PlugInSystemConfiguration group, so every GetValue and SetValue call below
    /// reads or writes a setting within that group.
    /// </summary>
    TcfgSystemHelper tcfgSystemHelper;
    #region internal Constructors

    // Constructor
    public PlugInSystemConfigHelper( ProjectSystemHelper systemHelper )
        : base( systemHelper )
    {
      this.projectSystemHelper = systemHelper;
      this.tcfgSystem = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
      this.tcfgSystemHelper = new TcfgSystemHelper( tcfgSystem, "PlugInSystemConfiguration" );

    }
    #endregion


    #region internal Methods
    /// <summary>
    /// Builds a single-row grid, one bit column per switch, and fills it from the stored settings.
    /// </summary>
    internal override EditorTable GetParameterForView( Node viewNode )
    {
      ConfigurationDictionary configurationDictionary = new ConfigurationDictionary( this.projectSystemHelper.ResTexts );
      // The order of these entries sets the order of the switches in the view, with project
      // configuration first.
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageProjectConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageProjectConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageVariableConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageVariableConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageLanguageConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageLanguageConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageAlarmConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageAlarmConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageTrendConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageTrendConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageRecipeConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageRecipeConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageUserConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageUserConfiguration" );
      configurationDictionary.AddVisibleConfigurationEntry( PlugInSystemConfigConsts.Columns.ManageLoggingConfiguration, MelveLor.PDB.Collections.FieldType.Bit, "PlugInSystemConfiguration.Parameter.ManageLoggingConfiguration" );

      EditorTable editorTable = new EditorTable
      {
        Configuration = configurationDictionary,
        Symbol = "ProjectPlugInSystemConfiguration",
        CaptionItems = this.projectSystemHelper.ResTexts.GetText( "PlugInSystemConfiguration.Caption" ),
        PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.PlugInSystemConfigurationNode",
        Columns =
        {
          {PlugInSystemConfigConsts.Columns.ManageProjectConfiguration, typeof(bool) },
          {PlugInSystemConfigConsts.Columns.ManageVariableConfiguration, typeof(bool) },
          {PlugInSystemConfigConsts.Columns.ManageLanguageConfiguration, typeof(bool) },
          {PlugInSystemConfigConsts.Columns.ManageAlarmConfiguration, typeof(bool) },
          {PlugInSystemConfigConsts.Columns.ManageTrendConfiguration, typeof(bool)},
          {PlugInSystemConfigConsts.Columns.ManageRecipeConfiguration, typeof(bool)},
          {PlugInSystemConfigConsts.Columns.ManageUserConfiguration, typeof(bool)},
          {PlugInSystemConfigConsts.Columns.ManageLoggingConfiguration, typeof(bool)}
        }
      };

      // The row is added before it is filled, which is why AcceptChanges below is needed to clear
      // the edits; a setting not yet stored is read as false.
      DataRow dataRow1 = editorTable.NewRow();
      editorTable.Rows.Add( dataRow1 );
      dataRow1[PlugInSystemConfigConsts.Columns.ManageProjectConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageProjectConfiguration, false );
      dataRow1[PlugInSystemConfigConsts.Columns.ManageVariableConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageVariableConfiguration, false );
      dataRow1[PlugInSystemConfigConsts.Columns.ManageLanguageConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageLanguageConfiguration, false );
      dataRow1[PlugInSystemConfigConsts.Columns.ManageAlarmConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageAlarmConfiguration, false );
      dataRow1[PlugInSystemConfigConsts.Columns.ManageTrendConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageTrendConfiguration, false);
      dataRow1[PlugInSystemConfigConsts.Columns.ManageRecipeConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageRecipeConfiguration, false);
      dataRow1[PlugInSystemConfigConsts.Columns.ManageUserConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageUserConfiguration, false);
      dataRow1[PlugInSystemConfigConsts.Columns.ManageLoggingConfiguration] = this.tcfgSystemHelper.GetValue(PlugInSystemConfigConsts.Columns.ManageLoggingConfiguration, false);

      editorTable.ParentNode = viewNode;
      // Marks the filled row unchanged, so the loaded values are not treated as user edits.
      editorTable.AcceptChanges();
      editorTable.EndInit();
      return editorTable;
    }

    /// <summary>
    /// Writes back only when the grid has exactly one row; a null grid or any other row count
    /// leaves all stored settings unchanged.
    /// </summary>
    internal override void SetParameterFromView( Node viewNode, EditorTable editorTable )
    {
      if( ( editorTable != null ) && ( editorTable.Rows.Count == 1 ) )
      {
        DataRow dataRow = editorTable.Rows[0];
        // An empty cell is written as false, matching the default used when reading.
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageProjectConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageProjectConfiguration, false ) );
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageVariableConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageVariableConfiguration, false ) );
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageLanguageConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageLanguageConfiguration, false ) );
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageAlarmConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageAlarmConfiguration, false ) );
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageTrendConfiguration , dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageTrendConfiguration, false ) );
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageRecipeConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageRecipeConfiguration, false));
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageUserConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageUserConfiguration, false));
        this.tcfgSystemHelper.SetValue(PlugInSystemConfigConsts.Columns.ManageLoggingConfiguration, dataRow.GetValueTyped<bool>(PlugInSystemConfigConsts.Columns.ManageLoggingConfiguration, false));
      }
    }
    #endregion

  }
}
