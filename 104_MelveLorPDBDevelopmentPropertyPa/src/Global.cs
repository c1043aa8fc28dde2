using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.Development.Selection.Dialogs.Alarm;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Executable;

namespace MelveLor.PDB.Development.PropertyPages
{
    /// <summary>
    /// Shared helpers for the property pages: clipboard naming, input validation, selection dialog
    /// settings, text selection, marking missing assignments and go-to navigation from a field.
    /// </summary>
    internal class Global
    {
        /// <summary>
        /// Gets the clip board name.
        /// </summary>
        /// <param name="communicator">The communicator.</param>
        /// <returns></returns>
        public static string GetTextClipBoardName(ICommunicator communicator)
        {
            // With a null communicator the null-conditional yields null, and concatenation turns
            // that into an empty string, so the result is just "Text.". Otherwise the development
            // LCID is appended, with 1031 passed as the fallback argument.
            return "Text." + communicator?.GetDevelopmentLCID(1031, false);
        }

        /// <summary>
        /// Determines whether [is input allowed] [the specified clip board name].
        /// </summary>
        /// <param name="clipBoardName">Name of the clip board.</param>
        /// <param name="editorTable">The editor table.</param>
        /// <param name="value">The value.</param>
        /// <param name="showMessageBox">if set to <c>true</c> [show message box].</param>
        /// <returns>
        ///   <c>true</c> if [is input allowed] [the specified clip board name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInputAllowed(string clipBoardName, EditorTable editorTable, object value, bool showMessageBox)
        {
            // Input defaults to allowed, so a missing table, a missing configuration, no matching
            // entry or an entry without InvalidInputs all accept the value.
            bool isInputAllowed = true;

            if (editorTable != null && editorTable.Configuration != null)
            {
                string treeViewKey = null;

                // The parent node text serves as the tree view key. It stays null when the table
                // has no parent node, and IsAllowed receives that null.
                if (editorTable.ParentNode != null)
                    treeViewKey = editorTable.ParentNode.Text;

                // Only the first entry whose ClipboardName matches is evaluated, since every path
                // inside the match breaks out of the loop.
                foreach (ConfigurationEntry configurationEntry in editorTable.Configuration.Values)
                {
                    if (configurationEntry.ClipboardName == clipBoardName)
                    {
                        // An entry that matches but has no InvalidInputs ends the search with the
                        // value still allowed. Later entries with the same clipboard name are not
                        // checked.
                        if (configurationEntry.InvalidInputs == null) break;

                        InvalidInputsResult result = configurationEntry.InvalidInputs.IsAllowed(treeViewKey, value);

                        isInputAllowed = result.IsAllowed;

                        // The message box is shown only on rejection, so callers that validate
                        // silently pass false and read just the return value.
                        if (!result.IsAllowed && showMessageBox)
                        {
                            MessageBox.Show(result.Information, "MelveLor.Development");
                        }

                        break;
                    }
                }
            }

            return isInputAllowed;
        }

        internal static ItemSelectionDialogSettings GetMaxMinItemSelectionDialogSettings()
        {
            // A fixed filter for max/min fields: variables only, restricted to in, out and memory
            // variables with binary number data types.
            return new ItemSelectionDialogSettings()
            {
                ItemComplexFilter = ItemComplexFilter.IsVariableOnly,
                ItemDefinitionTypeFilter = ItemDefinitionTypeFilter.InVariablesOutVariablesAndMemoryVariablesOnly,
                ItemDataTypeFilter = ItemDataTypeFilter.BinaryNumbersOnly
            };
        }

