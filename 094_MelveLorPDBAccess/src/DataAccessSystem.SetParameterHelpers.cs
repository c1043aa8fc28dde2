/*
 * Two private helpers keep dependent data consistent after edits. SetMultiplexerDefaultValue
 * checks a multiplexer parameter's default value against the current states and the pending state
 * change and delete tables. UpdateLanguageItems saves a renamed device row and rewrites its items'
 * text names. If the language system is loaded, it also renames the matching node in that system's
 * tree.
 */
using System;
using System.Data;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
    internal partial class DataAccessSystem : SystemBase, ISystem
    {
        #region methods

        /// <summary>
        /// If the stored default names an existing state, it is left as is. If it names a state
        /// renamed in dtStateChanges, it follows the new name. Otherwise it falls back to the first
        /// state, or to "" when no states remain.
        /// </summary>
        private void SetMultiplexerDefaultValue(DataRow parameterRow, StateCollection states, DataTable dtStateChanges, DataTable dtStateDeletes)
        {
            string defaultValueState = null;
            if ((parameterRow.Table.Columns.Contains("DefaultValue")) && (parameterRow["DefaultValue"] != System.DBNull.Value))
                defaultValueState = parameterRow["DefaultValue"].ToString();

            // With an empty default and at least one state, the first state becomes the default.
            if ((string.IsNullOrEmpty(defaultValueState)) && (states.Count > 0))
            {
                parameterRow["DefaultValue"] = states[0].Name;
                return;
            }

            bool isStateFound = false;
            if ((!string.IsNullOrEmpty(defaultValueState)) && (states.Count > 0))
            {
                foreach (State state in states)
                {
                    if (state.Name == defaultValueState)
                    {
                        isStateFound = true;
                        break;
                    }
                }
            }

            // This matches on the original value. For example, with default "Low" and a modified
            // row changed from "Low" to "Medium", the default becomes "Medium". If change rows
            // exist but none match, the delete fallback below is not tried.
            if ((!isStateFound) && (!string.IsNullOrEmpty(defaultValueState)) && (dtStateChanges.Rows.Count > 0))
            {
                foreach (DataRow rowState in dtStateChanges.Rows)
                {
                    if ((rowState["Value"] != System.DBNull.Value) && (rowState.RowState == DataRowState.Modified) && ((string)rowState["Value", DataRowVersion.Original] == defaultValueState))
                    {
                        parameterRow["DefaultValue"] = rowState["Value"].ToString();
                        return;
                    }
                }
            }
            else if ((!isStateFound) && (dtStateDeletes.Rows.Count > 0))
            {
                if (states.Count > 0)
                {
                    parameterRow["DefaultValue"] = states[0].Name;
                    return;
                }
                else
                    parameterRow["DefaultValue"] = "";
            }
        }

        private void UpdateLanguageItems(ScriptEngineADONET parentScriptEngine, EditorTable parameter, string channelOldName, string channelNewName)
        {
            // These script commands update the device row from the @Parameters table. They then
            // set each of its items' TidxTexts.Name to "DeviceName.ItemName", so item texts track
            // the new device name.
            string[] sqlCommands = new string[] {
            "READSCHEMA | SELECT * FROM TpdbDevices WHERE ID = 0 | @Schema ",
            "UPDATEPARAMETERROW | @Parameters | TpdbDevices | @Schema | ID | | | ID = $ID ",
            "SQL | UPDATE (SELECT TidxTexts.Name, MyQuery.NewName " +
            " FROM TidxTexts INNER JOIN (SELECT TpdbItems.TextID, TpdbDevices.Name & '.' & TpdbItems.Name AS NewName FROM TpdbItems INNER JOIN TpdbDevices ON TpdbItems.DeviceID = TpdbDevices.ID WHERE TpdbDevices.ID = $ID ) AS MyQuery " +
            " ON TidxTexts.ID = MyQuery.TextID) AS MyQuery2 " +
            " SET MyQuery2.Name = MyQuery2.NewName" };

            // The parameter must be bound before Command runs, because the UPDATEPARAMETERROW step
            // reads @Parameters.
            parentScriptEngine.SetParameterValue("@Parameters", parameter);
            parentScriptEngine.Command(sqlCommands);

            ISystem system = parentScriptEngine.Systems[SystemTypes.LanguageSystem];
            if (system != null)
            {
                if (system.IsInitialized)
                { //language system is loaded
                    // The item group is found by its localized caption for the project's LCID,
                    // compared case-insensitively.
                    ResourceHelper resHelper = new ResourceHelper("Resources.Language", parentScriptEngine.ProjectInfo.LCID);
                    string sItem = resHelper.GetText("MainGroup.ItemSystem");

                    Node itemNode = null;
                    Node itemGroupRoot = (Node)system.SystemRoot;
                    foreach (Node node in itemGroupRoot.Children)
                    { //search itemgroup
                        if (sItem.ToLower() == node.Text.ToLower())
                        {
                            itemNode = node;
                            break;
                        }
                    }
                    
                    if (itemNode != null)
                    {
                        foreach (Node node in itemNode.Children)
                        {
                            // Only the first node whose text matches the old channel name,
                            // ignoring case, is renamed and saved. OnAfterNodeUpdated is then
                            // raised for it.
                            if (channelOldName.ToLower() == node.Text.ToLower())
                            {
                                node.Text = channelNewName;
                                node.DBParameters["Name"].Value = channelNewName;
                                node.ApplyChanges();
                                OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.LanguageSystem, node.Key));
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
