/*
 * Reads and writes the security system's settings, held under the "User_Server" section of the
 * project's TcfgSystem table, through a single-row EditorTable. GetParameterForView builds the
 * table with one column per setting plus plug-in flag columns and fills its row from the stored
 * values, using each column's default where an entry is missing. It then finalises the table with
 * AcceptChanges and EndInit. SetParameterFromView writes row 0 back key by key and accepts the
 * changes. The three password-rule checkboxes are unpacked from, and packed back into, the integer
 * PasswordOptions value, and two properties expose the stored authorization mode and
 * administration system directly.
 */
using System;
using System.Data;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development.Helper;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Security.Helper.Configuration
{
    /// <summary>
    /// Unlike the item helpers, this one edits a fixed set of settings, so the editor table always
    /// has exactly one row.
    /// </summary>
    internal class SecurityConfigurationHelper : ParameterHelper<SecuritySystemHelper>
    {
        private readonly SecuritySystemHelper securitySystemHelper;
        /// <summary>
        /// Created once; it owns the binding to the configuration section that the two properties
        /// below also read through.
        /// </summary>
        private readonly ParameterDefinitionHelper definitionHelper;

        public SecurityConfigurationHelper(SecuritySystemHelper systemHelper) : base(systemHelper)
        {
            securitySystemHelper = systemHelper;
            definitionHelper = new ParameterDefinitionHelper(securitySystemHelper);
        }

        /// <summary>
        /// Read straight from the configuration store on each access, not from an editor table, so
        /// it reflects what is stored now; it is Simple when no entry exists.
        /// </summary>
        internal AuthorizationModes AuthorizationMode { get { return definitionHelper.AuthorizationMode; } }

        /// <summary>
        /// Follows the same pattern as AuthorizationMode and falls back to AdminSystem.Undefined
        /// when the store has no System entry.
        /// </summary>
        internal AdminSystem AdminSystem { get { return definitionHelper.AdminSystem; } }

        /// <summary>
        /// Builds the one-row table, binds it to the node and commits the loaded values, so only
        /// the user's later edits count as changes.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // Get the items from the project file into an EditorTable
            EditorTable table = definitionHelper.GetDefinition(viewNode);

            if (table != null)
            {
                // The configuration needs information about the node hierarchy
                table.ParentNode = viewNode;

                // Accept Changes => When setting a definition, all rows must be 
                // valid. Unchanged rows will have no effect, except for
                // the "OldRowIndex" AutoNumber"
                table.AcceptChanges();

                // EndInit => Now the configuration can be used to set the
                // column types and create validator objects. This will
                // also stop logging of changes
                table.EndInit();

                return table;
            }

            return null;
        }

        /// <summary>
        /// Expects the table from GetParameterForView, because SetDefinition reads only row 0;
        /// AcceptChanges afterwards makes the saved values the new baseline.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Write in actual definition
            definitionHelper.SetDefinition(viewNode, editorTable);

            // Accept Changes => The new data is entered into the table,
            // so that the setting has no effect for most of the rows
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Maps the settings of one TcfgSystem section to the columns of a single editor row and
        /// back.
        /// </summary>
        private class ParameterDefinitionHelper : PDB.Access.Systems.ParameterDefinitionHelper<SecuritySystemHelper>
        {
            #region Constants
            /// <summary>
            /// Every key that tcfgSystemHelper reads or writes lives under this section of the
            /// TcfgSystem table.
            /// </summary>
            private const string SectionName = "User_Server";
            #endregion

            #region Private members
            private readonly SecuritySystemHelper securitySystemHelper;
            /// <summary>
            /// Fetched once in the constructor; tcfgSystemHelper works on this same table instance.
            /// </summary>
            private readonly TcfgSystem tcfgSystem;
            private readonly TcfgSystemHelper tcfgSystemHelper;
            #endregion

            public ParameterDefinitionHelper(SecuritySystemHelper systemHelper) : base(systemHelper)
            {
                securitySystemHelper = systemHelper;
                tcfgSystem = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
                // Bound to SectionName once, so every GetValue and SetValue call below addresses
                // the same section.
                tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
            }

            #region 'Internal' functionality
            internal AuthorizationModes AuthorizationMode
            {
                get
                {
                    return (AuthorizationModes)tcfgSystemHelper.GetValue("AuthorizationMode", (int)AuthorizationModes.Simple);
                }
            }

            internal AdminSystem AdminSystem
            {
                get
                {
                    return (AdminSystem)tcfgSystemHelper.GetValue("System", (int)AdminSystem.Undefined);
                }
            }

            /// <summary>
            /// Adds the single row to the table before filling it, then lets the plug-in helper
            /// update that row for the node; GetParameterForView later accepts these values as
            /// unchanged.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                DataRow newDataRow = editorTable.NewRow();
                editorTable.Rows.Add(newDataRow);
                WriteInDataRow(newDataRow);
                securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, newDataRow);
                return editorTable;
            }

            /// <summary>
            /// Row 0 is the only row that GetDefinition creates. Its settings are stored first, and
            /// then the plug-in helper processes the same row for the node.
            /// </summary>
            internal override void SetDefinition(Node viewNode, EditorTable editorTable)
            {
                WriteInObject(editorTable.Rows[0]);
                securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, editorTable.Rows[0]);
            }

            /// <summary>
            /// BeginInit here is matched by EndInit in GetParameterForView after the row is loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                // Every EditorTable must have a configuration
                editorTable.Configuration = GetConfiguration(viewNode);
                // This is a fully qualified type name given as a string, so renaming or moving
                // that type is not caught at compile time.
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SecuritySystemConfigurationNode";

                // Set Definition data
                editorTable.Symbol = "UserConfiguration";
                editorTable.Caption = this.securitySystemHelper.ResTexts.GetText("Configuration.Caption");

                // Add special columns
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.AuthorizationMode, (int)AuthorizationModes.Simple, false);
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.System, (int)AdminSystem.Undefined, false);
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.DCUseAllGroups, 0, false);
                // Example: with no MinimumPasswordLength entry in the section, WriteInDataRow puts
                // this default of 4 into the row, and a later SetParameterFromView then stores 4.
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.MinimumPasswordLength, 4, false);
                editorTable.Columns.Add<string>(SecurityConfigurationConsts.Columns.RemoteUserServer, string.Empty, false);
                editorTable.Columns.Add<bool>(SecurityConfigurationConsts.Columns.StoreFullUserName, false, false);
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.PasswordAgingDays, 0, false);
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.PasswordAgingEntries, 0, false);
                // Holds the packed option value. The three boolean columns below show its bit
                // indexes 0 to 2 and are folded back into it on save.
                editorTable.Columns.Add<int>(SecurityConfigurationConsts.Columns.PasswordOptions, 0, false);
                editorTable.Columns.Add<bool>(SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainLetters, false, false);
                editorTable.Columns.Add<bool>(SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainDigits, false, false);
                editorTable.Columns.Add<bool>(SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainSpecialCharacters, false, false);
                editorTable.Columns.Add<string>(SecurityConfigurationConsts.Columns.DomainName, string.Empty, false);

                securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);

                return editorTable;
            }

            /// <summary>
            /// Builds the editor's field list. Option fields list their allowed numeric values,
            /// with display texts looked up by a key that ends in that number.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // A ConfigurationDictionary with the translated texts is necessary to create the configuration
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.securitySystemHelper.ResTexts);

                // PasswordOptions stays hidden because it is edited only through the three
                // password boolean fields.
                configurationDictionary.AddInvisibleConfigurationEntry(SecurityConfigurationConsts.Columns.PasswordOptions);

                // 1. User check groups in a domain (DSO)
                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.DCUseAllGroups, FieldType.Option, "ConfigurationNode.Parameter.DomainUserAdminstrationCheckUsers");
                // Every integer from AllGroups to OnlyUserSpecificGroups inclusive becomes an
                // option, so this relies on the enum values in between being contiguous; each text
                // key ends in the number itself.
                for (int value = (int)DomainUserAdminstrationCheckUser.AllGroups; value <= (int)DomainUserAdminstrationCheckUser.OnlyUserSpecificGroups; value++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(value, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.DomainUserAdminstrationCheckUser.EnumValue." + value.ToString())));
                }

                // 2. Authorization Mode
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.AuthorizationMode, FieldType.Option, "ConfigurationNode.Parameter.AuthorizationMode");
                // Only two authorization modes are offered here, NoAuthorization and Simple, each
                // with a text keyed by its numeric value.
                configurationEntry.EnumerationValues.Add(new EnumerationValue((int)AuthorizationModes.NoAuthorization, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + ((int)AuthorizationModes.NoAuthorization).ToString())));
                configurationEntry.EnumerationValues.Add(new EnumerationValue((int)AuthorizationModes.Simple, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.AuthorizationMode.EnumValue.1")));

                // 3. Administration
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.System, FieldType.Option, "ConfigurationNode.Parameter.System");
                // Uses the same inclusive range pattern, from AdminSystem.Internal to
                // DCDomainUsers, with one option per integer.
                for (int value = (int)AdminSystem.Internal; value <= (int)AdminSystem.DCDomainUsers; value++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(value, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.AdminSystem.EnumValue." + value.ToString())));
                }

                // 4. Administration / Passwords
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.MinimumPasswordLength, FieldType.Integer, "ConfigurationNode.Parameter.MinimumPasswordLength");
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.PasswordAgingDays, FieldType.Integer, "ConfigurationNode.Parameter.PasswordAgingDays");
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.PasswordAgingEntries, FieldType.Integer, "ConfigurationNode.Parameter.PasswordAgingEntries");

                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainDigits, FieldType.Boolean, "ConfigurationNode.Parameter.PasswordMustContainDigits");
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainLetters, FieldType.Boolean, "ConfigurationNode.Parameter.PasswordMustContainLetters");
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainSpecialCharacters, FieldType.Boolean, "ConfigurationNode.Parameter.PasswordMustContainSpecialCharacters");
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.RemoteUserServer, FieldType.Text, "ConfigurationNode.Parameter.RemoteUserServer");
                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.StoreFullUserName, FieldType.Boolean, "ConfigurationNode.Parameter.StoreFullUserNames");

                configurationDictionary.AddVisibleConfigurationEntry(SecurityConfigurationConsts.Columns.DomainName, FieldType.Text, "ConfigurationNode.Parameter.AdminSystem.DomainName");

                return configurationDictionary;
            }

            /// <summary>
            /// Each setting is read under a literal key equal to its column name, with the column's
            /// default as the fallback when the section lacks that key.
            /// </summary>
            internal override void WriteInDataRow(DataRow dataRow)
            {
                dataRow[SecurityConfigurationConsts.Columns.AuthorizationMode] = tcfgSystemHelper.GetValue("AuthorizationMode", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.AuthorizationMode].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.DCUseAllGroups] = tcfgSystemHelper.GetValue("DCUseAllGroups", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.DCUseAllGroups].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.MinimumPasswordLength] = tcfgSystemHelper.GetValue("MinimumPasswordLength", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.MinimumPasswordLength].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.PasswordAgingDays] = tcfgSystemHelper.GetValue("PasswordAgingDays", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.PasswordAgingDays].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.PasswordAgingEntries] = tcfgSystemHelper.GetValue("PasswordAgingEntries", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.PasswordAgingEntries].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.RemoteUserServer] = tcfgSystemHelper.GetValue("RemoteUserServer", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.RemoteUserServer].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.StoreFullUserName] = tcfgSystemHelper.GetValue("StoreFullUserName", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.StoreFullUserName].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.System] = tcfgSystemHelper.GetValue("System", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.System].DefaultValue);

                // The cast requires the stored or default value to be a boxed int; the default is
                // 0, from GetEditorTable.
                int orig = (int)tcfgSystemHelper.GetValue("PasswordOptions", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.PasswordOptions].DefaultValue);
                dataRow[SecurityConfigurationConsts.Columns.PasswordOptions] = orig;
                // Example: a stored value of 5 has bit indexes 0 and 2 set, so letters and special
                // characters show as required and digits do not.
                dataRow[SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainLetters] = orig.GetBlobModeBit(0);
                dataRow[SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainDigits] = orig.GetBlobModeBit(1);
                dataRow[SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainSpecialCharacters] = orig.GetBlobModeBit(2);
                dataRow[SecurityConfigurationConsts.Columns.DomainName] = tcfgSystemHelper.GetValue("DomainName", dataRow.Table.Columns[SecurityConfigurationConsts.Columns.DomainName].DefaultValue);

                // Fills the plug-in option columns of the row from the same section, after all
                // fixed columns are set.
                tcfgSystemHelper.GetPlugInOptionValues(dataRow);
            }

            /// <summary>
            /// Writes every setting back under the same literal keys that WriteInDataRow reads, so
            /// both lists must stay in step when a setting is added.
            /// </summary>
            internal override void WriteInObject(DataRow dataRow)
            {
                tcfgSystemHelper.SetValue("AuthorizationMode", dataRow[SecurityConfigurationConsts.Columns.AuthorizationMode]);
                tcfgSystemHelper.SetValue("DCUseAllGroups", dataRow[SecurityConfigurationConsts.Columns.DCUseAllGroups]);
                tcfgSystemHelper.SetValue("MinimumPasswordLength", dataRow[SecurityConfigurationConsts.Columns.MinimumPasswordLength]);
                tcfgSystemHelper.SetValue("PasswordAgingDays", dataRow[SecurityConfigurationConsts.Columns.PasswordAgingDays]);
                tcfgSystemHelper.SetValue("PasswordAgingEntries", dataRow[SecurityConfigurationConsts.Columns.PasswordAgingEntries]);
                tcfgSystemHelper.SetValue("RemoteUserServer", dataRow[SecurityConfigurationConsts.Columns.RemoteUserServer]);
                tcfgSystemHelper.SetValue("StoreFullUserName", dataRow[SecurityConfigurationConsts.Columns.StoreFullUserName]);
                tcfgSystemHelper.SetValue("System", dataRow[SecurityConfigurationConsts.Columns.System]);

                // Starts from the hidden PasswordOptions column, not from zero, so any bits that
                // SetBlobModeBit does not change are stored back as they were loaded.
                int orig = (int)dataRow[SecurityConfigurationConsts.Columns.PasswordOptions];
                orig = orig.SetBlobModeBit(0, (bool)dataRow[SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainLetters]);
                orig = orig.SetBlobModeBit(1, (bool)dataRow[SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainDigits]);
                orig = orig.SetBlobModeBit(2, (bool)dataRow[SecurityConfigurationConsts.PasswordOptionColumns.PasswordMustContainSpecialCharacters]);
                tcfgSystemHelper.SetValue("PasswordOptions", orig);

                tcfgSystemHelper.SetValue("DomainName", dataRow[SecurityConfigurationConsts.Columns.DomainName]);

                // Plug-in option values are written last, after all fixed settings of the section.
                tcfgSystemHelper.SetPlugInOptionValues(dataRow);
            }
            #endregion
        }
    }
}