        internal static ItemSelectionDialogSettings GetSelectionDialogSettings(ConfigurationDictionary configurationDictionary, string clipBoardName)
        {
            if (configurationDictionary != null)
            {
                // The first entry whose clipboard name matches decides the result. If its filter
                // is not ItemSelectionDialogSettings, the `as` cast returns null and the search
                // does not continue.
                foreach (DictionaryEntry dictionaryEntry in configurationDictionary)
                {
                    ConfigurationEntry configurationEntry = dictionaryEntry.Value as ConfigurationEntry;

                    if (configurationEntry != null && configurationEntry.ClipboardName == clipBoardName)
                    {
                        return configurationEntry.ItemSelectionDialogFilter as ItemSelectionDialogSettings;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Expects btn.Tag to hold the EditControl whose text is edited. A Tag of any other type
        /// makes the cast throw, and a null Tag does nothing.
        /// </summary>
        public static void SelectText(Button btn, ICommunicator communicator)
        {
            if ((btn != null) && (btn.Tag != null))
            {
                EditControl editControl = (EditControl)(btn.Tag);
                string textAttachedParameterDefinition = editControl.ParamNames;

                var result = CommonDialogs.SelectLocalizedText(communicator,
                                                               new CommonDialogs.LocalizedTextInfo((string)editControl.Value, textAttachedParameterDefinition),
                                                               editControl.Font
                                                               );

                // A null result leaves the control untouched, so both the text and its parameter
                // names change only together.
                if (result != null)
                {
                    editControl.Value = result.Text;
                    editControl.ParamNames = result.Paramnames;
                }
            }
        }

        /// <summary>
        /// Selects the text.
        /// </summary>
        /// <param name="btn">The BTTN.</param>
        /// <param name="communicator">The communicator.</param>
        /// <param name="textAttachedParameterInfos">The text attached parameter infos.</param>
        /// <param name="SetText">The set text.</param>
        internal static void SelectText(Button btn, ICommunicator communicator, List<TextAttachedParameterBase> textAttachedParameterInfos, Action<string, List<TextAttachedParameterBase>> SetText)
        {
            // The result goes back through the SetText callback rather than to the control, so the
            // caller decides where the text and parameters are stored.
            if ((btn != null) && (btn.Tag != null))
            {
                EditControl editControl = (EditControl)(btn.Tag);

                var result = CommonDialogs.SelectText(communicator, textAttachedParameterInfos, (string)editControl.Value);

                if (result != null)
                {
                    SetText(result.Text, result.TextAttachedParameters);
                }
            }
        }

        internal static SelectTextResult SelectText(Button btn, ICommunicator communicator, List<TextAttachedParameterBase> textAttachedParameterInfos)
        {
            // The pattern match skips any Tag that is not an EditControl instead of throwing. A
            // null btn still throws, because btn.Tag is read without a check.
            if (btn.Tag is EditControl editControl)
            {
                var result = CommonDialogs.SelectText(communicator, textAttachedParameterInfos, (string)editControl.Value);

                if (result != null)
                {
                    return new SelectTextResult()
                    {
                        Text = result.Text,
                        TextAttachedParameterInfos = result.TextAttachedParameters
                    };
                }
            }

            return null;
        }

        internal class SelectTextResult
        {
            public string Text { get; set; }
            public List<TextAttachedParameterBase> TextAttachedParameterInfos { get; set; }
        }

        /// <summary>
        /// Sets the back color assignment default value.
        /// </summary>
        /// <param name="communicator">The communicator.</param>
        /// <param name="dataRowObjectBase">The data row object base.</param>
        /// <param name="editControl">The edit control.</param>
        /// <param name="alarmTypeName">Name of the alarm type.</param>
        /// <param name="assignmentType">Type of the assignment.</param>
        /// <param name="assignmentName">Name of the assignment.</param>
        internal static void SetBackColorAssignmentDefaultValue(ICommunicator communicator, DataRowObjectBase dataRowObjectBase, EditControl editControl, string alarmTypeName, AssignmentTypes assignmentType, string assignmentName)
        {
            // Yellow marks an assignment name the alarm service cannot find. Every other path,
            // including an empty name, a missing service or a plug-in external row, restores the
            // normal window color.
            if (communicator != null && !string.IsNullOrEmpty(assignmentName))
            {
                IPlugInDataRowExtension plugInDataRowExtension = (dataRowObjectBase as IPlugInDataRowExtension);

                // Rows flagged "PlugInExternal" are never checked. The flag is read with false as
                // the second argument, and rows that are not plug-in extensions are always
                // checked.
                if (plugInDataRowExtension == null || !(bool)plugInDataRowExtension.GetPlugInValue("PlugInExternal", false))
                {
                    AlarmService alarmService = AlarmService.GetAlarmService(communicator);

                    if (alarmService != null && !alarmService.IsAssignementExists(alarmTypeName, assignmentType, assignmentName))
                    {
                        SetEditControlColor(editControl, Color.Yellow);
                        // This return keeps the reset below from overwriting the warning color.
                        return;
                    }
                }
            }

            SetEditControlColor(editControl, SystemColors.Window);
        }

        /// <summary>
        /// Sets the color of the edit control.
        /// </summary>
        /// <param name="editControl">The edit control.</param>
        /// <param name="color">The color.</param>
        private static void SetEditControlColor(EditControl editControl, Color color)
        {
            if (editControl != null)
            {
                editControl.BackColor = color;
            }
        }

        /// <summary>
        /// Sets the controls restrictions.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="controls">The controls.</param>
        /// <param name="dataRow">The data row.</param>
        internal static void SetControlsRestrictions(MelveLor.Development.Restriction.Parameter parameter, Control[] controls, DataRowObjectBase dataRow)
        {
            if (parameter != null)
                parameter.SetControlsRestrictions(controls, dataRow);
        }

        /// <summary>
        /// Goes to variable.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        /// <param name="dataRowObjectBase">The data row object base.</param>
        public static void GoToVariable(object sender, KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase)
        {
            // Navigation runs only when CGlobal.IsGoToDefinitionAllowed accepts the key event, and
            // only when the sender is an EditControl. The control's current value is used as the
            // variable name.
            if (dataRowObjectBase != null && sender != null && eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
            {
                EditControl editControl = (sender as EditControl);

                if (editControl != null)
                {
                    (dataRowObjectBase.Project)?.GoToVariable(new GoToSourceInfoPropertyPage(dataRowObjectBase), editControl?.Value?.ToString());
                }
            }
        }

        /// <summary>
        /// Goes to variable.
        /// </summary>
        /// <param name="eventArgs">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        /// <param name="dataRowObjectBase">The data row object base.</param>
        /// <param name="variableName">Name of the variable.</param>
        public static void GoToVariable(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, string variableName)
        {
            if (dataRowObjectBase != null && eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
            {
                (dataRowObjectBase.Project)?.GoToVariable(new GoToSourceInfoPropertyPage(dataRowObjectBase), variableName);
            }
        }

        /// <summary>
        /// Goes to text.
        /// </summary>
        /// <param name="eventArgs">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        /// <param name="dataRowObjectBase">The data row object base.</param>
        /// <param name="definitionName">Name of the definition.</param>
        /// <param name="definitionText">The definition text.</param>
        /// <param name="paramNames">The parameter names.</param>
        public static void GoToText(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, string definitionName, string definitionText, List<TextAttachedParameterBase> paramNames)
        {
            if (dataRowObjectBase != null && eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
            {
                // The text node comes from the first of Parameter, Items or SubGroups that has a
                // parent node. The SubGroups case passes false where the other two pass true, and
                // if none has a parent node nothing happens.
                if (dataRowObjectBase.DataPage?.Parameter?.ParentNode != null)
                {
                    dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), dataRowObjectBase.DataPage.Parameter.ParentNode, definitionName, definitionText, true, paramNames);
                }
                else if (dataRowObjectBase.DataPage?.Items?.ParentNode != null)
                {
                    dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), dataRowObjectBase.DataPage?.Items?.ParentNode, definitionName, definitionText, true, paramNames);
                }
                else if (dataRowObjectBase.DataPage?.SubGroups?.ParentNode != null)
                {
                    dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), dataRowObjectBase.DataPage?.SubGroups?.ParentNode, definitionName, definitionText, false, paramNames);
                }
            }
        }

        /// <summary>
        /// Goes to text.
        /// </summary>
        /// <param name="eventArgs">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        /// <param name="dataRowObjectBase">The data row object base.</param>
        /// <param name="textFullName">Full name of the text.</param>
        public static void GoToText(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, string textFullName)
        {
            // Only full names beginning with "@" are treated as text references. Anything else,
            // including null or empty, is ignored.
            if (dataRowObjectBase != null && eventArgs != null && !string.IsNullOrEmpty(textFullName) && textFullName.StartsWith("@") && CGlobal.IsGoToDefinitionAllowed(eventArgs))
            {
                dataRowObjectBase.Project?.GoToText(new GoToSourceInfoPropertyPage(dataRowObjectBase), textFullName);
            }
        }

        /// <summary>
        /// Goes to definition.
        /// </summary>
        /// <param name="eventArgs">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        /// <param name="dataRowObjectBase">The data row object base.</param>
        /// <param name="systemType">Type of the system.</param>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="definitionGroupName">Name of the definition group.</param>
        /// <param name="definitionItemName">Name of the definition item.</param>
        public static void GoToDefinition(KeyEventArgs eventArgs, DataRowObjectBase dataRowObjectBase, SystemTypes systemType, NodeTypes nodeType, string definitionGroupName, string definitionItemName)
        {
            if (dataRowObjectBase != null && eventArgs != null && CGlobal.IsGoToDefinitionAllowed(eventArgs))
            {
                dataRowObjectBase.Project?.GoToDefinition(new GoToSourceInfoPropertyPage(dataRowObjectBase), systemType, nodeType, definitionGroupName, definitionItemName);
            }
        }
    }
}
