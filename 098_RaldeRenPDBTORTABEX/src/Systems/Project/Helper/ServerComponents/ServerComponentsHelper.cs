/*
 * Builds and applies a one-row editor table that switches the project's server components on and
 * off. GetParameterEditorTableFromProjectFile builds a configuration dictionary with a Set entry
 * of component flags and hidden Boolean entries, adds seven bool columns, and fills the single row
 * from ServerConfig.ServerComponents. Each component name is mapped through GetOldServerName to a
 * column name. SetParameterEditorTableToProjectFile reads that row back, writes Active to each
 * component, and keeps DBConnect.Systems in step. Switching a component on registers a system
 * instance and inserts its text group view nodes; switching it off removes the system and its node
 * in the language system.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerComponents
{
    /// <summary>
    /// <para>Helperklasse für Serverbausteine</para>
    /// </summary>
    internal class ServerComponentsHelper : IDataConnectParameter
    {
        /// <summary>
        /// <para>Instanz von <see cref="ProjectSystemHelper"/>.</para>
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;

        /// <summary>
        /// <para>Developmentsprache ohne Ländercode.</para>
        /// </summary>
        private RaldeRen.ProjectFileModel.Language developerLanguage;

        /// <summary>
        /// <para>Konstruktor</para>
        /// </summary>
        /// <param name="projectSystemHelper">Übergabe-Parameter: projektsystemhelper.</param>
        public ServerComponentsHelper(ProjectSystemHelper projectSystemHelper)
        {
            // The helper is stored before the next line runs, because resolving the language reads
            // both ProjectSystem.DBConnect and NewPdbProjectSystem.GlobalConfig through it.
            this.projectSystemHelper = projectSystemHelper;
            // The language is looked up once, from the Lcid in GlobalConfig at construction time;
            // a later change of that Lcid is not reflected in this field.
            this.developerLanguage = GlobalFunctions.GetLanguageByLcid(this.projectSystemHelper.ProjectSystem.DBConnect, this.projectSystemHelper.NewPdbProjectSystem.GlobalConfig.Lcid);
        }

        /// <summary>
        /// <para>Entwicklungssprache ohne Ländercode.</para>
        /// </summary>
        public RaldeRen.ProjectFileModel.Language DeveloperLanguage
        {
            // Returns the value cached by the constructor without looking it up again.
            get { return this.developerLanguage; }
        }

        /// <summary>
        /// <para>Gibt den <see cref="EditorTable"/> Datensatz des projektbezogenen Servicebausteins von der Projektdatei zurück.</para>
        /// </summary>
        /// <param name="viewNode">Übergabe-Parameter: viewNode.</param>
        /// <returns>Serverbausteine Konfigurationsliste-editorTable</returns>
        public MelveLor.PDB.EditorTable GetParameterEditorTableFromProjectFile(MelveLor.PDB.Node viewNode)
        {
            // The dictionary gets the helper's ResTexts, the same resource source used below for
            // names, descriptions and the caption.
            MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(this.projectSystemHelper.ResTexts);

            // The Set entry starts empty; the loop below fills its EnumerationValues with
            // single-bit flags.
            MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ServerComponents", MelveLor.PDB.Collections.FieldType.Set);
            // Runs nine times, for i from 0 to 8.
            for (int i = 0; i < 9; i++)
            {
                // Produces the bit values 1, 2, 4, 8, 16, 32, 64, 128 and 256. The cases below
                // skip 2, 4, 32 and 256, and the default branch skips 8. So only 1, 16, 64 and 128
                // become enumeration values.
                int enumValue = 1 << i;
                switch (enumValue)
                {
                    case 2:
                        continue;
                    case 4:
                        continue;
                    case 32:
                        continue;
                    case 256:
                        continue;
                    default:
                        if (enumValue != 8)
                        {
                            // The resource key ends in the decimal flag value; for enumValue 16 it
                            // is the Name key ending in "EnumValue.16", and the description key on
                            // the next line is built the same way.
                            string name = this.projectSystemHelper.ResTexts.GetText(@"ClientConfigurationNode.Parameter.ServerComponents.Name.EnumValue." + (enumValue).ToString());
                            string descr = this.projectSystemHelper.ResTexts.GetText(@"ClientConfigurationNode.Parameter.ServerComponents.Descr.EnumValue." + (enumValue).ToString());
                            // Each enumeration value pairs its flag with a ServerComponentsEntry
                            // carrying the name and description text looked up above.
                            configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(enumValue, new MelveLor.PDB.Collections.ServerComponentsEntry(name, descr)));
                        }
                        break;
                }
            }

            // Each Boolean entry is created through AddVisibleConfigurationEntry with a resource
            // key and then set to Visible = false. The entries stay in the dictionary but are
            // hidden; the bool columns added further down hold their values.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Language", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Language");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Kernel", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Kernel");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Trend", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Trend");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Recipe", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Recipe");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("UserManager", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.UserManager");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Logbook", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Logbook");
            configurationEntry.Visible = false;
            // Supervision, and Redundancy below, get configuration entries but no column among the
            // seven added later. Their values are therefore never filled from, or written back to,
            // the project file here.
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Supervision", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Supervision");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Alarm", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Alarm");
            configurationEntry.Visible = false;
            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Redundancy", MelveLor.PDB.Collections.FieldType.Boolean, @"ServerComponents.Parameter.Redundancy");
            configurationEntry.Visible = false;

            // The table carries the configuration dictionary, a symbol and a caption from
            // ResTexts.
            MelveLor.PDB.EditorTable editorTable = new MelveLor.PDB.EditorTable();
            editorTable.Configuration = configurationDictionary;
            editorTable.Symbol = @"ProjectConfigurationSystems";
            editorTable.CaptionItems = this.projectSystemHelper.ResTexts.GetText(@"ServerComponents.Caption");
            // The property object type is given as a string, so renaming or moving that class is
            // not checked by the compiler.
            editorTable.PropertyObjectTypeName = @"MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerComponentsConfigurationNode";

            // These column names must equal what GetOldServerName returns, because reading and
            // writing match components to columns by that name.
            editorTable.Columns.Add<bool>("Language", false, false);
            editorTable.Columns.Add<bool>("Kernel", false, false);
            editorTable.Columns.Add<bool>("Trend", false, false);
            editorTable.Columns.Add<bool>("Recipe", false, false);
            editorTable.Columns.Add<bool>("UserManager", false, false);
            editorTable.Columns.Add<bool>("Logbook", false, false);
            editorTable.Columns.Add<bool>("Alarm", false, false);

            // Exactly one row is created and added before it is filled; all component states live
            // in this single row.
            DataRow dataRow = editorTable.NewRow();
            editorTable.Rows.Add(dataRow);
            // A component whose mapped name has no column is skipped. For example,
            // "VariableServer" maps to "Kernel" and fills that column. An unknown name passes
            // through unchanged and is used only if a column of that exact name exists.
            foreach (RaldeRen.ProjectFileModel.ServerComponent serverComponent in this.projectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents)
            {
                if (dataRow.Table.Columns.Contains(this.GetOldServerName(serverComponent.Name)))
                {
                    // The cell receives the component's Active flag.
                    dataRow[this.GetOldServerName(serverComponent.Name)] = serverComponent.Active;
                }
            }

            return editorTable;
        }

        /// <summary>
        /// <para>Schreibt einen <see cref="EditorTable"/> Datensatz mit den Sollparametern des projektbezogenen Servicebausteins auf die Projektdatei zurück.</para>
        /// </summary>
        /// <param name="viewNode">Übergabe-Parameter: viewNode.</param>
        /// <param name="editorTable">Übergabe-Parameter: editorTable.</param>
        public void SetParameterEditorTableToProjectFile(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // A null or row-less table leaves the project untouched, and ApplyChanges is then not
            // called either.
            if (editorTable != null && editorTable.Rows.Count != 0)
            {
                // Only the first row is read, matching the single row built by
                // GetParameterEditorTableFromProjectFile.
                DataRow dataRow = editorTable.Rows[0];
                // Components are matched to columns by the same GetOldServerName mapping used when
                // the table was filled.
                foreach (RaldeRen.ProjectFileModel.ServerComponent serverComponent in this.projectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents)
                {
                    if (dataRow.Table.Columns.Contains(this.GetOldServerName(serverComponent.Name)))
                    {
                        // The cast expects a bool in the cell; a DBNull value would make the
                        // unboxing throw InvalidCastException.
                        serverComponent.Active = (bool)dataRow[this.GetOldServerName(serverComponent.Name)];

                        // The system type is derived from the mapped name. For example,
                        // "UserManagerServer" maps to "UserManager" and then to SecuritySystem.
                        MelveLor.PDB.SystemTypes systemType = this.GetSystemType(this.GetOldServerName(serverComponent.Name));
                        if (serverComponent.Active)
                        {
                            // Registration happens only when the type is not yet in Systems, so an
                            // already active component is not registered twice or reinitialised.
                            if (!this.projectSystemHelper.ProjectSystem.DBConnect.Systems.Contains(systemType))
                            {
                                // The instance is added first so that the lookups by systemType in
                                // the branches below find it.
                                this.projectSystemHelper.ProjectSystem.DBConnect.Systems.Add(systemType, GetSystemInstance(this.GetOldServerName(serverComponent.Name)));
                                // Only Alarm, Security, Recipe, Logging and Trend systems get
                                // their text group view nodes inserted after registration. The
                                // as-casts with ?. skip the call when the registered object is not
                                // of the expected class.
                                if (systemType == MelveLor.PDB.SystemTypes.AlarmSystem)
                                {
                                    RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem alarmSystem = this.projectSystemHelper.ProjectSystem.DBConnect.Systems[systemType] as RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem;
                                    alarmSystem?.AlarmSystemHelper.InsertTextGroupViewNodes();
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.SecuritySystem)
                                {
                                    RaldeRen.PDB.TORTABEX.Systems.Security.SecuritySystem securitySystem = this.projectSystemHelper.ProjectSystem.DBConnect.Systems[systemType] as RaldeRen.PDB.TORTABEX.Systems.Security.SecuritySystem;
                                    securitySystem?.SecuritySystemHelper.InsertTextGroupViewNodes();
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.RecipeSystem)
                                {
                                    RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem recipeSystem = this.projectSystemHelper.ProjectSystem.DBConnect.Systems[systemType] as RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem;
                                    recipeSystem?.RecipeSystemHelper.InsertTextGroupViewNodes();
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.LoggingSystem)
                                {
                                    RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem loggingSystem = this.projectSystemHelper.ProjectSystem.DBConnect.Systems[systemType] as RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem;
                                    loggingSystem?.LoggingSystemHelper.InsertTextGroupViewNodes();
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.TrendSystem)
                                {
                                    RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem trendSystem = this.projectSystemHelper.ProjectSystem.DBConnect.Systems[systemType] as RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem;
                                    trendSystem?.TrendSystemHelper.InsertTextGroupViewNodes();
                                }
                            }
                        }
                        else if (this.projectSystemHelper.ProjectSystem.DBConnect.Systems.Contains(systemType))
                        {
                            // The system is removed from Systems before its language-system node
                            // is removed.
                            this.projectSystemHelper.ProjectSystem.DBConnect.Systems.Remove(systemType);

                            // If the language helper, its TextGroupHelper or groupDefinitionHelper
                            // is null, no node is removed, although the system itself is already
                            // gone from Systems.
                            RaldeRen.PDB.TORTABEX.Systems.Language.Helper.LanguageSystemHelper languageSystemHelper = this.projectSystemHelper.ProjectSystem.DBConnect.GetLanguageSystemHelper();
                            if (languageSystemHelper?.TextGroupHelper?.groupDefinitionHelper != null)
                            {
                                if (systemType == MelveLor.PDB.SystemTypes.AlarmSystem)
                                {
                                    // The node to remove is identified by the hierarchical item
                                    // key of the matching system in the project file model.
                                    languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveNodeInLanguageSystem(this.projectSystemHelper?.ProjectSystem?.DBConnect?.ProjectFile?.GetSystem<RaldeRen.ProjectFileModel.AlarmSystem>().GetHierarchicalItemKey());
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.SecuritySystem)
                                {
                                    // SecuritySystem corresponds to the UserManagerSystem model,
                                    // in line with the "UserManager" to SecuritySystem mapping in
                                    // GetSystemType.
                                    languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveNodeInLanguageSystem(this.projectSystemHelper?.ProjectSystem?.DBConnect?.ProjectFile?.GetSystem<RaldeRen.ProjectFileModel.UserManagerSystem>().GetHierarchicalItemKey());
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.RecipeSystem)
                                {
                                    languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveNodeInLanguageSystem(this.projectSystemHelper?.ProjectSystem?.DBConnect?.ProjectFile?.GetSystem<RaldeRen.ProjectFileModel.RecipeSystem>().GetHierarchicalItemKey());
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.LoggingSystem)
                                {
                                    languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveNodeInLanguageSystem(this.projectSystemHelper?.ProjectSystem?.DBConnect?.ProjectFile?.GetSystem<RaldeRen.ProjectFileModel.LoggingSystem>().GetHierarchicalItemKey());
                                }
                                else if (systemType == MelveLor.PDB.SystemTypes.TrendSystem)
                                {
                                    languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveNodeInLanguageSystem(this.projectSystemHelper?.ProjectSystem?.DBConnect?.ProjectFile?.GetSystem<RaldeRen.ProjectFileModel.TrendSystem>().GetHierarchicalItemKey());
                                }
                            }
                        }
                    }
                }

                // Changes are applied once, after every component has been processed.
                viewNode.ApplyChanges();
            }
        }

        /// <summary>
        /// <para>Gibt den SystemType von einer System-Referenz zurück.</para>
        /// </summary>
        /// <param name="name">Übergabe-Parameter: name.</param>
        /// <returns>SystemTypes</returns>
        private MelveLor.PDB.SystemTypes GetSystemType(string name)
        {
            // Maps a column name to a system type. Any name not listed, for example "Supervision",
            // yields SystemTypes.None.
            switch (name)
            {
                case "Alarm":
                    return MelveLor.PDB.SystemTypes.AlarmSystem;
                case "Language":
                    return MelveLor.PDB.SystemTypes.LanguageSystem;
                case "Recipe":
                    return MelveLor.PDB.SystemTypes.RecipeSystem;
                case "UserManager":
                    return MelveLor.PDB.SystemTypes.SecuritySystem;
                case "Kernel":
                    return MelveLor.PDB.SystemTypes.KernelSystem;
                case "Trend":
                    return MelveLor.PDB.SystemTypes.TrendSystem;
                case "Logbook":
                    return MelveLor.PDB.SystemTypes.LoggingSystem;
                default:
                    return MelveLor.PDB.SystemTypes.None;
            }
        }

        /// <summary>
        /// <para>Gibt eine Instanz des Systems einer System-Referenz zurück.</para>
        /// </summary>
        /// <param name="name">Übergabe-Parameter: name.</param>
        /// <returns>Klasse von <see cref="MelveLor.PDB.ISystem"/></returns>
        private MelveLor.PDB.ISystem GetSystemInstance(string name)
        {
            // Creates instances only for Alarm, Recipe, UserManager, Trend and Logbook, each bound
            // to the project's DBConnect. Every other name, including "Language" and "Kernel",
            // returns null.
            switch (name)
            {
                case "Alarm":
                    return new RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem(this.projectSystemHelper.ProjectSystem.DBConnect);
                case "Recipe":
                    return new RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem(this.projectSystemHelper.ProjectSystem.DBConnect);
                case "UserManager":
                    return new RaldeRen.PDB.TORTABEX.Systems.Security.SecuritySystem(this.projectSystemHelper.ProjectSystem.DBConnect);
                case "Trend":
                    return new RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem(this.projectSystemHelper.ProjectSystem.DBConnect);
                case "Logbook":
                    return new RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem(this.projectSystemHelper.ProjectSystem.DBConnect);
                default:
                    return null;
            }
        }

        /// <summary>
        /// <para>Gibt den projektalten Servernamen von dem projektneuen Servernamen zurück.</para>
        /// </summary>
        /// <param name="newServerName">Übergabe-Parameter: newServerName.</param>
        /// <returns>alte Servername</returns>
        private string GetOldServerName(string newServerName)
        {
            // Names not listed in the switch are returned unchanged, so the result is never null
            // unless the input is.
            string oldServerName = newServerName;
            switch (newServerName)
            {
                case "LanguageServer":
                    oldServerName = "Language";
                    break;
                case "VariableServer":
                    oldServerName = "Kernel";
                    break;
                case "TrendServer":
                    oldServerName = "Trend";
                    break;
                case "RecipeServer":
                    oldServerName = "Recipe";
                    break;
                case "UserManagerServer":
                    oldServerName = "UserManager";
                    break;
                case "LoggingServer":
                    oldServerName = "Logbook";
                    break;
                case "AlarmServer":
                    oldServerName = "Alarm";
                    break;
                default:
                    break;
            }
            return oldServerName;
        }

        /// <summary>
        /// <para>Gibt den projektneuen Servernamen von dem projektalten Servernamen zurück.</para>
        /// </summary>
        /// <param name="oldServerName">Übergabe-Parameter: oldServerName.</param>
        /// <returns>neue Servername</returns>
        private string GetNewServerName(string oldServerName)
        {
            // Reverses GetOldServerName for the seven listed names; for example, "Logbook" becomes
            // "LoggingServer". Any other name is returned unchanged.
            string newServerName = oldServerName;
            switch (oldServerName)
            {
                case "Language":
                    newServerName = "LanguageServer";
                    break;
                case "Kernel":
                    newServerName = "VariableServer";
                    break;
                case "Trend":
                    newServerName = "TrendServer";
                    break;
                case "Recipe":
                    newServerName = "RecipeServer";
                    break;
                case "UserManager":
                    newServerName = "UserManagerServer";
                    break;
                case "Logbook":
                    newServerName = "LoggingServer";
                    break;
                case "Alarm":
                    newServerName = "AlarmServer";
                    break;
                default:
                    break;
            }
            return newServerName;
        }
    }
}
