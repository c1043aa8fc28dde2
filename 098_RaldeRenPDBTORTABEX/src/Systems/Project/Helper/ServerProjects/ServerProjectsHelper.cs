/*
 * Converts the project's client configuration and its per-subsystem multi-server settings into a
 * single-row editor table, and writes an edited row back. GetParameterEditorTableFromProjectFile
 * first builds a configuration dictionary that describes each editable entry. It then declares
 * typed columns whose defaults come from a default-constructed ClientConfig, fills one row from
 * NewPdbProjectSystem.ClientConfig and ProjectSystem, and accepts the changes.
 * SetParameterEditorTableToProjectFile reads the same column names back into the same targets. The
 * column names must therefore match across the dictionary, the column declarations, the row fill
 * and the write-back. A mismatch in any one of these breaks the round trip for that field.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerComponents;
using Columns = RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerProject.ServerProjectsConsts.Columns;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerProjects
{
    internal class ServerProjectsHelper : IDataConnectParameter
    {
        /// <summary>
        /// Gives access to resource texts, to ProjectSystem (multi-server settings per subsystem)
        /// and to NewPdbProjectSystem (the client configuration); every read and write in this
        /// class goes through it.
        /// </summary>
        private readonly ProjectSystemHelper projectSystemHelper;
        private readonly ServerProjectConfig serverProjectConfigTypeDefaultValues = new ServerProjectConfig();
        /// <summary>
        /// Default-constructed ClientConfig whose two boolean properties serve as the column
        /// defaults and as the fallbacks when reading the row back, so both directions use the same
        /// defaults.
        /// </summary>
        private readonly ClientConfig clientConfigDefaultValues = new ClientConfig();

        public ServerProjectsHelper(ProjectSystemHelper projectSystemHelper)
        {
	        this.projectSystemHelper = projectSystemHelper;
        }

        #region Convert between Pdb-Projectfile and EditorTable for Parameter
        public MelveLor.PDB.EditorTable GetParameterEditorTableFromProjectFile(MelveLor.PDB.Node pdbNode)
        {
            // Each entry added here describes how one column is presented; its key must equal a
            // column name declared further down.
            MelveLor.PDB.Collections.ConfigurationDictionary projectConfigurationDict = new MelveLor.PDB.Collections.ConfigurationDictionary(this.projectSystemHelper.ResTexts);
            // The two boolean flags are plain visible entries. The server-name entries below are
            // created through ProjectSystem's multi-server helper, and each returned entry then
            // gets a clipboard name from the resource texts.
            projectConfigurationDict.AddVisibleConfigurationEntry("IsMultiServer", MelveLor.PDB.Collections.FieldType.Boolean, "ServerProjectsConfigurationNode.Parameter.MultiServer");
            projectConfigurationDict.AddVisibleConfigurationEntry("UseDefaultServerNameAsPrefix", MelveLor.PDB.Collections.FieldType.Boolean, "ServerProjectsConfigurationNode.Parameter.UseDefaultServerNameAsPrefix");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, "DefaultServerName", null).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.DefaultServerName");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.UserServerName, null).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.CentralUserManagementServerName");
            // The six per-subsystem default-server entries pass an extra true argument that the
            // user-management and default-server-name entries do not.
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.DefaultServerVariables, null, true).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.VariableSystemDefaultServerName");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.DefaultServerTexts, null, true).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.TextSystemDefaultServerName");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.DefaultServerAlarms, null, true).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.AlarmSystemDefaultServerName");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.DefaultServerTrends, null, true).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.TrendSystemDefaultServerName");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.DefaultServerRecipes, null, true).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.RecipeSystemDefaultServerName");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.DefaultServerLogging, null, true).ClipboardName = this.projectSystemHelper.ResTexts.GetClipboardName("ServerProjectsConfigurationNode.Parameter.LoggingSystemDefaultServerName");
            // The two filter entries pass "NoFilter" as the second argument instead of null, and
            // they get no clipboard name.
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.FilterServerNamesAlarms, "NoFilter");
            this.projectSystemHelper.ProjectSystem.AddMultiServerConfigurationEntry(projectConfigurationDict, Columns.FilterServerNamesLogging, "NoFilter");

            MelveLor.PDB.EditorTable clientConfigurationTable = new MelveLor.PDB.EditorTable
            {
                Configuration = projectConfigurationDict,
                Symbol = "ProjectConfigurationClient",
                CaptionItems = this.projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Caption"),
                PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode"
            };

            // Boolean defaults come from clientConfigDefaultValues, name columns default to empty
            // strings, and each filter column gets its own new empty list as its default.
            clientConfigurationTable.Columns.Add("IsMultiServer", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.MultipleServerEnabled;
            clientConfigurationTable.Columns.Add("UseDefaultServerNameAsPrefix", typeof(bool)).DefaultValue = this.clientConfigDefaultValues.UseDefaultServerNameAsPrefix;
            clientConfigurationTable.Columns.Add("DefaultServerName", typeof(string)).DefaultValue = "";
            clientConfigurationTable.Columns.Add(Columns.UserServerName, typeof(string)).DefaultValue = "";
            clientConfigurationTable.Columns.Add(Columns.FilterServerNamesAlarms, typeof(List<string>)).DefaultValue = new List<string>();
            clientConfigurationTable.Columns.Add(Columns.FilterServerNamesLogging, typeof(List<string>)).DefaultValue = new List<string>();
            clientConfigurationTable.Columns.Add(Columns.DefaultServerVariables, typeof(string)).DefaultValue = string.Empty;
            clientConfigurationTable.Columns.Add(Columns.DefaultServerTexts, typeof(string)).DefaultValue = string.Empty;
            clientConfigurationTable.Columns.Add(Columns.DefaultServerAlarms, typeof(string)).DefaultValue = string.Empty;
            clientConfigurationTable.Columns.Add(Columns.DefaultServerTrends, typeof(string)).DefaultValue = string.Empty;
            clientConfigurationTable.Columns.Add(Columns.DefaultServerRecipes, typeof(string)).DefaultValue = string.Empty;
            clientConfigurationTable.Columns.Add(Columns.DefaultServerLogging, typeof(string)).DefaultValue = string.Empty;
            // Exactly one row is created, which matches the check in
            // SetParameterEditorTableToProjectFile that only writes back a table with exactly one
            // row.
            var dataRow = clientConfigurationTable.NewRow();
            clientConfigurationTable.Rows.Add(dataRow);
            // Fill the data row with values.
            dataRow["IsMultiServer"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerEnabled;
            dataRow["UseDefaultServerNameAsPrefix"] = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.UseDefaultServerNameAsPrefix;
            // When no default server name is stored, the first server project is shown instead,
            // or an empty name when there is no server project.
            dataRow["DefaultServerName"] = string.IsNullOrEmpty(this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DefaultServerName) ? (this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs.Count > 0 ? this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs[0].Name : "") : this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DefaultServerName;
            // Subsystems are keyed by the enum member's name as a string, so renaming a
            // RemRaldeRenServers member changes the key that is read and written.
            dataRow[Columns.UserServerName] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.CentralUserManagement.ToString());
            // Alarms and logging each appear twice: once as a server filter list read with
            // GetMultipleServerSystemConfigServers, and once as a single default server, both
            // under the same subsystem key.
            dataRow[Columns.FilterServerNamesAlarms] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigServers(RemRaldeRenServers.AlarmSystem.ToString());
            dataRow[Columns.FilterServerNamesLogging] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigServers(RemRaldeRenServers.LoggingServer.ToString());
            dataRow[Columns.DefaultServerVariables] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.VariableSystem.ToString());
            dataRow[Columns.DefaultServerTexts] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.ResourceSystem.ToString());
            dataRow[Columns.DefaultServerAlarms] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.AlarmSystem.ToString());
            dataRow[Columns.DefaultServerTrends] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.TrendServer.ToString());
            dataRow[Columns.DefaultServerRecipes] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.RecipeSystem.ToString());
            dataRow[Columns.DefaultServerLogging] = this.projectSystemHelper.ProjectSystem.GetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.LoggingServer.ToString());

            // Marks the filled values as the table's original state, so the values loaded from the
            // project are not seen as pending edits.
            clientConfigurationTable.AcceptChanges();

            return clientConfigurationTable;
        }

        /// <summary>
        /// Writes the row back into ClientConfig and ProjectSystem under the same column names and
        /// subsystem keys used when reading. A null table, or one with zero rows or more than one
        /// row, leaves the project untouched.
        /// </summary>
        public void SetParameterEditorTableToProjectFile(MelveLor.PDB.Node pdbNode, MelveLor.PDB.EditorTable editorTable)
        {
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                var dataRow = editorTable.Rows[0];
                // The two booleans fall back to the ClientConfig defaults when the value cannot be
                // read as typed; the string and list columns are read with GetValue and cast, with
                // no fallback.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.MultipleServerEnabled = dataRow.GetValueTyped("IsMultiServer", this.clientConfigDefaultValues.MultipleServerEnabled);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.UseDefaultServerNameAsPrefix = dataRow.GetValueTyped("UseDefaultServerNameAsPrefix", this.clientConfigDefaultValues.UseDefaultServerNameAsPrefix);
                // The row value is stored as it stands. A name that was only shown as the
                // first-project fallback is therefore saved as the explicit default server name.
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.DefaultServerName = (string)dataRow.GetValue<string>("DefaultServerName");
                // The setters mirror the getters used to fill the row. A value written under one
                // subsystem key here is what GetParameterEditorTableFromProjectFile reads under
                // that key next time.
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.CentralUserManagement.ToString(), (string)dataRow.GetValue<string>(Columns.UserServerName));
                // Filter lists are written with SetMultipleServerSystemConfigServers, the
                // counterpart of the list getter, and not with the default-server setter.
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigServers(RemRaldeRenServers.AlarmSystem.ToString(), (List<string>)dataRow.GetValue<string>(Columns.FilterServerNamesAlarms));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigServers(RemRaldeRenServers.LoggingServer.ToString(), (List<string>)dataRow.GetValue<string>(Columns.FilterServerNamesLogging));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.VariableSystem.ToString(), (string)dataRow.GetValue<string>(Columns.DefaultServerVariables));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.ResourceSystem.ToString(), (string)dataRow.GetValue<string>(Columns.DefaultServerTexts));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.AlarmSystem.ToString(), (string)dataRow.GetValue<string>(Columns.DefaultServerAlarms));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.TrendServer.ToString(), (string)dataRow.GetValue<string>(Columns.DefaultServerTrends));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.RecipeSystem.ToString(), (string)dataRow.GetValue<string>(Columns.DefaultServerRecipes));
                this.projectSystemHelper.ProjectSystem.SetMultipleServerSystemConfigDefaultServer(RemRaldeRenServers.LoggingServer.ToString(), (string)dataRow.GetValue<string>(Columns.DefaultServerLogging));
            }
        }
        #endregion
    }
}
