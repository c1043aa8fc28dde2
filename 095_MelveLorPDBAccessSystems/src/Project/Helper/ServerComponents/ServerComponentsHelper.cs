/*
 * Loads and saves the on/off switches of the server components, kept in the "ServerComponents"
 * section of the project's TcfgSystem table, through a one-row editor table. GetParameterForView
 * reads nine flags with false as the fallback and describes them with a localized enumeration
 * entry and hidden bool entries. It then binds the table to the view node and marks it unchanged.
 * SetParameterFromView writes the first row's flags back, applies the node's changes and calls
 * UpdateServerComponents, which adds or removes engine systems by column name. GetSystemType and
 * GetSystemInstance turn a column name into a system type and a new system object for that step.
 */
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Collections;
using System;
using System.Data;

namespace MelveLor.PDB.Access.Systems.Project.Helper.ServerComponents
{
    class ServerComponentsHelper : ParameterHelper<ProjectSystemHelper>
    {
        #region fields
        /// <summary>
        /// Used for localized texts and as the route to the project engine and its system list.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;
        #endregion fields
        /// <summary>
        /// Fetched once from the project file's table container; it must exist before
        /// tcfgSystemHelper can be built around it.
        /// </summary>
        private readonly TcfgSystem tcfgSystem;
        /// <summary>
        /// Bound to the section name "ServerComponents"; ServerProjectsHelper opens the same table
        /// with "ServerProjects" instead.
        /// </summary>
        private TcfgSystemHelper tcfgSystemHelper;
        /// <summary>
        /// Order matters here: the table is resolved through the engine's project file first, and
        /// then wrapped in the section helper that both view methods use.
        /// </summary>
        public ServerComponentsHelper(ProjectSystemHelper systemHelper) : base(systemHelper)
        {
            projectSystemHelper = systemHelper;
            tcfgSystem = projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
            tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, "ServerComponents");
        }
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(projectSystemHelper.ResTexts);

            ConfigurationEntry configurationEntry;

            // This enumeration entry carries a localized name and description for each component
            // value, and unlike the bool entries below it stays visible.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ServerComponents", FieldType.Enumeration); // optional

            // Walks the bit values 1 << 0 through 1 << 8, that is 1, 2, 4, 8, 16, 32, 64, 128 and
            // 256.
            for (int i = 0; i < 9; ++i)
            {
                int shiftNumber = 1 << i;

                // skip hole number
                switch (shiftNumber)
                {
                    case 2:
                    case 4:
                    case 32:
                    case 256:
                        continue;
                    default:
                        break;
                }

                string shiftNumberString = shiftNumber.ToString();

                // The number is the key suffix. For example, 8 reads
                // "ClientConfigurationNode.Parameter.ServerComponents.Name.EnumValue.8" and the
                // matching "Descr" key.
                string localizedName = projectSystemHelper.ResTexts.GetText($"ClientConfigurationNode.Parameter.ServerComponents.Name.EnumValue.{shiftNumberString}");
                string localizedDescription = projectSystemHelper.ResTexts.GetText($"ClientConfigurationNode.Parameter.ServerComponents.Descr.EnumValue.{shiftNumberString}");

                // The entry holding the localized name and description becomes the display value
                // paired with the bit number.
                object value = new ServerComponentsEntry(localizedName, localizedDescription);

                configurationEntry.EnumerationValues.Add(new EnumerationValue(shiftNumber, value));
            }

