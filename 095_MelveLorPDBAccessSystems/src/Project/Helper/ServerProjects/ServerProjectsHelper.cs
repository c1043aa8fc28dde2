/*
 * Shows and stores the multi-server client settings, kept in the "ServerProjects" section of the
 * project's TcfgSystem table, as a one-row editor table. GetParameterForView declares two bool
 * entries and ten enumeration entries, whose choices AddServerProjectEnumerationValues builds from
 * the view node's child nodes. It then creates twelve columns with defaults and loads each stored
 * value, using the column default as fallback. SetParameterFromView writes all twelve values back
 * with the same fallbacks. Unlike ServerComponentsHelper, saving here does not touch the engine's
 * system list.
 */
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Collections;
using System.Data;

namespace MelveLor.PDB.Access.Systems.Project.Helper.ServerProjects
{
    class ServerProjectsHelper : ParameterHelper<ProjectSystemHelper>
    {
        #region fields
        /// <summary>
        /// Used for resource texts and as the route to the project engine's table container.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;
        #endregion fields
        /// <summary>
        /// Resolved once in the constructor; it must exist before tcfgSystemHelper is built around
        /// it.
        /// </summary>
        private readonly TcfgSystem tcfgSystem;
        /// <summary>
        /// Bound to the section name "ServerProjects"; ServerComponentsHelper opens the same table
        /// with "ServerComponents".
        /// </summary>
        private TcfgSystemHelper tcfgSystemHelper;

        /// <summary>
        /// Follows the same setup order as ServerComponentsHelper: resolve the TcfgSystem table
        /// through the engine's project file, then wrap it for this section.
        /// </summary>
        public ServerProjectsHelper(ProjectSystemHelper systemHelper) : base(systemHelper)
        {
            projectSystemHelper = systemHelper;
            tcfgSystem = projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
            tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, "ServerProjects");
        }
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(projectSystemHelper.ResTexts);

            // bool
            configurationDictionary.AddVisibleConfigurationEntry("IsMultiServer", FieldType.Bool, "ServerProjectsConfigurationNode.Parameter.MultiServer");
            // Only these two entries are plain booleans; the remaining entries list server
            // projects to choose from.
            configurationDictionary.AddVisibleConfigurationEntry("UseDefaultServerNameAsPrefix", FieldType.Bool, "ServerProjectsConfigurationNode.Parameter.UseDefaultServerNameAsPrefix");

