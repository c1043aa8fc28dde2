/*
 * Shows the alarm system's global settings as a one-row editor table and writes edits from that
 * row back into the alarm system. Initialize adds the configuration node to the tree.
 * GetParameterForView builds the table, with columns that hold default values, and fills its
 * single row from the current AlarmConfig and any historical file storage settings.
 * SetParameterFromView copies a modified row back into the same objects. The
 * HistoricalFileStorageHelper field is created only while the table is built, so the view must be
 * fetched before it is written back.
 */
using System.Data;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using RaldeRen.ProjectFileModel;
using Node = MelveLor.PDB.Node;


namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Configuration
{
    internal class AlarmConfigurationHelper
    {
        /// <summary>
        /// Supplies resource texts, the system root, the language list and the alarm system object
        /// whose Config this class reads and replaces.
        /// </summary>
        private readonly AlarmSystemHelper alarmSystemHelper;
        /// <summary>
        /// A fresh AlarmConfig that is never changed here. Its values are the column defaults and
        /// the fallbacks when a modified row lacks a value.
        /// </summary>
        private readonly AlarmConfig alarmConfigDefault;
        /// <summary>
        /// Null until GetEditorTable runs, and replaced on each call. WriteInDataRow and
        /// WriteInObject dereference it when the storage configuration is the historical file type.
        /// </summary>
        private HistoricalFileStorageHelper historicalFileStorageHelper;

        internal AlarmConfigurationHelper(AlarmSystemHelper alarmSystemHelper)
        {
            this.alarmSystemHelper = alarmSystemHelper;
            this.alarmConfigDefault = new AlarmConfig();
        }

        #region -- IAlarmSystem Members --

        /// <summary>
        /// The node gets viewNodeParent's key as its parent key, but it is added to the alarm
        /// system's root rather than to viewNodeParent itself.
        /// </summary>
        internal void Initialize(Node viewNodeParent)
        {
            Node configurationNode = new Node(SystemTypes.AlarmSystem, NodeTypes.ConfigurationNode, alarmSystemHelper.ResTexts.GetText("DefinitionNode.Configuration"), AlarmConfigurationConsts.Nodes.KeyRoot, viewNodeParent.Key);
            configurationNode.Symbol = "AlarmConfiguration";
            configurationNode.Functions = EditFunctions.IsConfigurable;
            alarmSystemHelper.AlarmSystem.SystemRoot.AddSubNode(configurationNode);
        }

        /// <summary>
        /// AcceptChanges after the row is added marks the loaded values as the baseline, so only
        /// later user edits count as modified in SetParameterFromView.
        /// </summary>
        internal EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable result = this.GetEditorTable(viewNode);

            if (result != null)
            {
                this.CreateNewDataRow(result);
                result.AcceptChanges();
                result.EndInit();
            }

            return result;
        }

        /// <summary>
        /// Acts only when the table has exactly one row. With zero or several rows nothing is
        /// written and the changes are not accepted.
        /// </summary>
        internal void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                EditorTableHelper EditorTableHelper = new EditorTableHelper(editorTable, "FileName");

                // Writes back only when that one row shows a change against the accepted baseline.
                // An unchanged row leaves Config untouched.
                if (EditorTableHelper.ModifiedRows.Count == 1)
                {
                    this.WriteInObject(EditorTableHelper.ModifiedRows[0]);
                }

                // Accepting the changes here makes the written values the new baseline, so a
                // repeat call with no new edits does not write again.
                editorTable.AcceptChanges();
            }
        }

        #endregion

        #region -- Private methods --

        private EditorTable GetEditorTable(Node viewNode)
        {
            EditorTable result = new EditorTable();
            result.Configuration = this.GetConfiguration(viewNode);

            // Bound to this new table and stored in the field for later row reads and writes. A
            // table from an earlier call is paired with whichever helper was created last.
            this.historicalFileStorageHelper = new HistoricalFileStorageHelper(alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo, result, alarmSystemHelper.ResTexts, SystemTypes.AlarmSystem, NodeTypes.ConfigurationNode);

            result.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmSystemConfigurationNode";
            result.Symbol = "AlarmConfiguration";
            result.Caption = alarmSystemHelper.ResTexts.GetText("ConfigurationNode.Caption");
            result.CaptionItems = alarmSystemHelper.ResTexts.GetText("ConfigurationNode.Caption");

            // Each column gets its value from the default config. These defaults stay in any row
            // whose value WriteInDataRow does not overwrite, for example when Config is null.
            result.Columns.Add(AlarmConfigurationConsts.Columns.SaveAlarmStateActive, alarmConfigDefault.SaveAlarmStateActive, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.SaveAlarmStateActiveAcknowledged, alarmConfigDefault.SaveAlarmStateActiveAcknowledged, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.SaveAlarmStateInactive, alarmConfigDefault.SaveAlarmStateInactive, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.SaveAlarmStateInactiveAcknowledged, alarmConfigDefault.SaveAlarmStateInactiveAcknowledged, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.SaveAlarmStateCleared, alarmConfigDefault.SaveAlarmStateCleared, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.SystemAlarmPriority, alarmConfigDefault.SystemAlarmPriority, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.ResetAck, alarmConfigDefault.ResetAcknowledgementVariable, false);
            result.Columns.Add(AlarmConfigurationConsts.Columns.StateBitMode, alarmConfigDefault.SpecialAlarmStateMode, false);

            // Accepts the schema before any row exists, so the row added later is the only pending
            // change until GetParameterForView accepts it.
            result.AcceptChanges();

            return result;
        }        

        private ConfigurationDictionary GetConfiguration(Node viewNode)
        {
            // Registers one hidden entry for each of the eight columns, pairing the column key
            // with the resource key of its text.
            ConfigurationDictionary result = new ConfigurationDictionary(alarmSystemHelper.ResTexts);                        															
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.SystemAlarmPriority, "ConfigurationNode.Parameter.SystemAlarmPriority");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.ResetAck, "ConfigurationNode.Parameter.ResetAcknowledgementVariable");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.StateBitMode, "ConfigurationNode.Parameter.StateBitMode");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.SaveAlarmStateActive, "ConfigurationNode.Parameter.SaveAlarmStateActive");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.SaveAlarmStateActiveAcknowledged, "ConfigurationNode.Parameter.SaveAlarmStateActiveAcknowledged");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.SaveAlarmStateInactive, "ConfigurationNode.Parameter.SaveAlarmStateInactive");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.SaveAlarmStateInactiveAcknowledged, "ConfigurationNode.Parameter.SaveAlarmStateInactiveAcknowledged");
            result.AddInvisibleConfigurationEntry(AlarmConfigurationConsts.Columns.SaveAlarmStateCleared, "ConfigurationNode.Parameter.SaveAlarmStateCleared");

            // A language pick list built from the language system. Each entry maps a language's
            // Lcid to its name, and the list is empty when no languages exist.
            ConfigurationEntry enumerationsLanguages = new ConfigurationEntry();
            enumerationsLanguages.Key = "Languages";
            enumerationsLanguages.FieldType = FieldType.EnumerationList;
            foreach (var search in alarmSystemHelper.NewPdbLanguageSystem.Languages)
            {
                enumerationsLanguages.EnumerationValues.Add(new EnumerationValue(search.Lcid, search.Name));                
            }
            result.Add(enumerationsLanguages);

            return result;
        }

        private void CreateNewDataRow(EditorTable editorTable)
        {
            // NewRow takes the table's schema and column defaults, so any values not overwritten
            // below keep those defaults.
            DataRow newRow = editorTable.NewRow();
            this.WriteInDataRow(newRow);
            editorTable.Rows.Add(newRow);
        }

        private void WriteInDataRow(DataRow dataRow)
        {
            if(dataRow != null)
            { 
                // Compares the exact type, so a Config whose runtime type derives from AlarmConfig
                // is not copied and the row keeps the default values.
                if (alarmSystemHelper.NewPdAlarmSystem.Config != null && alarmSystemHelper.NewPdAlarmSystem.Config.GetType() == typeof(AlarmConfig))
                { 
                    AlarmConfig alarmConfig = alarmSystemHelper.NewPdAlarmSystem.Config;
                    dataRow[AlarmConfigurationConsts.Columns.SaveAlarmStateActive] = alarmConfig.SaveAlarmStateActive;
                    dataRow[AlarmConfigurationConsts.Columns.SaveAlarmStateActiveAcknowledged] = alarmConfig.SaveAlarmStateActiveAcknowledged;
                    dataRow[AlarmConfigurationConsts.Columns.SaveAlarmStateInactive] = alarmConfig.SaveAlarmStateInactive;
                    dataRow[AlarmConfigurationConsts.Columns.SaveAlarmStateInactiveAcknowledged] = alarmConfig.SaveAlarmStateInactiveAcknowledged;
                    dataRow[AlarmConfigurationConsts.Columns.SaveAlarmStateCleared] = alarmConfig.SaveAlarmStateCleared;
                    dataRow[AlarmConfigurationConsts.Columns.SystemAlarmPriority] = alarmConfig.SystemAlarmPriority;
                    dataRow[AlarmConfigurationConsts.Columns.ResetAck] = alarmConfig.ResetAcknowledgementVariable;
                    dataRow[AlarmConfigurationConsts.Columns.StateBitMode] = alarmConfig.SpecialAlarmStateMode;
                }

               // Only historical file storage settings are shown. Any other storage configuration
               // type leaves those row values untouched.
               if(alarmSystemHelper.NewPdAlarmSystem.StorageHandlerConfiguration is HistoricalFileStorageHandlerConfiguration strgHandlerCfg)   
               {
                    historicalFileStorageHelper.SetConfigurationToDataRow(strgHandlerCfg, dataRow);
                }
            }
        }

        private void WriteInObject(DataRowInfoModified dataRowInfoModified)
        {
            if(dataRowInfoModified != null)
            { 
                // Creates a config if there is none, so the assignments below always have a
                // target.
                if(alarmSystemHelper.NewPdAlarmSystem.Config == null)
                {
                    alarmSystemHelper.NewPdAlarmSystem.Config = new AlarmConfig();
                }

                // GetValue falls back to the default config's value. The casts rely on the row
                // holding bool and int values, which are the types the columns were seeded with.
                alarmSystemHelper.NewPdAlarmSystem.Config.SaveAlarmStateActive = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.SaveAlarmStateActive, alarmConfigDefault.SaveAlarmStateActive);
                alarmSystemHelper.NewPdAlarmSystem.Config.SaveAlarmStateActiveAcknowledged = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.SaveAlarmStateActiveAcknowledged, alarmConfigDefault.SaveAlarmStateActiveAcknowledged);
                alarmSystemHelper.NewPdAlarmSystem.Config.SaveAlarmStateInactive = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.SaveAlarmStateInactive, alarmConfigDefault.SaveAlarmStateInactive);
                alarmSystemHelper.NewPdAlarmSystem.Config.SaveAlarmStateInactiveAcknowledged = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.SaveAlarmStateInactiveAcknowledged, alarmConfigDefault.SaveAlarmStateInactiveAcknowledged);
                alarmSystemHelper.NewPdAlarmSystem.Config.SaveAlarmStateCleared = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.SaveAlarmStateCleared, alarmConfigDefault.SaveAlarmStateCleared);
                alarmSystemHelper.NewPdAlarmSystem.Config.SystemAlarmPriority = (int)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.SystemAlarmPriority, alarmConfigDefault.SystemAlarmPriority);

                alarmSystemHelper.NewPdAlarmSystem.Config.ResetAcknowledgementVariable = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.ResetAck, alarmConfigDefault.ResetAcknowledgementVariable);
                alarmSystemHelper.NewPdAlarmSystem.Config.SpecialAlarmStateMode = (bool)dataRowInfoModified.GetValue(AlarmConfigurationConsts.Columns.StateBitMode, alarmConfigDefault.SpecialAlarmStateMode);
                
                // A missing storage configuration is created as the historical file type, so the
                // type check below succeeds and receives the row's storage values.
                if (alarmSystemHelper.NewPdAlarmSystem.StorageHandlerConfiguration == null)
                {
                    alarmSystemHelper.NewPdAlarmSystem.StorageHandlerConfiguration = new HistoricalFileStorageHandlerConfiguration();
                }
                    
                // An existing storage configuration of another type is kept as it is, and the
                // row's storage values are then not applied.
                if(alarmSystemHelper.NewPdAlarmSystem.StorageHandlerConfiguration is HistoricalFileStorageHandlerConfiguration strgHandlerCfg)
                {
                   historicalFileStorageHelper.SetDataRowToConfiguration(dataRowInfoModified, strgHandlerCfg);
                }
            }
        }

        #endregion
    }
}