            // Each flag gets a bool entry with its own resource key and the same name as its
            // column below, and is then hidden so that only the enumeration entry shows.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Language", FieldType.Bool, "ServerComponents.Parameter.Language"); // detached property
            configurationEntry.Visible = false;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Kernel", FieldType.Bool, "ServerComponents.Parameter.Kernel"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Trend", FieldType.Bool, "ServerComponents.Parameter.Trend"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Recipe", FieldType.Bool, "ServerComponents.Parameter.Recipe"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("UserManager", FieldType.Bool, "ServerComponents.Parameter.UserManager"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Logbook", FieldType.Bool, "ServerComponents.Parameter.Logbook"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Supervision", FieldType.Bool, "ServerComponents.Parameter.Supervision"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Alarm", FieldType.Bool, "ServerComponents.Parameter.Alarm"); // detached property
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Redundancy", FieldType.Bool, "ServerComponents.Parameter.Redundancy"); // detached property
            configurationEntry.Visible = false;


            // Create EditorTable and configure it.
            EditorTable serverComponentsParameters = new EditorTable
            {
                Configuration = configurationDictionary,
                Symbol = "ProjectConfigurationSystems",
                CaptionItems = projectSystemHelper.ResTexts.GetText("ServerComponents.Caption"),
                PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerComponentsConfigurationNode"
            };
            // Add necessary columns.
            serverComponentsParameters.Columns.Add<Boolean>("Kernel", false, false);
            // Together with Kernel above, these nine names are also the keys read and written in
            // TcfgSystem and the names GetSystemType switches on, so renaming one means changing
            // all of those places.
            serverComponentsParameters.Columns.Add<Boolean>("Language", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("Trend", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("Recipe", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("UserManager", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("Logbook", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("Alarm", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("Supervision", false, false);
            serverComponentsParameters.Columns.Add<Boolean>("Redundancy", false, false);
            // Add the Data to the Table
            DataRow serverComponentsParametersRow = serverComponentsParameters.NewRow();
            // The row is attached to the table before its cells are filled; NewRow alone only
            // creates a detached row.
            serverComponentsParameters.Rows.Add(serverComponentsParametersRow);
            serverComponentsParametersRow["Kernel"] = tcfgSystemHelper.GetValue("Kernel", false);
            serverComponentsParametersRow["Language"] = tcfgSystemHelper.GetValue("Language", false);
            serverComponentsParametersRow["Alarm"] = tcfgSystemHelper.GetValue("Alarm", false);
            serverComponentsParametersRow["Trend"] = tcfgSystemHelper.GetValue("Trend", false);
            serverComponentsParametersRow["Recipe"] = tcfgSystemHelper.GetValue("Recipe", false);
            serverComponentsParametersRow["UserManager"] = tcfgSystemHelper.GetValue("UserManager", false);
            serverComponentsParametersRow["Logbook"] = tcfgSystemHelper.GetValue("Logbook", false);
            serverComponentsParametersRow["Supervision"] = tcfgSystemHelper.GetValue("Supervision", false);
            serverComponentsParametersRow["Redundancy"] = tcfgSystemHelper.GetValue("Redundancy", false);
            // Bind to viewNode
            serverComponentsParameters.ParentNode = viewNode;
            // Set to inital state.
            serverComponentsParameters.AcceptChanges();
            // Configuration changes are done - recalculate for us optimized.
            serverComponentsParameters.EndInit();

            return serverComponentsParameters;
        }
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Prove invocation.
            if (editorTable != null && editorTable.Rows.Count != 0)
            {
                // Only the first row is read, and a null or empty table is ignored entirely. Every
                // cell must hold a bool, because a DBNull value would make the cast throw
                // InvalidCastException.
                DataRow row = editorTable.Rows[0];

                tcfgSystemHelper.SetValue("Kernel", (Boolean)row["Kernel"]);
                tcfgSystemHelper.SetValue("Language", (Boolean)row["Language"]);
                tcfgSystemHelper.SetValue("Alarm", (Boolean)row["Alarm"]);
                tcfgSystemHelper.SetValue("Trend", (Boolean)row["Trend"]);
                tcfgSystemHelper.SetValue("Recipe", (Boolean)row["Recipe"]);
                tcfgSystemHelper.SetValue("UserManager", (Boolean)row["UserManager"]);
                tcfgSystemHelper.SetValue("Logbook", (Boolean)row["Logbook"]);
                tcfgSystemHelper.SetValue("Supervision", (Boolean)row["Supervision"]);
                tcfgSystemHelper.SetValue("Redundancy", (Boolean)row["Redundancy"]);

                // Runs before UpdateServerComponents, which takes its flags from the node's
                // parameter data page rather than from editorTable.
                viewNode.ApplyChanges();
                UpdateServerComponents(viewNode);
            }
        }

        /// <summary>
        /// Makes the engine's system list follow the stored flags. For each column of the page's
        /// Parameter table, an enabled flag adds a system that is not yet present, and a disabled
        /// flag removes one that is present, so repeated calls change nothing further.
        /// </summary>
        private void UpdateServerComponents(Node node)
        {
            SystemDataPage systemDataPage = projectSystemHelper.ProjectSystem.GetDataPage(node.Key, EditorTableTypes.Parameter);
            // Assumes the parameter page has at least one row; only row 0 is read, and each of its
            // cells is cast to bool.
            DataRow row = systemDataPage.Parameter.Rows[0];

            // change systems inside engine
            foreach (DataColumn column in systemDataPage.Parameter.Columns)
            {
                var systemType = this.GetSystemType(column.ColumnName);
                bool isEnabled = (bool)row[column];
                switch (systemType)
                {
                    // Unknown names, Kernel and Language are never added or removed here.
                    case SystemTypes.Unkown:
                    case SystemTypes.Kernel:
                    case SystemTypes.Language:
                        break; // read only
                    default:
                        // For example, a checked Logbook maps to SystemTypes.Logging, and if the
                        // engine lacks it a new LoggingSystem is added; an unchecked Logbook
                        // removes an existing Logging entry.
                        if (isEnabled)
                        {
                            if (!projectSystemHelper.ProjectSystem.ProjectEngine.Systems.Contains(systemType))
                            {
                                projectSystemHelper.ProjectSystem.ProjectEngine.Systems.Add(systemType, this.GetSystemInstance(column.ColumnName));
                            }
                        }
                        else
                        {
                            if (projectSystemHelper.ProjectSystem.ProjectEngine.Systems.Contains(systemType))
                            {
                                projectSystemHelper.ProjectSystem.ProjectEngine.Systems.Remove(systemType);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a column name to its system type. Logbook yields SystemTypes.Logging, and any
        /// unmatched name yields SystemTypes.Unkown, which UpdateServerComponents skips.
        /// </summary>
        private SystemTypes GetSystemType(string name)
        {
            switch (name)
            {
                case "Alarm":
                    return SystemTypes.Alarm;
                case "Language":
                    return SystemTypes.Language;
                case "Recipe":
                    return SystemTypes.Recipe;
                case "UserManager":
                    return SystemTypes.UserManager;
                case "Kernel":
                    return SystemTypes.Kernel;
                case "Trend":
                    return SystemTypes.Trend;
                case "Logbook":
                    return SystemTypes.Logging;
                case "Supervision":
                    return SystemTypes.Supervision;
                case "Redundancy":
                    return SystemTypes.Redundancy;
                default:
                    return SystemTypes.Unkown;
            }
        }

        /// <summary>
        /// Creates a new system bound to the project engine. UserManager gives a SecuritySystem,
        /// Logbook a LoggingSystem, and Alarm, Recipe and Trend their like-named classes; any other
        /// name returns null.
        /// </summary>
        private ISystem GetSystemInstance(string name)
        {
            switch (name)
            {
                case "Alarm":
                    return new AlarmSystem(projectSystemHelper.ProjectSystem.ProjectEngine);
                case "Recipe":
                    return new RecipeSystem(projectSystemHelper.ProjectSystem.ProjectEngine);
                case "UserManager":
                    return new SecuritySystem(projectSystemHelper.ProjectSystem.ProjectEngine);
                case "Trend":
                    return new TrendSystem(projectSystemHelper.ProjectSystem.ProjectEngine);
                case "Logbook":
                    return new LoggingSystem(projectSystemHelper.ProjectSystem.ProjectEngine);
                default:
                    return null;
            }
        }
    }
}
