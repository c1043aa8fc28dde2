/*
 * Static helpers shared by the property pages. They check an entered value against the
 * invalid-input rules of the matching PDB configuration entry, look up item selection dialog
 * filters, and restore an edit control's value without notifying its handler. They also color an
 * edit control by whether its alarm assignment exists and apply restriction parameters. The GoTo
 * methods forward a key press to the project's navigation only when CGlobal accepts the key and
 * the data row has a project. Configuration entries are matched by clipboard name, and that name
 * is built by GetTextClipBoardName.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MelveLor;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs.Alarm;
using MelveLor.PDB.Collections;
using EditControl = MelveLor.Development.EditControl;
using ItemComplexFilter = RaldeRen.Controls.Design.ItemComplexFilter;
using ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter;

namespace MelveLor.PDB.Development.PropertyPages
{
    internal class Global
    {

        /// <summary>
        /// The name is "Text." followed by the development LCID, so an LCID of 7 gives "Text.7". A
        /// null communicator gives just "Text.", because the null-conditional call yields null
        /// inside the interpolation.
        /// </summary>
        public static string GetTextClipBoardName(ICommunicator communicator) => $"Text.{communicator?.GetDevelopmentLCID()}";
        
        /// <summary>
        /// Returns true when there is no table or configuration, or when no entry has a matching
        /// clipboard name. Otherwise the first matching entry decides. A message box with the
        /// rule's information is shown only when the value is rejected and showMessageBox is set.
        /// </summary>
        public static bool IsInputAllowed(string clipBoardName, EditorTable editorTable, object value, bool showMessageBox)
        {
            var allowed = true;

            if (editorTable?.Configuration != null)
            {
                // The parent node's text is passed to the rule check as context; it stays null
                // when the table has no parent node.
                string grandParentNodeText = null;
                if (editorTable.ParentNode != null)
                    grandParentNodeText = editorTable.ParentNode.Text;

                foreach (ConfigurationEntry configurationEntry in editorTable.Configuration.Values)
                {
                    if (configurationEntry.ClipboardName == clipBoardName)
                    {
                        // A matching entry without invalid-input rules ends the search and leaves
                        // the value allowed.
                        if (configurationEntry.InvalidInputs == null)
                            break;

                        InvalidInputsResult result = configurationEntry.InvalidInputs.IsAllowed(grandParentNodeText, value);
                        allowed = result.IsAllowed;
                        if (!result.IsAllowed && showMessageBox)
                            MessageBox.Show(result.Information, "RaldeRen 7.Development");
                        // Only the first entry with this clipboard name is consulted, even if
                        // later entries share it.
                        break;
                    }
                }
            }
            return allowed;
        }

        /// <summary>
        /// Provides the dialog settings for Maximum/Minimum alarm node.
        /// </summary>
        /// <returns></returns>
        internal static ItemSelectionDialogSettings GetMaxMinItemSelectionDialogSettings() => new ItemSelectionDialogSettings()
        {
            ItemComplexFilter = ItemComplexFilter.SubItemsNotAllowed,
            ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.Variables | ItemDefinitionTypeFilter.Dim | ItemDefinitionTypeFilter.Constants,
            ItemDataTypeFilter = ItemDataTypeFilter.ConstantsOrDimNoBitNumberArrays | ItemDataTypeFilter.BitVariables | ItemDataTypeFilter.IntegerVariables
        };

        /// <summary>
        /// Provides item selection dialog filter settings for the item selection dialog,
        /// which may have been defined in the pdb configuration.
        /// </summary>
        /// <param name="configurationDictionary"></param>
        /// <param name="clipBoardName"></param>
        /// <returns></returns>
        internal static ItemSelectionDialogSettings GetSelectionDialogSettings(ConfigurationDictionary configurationDictionary, string clipBoardName)
        {
            // Returns the filter of the first entry whose clipboard name matches. The result is
            // null when no entry matches, when the dictionary is null, or when the filter is not
            // an ItemSelectionDialogSettings, because of the 'as' cast.
            if (configurationDictionary != null)
            {
                foreach (DictionaryEntry dictionaryEntry in configurationDictionary)
                {
                    if (dictionaryEntry.Value is ConfigurationEntry configurationEntry)
                    {
                        if (configurationEntry.ClipboardName == clipBoardName)
                            return configurationEntry.ItemSelectionDialogFilter as ItemSelectionDialogSettings;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries to set the previous value to the edit control.
        /// </summary>
        /// <param name="eControl"></param>
        /// <param name="valueChanged"></param>
        /// <param name="previousValue"></param>
        internal static void TrySetEditControlPreviousValue(EditControl.EditControl eControl, ValueChangedEventHandler valueChanged, object previousValue)
        {
            if (eControl != null)
            {
                // The handler is detached around the assignment, so no ValueChanged event raised
                // while restoring the previous value reaches it. Otherwise the handler could run
                // again for the value it is undoing. The handler is reattached afterwards.
                eControl.ValueChanged -= valueChanged;
                eControl.Value = previousValue;
                eControl.ValueChanged += valueChanged;
            }
        }

        /// <summary>
        /// Marks the backcolor of the edit control that shows a value that can't be assigned as yellow.
        /// </summary>
        internal static void SetBackColorAssignmentDefaultValue(ICommunicator communicator, DataRowObjectBase dataRowObjectBase, EditControl.EditControl editControl, string alarmTypeName, AssignmentTypes assignmentType, string assignmentName)
        {
            // Yellow is set only when all of these hold: a communicator is present, the assignment
            // name is non-empty, the row is not an external plug-in row, an alarm service is
            // found, and that service reports the assignment as missing.
            if (communicator != null && !string.IsNullOrEmpty(assignmentName))
            {
                var plugIn = dataRowObjectBase as RaldeRen.Development.PDB.IPlugInDataRowExtension;
                // Rows without a "PlugInExternal" column get the default false from GetPlugInValue
                // and are therefore checked.
                if (plugIn == null || !(bool)plugIn.GetPlugInValue("PlugInExternal", false))
                {
                    var alarmService = AlarmService.GetAlarmService(communicator);
                    if (alarmService != null)
                    {
                        if (!alarmService.IsAssignementExists(alarmTypeName, assignmentType, assignmentName))
                        {
                            SetEditControlColor(editControl, System.Drawing.Color.Yellow);
                            return;
                        }
                    }
                }
            }
            // Every other path, including a missing alarm service, resets the background to the
            // normal window color, so an earlier yellow mark is cleared.
            SetEditControlColor(editControl, System.Drawing.SystemColors.Window);
        }

        private static void SetEditControlColor(EditControl.EditControl editControl, System.Drawing.Color color)
        {
            if (editControl != null)
                editControl.BackColor = color;
        }

        /// <summary>
        /// Applies a restriction's settings to the page's controls (from 104's copy of this class).
        /// </summary>
        internal static void SetControlsRestrictions(MelveLor.Development.Restriction.Parameter parameter, Control[] controls, DataRowObjectBase dataRow)
        {
            // With a null parameter the controls are left unchanged.
            if (parameter != null)
                parameter.SetControlsRestrictions(controls, dataRow);
        }

        /// <summary>
        /// Navigates to the variable named by the sending edit control's current value. Nothing
        /// happens if the sender is not an EditControl, the key is not accepted, or the row has no
        /// project.
        /// </summary>
        public static void GoToVariable(object sender, KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase)
        {
            if (dataRowObjectBase != null)
            {
                var editControl = sender as EditControl.EditControl;

                if (editControl != null && eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
                {
                    var project = dataRowObjectBase.Project;
                    if (project == null)
                        return;

                    project.GoToVariable(new GoToSourceInfoPropertyPage(dataRowObjectBase), editControl?.Value?.ToString());
                }
            }
        }

        public static void GoToVariable(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, string variableName)
        {
            if (dataRowObjectBase != null)
            {
                if (eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
                {
                    //raise go to event with full variable name
                    dataRowObjectBase.Project?.GoToVariable(new GoToSourceInfoPropertyPage(dataRowObjectBase), variableName);
                }
            }
        }

        /// <summary>
        /// Picks the node to search in this order: parameter node, then items node, then subgroups
        /// node. The first one with a parent node wins. If none has a parent node, nothing happens.
        /// </summary>
        public static void GoToText(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, string definitionName, string definitionText, string paramNames)
        {
            if (dataRowObjectBase != null)
            {
                if (eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
                {   //in parameter node?
                    if (dataRowObjectBase.DataPage?.Parameter?.ParentNode != null)
                        dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), dataRowObjectBase.DataPage?.Parameter?.ParentNode, definitionName, definitionText, true, paramNames);
                    else
                    {   //in items node?
                        if (dataRowObjectBase.DataPage?.Items?.ParentNode != null)
                            dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), dataRowObjectBase.DataPage?.Items?.ParentNode, definitionName, definitionText, true, paramNames);
                        else
                        {   //in subgroupe node?
                            // The subgroups case passes false for the flag that the parameter and
                            // items cases pass as true.
                            if (dataRowObjectBase.DataPage?.SubGroups?.ParentNode != null)
                                dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), dataRowObjectBase.DataPage?.SubGroups?.ParentNode, definitionName, definitionText, false, paramNames);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triggers the go to text event.
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="dataRowObjectBase"></param>
        /// <param name="textFullName"></param>
        public static void GoToText(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, string textFullName)
        {
            if (dataRowObjectBase != null)
            {
                // Only names starting with "@" are forwarded; empty names and names without that
                // prefix are ignored.
                if (eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs) && !string.IsNullOrEmpty(textFullName) && textFullName.StartsWith("@"))
                    dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), textFullName);
            }
        }

        /// <summary>
        /// Forwards the system type, node type, group name and item name unchanged to the project's
        /// definition navigation, once the key is accepted.
        /// </summary>
        public static void GoToDefinition(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, SystemTypes systemType, NodeTypes nodeType, string definitionGroupName, string definitionItemName)
        {
            if (dataRowObjectBase != null)
            {
                if (eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
                    dataRowObjectBase.Project?.GoToDefinition(new GoToSourceInfoPropertyPage(dataRowObjectBase), systemType, nodeType, definitionGroupName, definitionItemName);
            }
        }

    }
}
