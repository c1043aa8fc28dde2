/*
 * Moves the forbidden-password list in the BadPasswords collection of
 * securitrySystemHelper.NewPdbSecuritySystem into an editable EditorTable and back.
 * GetItemsForView has the nested ItemDefinitionHelper build the schema and one row per
 * BadPassword, then marks the rows unchanged and ends initialization. SetItemsFromView wraps the
 * edited table in an EditorTableHelper that sorts rows into deleted, modified and added, applies
 * them to BadPasswords in that order, and then accepts the table's changes. Rows and BadPassword
 * objects are matched by the password text, so that text acts as each entry's key.
 */
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.Development;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.BadPassword
{
  using BadPassword = global::RaldeRen.ProjectFileModel.BadPassword;

  internal class BadPasswordHelper : ItemsHelper<SecuritySystemHelper>
  {
    #region Constructors ////////////////////////////////////////////////////////////////////////
    internal BadPasswordHelper(SecuritySystemHelper securitySystemHelper)
      : base(securitySystemHelper)
    {
      this.securitrySystemHelper = securitySystemHelper;
      // One definition helper is built per instance and serves both the read path and the write
      // path, using the same SecuritySystemHelper that is passed to the base class.
      this.itemDefinitionHelper = new ItemDefinitionHelper(this.securitrySystemHelper);
    }
    #endregion Constructors

    #region Methods /////////////////////////////////////////////////////////////////////////////
    internal override EditorTable GetItemsForView(Node viewNode)
    {
      // GetDefinitions still returns the table with its columns when NewPdbSecuritySystem is null;
      // only the rows are skipped then.
      EditorTable editorTable = itemDefinitionHelper.GetDefinitions(viewNode, securitrySystemHelper.NewPdbSecuritySystem);

      if (editorTable != null)
      {
        editorTable.ParentNode = viewNode;
        // Marking the freshly loaded rows as unchanged means a later save sees only the rows the
        // user added, edited or deleted, not the whole list as additions.
        editorTable.AcceptChanges();
        editorTable.EndInit();
        UserEditorTable userEditorTable = editorTable as UserEditorTable;
        if (userEditorTable != null)
        {
          userEditorTable.Initialized = true;
        }
      }

      return editorTable;
    }

    internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
    {
      UserManagerSystem newPdbUserManagerSystem = securitrySystemHelper.NewPdbSecuritySystem;
      // Rows are classified against the Password column; the names the helper reports for each row
      // are what the steps below look up in BadPasswords.
      EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, BadPasswordConsts.Columns.Name);

      // Removal runs first so a name freed by a deleted row can be reused by an added or renamed
      // row in the same save; additions run last so they can also reuse a name a rename freed.
      itemDefinitionHelper.RemoveDefinitions(viewNode, newPdbUserManagerSystem, editorTableHelper);
      // A new, empty dictionary for each save holds entries parked under a dummy name while
      // renames swap names, and it is dropped when the call returns.
      itemDefinitionHelper.ModifyDefinitions(viewNode, newPdbUserManagerSystem, editorTableHelper, new System.Collections.Generic.Dictionary<string, BadPassword>());
      itemDefinitionHelper.AddDefinitions(viewNode, newPdbUserManagerSystem, editorTableHelper);
      // Accepting the changes resets the row states, so saving again without further edits applies
      // nothing twice.
      editorTable.AcceptChanges();
    }
    #endregion Methods

    #region SubClasses //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Converts between BadPassword objects and editor rows: it builds the schema, fills rows from
    /// a UserManagerSystem, and applies deleted, modified and added rows back to its BadPasswords
    /// collection.
    /// </summary>
    internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<SecuritySystemHelper, BadPassword, UserManagerSystem>
    {
      #region Constructors //////////////////////////////////////////////////////////////////////
      internal ItemDefinitionHelper(SecuritySystemHelper securitySystemHelper)
        : base(securitySystemHelper)
      {
        this.securitySystemHelper = securitySystemHelper;
      }
      #endregion Constructors

      #region Methods ///////////////////////////////////////////////////////////////////////////
      internal override EditorTable GetDefinitions(Node viewNode, UserManagerSystem definitionParent)
      {
        EditorTable editorTable = GetEditorTable(viewNode);

        if ((editorTable != null) && (definitionParent != null))
        {
          foreach (BadPassword definition in definitionParent.BadPasswords)
          {
            CreateNewDataRow(editorTable, definition);
          }
        }

        return editorTable;
      }

      internal override void AddDefinitions(Node viewNodeParent, UserManagerSystem definitionParent, EditorTableHelper editorTableHelper)
      {

        if (definitionParent != null)
        {
          foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
          {
            // A new row whose password already exists is skipped, so the existing entry keeps its
            // Comment and Enabled; two added rows with the same text produce one entry.
            if (!definitionParent.BadPasswords.Contains(dataRowInfo.Name))
            {
              BadPassword bp = new BadPassword();
              bp.Name = (string)dataRowInfo.GetValue(BadPasswordConsts.Columns.Name, "");
              // The entry joins the collection first, and WriteInObject then fills in Comment and
              // Enabled and replaces the name with the row name if the Password cell gave a
              // different or empty one.
              definitionParent.BadPasswords.Add(bp);
              WriteInObject(bp, dataRowInfo, null);
            }
          }
        }
      }

      internal override void RemoveDefinitions(Node viewNodeParent, UserManagerSystem definitionParent, EditorTableHelper editorTableHelper)
      {
        if (editorTableHelper.DeletedRows.Count > 0)
        {
          if (definitionParent != null)
          {
            BadPassword badPassword = null;
            foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
            {
              // Deleted rows whose password is not in the collection are ignored.
              if (definitionParent.BadPasswords.Contains(dataRowInfo.Name))
              {
                badPassword = definitionParent.BadPasswords[dataRowInfo.Name];
                definitionParent.BadPasswords.Remove(badPassword);
              }
            }
          }
        }
      }

      internal override void ModifyDefinitions(Node viewNodeParent, UserManagerSystem definitionParent, EditorTableHelper editorTableHelper, System.Collections.Generic.Dictionary<string, BadPassword> dummyNameDefintions)
      {
        if ((editorTableHelper.ModifiedRows.Count > 0) && (definitionParent != null))
        {
          foreach (DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows)
          {
            ModifyDefinition(definitionParent, dataRowInfo, dummyNameDefintions);
          }
        }
      }

      internal override EditorTable GetEditorTable(Node viewNode)
      {
        EditorTable editorTable = new EditorTable();

        editorTable.BeginInit();
        // The display configuration is attached before the columns are added, and the table stays
        // in BeginInit until GetItemsForView calls EndInit.
        editorTable.Configuration = GetConfiguration(viewNode);
        editorTable.Functions = EditFunctions.Delete | EditFunctions.Export | EditFunctions.Import | EditFunctions.Modify | EditFunctions.New;
        editorTable.Symbol = "UserForbiddenPasswords";
        editorTable.Caption = securitySystemHelper.ResTexts.GetText("LockedPasswords.Caption");
        editorTable.CaptionItems = securitySystemHelper.ResTexts.GetText("LockedPassword.Caption");
        editorTable.CreateAddRowService(securitySystemHelper.ResTexts.GetText("LockedPassword.New"), BadPasswordConsts.Columns.Name);

        // The primary key is an auto-increment UniqueDataRow column rather than the password, so
        // the table itself accepts duplicate passwords; AddDefinitions is where duplicates are
        // skipped.
        editorTable.PrimaryKey = new System.Data.DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
        editorTable.Columns.Add<string>(BadPasswordConsts.Columns.Name, null, true);
        // The Comment and Enabled defaults are read from a freshly constructed BadPassword, so new
        // rows start with the values a new entry would have.
        editorTable.Columns.Add<string>(BadPasswordConsts.Columns.Comment, badPasswordDefaultValues.Comment, false);
        editorTable.Columns.Add<bool>(BadPasswordConsts.Columns.Enabled, badPasswordDefaultValues.Enabled, false);

        return editorTable;
      }

      internal override ConfigurationDictionary GetConfiguration(Node viewNode)
      {
        ConfigurationDictionary configuration = new ConfigurationDictionary(securitySystemHelper.ResTexts);
        ConfigurationEntry configurationEntry;

        configuration.AddInvisibleConfigurationEntry("UniqueDataRow");

        configurationEntry = configuration.AddVisibleConfigurationEntry(BadPasswordConsts.Columns.Name, FieldType.LongText, "BadPassword.Column.Password");
        configurationEntry.FrozenColumnIndex = 1;
        configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(securitySystemHelper.SecuritySystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.VWGroup, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

        configurationEntry = configuration.AddVisibleConfigurationEntry(BadPasswordConsts.Columns.Comment, FieldType.LongText, "BadPassword.Column.Comment");
        configurationEntry = configuration.AddVisibleConfigurationEntry(BadPasswordConsts.Columns.Enabled, FieldType.Logical, "BadPassword.Column.Enabled");

        return configuration;
      }

      internal override void CreateNewDataRow(EditorTable editorTable, BadPassword definition)
      {
        // NewRow fills UniqueDataRow and the column defaults; WriteInDataRow then overwrites
        // Password, Comment and Enabled before the row is added.
        System.Data.DataRow dataRow = editorTable.NewRow();
        WriteInDataRow(definition, dataRow);
        editorTable.Rows.Add(dataRow);
      }

      internal override void WriteInDataRow(BadPassword definition, System.Data.DataRow dataRow)
      {
        if ((definition != null) && (dataRow != null))
        {
          dataRow[BadPasswordConsts.Columns.Name] = definition.Name;
          dataRow[BadPasswordConsts.Columns.Comment] = definition.Comment;
          dataRow[BadPasswordConsts.Columns.Enabled] = definition.Enabled;
        }
      }

      internal override void WriteInObject(BadPassword definition, DataRowInfo dataRowInfo, object dummyName)
      {
        if ((definition != null) && (dataRowInfo != null) && (dataRowInfo.DataRow != null))
        {
          // A dummy name wins, and it is used to park an entry whose name a rename takes;
          // otherwise the row's name replaces the current name when that is empty or different.
          if (dummyName != null)
          {
            definition.Name = (string)dummyName;
          }
          else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
          {
            definition.Name = dataRowInfo.Name;
          }
          // Missing values fall back to the defaults of a new BadPassword, and the casts require a
          // string and a bool in those cells.
          definition.Comment = (string)dataRowInfo.GetValue(BadPasswordConsts.Columns.Comment, badPasswordDefaultValues.Comment);
          definition.Enabled = (bool)dataRowInfo.GetValue(BadPasswordConsts.Columns.Enabled, badPasswordDefaultValues.Enabled);
        }
      }

      private void ModifyDefinition(UserManagerSystem newPdbUserManagerSystem, DataRowInfoModified dataRowInfoModified, System.Collections.Generic.Dictionary<string, BadPassword> dummyNameDefintions)
      {
        // A modified row whose old name is not in the collection is ignored.
        if (newPdbUserManagerSystem.BadPasswords.Contains(dataRowInfoModified.OldName))
        {
          BadPassword definition = newPdbUserManagerSystem.BadPasswords[dataRowInfoModified.OldName];
          BadPassword newDefinition = null;

          // Suppose a row renames A to B while B exists. The B entry is recorded in the dictionary
          // under B, given a dummy name and this row's Comment and Enabled, and A is then renamed
          // to B. A later row with the old name B, such as the other half of an A/B swap, takes
          // the parked entry instead and renames it to that row's new name.
          if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
          {
            if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
            {
              definition = dummyNameDefintions[dataRowInfoModified.OldName];
              dummyNameDefintions.Remove(dataRowInfoModified.OldName);
            }
            if (newPdbUserManagerSystem.BadPasswords.Contains(dataRowInfoModified.Name))
            {
              newDefinition = newPdbUserManagerSystem.BadPasswords[dataRowInfoModified.Name];
              dummyNameDefintions.Add(newDefinition.Name, newDefinition);
              WriteInObject(newDefinition, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
            }
          }

          // The entry found by the old name, or the parked entry, receives the row's new name,
          // Comment and Enabled.
          WriteInObject(definition, dataRowInfoModified, null);
        }
      }
      #endregion Methods

      #region Fields ////////////////////////////////////////////////////////////////////////////
      private SecuritySystemHelper securitySystemHelper;
      /// <summary>
      /// An untouched instance that supplies the new-row defaults and the fallbacks used in
      /// WriteInObject.
      /// </summary>
      private BadPassword badPasswordDefaultValues = new BadPassword();
      #endregion Fields
    }
    #endregion Subclasses

    #region Fields //////////////////////////////////////////////////////////////////////////////
    private SecuritySystemHelper securitrySystemHelper;
    private ItemDefinitionHelper itemDefinitionHelper;
    #endregion Fields
  }
}
