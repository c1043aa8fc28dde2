/*
 * Adds a configuration node under the logging system root and lets the user edit the project's
 * logging configuration as a one-row editor table. GetParameterForView builds the table, fills its
 * single row from the model's LoggingConfig and historical file storage configuration, and accepts
 * changes so the loaded values become the baseline. SetParameterFromView later takes the changed
 * row and writes it back into the same model objects, creating them when missing. The storage
 * helper field is only assigned while the table is built, so GetParameterForView must have run on
 * this instance before SetParameterFromView.
 */
using System;
using System.Linq;
using RaldeRen.ProjectFileModel;
using System.Data;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB.Collections;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Configuration;
using RaldeRen.PDB.TORTABEX.Systems;
using System.IO;

namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Configuration
{
    internal class LoggingConfigurationHelper
    {
        #region member
        /// <summary>
        /// Gives access to resource texts, the logging system tree and connection, and the model's
        /// logging system (NewPdbLoggingystem) that is read and written.
        /// </summary>
        private LoggingSystemHelper loggingSystemHelper;

        /// <summary>
        /// A fresh LoggingConfig whose values serve as column defaults and as fallbacks when a row
        /// value is read back.
        /// </summary>
        LoggingConfig loggingConfigDefault;

        /// <summary>
        /// Recreated on every GetEditorTable call for the new table; WriteInDataRow and
        /// WriteInObject use the latest instance for the storage columns.
        /// </summary>
        HistoricalFileStorageHelper historicalFileStorageHelper;
        #endregion member

        internal LoggingConfigurationHelper(LoggingSystemHelper loggingSystemHelper)
        {
            this.loggingSystemHelper = loggingSystemHelper;

            this.loggingConfigDefault = new LoggingConfig();
        }

        internal void Initialize(MelveLor.PDB.Node viewNodeParent)
        {
            // The node gets the fixed key from LoggingConfigurationConsts and the view parent's
            // key as its parent key, while being attached to the logging system root.
            MelveLor.PDB.Node configurationNode = new MelveLor.PDB.Node(MelveLor.PDB.SystemTypes.Logging, MelveLor.PDB.NodeTypes.Configuration, loggingSystemHelper.ResTexts.GetText("DefinitionNode.Configuration"), LoggingConfigurationConsts.Nodes.KeyRoot, viewNodeParent.Key);
            configurationNode.Symbol = "LoggingConfiguration";
            configurationNode.Functions = MelveLor.PDB.EditFunctions.EdittableInlinePropertypage;

            loggingSystemHelper.LoggingSystem.SystemRoot.AddSubNode(configurationNode);
        }

        internal MelveLor.PDB.EditorTable GetParameterForView(MelveLor.PDB.Node viewNode)
        {
            MelveLor.PDB.EditorTable editorTable = GetEditorTable(viewNode);

            if (editorTable != null)
            {
                CreateNewDataRow(editorTable);
                editorTable.ParentNode = viewNode;
                // Accepting after the row is added makes the loaded values the original state, so
                // the EditorTableHelper in SetParameterFromView reports the row as modified only
                // after a real user edit.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        internal void SetParameterFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // Only a table with exactly one row is handled; a null table, an empty one or one with
            // several rows is left untouched and not accepted.
            if (editorTable != null && editorTable.Rows.Count == 1)
            {
                EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "FileName");

                // The model is written only when the single row changed; AcceptChanges afterwards
                // makes the saved values the new baseline so a later save does not apply them
                // again.
                if (editorTableHelper.ModifiedRows.Count == 1)
                {
                    WriteInObject(editorTableHelper.ModifiedRows[0]);
                }

                editorTable.AcceptChanges();
            }
        }

        #region helper methods
        /// <summary>
        /// Builds an empty table with the two user-saving columns, defaulted from
        /// loggingConfigDefault, and hands the table to a new HistoricalFileStorageHelper along
        /// with the project info and resource texts.
        /// </summary>
        private MelveLor.PDB.EditorTable GetEditorTable(MelveLor.PDB.Node viewNode)
        {
            MelveLor.PDB.EditorTable editorTable = new MelveLor.PDB.EditorTable();
            editorTable.Configuration = GetConfiguration(viewNode);
            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode";
            editorTable.Symbol = "LoggingConfiguration";
            editorTable.Caption = loggingSystemHelper.ResTexts.GetText("Configuration.Caption");
            editorTable.CaptionItems = loggingSystemHelper.ResTexts.GetText("Configuration.Caption");

            //create and add all common table columns
            editorTable.Columns.Add<Boolean>(LoggingConfigurationConsts.Columns.SaveUsers, loggingConfigDefault.SaveUserName, false);
            editorTable.Columns.Add<String>(LoggingConfigurationConsts.Columns.SystemUserText, loggingConfigDefault.SystemUserText, false);

            // Must exist before CreateNewDataRow, because WriteInDataRow passes the row to this
            // helper whenever the model has a storage configuration list.
            historicalFileStorageHelper = new HistoricalFileStorageHelper(this.loggingSystemHelper.LoggingSystem.DBConnect.ProjectInfo, editorTable, this.loggingSystemHelper.ResTexts, MelveLor.PDB.SystemTypes.Logging, MelveLor.PDB.NodeTypes.Configuration);

            editorTable.AcceptChanges();

            return editorTable;
        }

        private ConfigurationDictionary GetConfiguration(MelveLor.PDB.Node viewNode)
        {
            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(loggingSystemHelper.ResTexts);

            //user saving
            configurationDictionary.AddInvisibleConfigurationEntry(LoggingConfigurationConsts.Columns.SaveUsers, "ConfigurationNode.Parameter.SaveUsers");
            configurationDictionary.AddInvisibleConfigurationEntry(LoggingConfigurationConsts.Columns.SystemUserText, "ConfigurationNode.Parameter.SystemUserText");

            return configurationDictionary;
        }

        private void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable)
        {
            DataRow dataRow = editorTable.NewRow();

            WriteInDataRow(dataRow);

            editorTable.Rows.Add(dataRow);
        }

        private void WriteInDataRow(DataRow dataRow)
        {
            if(dataRow != null)
            {
                // The exact type test skips null and any subclass of LoggingConfig; in those cases
                // the two user-saving columns keep what NewRow gave them.
                if(loggingSystemHelper.NewPdbLoggingystem.Config != null && loggingSystemHelper.NewPdbLoggingystem.Config.GetType() == typeof(LoggingConfig))
                {
                    LoggingConfig loggingConfig = loggingSystemHelper.NewPdbLoggingystem.Config;

                    //user saving
                    dataRow[LoggingConfigurationConsts.Columns.SaveUsers] = loggingConfig.SaveUserName;
                    dataRow[LoggingConfigurationConsts.Columns.SystemUserText] = loggingConfig.SystemUserText;
                }

                // When the model has no storage list at all, the storage columns are not filled
                // and nothing is created.
                if (loggingSystemHelper.NewPdbLoggingystem.StorageHandlerConfigurations != null)
                {
                    // FirstOrDefault with an exact GetType comparison takes the first entry of
                    // exactly this type, so a derived configuration is not picked.
                    HistoricalFileStorageHandlerConfiguration configuration = loggingSystemHelper.NewPdbLoggingystem.StorageHandlerConfigurations.FirstOrDefault(x => x.GetType() == typeof(HistoricalFileStorageHandlerConfiguration)) as HistoricalFileStorageHandlerConfiguration;
                    if (configuration == null)
                    {
                        // Opening the view already adds a storage configuration to the model when
                        // none exists; its directory is Path.Combine of the unexpanded placeholder
                        // and Logs, giving %RuntimeDataDir%\Logs on Windows.
                        configuration = new HistoricalFileStorageHandlerConfiguration() { Directory = Path.Combine("%RuntimeDataDir%", "Logs") };
                        loggingSystemHelper.NewPdbLoggingystem.StorageHandlerConfigurations.Add(configuration);
                    }

                    historicalFileStorageHelper.SetConfigurationToDataRow(configuration, dataRow);
                }
            }
        }

        private void WriteInObject(DataRowInfoModified dataRowInfoModified)
        {
            if(dataRowInfoModified != null)
            {
                // A missing LoggingConfig is created so the row values have a target; each value
                // read below falls back to the matching field of a fresh LoggingConfig, and the
                // casts expect a bool and a string in these columns.
                if(loggingSystemHelper.NewPdbLoggingystem.Config == null)
                {
                    loggingSystemHelper.NewPdbLoggingystem.Config = new LoggingConfig();
                }

                //user saving
                loggingSystemHelper.NewPdbLoggingystem.Config.SaveUserName = (bool)dataRowInfoModified.GetValue(LoggingConfigurationConsts.Columns.SaveUsers, loggingConfigDefault.SaveUserName);
                loggingSystemHelper.NewPdbLoggingystem.Config.SystemUserText = (string)dataRowInfoModified.GetValue(LoggingConfigurationConsts.Columns.SystemUserText, loggingConfigDefault.SystemUserText);

                if (loggingSystemHelper.NewPdbLoggingystem.StorageHandlerConfigurations != null)
                {
                    HistoricalFileStorageHandlerConfiguration configuration = loggingSystemHelper.NewPdbLoggingystem.StorageHandlerConfigurations.FirstOrDefault(x => x.GetType() == typeof(HistoricalFileStorageHandlerConfiguration)) as HistoricalFileStorageHandlerConfiguration;
                    // Unlike the read path, a storage configuration created here gets no
                    // Directory; all its values come from the row through
                    // SetDataRowToConfiguration.
                    if (configuration == null)
                    {
                        configuration = new HistoricalFileStorageHandlerConfiguration();
                        loggingSystemHelper.NewPdbLoggingystem.StorageHandlerConfigurations.Add(configuration);
                    }
                    historicalFileStorageHelper.SetDataRowToConfiguration(dataRowInfoModified, configuration);
                }
            }
        }
        #endregion helper methods
    }
}
