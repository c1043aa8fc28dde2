/*
 * Connects the project's global settings, held as keyed values in the TcfgSystem table, to a
 * one-row editor table shown in a property view. The constructor finds that table in the project
 * file and wraps it in a TcfgSystemHelper created with "Global". GetParameterForView reads each
 * value, with a fallback, into a new EditorTable. It describes the visible fields through a
 * ConfigurationDictionary. SetParameterFromView writes the edited row back through the same
 * helper. It also refreshes the two values that AllowedCharsCount and DevelopmentLCID cache on
 * first read, and no other code in this class updates those caches.
 */
using System;
using System.Data;
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Project.Helper.Global
{
    internal class GlobalConfigHelper : ParameterHelper<ProjectSystemHelper>
    {
        /// <summary>
        /// Kept alongside the base class copy because later code reaches the project engine and
        /// ResTexts through it.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;
        /// <summary>
        /// Looked up once at construction, so every read and write in this class works against the
        /// same table instance.
        /// </summary>
        private readonly TcfgSystem tcfgSystem;
        private TcfgSystemHelper tcfgSystemHelper;
        /// <summary>
        /// Null means the value has not been read yet; the property fills it on first access and
        /// SetParameterFromView overwrites it.
        /// </summary>
        private int? allowedCharsCount;
        /// <summary>
        /// Null means not yet built; holds the "L"-prefixed locale string once computed.
        /// </summary>
        private string developmentLCID;
        public GlobalConfigHelper(ProjectSystemHelper systemHelper)
            : base(systemHelper)
        {
            this.projectSystemHelper = systemHelper;
            // Each step of this chain is dereferenced at construction, so the project engine and
            // its project file must already be loaded, or a NullReferenceException is thrown here.
            this.tcfgSystem = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
            this.tcfgSystemHelper = new TcfgSystemHelper(this.tcfgSystem, "Global");
        }

        /// <summary>
        /// Get the configured maximum character count which might be writen inside textfield columns.
        /// </summary>
        internal int AllowedCharsCount
        {
            get
            {
                // The first access reads TextFieldMaxLength, passing 255 as the fallback. Later
                // accesses return the cached number without touching the table.
                if (!this.allowedCharsCount.HasValue)
                {
                    this.allowedCharsCount = (int)this.tcfgSystemHelper.GetValue("TextFieldMaxLength", 255);
                }
                return this.allowedCharsCount.Value;
            }
        }

        internal string DevelopmentLCID
        {
            get
            {
                if (this.developmentLCID == null)
                {
                    // Prefixes the stored LCID with "L", passing 1031 as the fallback. For
                    // example, 1033 gives "L1033". If GetValue returns null, the ?. skips ToString
                    // and the result is just "L".
                    this.developmentLCID = "L" + this.tcfgSystemHelper.GetValue("LCID", 1031)?.ToString();
                }
                return this.developmentLCID;
            }
        }

        /// <summary>
        /// Builds a fresh editor table on each call: a field description, typed columns, and one
        /// row filled from the settings table. The row is then accepted as the unchanged baseline.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            ConfigurationDictionary propertyDictionary = new ConfigurationDictionary(this.projectSystemHelper.ResTexts);
            // The language choices are keyed by each project text language's integer (Item2), with
            // a display string from LanguageHelper. "Languages" has no matching column in the
            // table below.
            ConfigurationEntry languageCollection = propertyDictionary.AddVisibleConfigurationEntry("Languages", FieldType.Enumeration);
            foreach (Tuple<string, int> language in this.projectSystemHelper.ProjectSystem.ProjectEngine.TextsLanguages)
            {
                languageCollection.EnumerationValues.Add(language.Item2, MelveLor.PDB.Helper.LanguageHelper.GetLocaleString(language.Item2, true));
            }
            // The NonEditableText entries are shown read-only, with labels from
            // ProjectConfiguration.Parameter.* text keys. Only the four locale entries below
            // DefaultLCID and TextFieldMaxLength are typed Integer. LCID is shown as text even
            // though its column is an int.
            propertyDictionary.AddVisibleConfigurationEntry("ProjectName", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.ProjectName");
            propertyDictionary.AddVisibleConfigurationEntry("ProjectType", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.ProjectType");
            propertyDictionary.AddVisibleConfigurationEntry("ProjectGUID", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.ProjectGUID");
            propertyDictionary.AddVisibleConfigurationEntry("UIType", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.UIType");
            propertyDictionary.AddVisibleConfigurationEntry("ProductType", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.ProductType");
            propertyDictionary.AddVisibleConfigurationEntry("RuntimeType", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.RuntimeType");
            propertyDictionary.AddVisibleConfigurationEntry("DesignerType", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.DesignerType");
            propertyDictionary.AddVisibleConfigurationEntry("DesignerProject", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.DesignerProject");
            propertyDictionary.AddVisibleConfigurationEntry("DateCreated", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.DateCreated");
            propertyDictionary.AddVisibleConfigurationEntry("DateLastModified", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.DateLastModified");
            propertyDictionary.AddVisibleConfigurationEntry("MelveLorVersion", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.MelveLorVersion");
            propertyDictionary.AddVisibleConfigurationEntry("ProjectVersion", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.ProjectVersion");
            propertyDictionary.AddVisibleConfigurationEntry("Customer", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.Customer");
            propertyDictionary.AddVisibleConfigurationEntry("Developer", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.Developer");
            propertyDictionary.AddVisibleConfigurationEntry("Comment", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.Comment");
            propertyDictionary.AddVisibleConfigurationEntry("LCID", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.LCID");
            propertyDictionary.AddVisibleConfigurationEntry("PlugInSupportOption", FieldType.NonEditableText, textKey: "ProjectConfiguration.Parameter.PlugInSupportOption");
            propertyDictionary.AddVisibleConfigurationEntry("DefaultLCID", FieldType.Integer, textKey: "ProjectConfiguration.Parameter.DefaultLCID");
            propertyDictionary.AddVisibleConfigurationEntry("DesignLCID", FieldType.Integer, textKey: "ProjectConfiguration.Parameter.DesignLCID");
            propertyDictionary.AddVisibleConfigurationEntry("StartupLCID", FieldType.Integer, textKey: "ProjectConfiguration.Parameter.StartupLCID");
            propertyDictionary.AddVisibleConfigurationEntry("HistoryLCID", FieldType.Integer, textKey: "ProjectConfiguration.Parameter.HistoryLCID");
            propertyDictionary.AddVisibleConfigurationEntry("TextFieldMaxLength", FieldType.Integer, textKey: "ProjectConfiguration.Parameter.TextFieldMaxLength");

            // DBVersion, ProjectPath, ProjectTemplate, UserTemplate and TextFieldTypeIsMemo are
            // columns with no visible configuration entry, so they travel in the row without being
            // listed as fields.
            EditorTable dataTable = new EditorTable
            {
                Configuration = propertyDictionary,
                Symbol = "ProjectConfigurationGlobalProperties",
                CaptionItems = this.projectSystemHelper.ResTexts.GetText("Global.Caption"),
                PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GlobalConfigurationNode",
                Columns =
                {
                    { "RuntimeType", typeof(string) },
                    { "ProductType", typeof(string) },
                    { "ProjectGUID", typeof(string) },
                    { "ProjectName", typeof(string) },
                    { "DBVersion", typeof(string) },
                    { "MelveLorVersion", typeof(string) },
                    { "ProjectPath", typeof(string) },
                    { "ProjectType", typeof(string) },
                    { "UIType", typeof(string) },
                    { "DesignerType", typeof(string) },
                    { "DesignerProject", typeof(string) },
                    { "ProjectTemplate", typeof(string) },
                    { "UserTemplate", typeof(string) },
                    { "DateCreated", typeof(string) },
                    { "DateLastModified", typeof(string) },
                    { "ProjectVersion", typeof(string) },
                    { "Developer", typeof(string) },
                    { "Customer", typeof(string) },
                    { "Comment", typeof(string) },
                    { "LCID", typeof(int) },
                    { "DefaultLCID", typeof(int) },
                    { "DesignLCID", typeof(int) },
                    { "StartupLCID", typeof(int) },
                    { "HistoryLCID", typeof(int) },
                    { "TextFieldTypeIsMemo", typeof(bool) },
                    { "TextFieldMaxLength", typeof(int) },
                    { "PlugInSupportOption", typeof(string) }
                }
            };

            // The row is added to the table before it is filled, and AcceptChanges at the end
            // makes these filled values the row's original state.
            DataRow dataRow = dataTable.NewRow();
            dataTable.Rows.Add(dataRow);
            // ProductType is always the literal "SybeRen", whatever the table holds.
            dataRow["ProductType"] = "SybeRen";
            dataRow["ProjectName"] = this.tcfgSystemHelper.GetValue("ProjectName", string.Empty);
            dataRow["DBVersion"] = this.tcfgSystemHelper.GetValue("DBVersion", string.Empty);
            dataRow["MelveLorVersion"] = this.tcfgSystemHelper.GetValue("MelveLorVersion", string.Empty);
            // ProjectPath comes from the engine's project info, not from the settings table,
            // though SetParameterFromView stores it in the table.
            dataRow["ProjectPath"] = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectInfo.ProjectPath;
            dataRow["ProjectType"] = this.tcfgSystemHelper.GetValue("ProjectType", string.Empty);
            dataRow["ProjectGUID"] = this.tcfgSystemHelper.GetValue("ProjectGUID", string.Empty);
            dataRow["UIType"] = this.tcfgSystemHelper.GetValue("UIType", string.Empty);
            dataRow["DesignerType"] = this.tcfgSystemHelper.GetValue("DesignerType", string.Empty);
            dataRow["DesignerProject"] = this.tcfgSystemHelper.GetValue("DesignerProject", string.Empty);
            dataRow["ProjectTemplate"] = this.tcfgSystemHelper.GetValue("ProjectTemplate", string.Empty);
            dataRow["UserTemplate"] = this.tcfgSystemHelper.GetValue("UserTemplate", string.Empty);
            dataRow["DateCreated"] = this.tcfgSystemHelper.GetValue("DateCreated", string.Empty);
            dataRow["DateLastModified"] = this.tcfgSystemHelper.GetValue("DateLastModified", string.Empty);
            dataRow["ProjectVersion"] = this.tcfgSystemHelper.GetValue("ProjectVersion", string.Empty);
            dataRow["Developer"] = this.tcfgSystemHelper.GetValue("Developer", string.Empty);
            dataRow["Customer"] = this.tcfgSystemHelper.GetValue("Customer", string.Empty);
            dataRow["Comment"] = this.tcfgSystemHelper.GetValue("Comment", string.Empty);
            var lcid = (int)this.tcfgSystemHelper.GetValue("LCID", 1033);
            var developerLcid = (int)this.tcfgSystemHelper.GetValue("DeveloperLCID", 0);
            // The shown LCID prefers a non-zero DeveloperLCID over LCID, which falls back to 1033.
            // For example, LCID 1031 with DeveloperLCID 0 shows 1031, and with DeveloperLCID 1036
            // it shows 1036.
            dataRow["LCID"] = developerLcid != 0 ? developerLcid : lcid;
            dataRow["DefaultLCID"] = this.tcfgSystemHelper.GetValue("DefaultLCID", 0);
            // These three fall back to the plain LCID value, not the developer override. For
            // example, LCID 1033 with DeveloperLCID 1031 shows 1031 above but 1033 for an unset
            // DesignLCID.
            dataRow["DesignLCID"] = this.tcfgSystemHelper.GetValue("DesignLCID", lcid);
            dataRow["StartupLCID"] = this.tcfgSystemHelper.GetValue("StartupLCID", lcid);
            dataRow["HistoryLCID"] = this.tcfgSystemHelper.GetValue("HistoryLCID", lcid);
            // Set to true here rather than read from the table.
            dataRow["TextFieldTypeIsMemo"] = true;
            dataRow["TextFieldMaxLength"] = this.tcfgSystemHelper.GetValue("TextFieldMaxLength", 255);
            dataRow["PlugInSupportOption"] = this.tcfgSystemHelper.GetValue("PlugInSupportOption", string.Empty);
            // The order matters: fill the row, accept changes so later edits register against
            // these values, then end initialization.
            dataTable.ParentNode = viewNode;
            dataTable.AcceptChanges();
            dataTable.EndInit();
            return dataTable;
        }

        /// <summary>
        /// Acts only on a non-null table holding exactly one row. Any other input returns without
        /// writing anything.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                DataRow dataRow = editorTable.Rows[0];
                // The second argument to GetValueTyped is the fallback written when the cell has
                // no usable value. ProductType, UIType, RuntimeType, TextFieldTypeIsMemo and
                // PlugInSupportOption are not written back.
                this.tcfgSystemHelper.SetValue("ProjectName", dataRow.GetValueTyped("ProjectName", string.Empty));
                this.tcfgSystemHelper.SetValue("DBVersion", dataRow.GetValueTyped("DBVersion", string.Empty));
                this.tcfgSystemHelper.SetValue("MelveLorVersion", dataRow.GetValueTyped("MelveLorVersion", string.Empty));
                this.tcfgSystemHelper.SetValue("ProjectPath", dataRow.GetValueTyped("ProjectPath", string.Empty));
                this.tcfgSystemHelper.SetValue("ProjectType", dataRow.GetValueTyped("ProjectType", string.Empty));
                this.tcfgSystemHelper.SetValue("ProjectGUID", dataRow.GetValueTyped("ProjectGUID", string.Empty));
                this.tcfgSystemHelper.SetValue("DesignerType", dataRow.GetValueTyped("DesignerType", string.Empty));
                this.tcfgSystemHelper.SetValue("DesignerProject", dataRow.GetValueTyped("DesignerProject", string.Empty));
                this.tcfgSystemHelper.SetValue("ProjectTemplate", dataRow.GetValueTyped("ProjectTemplate", string.Empty));
                this.tcfgSystemHelper.SetValue("UserTemplate", dataRow.GetValueTyped("UserTemplate", string.Empty));
                this.tcfgSystemHelper.SetValue("DateCreated", dataRow.GetValueTyped("DateCreated", string.Empty));
                this.tcfgSystemHelper.SetValue("DateLastModified", dataRow.GetValueTyped("DateLastModified", string.Empty));
                this.tcfgSystemHelper.SetValue("ProjectVersion", dataRow.GetValueTyped("ProjectVersion", string.Empty));
                this.tcfgSystemHelper.SetValue("Developer", dataRow.GetValueTyped("Developer", string.Empty));
                this.tcfgSystemHelper.SetValue("Customer", dataRow.GetValueTyped("Customer", string.Empty));
                this.tcfgSystemHelper.SetValue("Comment", dataRow.GetValueTyped("Comment", string.Empty));
                // The same cell value goes into both LCID and DeveloperLCID, so the next view
                // shows it directly. For example, an edit to 1036 stores 1036 in both keys, and
                // GetParameterForView then shows 1036.
                int lcid = dataRow.GetValueTyped("LCID", 1031);
                this.tcfgSystemHelper.SetValue("LCID", lcid);
                this.tcfgSystemHelper.SetValue("DeveloperLCID", lcid);
                // An empty cell stores 0 for these four locale keys.
                this.tcfgSystemHelper.SetValue("DefaultLCID", dataRow.GetValueTyped("DefaultLCID", 0));
                this.tcfgSystemHelper.SetValue("DesignLCID", dataRow.GetValueTyped("DesignLCID", 0));
                this.tcfgSystemHelper.SetValue("StartupLCID", dataRow.GetValueTyped("StartupLCID", 0));
                this.tcfgSystemHelper.SetValue("HistoryLCID", dataRow.GetValueTyped("HistoryLCID", 0));
                this.tcfgSystemHelper.SetValue("TextFieldMaxLength", dataRow.GetValueTyped("TextFieldMaxLength", 255));
                // Refreshes the cache so AllowedCharsCount returns the saved length without
                // rereading the table. If the cell gives no value, the cache keeps its previous
                // number, or 255 if none was cached.
                this.allowedCharsCount = dataRow.GetValueTyped("TextFieldMaxLength", this.allowedCharsCount ?? 255);
                // Rebuilds the cached string from the same LCID cell. For example, 1036 becomes
                // "L1036", matching the format of the DevelopmentLCID getter.
                this.developmentLCID = "L" + dataRow.GetValueTyped("LCID", 1031).ToString();
            }
        }
    }
}
