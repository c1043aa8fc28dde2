/*
 * Shows the plug-in dependency rows of the project file's TcfgPlugInDependencies table in an
 * editable grid and writes the grid's edits back. GetItemsForView asks the nested
 * ItemDefinitionHelper for a table with one row per non-deleted dependency. Each of those rows
 * keeps its source table row in a hidden ModelDefinition column. On save, SetItemsFromView hands
 * the edited grid to the same helper, which deletes, adds and then updates table rows from the
 * grid's deleted, added and modified rows. Column names are shared through
 * PlugInDependenciesConsts, so the grid layout, the visible configuration and the copy code all
 * rely on the same strings.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Project.Helper.PlugIn
{
    /// <summary>
    /// Columns im EditorTable zur Abfrage des Spaltenname im EditorTable
    /// </summary>
    internal class PlugInDependenciesConsts
    {
        /// <summary>
        /// Spalten im Editortable
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Each string names an EditorTable column and also the matching configuration entry,
            /// so GetEditorTable, GetConfiguration, WriteInDataRow and WriteInModelDefinition all
            /// look values up by these same names.
            /// </summary>
            internal const string ProjectName = "ProjectName";
            internal const string ProjectGUID = "ProjectGUID";
            internal const string ProjectVersion = "ProjectVersion";
            internal const string ProjectType = "ProjectType";
            internal const string ProjectLastModified = "ProjectLastModified";
            internal const string SynchronizationTime = "SynchronizationTime";
            internal const string RaldeRenVersion = "RaldeRenVersion";
        }
    }

    /// <summary>
    /// Sits between the view and the dependency table: it owns one ItemDefinitionHelper for the
    /// project, forwards loading and saving to it, and handles the grid's own change state around
    /// those calls.
    /// </summary>
    internal class PlugInDependenciesHelper : ItemsHelper<ProjectSystemHelper>
    {
        private ProjectSystemHelper projectSystemHelper;
        private ItemDefinitionHelper definitionHelper;

        public PlugInDependenciesHelper( ProjectSystemHelper systemHelper ) : base(systemHelper)
        {
            this.projectSystemHelper = systemHelper;
            this.definitionHelper = new ItemDefinitionHelper( projectSystemHelper );
        }

        internal override EditorTable GetItemsForView(Node viewNode)
        {

            EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Marks the freshly loaded rows unchanged, so the added, deleted and modified rows
                // seen on the next save come only from edits made after this point; EndInit closes
                // the BeginInit done in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }

            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // ProjectName is the column handed to the helper; the Name of each added or deleted
            // row is what the steps below use to create and to find table rows.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, PlugInDependenciesConsts.Columns.ProjectName);
            // Deletes run before adds, so the name lookup in RemoveDefinitions works on the rows
            // that existed before this save and cannot pick a dependency created by it. Modifies
            // run last, using the table row stored in each edited grid row.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Clears the grid's change markers after writing, so saving the same table a second
            // time does not add or delete the same rows again.
            editorTable.AcceptChanges();
        }
       
        /// <summary>
        /// Maps between TcfgPlugInDependencies rows and grid rows in both directions; the base
        /// class fixes the set of methods that PlugInDependenciesHelper calls.
        /// </summary>
        private class ItemDefinitionHelper : MelveLor.PDB.Access.Systems.ItemDefinitionHelper<ProjectSystemHelper, Row<TcfgPlugInDependenciesColumns>>
        {
            private readonly ProjectSystemHelper projectSystemHelper;
            /// <summary>
            /// Looked up once from the project file's table container; GetDefinitions yields an
            /// empty grid, with all columns, when it is null.
            /// </summary>
            private readonly RaldeRen.DataAccessLayerMdb.TcfgPlugInDependencies tcfgPlugInDependencies;

            public ItemDefinitionHelper( ProjectSystemHelper systemHelper) : base(systemHelper)
            {
                this.projectSystemHelper = systemHelper;
                tcfgPlugInDependencies = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<RaldeRen.DataAccessLayerMdb.TcfgPlugInDependencies>();
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null && tcfgPlugInDependencies != null)
                {
                    foreach (var definition in tcfgPlugInDependencies.Rows.ToList())
                    {
                        this.CreateNewDataRow(viewNode, editorTable, definition);
                    }
                }
                return editorTable;
            }

            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Each new grid row first gets a table row holding only its Name as ProjectName,
                // then WriteInModelDefinition fills the remaining columns from the grid.
                foreach (var dataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewDependency(viewNode, dataRowInfo), dataRowInfo);
                }
            }

            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // The rows are copied into a list once, so every deleted grid row is matched
                // against the same set.
                var listAllDependencies = new List<Row<TcfgPlugInDependenciesColumns>>();
                foreach (var definition in tcfgPlugInDependencies.Rows.ToList())
                {
                    listAllDependencies.Add(definition);
                }
                var dependenciesToDelete = new List<Row<TcfgPlugInDependenciesColumns>>();
                foreach (var dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // Matches by exact ProjectName text; when several table rows share that name
                    // only the first in table order is picked, and a grid row with no match is
                    // skipped.
                    var dependency = listAllDependencies.FirstOrDefault(y => (string)y[TcfgPlugInDependenciesColumns.ProjectName] == dataRowInfo.Name);
                    if (dependency != null)
                    {
                        dependenciesToDelete.Add(dependency);
                    }
                }

                // DeleteDependencies returns once the deletes have finished.
                DeleteDependencies(dependenciesToDelete);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    // The hidden ModelDefinition cell holds the table row the grid row was built
                    // from; grid rows without one are left out.
                    var dependency = dataRowInfo.GetValue("ModelDefinition", null) as Row<TcfgPlugInDependenciesColumns>;
                    if (dependency != null)
                    {
                        WriteInModelDefinition(viewNode, dependency, dataRowInfo);
                    }
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.None;
                editorTable.Symbol = "ProjectPlugInDependencies";
                editorTable.Caption = this.projectSystemHelper.ResTexts.GetText("PlugInDependencies.Caption");
                editorTable.CaptionItems = this.projectSystemHelper.ResTexts.GetText("PlugInDependencies.Captions");
                // An auto-increment key gives every grid row a unique identity even when two rows
                // carry the same ProjectName.
                editorTable.PrimaryKey = new System.Data.DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                // Holds the table row object itself, so ModifyDefinitions can write edits back to
                // exactly the row it came from.
                editorTable.Columns.Add("ModelDefinition", typeof(Row<TcfgPlugInDependenciesColumns>),(string)null);
                editorTable.Columns.Add<string>(PlugInDependenciesConsts.Columns.ProjectName, "", true).DefaultValue = string.Empty;
                editorTable.Columns.Add(PlugInDependenciesConsts.Columns.ProjectGUID, typeof(System.String)).DefaultValue = string.Empty;
                editorTable.Columns.Add(PlugInDependenciesConsts.Columns.ProjectType, typeof(System.String)).DefaultValue = string.Empty;
                editorTable.Columns.Add(PlugInDependenciesConsts.Columns.ProjectVersion, typeof(System.String)).DefaultValue = string.Empty;
                // DateTime.MinValue is the default for both date columns; WriteInModelDefinition
                // stores these column defaults when a grid row has no value for a column.
                editorTable.Columns.Add(PlugInDependenciesConsts.Columns.ProjectLastModified, typeof(System.DateTime)).DefaultValue = System.DateTime.MinValue;
                editorTable.Columns.Add(PlugInDependenciesConsts.Columns.SynchronizationTime, typeof(System.DateTime)).DefaultValue = System.DateTime.MinValue;
                editorTable.Columns.Add(PlugInDependenciesConsts.Columns.RaldeRenVersion, typeof(System.String)).DefaultValue = string.Empty;

                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // ConfigurationDictionary nach der aktuell übergebenen ResTexts
                ConfigurationDictionary dictConfig = new ConfigurationDictionary(projectSystemHelper.ResTexts);
                dictConfig.AddInvisibleConfigurationEntry("UniqueDataRow");
                dictConfig.AddInvisibleConfigurationEntry("ModelDefinition");
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.ProjectName, FieldType.Text, "PlugInDependencies.Column.ProjectName").FrozenColumnIndex = 1;
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.ProjectGUID, FieldType.Text, "PlugInDependencies.Column.ProjectGUID");
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.ProjectType, FieldType.Text, "PlugInDependencies.Column.ProjectType");
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.ProjectVersion, FieldType.Text, "PlugInDependencies.Column.ProjectVersion");
                // Visible order differs from column order: RaldeRenVersion is listed before the
                // two date columns.
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.RaldeRenVersion, FieldType.Text, "PlugInDependencies.Column.RaldeRenVersion");
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.ProjectLastModified, FieldType.DateTime, "PlugInDependencies.Column.ProjectLastModified");
                dictConfig.AddVisibleConfigurationEntry(PlugInDependenciesConsts.Columns.SynchronizationTime, FieldType.DateTime, "PlugInDependencies.Column.SynchronizationTime");
                return dictConfig;
            }

            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TcfgPlugInDependenciesColumns> dependency)
            {
                // The new row is built first but only added to the table when the state check
                // passes, so rows in the Deleted state get no grid row.
                System.Data.DataRow dataRow = editorTable.NewRow();

                if(dependency.State != RaldeRen.DataAccessLayerMdb.Data.RowState.Deleted)
                {
                    this.WriteInDataRow(viewNode, dependency, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }
            internal override void WriteInDataRow(Node viewNode, Row<TcfgPlugInDependenciesColumns> dependency, System.Data.DataRow dataRow)
            {
                if (dependency != null && dataRow != null)
                {
                    dataRow["ModelDefinition"] = dependency;
                    dataRow[PlugInDependenciesConsts.Columns.ProjectName] = dependency[TcfgPlugInDependenciesColumns.ProjectName];
                    dataRow[PlugInDependenciesConsts.Columns.ProjectGUID] = dependency[TcfgPlugInDependenciesColumns.ProjectGUID];
                    dataRow[PlugInDependenciesConsts.Columns.ProjectLastModified] = dependency[TcfgPlugInDependenciesColumns.ProjectLastModified];
                    dataRow[PlugInDependenciesConsts.Columns.ProjectType] = dependency[TcfgPlugInDependenciesColumns.ProjectType];
                    dataRow[PlugInDependenciesConsts.Columns.ProjectVersion] = dependency[TcfgPlugInDependenciesColumns.ProjectVersion];
                    dataRow[PlugInDependenciesConsts.Columns.SynchronizationTime] = dependency[TcfgPlugInDependenciesColumns.SynchronizationTime];
                    dataRow[PlugInDependenciesConsts.Columns.RaldeRenVersion] = dependency[TcfgPlugInDependenciesColumns.RaldeRenVersion];

                }
            }
            internal override void WriteInModelDefinition(Node viewNode, Row<TcfgPlugInDependenciesColumns> dependency, DataRowInfo dataRowInfo)
            {
                // ProjectName is only assigned when the grid value differs; for a row just made by
                // CreateNewDependency the name already matches, so this write is skipped.
                if ((string)dependency[TcfgPlugInDependenciesColumns.ProjectName] !=  (string)dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.ProjectName,string.Empty)) 
                 {
                    dependency[TcfgPlugInDependenciesColumns.ProjectName] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.ProjectName, string.Empty); 
                }

                // Each remaining field falls back to its grid column's default when the grid row
                // has no value; for example, an empty ProjectLastModified is stored as
                // DateTime.MinValue and an empty ProjectGUID as an empty string.
                dependency[TcfgPlugInDependenciesColumns.ProjectGUID] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.ProjectGUID, dataRowInfo.DataRow.Table.Columns[PlugInDependenciesConsts.Columns.ProjectGUID].DefaultValue);
                dependency[TcfgPlugInDependenciesColumns.ProjectType] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.ProjectType, dataRowInfo.DataRow.Table.Columns[PlugInDependenciesConsts.Columns.ProjectType].DefaultValue);
                dependency[TcfgPlugInDependenciesColumns.ProjectVersion] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.ProjectVersion, dataRowInfo.DataRow.Table.Columns[PlugInDependenciesConsts.Columns.ProjectVersion].DefaultValue);
                dependency[TcfgPlugInDependenciesColumns.ProjectLastModified] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.ProjectLastModified, dataRowInfo.DataRow.Table.Columns[PlugInDependenciesConsts.Columns.ProjectLastModified].DefaultValue);
                dependency[TcfgPlugInDependenciesColumns.SynchronizationTime] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.SynchronizationTime, dataRowInfo.DataRow.Table.Columns[PlugInDependenciesConsts.Columns.SynchronizationTime].DefaultValue);
                dependency[TcfgPlugInDependenciesColumns.RaldeRenVersion] = dataRowInfo.GetValue(PlugInDependenciesConsts.Columns.RaldeRenVersion, dataRowInfo.DataRow.Table.Columns[PlugInDependenciesConsts.Columns.RaldeRenVersion].DefaultValue);
            }

            private Row<TcfgPlugInDependenciesColumns> CreateNewDependency(Node viewNode, DataRowInfo dataRowInfo)
            {
                Row<TcfgPlugInDependenciesColumns> dependency = this.tcfgPlugInDependencies.NewRow();

                // Only the name is set here; AddDefinitions fills every other column right after
                // through WriteInModelDefinition.
                dependency[TcfgPlugInDependenciesColumns.ProjectName] = dataRowInfo.Name;

                this.tcfgPlugInDependencies.AddRow(dependency, false);
                return dependency;
            }
            private void DeleteDependencies(List<Row<TcfgPlugInDependenciesColumns>> dependenciesToDelete)
            {
                // Deletes run one at a time in list order, each waited for before the next starts;
                // an exception from one stops the remaining deletes.
                foreach(var roleToDelete in dependenciesToDelete)
                    tcfgPlugInDependencies.DeleteRowAsync(roleToDelete).GetAwaiter().GetResult();
           }
        }
    }
}