            // enumeration
            ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerName", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.DefaultServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("UserServerName", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.CentralUserManagementServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerVariables", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.VariableSystemDefaultServerName");
            // Each per-system default gets an extra first choice that stores string.Empty and
            // shows the DefaultServer text. For example, with child nodes Server1 and Server2 the
            // choices are that empty entry, then Server1, then Server2.
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, false, true);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerTexts", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.TextSystemDefaultServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, false, true);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerAlarms", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.AlarmSystemDefaultServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, false, true);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerTrends", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.TrendSystemDefaultServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, false, true);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerRecipes", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.RecipeSystemDefaultServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, false, true);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultServerLogging", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.LoggingSystemDefaultServerName");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, false, true);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("FilterServerNamesAlarms", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.FilterServerNamesAlarms");
            // The two filters instead start with an empty choice showing the NoFilter text,
            // followed by the server projects.
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, true, false);

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("FilterServerNamesLogging", FieldType.Enumeration, "ServerProjectsConfigurationNode.Parameter.FilterServerNamesLogging");
            this.AddServerProjectEnumerationValues(viewNode, configurationEntry, true, false);

            // Create EditorTable and configure it.
            EditorTable clientRuntimeParameters = new EditorTable
            {
                Configuration = configurationDictionary,
                Symbol = "ProjectConfigurationClient",
                CaptionItems = projectSystemHelper.ResTexts.GetText("ClientConfigurationNode.Caption"),
                PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode"
            };
            // Add necessary columns.
            clientRuntimeParameters.Columns.Add("IsMultiServer", typeof(bool)).DefaultValue = false;
            // The defaults live on the columns so that reading and writing share one fallback per
            // setting. A missing DefaultServerName reads as "Server1", and SetParameterFromView
            // passes that same "Server1" when writing.
            clientRuntimeParameters.Columns.Add("UseDefaultServerNameAsPrefix", typeof(bool)).DefaultValue = false;
            clientRuntimeParameters.Columns.Add("DefaultServerName", typeof(string)).DefaultValue = "Server1";
            clientRuntimeParameters.Columns.Add("UserServerName", typeof(string)).DefaultValue = "Server1";
            clientRuntimeParameters.Columns.Add("FilterServerNamesAlarms", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("FilterServerNamesLogging", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("DefaultServerVariables", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("DefaultServerTexts", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("DefaultServerAlarms", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("DefaultServerTrends", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("DefaultServerRecipes", typeof(string)).DefaultValue = string.Empty;
            clientRuntimeParameters.Columns.Add("DefaultServerLogging", typeof(string)).DefaultValue = string.Empty;

            //Add the Data to the Table
            DataRow clientRuntimeParametersRow = clientRuntimeParameters.NewRow();
            // NewRow fills the cells from the column defaults, and the stored values read below
            // then overwrite them.
            clientRuntimeParameters.Rows.Add(clientRuntimeParametersRow);
            // client filter config data
            clientRuntimeParametersRow["IsMultiServer"] = tcfgSystemHelper.GetValue("IsMultiServer", clientRuntimeParametersRow.Table.Columns["IsMultiServer"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerName"] = tcfgSystemHelper.GetValue("DefaultServerName", clientRuntimeParametersRow.Table.Columns["DefaultServerName"].DefaultValue);
            clientRuntimeParametersRow["UseDefaultServerNameAsPrefix"] = tcfgSystemHelper.GetValue("UseDefaultServerNameAsPrefix", clientRuntimeParametersRow.Table.Columns["UseDefaultServerNameAsPrefix"].DefaultValue);
            clientRuntimeParametersRow["UserServerName"] = tcfgSystemHelper.GetValue("UserServerName", clientRuntimeParametersRow.Table.Columns["UserServerName"].DefaultValue);
            clientRuntimeParametersRow["FilterServerNamesAlarms"] = tcfgSystemHelper.GetValue("FilterServerNamesAlarms", clientRuntimeParametersRow.Table.Columns["FilterServerNamesAlarms"].DefaultValue);
            clientRuntimeParametersRow["FilterServerNamesLogging"] = tcfgSystemHelper.GetValue("FilterServerNamesLogging", clientRuntimeParametersRow.Table.Columns["FilterServerNamesLogging"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerVariables"] = tcfgSystemHelper.GetValue("DefaultServerVariables", clientRuntimeParametersRow.Table.Columns["DefaultServerVariables"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerTexts"] = tcfgSystemHelper.GetValue("DefaultServerTexts", clientRuntimeParametersRow.Table.Columns["DefaultServerTexts"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerAlarms"] = tcfgSystemHelper.GetValue("DefaultServerAlarms", clientRuntimeParametersRow.Table.Columns["DefaultServerAlarms"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerTrends"] = tcfgSystemHelper.GetValue("DefaultServerTrends", clientRuntimeParametersRow.Table.Columns["DefaultServerTrends"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerRecipes"] = tcfgSystemHelper.GetValue("DefaultServerRecipes", clientRuntimeParametersRow.Table.Columns["DefaultServerRecipes"].DefaultValue);
            clientRuntimeParametersRow["DefaultServerLogging"] = tcfgSystemHelper.GetValue("DefaultServerLogging", clientRuntimeParametersRow.Table.Columns["DefaultServerLogging"].DefaultValue);
            // Bind to viewNode
            clientRuntimeParameters.ParentNode = viewNode;
            // Set to inital state.
            clientRuntimeParameters.AcceptChanges();
            // Configuration changes are done - recalculate for us optimized.
            clientRuntimeParameters.EndInit();

            return clientRuntimeParameters;
        }
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Prove invocation.
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                DataRow row = editorTable.Rows[0];

                // Each default is cast to its column's declared type, bool or string, so declaring
                // a column with another type would make this cast throw InvalidCastException.
                tcfgSystemHelper.SetValue("IsMultiServer", row.GetValue("IsMultiServer", (bool)row.Table.Columns["IsMultiServer"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerName", row.GetValue("DefaultServerName", (string)row.Table.Columns["DefaultServerName"].DefaultValue));
                tcfgSystemHelper.SetValue("UseDefaultServerNameAsPrefix", row.GetValue("UseDefaultServerNameAsPrefix", (bool)row.Table.Columns["UseDefaultServerNameAsPrefix"].DefaultValue));
                tcfgSystemHelper.SetValue("UserServerName", row.GetValue("UserServerName", (string)row.Table.Columns["UserServerName"].DefaultValue));
                tcfgSystemHelper.SetValue("FilterServerNamesAlarms", row.GetValue("FilterServerNamesAlarms", (string)row.Table.Columns["FilterServerNamesAlarms"].DefaultValue));
                tcfgSystemHelper.SetValue("FilterServerNamesLogging", row.GetValue("FilterServerNamesLogging", (string)row.Table.Columns["FilterServerNamesLogging"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerVariables", row.GetValue("DefaultServerVariables", (string)row.Table.Columns["DefaultServerVariables"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerTexts", row.GetValue("DefaultServerTexts", (string)row.Table.Columns["DefaultServerTexts"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerAlarms", row.GetValue("DefaultServerAlarms", (string)row.Table.Columns["DefaultServerAlarms"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerTrends", row.GetValue("DefaultServerTrends", (string)row.Table.Columns["DefaultServerTrends"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerRecipes", row.GetValue("DefaultServerRecipes", (string)row.Table.Columns["DefaultServerRecipes"].DefaultValue));
                tcfgSystemHelper.SetValue("DefaultServerLogging", row.GetValue("DefaultServerLogging", (string)row.Table.Columns["DefaultServerLogging"].DefaultValue));
            }
        }
        /// <summary>
        /// Appends choices in a fixed order: the NoFilter entry, then the DefaultServer entry, then
        /// one entry per child node. Both optional entries store string.Empty as their value, and
        /// the shown calls set at most one of the two flags.
        /// </summary>
        private void AddServerProjectEnumerationValues(Node parentNode, ConfigurationEntry configurationEntry, bool addNoFilter = false, bool addDefaultServer = false)
        {
            if (addNoFilter)
            {
                configurationEntry.EnumerationValues.Add(new EnumerationValue(string.Empty, this.projectSystemHelper.ResTexts.GetText("ClientConfiguration.Identifires.MultiServer.NoFilter")));
            }
            if (addDefaultServer)
            {
                configurationEntry.EnumerationValues.Add(new EnumerationValue(string.Empty, this.projectSystemHelper.ResTexts.GetText("ClientConfiguration.Identifires.MultiServer.DefaultServer")));
            }

            // Each child's Text serves as both the stored value and the displayed label. With no
            // children only the optional entries remain, and children that share a Text produce
            // repeated choices.
            foreach (Node serverProject in parentNode.Children)
            {
                configurationEntry.EnumerationValues.Add(new EnumerationValue(serverProject.Text, serverProject.Text));
            }
        }
    }
}
