/*
 * Moves sub-recipe links between the project file and an editor table. A sub-recipe link is a row
 * of the recipe-member table whose ParentID points at another recipe. GetItemsForView builds a
 * table listing those links for one recipe node, and SetItemsFromView writes the user's deletions,
 * additions and edits back to the member table. Both delegate to the nested ItemDefinitionHelper,
 * which fetches the recipe and member tables once, in its constructor. Reading ends the
 * initialization that GetEditorTable begins, and both directions call AcceptChanges so the table
 * starts the next round of edits with no pending changes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using DataRow = RaldeRen.DataAccessLayerMdb.Data.Row<RaldeRen.DataAccessLayerMdb.Data.TrcpRecipeMemberColumns>;

namespace MelveLor.PDB.Access.Systems.Recipe.Helper.SubRecipe
{
  /// <summary>
  /// RecipeSystemHelper reaches this class for item-definition (recipe) nodes when it reads or
  /// writes their sub-group table.
  /// </summary>
  internal class SubRecipeHelper : ItemsHelper<RecipeSystemHelper>
  {
    #region Private Fields

    private readonly RecipeSystemHelper recipeSystemHelper;

    private readonly ItemDefinitionHelper definitionHelper;

    #endregion Private Fields

    #region Constructors

    public SubRecipeHelper(RecipeSystemHelper systemHelper)
      : base(systemHelper)
    {
      this.recipeSystemHelper = systemHelper;
      // The definition helper gets the same system helper, so both work against the same project
      // engine and tables.
      this.definitionHelper = new ItemDefinitionHelper(this.recipeSystemHelper);
    }

    #endregion Constructors

    #region Internal Methods

    internal override EditorTable GetItemsForView(Node viewNode)
    {
      //Einlesen der defintitionen die zu dieser Rezept-Gruppe bzw. zu diesem Rezepte gehören
      EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode);
      if (editorTable != null)
      {
        // ParentNode ties the table to the node it was read from. AcceptChanges then marks the
        // loaded rows as the unchanged baseline before EndInit closes the BeginInit opened in
        // GetEditorTable.
        editorTable.ParentNode = viewNode;
        editorTable.AcceptChanges();
        editorTable.EndInit();

        return editorTable;
      }

      return null;
    }

    internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
    {
      // Plug-in flags are moved into options before any change set is read. The table helper is
      // given VarRecipe, and CreateNewRecipeElement later uses the row info's Name as the
      // VarRecipe value.
      this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
      EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "VarRecipe");

      // Deleted rows are applied first, then added rows, then modified rows, each pass reading its
      // own change set from editorTableHelper.
      this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
      this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
      this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

      // Clearing the pending row states after writing keeps the same edits from being written
      // again on a later save.
      editorTable.AcceptChanges();
    }

    #endregion Internal Methods

    #region Private Classes

    /// <summary>
    /// Maps between recipe-member rows (the DataRow alias) and editor rows.
    /// definitionDataRowInfoHelper pairs each editor row with its member row, which is how the
    /// modify and delete passes find their targets.
    /// </summary>
    private class ItemDefinitionHelper : PDB.Access.Systems.ItemDefinitionHelper<RecipeSystemHelper, DataRow>
    {
      #region Private Fields

      private readonly RecipeSystemHelper recipeSystemHelper;

      /// <summary>
      /// The whole recipe table, read to build the ChildID choice list and to resolve a chosen
      /// ChildID.
      /// </summary>
      private readonly TrcpRecipe trcpRecipeAll;

      /// <summary>
      /// The whole recipe-member table, where sub-recipe link rows are created, read and deleted.
      /// </summary>
      private readonly TrcpRecipeMember trcpRecipeMemberAll;

      /// <summary>
      /// Resolves a view node to its recipe row.
      /// </summary>
      private readonly DefinitionViewNodeHelper<RaldeRen.DataAccessLayerMdb.Data.Row<TrcpRecipeColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<RaldeRen.DataAccessLayerMdb.Data.Row<TrcpRecipeColumns>>();

      private readonly DefinitionDataRowInfoHelper<DataRow> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<DataRow>();

      #endregion Private Fields

      #region Constructors

      public ItemDefinitionHelper(RecipeSystemHelper systemHelper)
        : base(systemHelper)
      {
        this.recipeSystemHelper = systemHelper;

        // Both tables are fetched once, so this helper keeps working on the table objects that
        // existed when it was built.
        this.trcpRecipeAll = this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TrcpRecipe>();
        this.trcpRecipeMemberAll = this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TrcpRecipeMember>();
      }

      #endregion Constructors

      #region Internal Methods

      internal override EditorTable GetDefinitions(Node viewNode)
      {
        EditorTable editorTable = this.GetEditorTable(viewNode);

        if (editorTable != null && this.trcpRecipeMemberAll != null)
        {
          // Picks the child rows of the node's recipe under the recipe-to-member relationship. If
          // there are none, FirstOrDefault returns a default pair whose Value is null, which the
          // next check handles.
          KeyValuePair<IRowRelationship, HashSet<RaldeRen.DataAccessLayerMdb.Data.Row>> rowsForRelation = this.definitionViewNodeHelper.GetDefinition(viewNode).ChildRows.FirstOrDefault(kvp => kvp.Key is TrcpRecipe.RelationshipTrcpRecipeTrcpRecipeMember);

          if (rowsForRelation.Value != null)
          {
            // Iterates a new list made from the set, not the set itself.
            foreach (var item in rowsForRelation.Value.ToList())
            {
              // Only member rows with a non-null, non-zero ParentID are links to another recipe;
              // rows with ParentID 0 or DBNull are left out. The DBNull test must come first,
              // because casting DBNull to int throws.
              if (item is DataRow recipeElement && recipeElement[TrcpRecipeMemberColumns.ParentID] != System.DBNull.Value
                  && (int)recipeElement[TrcpRecipeMemberColumns.ParentID] != 0)
              {
                this.CreateNewDataRow(viewNode, editorTable, item as DataRow);
              }
            }
          }
        }

        // Plug-in flags and plug-in source projects are added after the rows are filled, and they
        // are added even when no link rows were found.
        this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
        this.recipeSystemHelper.RecipeSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

        return editorTable;
      }

      internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
      {
        // Each added editor row first gets a new member row, and then the editor values are
        // written into that row.
        foreach (DataRowInfo item in editorTableHelper.AddedRows)
        {
          this.WriteInModelDefinition(viewNode, this.CreateNewRecipeElement(viewNode, item), item);
        }
      }

      internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
      {
        // Every deleted editor row is resolved to its member row before any delete runs.
        List<DataRow> definitionsToRemove = new List<DataRow>();
        foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
        {
          definitionsToRemove.Add(this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
        }

        this.DeleteRecipeItem(definitionsToRemove);
      }

      internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
      {
        // Each modified editor row is mapped back to the member row recorded for it when it was
        // loaded or created.
        foreach (DataRowInfoModified item in editorTableHelper.ModifiedRows)
        {
          this.WriteInModelDefinition(viewNode, this.definitionDataRowInfoHelper.GetDefinition(item), item);
        }
      }

      internal override EditorTable GetEditorTable(Node viewNode)
      {
        EditorTable editorTable = new EditorTable();
        // BeginInit is left open here; GetItemsForView calls EndInit once the rows are filled.
        editorTable.BeginInit();

        editorTable.Configuration = this.GetConfiguration(viewNode);
        // The flags are combined, so the editor offers adding, deleting, modifying and sorting.
        editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Modify | EditFunctions.Sort;
        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SubRecipeDataRowObject";
        editorTable.Symbol = "RecipeSubRecipe";

        editorTable.Caption = this.recipeSystemHelper.ResTexts.GetText("SubRecipes.Caption");
        editorTable.CaptionItems = this.recipeSystemHelper.ResTexts.GetText("SubRecipes.Caption");
        editorTable.CreateAddRowService(string.Empty, "ChildID");

        this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

        // ChildID is unique, so a recipe can be chosen as a sub-recipe only once per table. A
        // second row with the same ChildID is refused by the unique constraint.
        editorTable.Columns.Add("ChildID", typeof(int)).Unique = true;

        editorTable.Columns.Add<string>("DefaultValue", string.Empty, false);
        editorTable.Columns.Add<string>("VarRecipe", string.Empty, false);
        editorTable.Columns.Add<int>("SortIndex", 0, false);
        editorTable.Columns.Add<string>("Comment", string.Empty, false);
        editorTable.Columns.Add<int>("PlugInOptions", 0, false);
        // Unlike the columns above, PlugInSourceProjectID gets no default value.
        editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

        return editorTable;
      }

      internal override PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
      {
        PDB.Collections.ConfigurationDictionary configuration = new PDB.Collections.ConfigurationDictionary(this.recipeSystemHelper.ResTexts);
        // DefaultValue is carried in the table but hidden from the user.
        configuration.AddInvisibleConfigurationEntry("DefaultValue");

        PDB.Collections.ConfigurationEntry recipeIDColumn = configuration.AddVisibleConfigurationEntry("ChildID", PDB.Collections.FieldType.FieldTypeSelection, "SubRecipe.Column.ChildID");
        recipeIDColumn.FrozenColumnIndex = 1;

        RaldeRen.DataAccessLayerMdb.Data.Row<TrcpRecipeColumns> recipeViewNodeData = this.definitionViewNodeHelper.GetDefinition(viewNode);

        // The choice list holds every recipe except the one being edited. The cast to object
        // forces a reference comparison, so a recipe cannot pick itself. Example: with recipes A
        // (ID 1), B (ID 2) and C (ID 3), editing B lists 1 as A and 3 as C.
        foreach (RaldeRen.DataAccessLayerMdb.Data.Row<TrcpRecipeColumns> recipe in this.trcpRecipeAll.Rows)
        {
          if ((object)recipeViewNodeData != recipe)
          {
            recipeIDColumn.EnumerationValues.Add((int)recipe[TrcpRecipeColumns.ID], (string)recipe[TrcpRecipeColumns.Name]);
          }
        }

        configuration.AddVisibleConfigurationEntry("VarRecipe", PDB.Collections.FieldType.SymbolSource, "SubRecipe.Column.VarRecipe");
        configuration.AddVisibleConfigurationEntry("SortIndex", PDB.Collections.FieldType.Int, "RecipeMember.Column.SortIndex");
        configuration.AddVisibleConfigurationEntry("Comment", PDB.Collections.FieldType.Text, "RecipeMember.Column.Comment");

        return configuration;
      }

      internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, DataRow recipeElement)
      {
        // Member rows already marked as deleted are not shown.
        if (recipeElement.State != RowState.Deleted)
        {
          // The editor row is created from the member row, filled, and only then added to the
          // table.
          System.Data.DataRow dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, recipeElement);
          this.WriteInDataRow(viewNode, recipeElement, dataRow);

          editorTable.Rows.Add(dataRow);
        }
      }

      internal override void WriteInDataRow(Node viewNode, DataRow recipeElement, System.Data.DataRow dataRow)
      {
        // Nothing is written when either row is null.
        if (recipeElement != null && dataRow != null)
        {
          dataRow["VarRecipe"] = recipeElement[TrcpRecipeMemberColumns.VarRecipe];
          // The editor's ChildID is the member row's ParentID, which points at the recipe used as
          // the sub-recipe.
          dataRow["ChildID"] = recipeElement[TrcpRecipeMemberColumns.ParentID];
          dataRow["DefaultValue"] = recipeElement[TrcpRecipeMemberColumns.DefaultValue];
          dataRow["SortIndex"] = recipeElement[TrcpRecipeMemberColumns.SortIndex];
          dataRow["Comment"] = recipeElement[TrcpRecipeMemberColumns.Comment];

          dataRow["PlugInOptions"] = recipeElement[TrcpRecipeMemberColumns.PlugInOptions];
          dataRow["PlugInSourceProjectID"] = recipeElement[TrcpRecipeMemberColumns.PlugInSourceProjectID];
        }
      }

      internal override void WriteInModelDefinition(Node viewNode, DataRow recipeElement, DataRowInfo dataRowInfo)
      {
        // Each value is read from the editor row, with that editor column's default passed as the
        // fallback, such as 0 for SortIndex or an empty string for Comment.
        recipeElement[TrcpRecipeMemberColumns.VarRecipe] = dataRowInfo.GetValue("VarRecipe", dataRowInfo.DataRow.Table.Columns["VarRecipe"].DefaultValue);
        recipeElement[TrcpRecipeMemberColumns.DefaultValue] = dataRowInfo.GetValue("DefaultValue", dataRowInfo.DataRow.Table.Columns["DefaultValue"].DefaultValue);
        recipeElement[TrcpRecipeMemberColumns.SortIndex] = dataRowInfo.GetValue("SortIndex", dataRowInfo.DataRow.Table.Columns["SortIndex"].DefaultValue);
        recipeElement[TrcpRecipeMemberColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);

        // The ChildID link is set on every write, so changing ChildID on an existing row relinks
        // its member row.
        this.SetChildIDRelationShip(dataRowInfo, recipeElement);

        recipeElement[TrcpRecipeMemberColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
        // The source project ID is not copied from the editor column; the project engine derives
        // it from the row info.
        recipeElement[TrcpRecipeMemberColumns.PlugInSourceProjectID] = this.recipeSystemHelper.RecipeSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
      }

      #endregion Internal Methods

      #region Private Methods

      private DataRow CreateNewRecipeElement(Node viewNode, DataRowInfo dataRowInfo)
      {
        // The new member row starts with PlugInOptions 0 and the editor row's name as VarRecipe.
        // It is added to the member table before any relationship is set.
        DataRow recipe = this.trcpRecipeMemberAll.NewRow();
        recipe[TrcpRecipeMemberColumns.PlugInOptions] = 0;
        recipe[TrcpRecipeMemberColumns.VarRecipe] = dataRowInfo.Name;

        this.trcpRecipeMemberAll.AddRow(recipe, false);

        RaldeRen.DataAccessLayerMdb.Data.Row<TrcpRecipeColumns> recipeViewNodeData = this.definitionViewNodeHelper.GetDefinition(viewNode);
        // Links the new member row first to the recipe of the edited node, then to the chosen
        // child recipe.
        recipeViewNodeData.Table.SetRelationShipToFirstMatch(recipeViewNodeData, recipe);

        this.SetChildIDRelationShip(dataRowInfo, recipe);

        // Recording the pairing lets later modify and delete passes find this member row from its
        // editor row.
        this.definitionDataRowInfoHelper.SetDefinition(dataRowInfo, recipe);

        return recipe;
      }

      private void SetChildIDRelationShip(DataRowInfo dataRowInfo, DataRow recipeElement)
      {
        // A missing ChildID is read as 0, and 0 leaves the member row's ParentID unchanged. An ID
        // with no matching recipe is skipped by the null-conditional call. Example: ChildID 7
        // finds the recipe row with ID 7 and sets it as the member row's ParentID relationship.
        int recipeChildID = (int)dataRowInfo.GetValue("ChildID", 0);

        if (recipeChildID != 0)
        {
          RaldeRen.DataAccessLayerMdb.Data.Row<TrcpRecipeColumns> childRecipe = this.trcpRecipeAll.Rows.FirstOrDefault(x => (int)x[TrcpRecipeColumns.ID] == recipeChildID);
          childRecipe?.Table.SetRelationShip(childRecipe, recipeElement, TrcpRecipeMemberColumns.ParentID);
        }
      }

      private void DeleteRecipeItem(List<DataRow> recipeElementsToDelete)
      {
        foreach (DataRow recipeElementToDelete in recipeElementsToDelete)
        {
          // Each async delete is awaited before the next one starts, so deletes run one at a time
          // in list order and an exception stops the rest. GetResult rethrows the original
          // exception, not an AggregateException.
          this.trcpRecipeMemberAll.DeleteRowAsync(recipeElementToDelete).GetAwaiter().GetResult();
        }
      }

      #endregion Private Methods
    }

    #endregion Private Classes
  }
}
