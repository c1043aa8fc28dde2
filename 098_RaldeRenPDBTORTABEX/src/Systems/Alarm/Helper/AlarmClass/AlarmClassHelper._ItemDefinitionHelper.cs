/*
 * Maps the alarm classes of an alarm system to and from an editor table. GetEditorTable and
 * GetConfiguration build the columns and their display settings, and GetDefinitions fills one row
 * per class through CreateNewDataRow and WriteInDataRow. The Remove, Modify and Add methods then
 * apply the deleted, modified and added rows collected by an EditorTableHelper back to the model.
 * WriteInObject is the shared row-to-object step; when a class changes name it also renames the
 * language keys and alarm class references. A class whose name matches SYSTEMALARMCLASS_ALARM,
 * ignoring case, cannot be deleted or renamed away, and such edits are undone on the row with
 * RejectChanges.
 */
extern alias aliasNameProjectFileModel;
extern alias aliasNameMelveLorRuntimeShared;

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using aliasNameProjectFileModel::RaldeRen.ProjectFileModel;
using aliasNameMelveLorRuntimeShared::RaldeRen.Runtime.Shared;
using MelveLor.PDB.Collections;
using MelveLor.PDB;
using MelveLor.Development.Selection.Dialogs.Language;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmClass
{
	internal partial class AlarmClassHelper : ItemsHelper<AlarmSystemHelper>
	{
		#region Classes

        #region ItemDefinitionHelper

        /// <summary>
        /// Colors and icons are stored as attached parameters on each class, while names, comment,
        /// acknowledge type and flags are plain properties.
        /// </summary>
        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<AlarmSystemHelper, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmSystem>
        {
            #region Constants
            internal const string SYSTEMALARMCLASS_SYSTEMALARM = "Systemalarm";
            /// <summary>
            /// IsSystemAlarmClasssName compares only against this value, ignoring case.
            /// </summary>
            internal const string SYSTEMALARMCLASS_ALARM = "Alarm";
            #endregion Constants

            #region Fields
            /// <summary>
            /// Gives access to the alarm system, resource texts, language system and content
            /// directory used by every method below.
            /// </summary>
            private AlarmSystemHelper alarmSystemHelper = null;

			/// <summary>
			/// A fresh AlarmClass used only as a source of defaults: it sets the defaults of the
			/// Name, Save, SingleQuit, Comment and Acknowledge columns and is the fallback passed
			/// to dataRowInfo.GetValue in WriteInObject.
			/// </summary>
			private aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass alarmClassDefaultValues = new aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass();
            #endregion Fields

            #region Constructors
            internal ItemDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
                : base(alarmSystemHelper)
            {
				this.alarmSystemHelper = alarmSystemHelper;
            }
            #endregion Constructors

			#region Methods
			/// <summary>
			/// Builds the configured table and adds one row per class, in the order of
			/// definitionParent.AlarmClasses. With a null parent the table comes back configured
			/// but empty. The table is still inside the BeginInit from GetEditorTable, and the
			/// caller ends it.
			/// </summary>
			internal override EditorTable GetDefinitions(Node viewNode, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmSystem definitionParent)
			{
				EditorTable editorTable = GetEditorTable(viewNode);

				if (editorTable != null && definitionParent != null)
				{
					foreach (aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass alarmClass in definitionParent.AlarmClasses)
						CreateNewDataRow(editorTable, alarmClass);
				}

				return editorTable;
			}
            /// <summary>
            /// For each added row whose name is not yet in the collection, creates a class and
            /// copies the row into it. Rows whose name already exists are skipped without error,
            /// and a null parent does nothing.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmSystem definitionParent, EditorTableHelper editorTableHelper)
			{
				if (definitionParent != null)
				{
					foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
					{
						if (!definitionParent.AlarmClasses.Contains(dataRowInfo.Name))
						{
							aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass alarmClass = new aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass();
							// The name is set before Add so the new class can be found by its
							// name.
							alarmClass.Name = (string)dataRowInfo.GetValue("Name", "");
							definitionParent.AlarmClasses.Add(alarmClass);

							// No dummy name is passed, so WriteInObject renames only if the stored
							// name is empty or differs from the row's name. When they match, no
							// language keys are renamed and the references call gets null for both
							// names.
							WriteInObject(alarmClass, dataRowInfo, null);
						}
					}
				}
			}
            internal override void RemoveDefinitions(Node viewNodeParent, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmSystem definitionParent, EditorTableHelper editorTableHelper)
			{
				if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
				{					
					aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass alarmClass = null;
					List<string> localizableTexts = new List<string>();

					foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
					{
						// Deleting the system class is refused: RejectChanges brings the row back
						// and the model is left as it is.
						if (IsSystemAlarmClasssName(dataRowInfo.Name))
						{
							dataRowInfo.DataRow.RejectChanges();
						}
						else
						{
							// A deleted row whose name is no longer in the collection is skipped.
							if (definitionParent.AlarmClasses.Contains(dataRowInfo.Name))
							{
								alarmClass = definitionParent.AlarmClasses[dataRowInfo.Name];
								// The six text keys are read while the class is still reachable
								// and collected across all deleted rows, so the localized texts
								// are removed from every language in one call after the loop.
								localizableTexts.Add(alarmClass.LocalizableName);
								localizableTexts.Add(alarmClass.LocalizableTextActiveAcknowledged);
								localizableTexts.Add(alarmClass.LocalizableTextActive);
								localizableTexts.Add(alarmClass.LocalizableTextAcknowledgedInactive);
								localizableTexts.Add(alarmClass.LocalizableTextInactive);
								localizableTexts.Add(alarmClass.LocalizableTextCleared);

								// Deletes the files behind this class's fixed-content parameters
								// before the class leaves the collection.
								RemoveFixedContentParameters(alarmClass);

								definitionParent.AlarmClasses.Remove(alarmClass);

								// Clears references to the deleted name elsewhere in the alarm
								// system.
								alarmSystemHelper.AlarmSystem.RemoveAlarmClassReferences(dataRowInfo.Name);
							}
						}
					}

					GlobalFunctions.RemoveLocalizedTexts(alarmSystemHelper.NewPdbLanguageSystem.Languages, localizableTexts);
				}
			}

			/// <summary>
			/// dummyNameDefintions carries classes that an earlier row in this loop moved to a
			/// dummy name, so later rows can still find them by their former name.
			/// </summary>
			internal override void ModifyDefinitions(Node viewNodeParent,
				aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmSystem definitionParent,
                EditorTableHelper editorTableHelper,
                Dictionary<string, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass> dummyNameDefintions)
			{
				if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
				{
					foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
					{
						// Only a rename away from the system name is undone. Other edits on that
						// row, such as Comment or colors, still reach ModifyDefinition.
						if (dataRowInfoModified.OldName != dataRowInfoModified.Name && IsSystemAlarmClasssName(dataRowInfoModified.OldName))
						{
							dataRowInfoModified.DataRow.RejectChanges();
						}
						else
						{
							ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
						}
					}
				}
			}

			/// <summary>
			/// Calls BeginInit and does not end it; GetItemsForView in the outer class calls
			/// EndInit after the rows are loaded. The configuration is attached before any column
			/// is added.
			/// </summary>
			internal override EditorTable GetEditorTable(Node viewNode)
			{
				EditorTable editorTable = new EditorTable();

				editorTable.BeginInit();

				editorTable.Configuration = this.GetConfiguration(viewNode);
				editorTable.Functions = EditFunctions.Add | EditFunctions.Update | EditFunctions.Delete
					| EditFunctions.PropertyPage;
				editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmClassesDataRowObject";
				editorTable.Symbol = "AlarmClass";
				editorTable.Caption = alarmSystemHelper.ResTexts.GetText("MessageClasses.Caption");
				editorTable.CaptionItems = alarmSystemHelper.ResTexts.GetText("MessageClass.Caption");
				editorTable.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("MessageClass.New"), "Name");

				// The key is an auto-increment column rather than Name, so two rows can briefly
				// hold the same name while editing. Names are matched through EditorTableHelper
				// instead.
				editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

				// Defaults come from alarmClassDefaultValues, so a new row starts with the model's
				// own defaults.
				editorTable.Columns.Add<string>("Name", alarmClassDefaultValues.Name, true);
				editorTable.Columns.Add<bool>("Save", alarmClassDefaultValues.Save, false);
				editorTable.Columns.Add<bool>("SingleQuit", alarmClassDefaultValues.SingleAcknowledge, false);

				editorTable.Columns.Add<string>("Comment", alarmClassDefaultValues.Comment, false);
				editorTable.Columns.Add<AcknowledgeType>("Acknowledge", alarmClassDefaultValues.AcknowledgeType, false);

				// Each new row gets its own list instead of the single default instance.
				editorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
				editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

				alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntriesAlarmClasses(editorTable, editorTable.Configuration, null);

				// Each color is an Int32 with a fixed default. These defaults are also the
				// fallbacks used by WriteInDataRow and WriteInObject when a parameter or cell is
				// missing. Columns are added in the order 1, 3, 2, 4, 5, the same order as their
				// configuration entries.
				editorTable.Columns.Add<Int32>("BackColor1", 255, false);
				editorTable.Columns.Add<Int32>("BackColor3", 16777215, false);
				editorTable.Columns.Add<Int32>("BackColor2", 255, false);
				editorTable.Columns.Add<Int32>("BackColor4", 0, false);
				editorTable.Columns.Add<Int32>("BackColor5", 0, false);
				editorTable.Columns.Add<Int32>("ForeColor1", 16777215, false);
				editorTable.Columns.Add<Int32>("ForeColor3", 0, false);
				editorTable.Columns.Add<Int32>("ForeColor2", 0, false);
				editorTable.Columns.Add<Int32>("ForeColor4", 16777215, false);
				editorTable.Columns.Add<Int32>("ForeColor5", 65535, false);
				// Icons are held as raw bytes, with null meaning no icon.
				editorTable.Columns.Add<byte[]>("Icon1", null, false);
				editorTable.Columns.Add<byte[]>("Icon3", null, false);
				editorTable.Columns.Add<byte[]>("Icon2", null, false);
				editorTable.Columns.Add<byte[]>("Icon4", null, false);
				editorTable.Columns.Add<byte[]>("Icon5", null, false);

				return editorTable;
			}

			/// <summary>
			/// Declares, for each column, whether it is shown, its field type and its caption key.
			/// UniqueDataRow and ParamNames are hidden.
			/// </summary>
			internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
				MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary = 
					new MelveLor.PDB.Collections.ConfigurationDictionary(alarmSystemHelper.ResTexts);


				configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
				configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "MessageClass.Column.TextParameters");

				MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.Text, "MessageClass.Column.Name");
				// Name is the frozen column, and its invalid inputs come from the language rules
				// for this node's system type and node type.
				configurationEntry.FrozenColumnIndex = 1;
				configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.Language, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

				configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Acknowledge", FieldType.Enumeration, "MessageClass.Column.Acknowledge");
				// Adds exactly four choices, 0 to 3, each captioned from a key built from the
				// number; for example, value 2 uses MessageClass.Column.Acknowledge.EnumValue.2.
				for (Int32 acknowledgeValue = 0; acknowledgeValue <= 3; acknowledgeValue++)
				{
					configurationEntry.EnumerationValues.Add(acknowledgeValue, alarmSystemHelper.ResTexts.GetText("MessageClass.Column.Acknowledge.EnumValue." + acknowledgeValue.ToString()));
				}
				configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.Text, "MessageClass.Column.Comment");

				configurationDictionary.AddVisibleConfigurationEntry("Save", FieldType.CheckBox, "MessageClass.Column.Save");
				configurationDictionary.AddVisibleConfigurationEntry("SingleQuit", FieldType.CheckBox, "MessageClass.Column.SingleQuit");
				configurationDictionary.AddVisibleConfigurationEntry("BackColor1", FieldType.Color, "MessageClass.Column.BackColor1");
				// Column BackColor3 gets the BackColor2 caption and column BackColor2 gets the
				// BackColor3 caption. The ForeColor and Icon columns 2 and 3 are crossed the same
				// way.
				configurationDictionary.AddVisibleConfigurationEntry("BackColor3", FieldType.Color, "MessageClass.Column.BackColor2");
				configurationDictionary.AddVisibleConfigurationEntry("BackColor2", FieldType.Color, "MessageClass.Column.BackColor3");
				configurationDictionary.AddVisibleConfigurationEntry("BackColor4", FieldType.Color, "MessageClass.Column.BackColor4");
				configurationDictionary.AddVisibleConfigurationEntry("BackColor5", FieldType.Color, "MessageClass.Column.BackColor5");
				configurationDictionary.AddVisibleConfigurationEntry("ForeColor1", FieldType.Color, "MessageClass.Column.ForeColor1");
				configurationDictionary.AddVisibleConfigurationEntry("ForeColor3", FieldType.Color, "MessageClass.Column.ForeColor2");
				configurationDictionary.AddVisibleConfigurationEntry("ForeColor2", FieldType.Color, "MessageClass.Column.ForeColor3");
				configurationDictionary.AddVisibleConfigurationEntry("ForeColor4", FieldType.Color, "MessageClass.Column.ForeColor4");
				configurationDictionary.AddVisibleConfigurationEntry("ForeColor5", FieldType.Color, "MessageClass.Column.ForeColor5");
				configurationDictionary.AddVisibleConfigurationEntry("Icon1", FieldType.ImageFile, "MessageClass.Column.Icon1");
				configurationDictionary.AddVisibleConfigurationEntry("Icon3", FieldType.ImageFile, "MessageClass.Column.Icon2");
				configurationDictionary.AddVisibleConfigurationEntry("Icon2", FieldType.ImageFile, "MessageClass.Column.Icon3");
				configurationDictionary.AddVisibleConfigurationEntry("Icon4", FieldType.ImageFile, "MessageClass.Column.Icon4");
				configurationDictionary.AddVisibleConfigurationEntry("Icon5", FieldType.ImageFile, "MessageClass.Column.Icon5");

				return configurationDictionary;
			}	
            /// <summary>
            /// The row is filled before it is added, so it enters the table with all its values.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass definition)
			{
				DataRow dataRow = editorTable.NewRow();

				WriteInDataRow(definition, dataRow);

				editorTable.Rows.Add(dataRow);
			}
            
			internal override void WriteInDataRow(aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass definition, DataRow dataRow)
			{
				if (definition != null && dataRow != null)
				{
					dataRow["Name"] = definition.Name;
					dataRow["Acknowledge"] = definition.AcknowledgeType;
					dataRow["Comment"] = definition.Comment;

					// Each color cell takes the class's fixed-value parameter if there is one,
					// otherwise the column default; for example, a class with no BackColor
					// parameter shows 255 in BackColor1. Column BackColor3 reads parameter
					// BackColor2 and column BackColor2 reads BackColor3, and the ForeColor columns
					// follow the same crossing.
					dataRow["BackColor1"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor.ToString(), dataRow.Table.Columns["BackColor1"].DefaultValue);
					dataRow["BackColor3"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor2.ToString(), dataRow.Table.Columns["BackColor3"].DefaultValue);
					dataRow["BackColor2"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor3.ToString(), dataRow.Table.Columns["BackColor2"].DefaultValue);
					dataRow["BackColor4"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor4.ToString(), dataRow.Table.Columns["BackColor4"].DefaultValue);
					dataRow["BackColor5"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor5.ToString(), dataRow.Table.Columns["BackColor5"].DefaultValue);
					dataRow["ForeColor1"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor.ToString(), dataRow.Table.Columns["ForeColor1"].DefaultValue);
					dataRow["ForeColor3"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor2.ToString(), dataRow.Table.Columns["ForeColor3"].DefaultValue);
					dataRow["ForeColor2"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor3.ToString(), dataRow.Table.Columns["ForeColor2"].DefaultValue);
					dataRow["ForeColor4"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor4.ToString(), dataRow.Table.Columns["ForeColor4"].DefaultValue);
					dataRow["ForeColor5"] = AttachedParameterHelper.GetFixedValueParameterValue(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor5.ToString(), dataRow.Table.Columns["ForeColor5"].DefaultValue);

					// Icons are read as bytes from files in the project content directory. Column
					// Icon2 holds IconActiveAcknowledged and column Icon3 holds
					// IconAcknowledgedInactive.
					dataRow["Icon1"] = AttachedParameterHelper.GetFixedContentParameterByteArrayValue(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconActive.ToString());
					dataRow["Icon3"] = AttachedParameterHelper.GetFixedContentParameterByteArrayValue(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconAcknowledgedInactive.ToString());
					dataRow["Icon2"] = AttachedParameterHelper.GetFixedContentParameterByteArrayValue(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconActiveAcknowledged.ToString());
					dataRow["Icon4"] = AttachedParameterHelper.GetFixedContentParameterByteArrayValue(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconInactive.ToString());
					dataRow["Icon5"] = AttachedParameterHelper.GetFixedContentParameterByteArrayValue(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconCleared.ToString());

					dataRow["Save"] = definition.Save;
					dataRow["SingleQuit"] = definition.SingleAcknowledge;

					// The last argument picks the text slot: -1 for the name, then 1 Active, 2
					// ActiveAcknowledged, 3 Inactive, 4 AcknowledgedInactive and 5 Cleared.
					// WriteInObject uses the same numbers to read the texts back.
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, -1);
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextActive, 1);
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextActiveAcknowledged, 2);
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextInactive, 3);
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextAcknowledgedInactive, 4);
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextCleared, 5);

					// Replaces the empty list that the TableNewRow handler put in ParamNames.
					dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
				}
			}

            /// <summary>
            /// Copies one row into a class. A non-null dummyName renames the class to that name
            /// whatever the row says; otherwise the class takes the row's name only when its own
            /// name is empty or differs. On either rename, the six text keys held before it are
            /// saved so the texts can follow the keys read afterwards. The old and new names then
            /// go to ChangeAlarmClassReferences, which gets null for both when nothing was renamed.
            /// </summary>
            internal override void WriteInObject(aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass definition, DataRowInfo dataRowInfo, object dummyName)
			{
				if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
				{
					string oldKey = null;
					string newKey = null;

					string oldLocalizedNameKey = null;
					string oldActiveKey = null;
					string oldActiveAcknowledgedKey = null;
					string oldInactiveKey = null;
					string oldAcknowledgedInactiveKey = null;
					string oldClearedKey = null;

					// ModifyDefinition uses this branch to move a class out of the way of a name
					// that another row is taking.
					if (dummyName != null)
					{
						oldKey = definition.Name;
						newKey = (string)dummyName;

						oldLocalizedNameKey = definition.LocalizableName;
						oldActiveAcknowledgedKey = definition.LocalizableTextActiveAcknowledged;
						oldActiveKey = definition.LocalizableTextActive;
						oldAcknowledgedInactiveKey = definition.LocalizableTextAcknowledgedInactive;
						oldInactiveKey = definition.LocalizableTextInactive;
						oldClearedKey = definition.LocalizableTextCleared;

						definition.Name = (string)dummyName;
					}
					else
					{
						if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
						{
							oldKey = definition.Name;
							newKey = dataRowInfo.Name;

							oldLocalizedNameKey = definition.LocalizableName;
							oldActiveAcknowledgedKey = definition.LocalizableTextActiveAcknowledged;
							oldActiveKey = definition.LocalizableTextActive;
							oldAcknowledgedInactiveKey = definition.LocalizableTextAcknowledgedInactive;
							oldInactiveKey = definition.LocalizableTextInactive;
							oldClearedKey = definition.LocalizableTextCleared;

							definition.Name = dataRowInfo.Name;
						}
					}

					// A missing cell falls back to alarmClassDefaultValues.
					definition.AcknowledgeType = (AcknowledgeType)dataRowInfo.GetValue("Acknowledge", alarmClassDefaultValues.AcknowledgeType);
					definition.Comment = (string)dataRowInfo.GetValue("Comment", alarmClassDefaultValues.Comment);
					definition.Save = (Boolean)dataRowInfo.GetValue("Save", alarmClassDefaultValues.Save);
					definition.SingleAcknowledge = (Boolean)dataRowInfo.GetValue("SingleQuit", alarmClassDefaultValues.SingleAcknowledge);
		
					// Colors are written back with the same crossed mapping as WriteInDataRow, so
					// a value read from a parameter returns to that same parameter.
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor.ToString(), dataRowInfo.GetValue("BackColor1", dataRowInfo.DataRow.Table.Columns["BackColor1"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor2.ToString(), dataRowInfo.GetValue("BackColor3", dataRowInfo.DataRow.Table.Columns["BackColor3"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor3.ToString(), dataRowInfo.GetValue("BackColor2", dataRowInfo.DataRow.Table.Columns["BackColor2"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor4.ToString(), dataRowInfo.GetValue("BackColor4", dataRowInfo.DataRow.Table.Columns["BackColor4"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.BackColor5.ToString(), dataRowInfo.GetValue("BackColor5", dataRowInfo.DataRow.Table.Columns["BackColor5"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor.ToString(), dataRowInfo.GetValue("ForeColor1", dataRowInfo.DataRow.Table.Columns["ForeColor1"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor2.ToString(), dataRowInfo.GetValue("ForeColor3", dataRowInfo.DataRow.Table.Columns["ForeColor3"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor3.ToString(), dataRowInfo.GetValue("ForeColor2", dataRowInfo.DataRow.Table.Columns["ForeColor2"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor4.ToString(), dataRowInfo.GetValue("ForeColor4", dataRowInfo.DataRow.Table.Columns["ForeColor4"].DefaultValue));
					AttachedParameterHelper.SetFixedValueParameter(definition.AttachedParameters, AttachedAlarmClassParameterNames.ForeColor5.ToString(), dataRowInfo.GetValue("ForeColor5", dataRowInfo.DataRow.Table.Columns["ForeColor5"].DefaultValue));

					// Icons are written to files in the content directory, and a null cell is
					// passed on as null.
					AttachedParameterHelper.SetFixedContentParameter(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconActive.ToString(), (Byte[])dataRowInfo.GetValue("Icon1", null));
					AttachedParameterHelper.SetFixedContentParameter(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconAcknowledgedInactive.ToString(), (Byte[])dataRowInfo.GetValue("Icon3", null));
					AttachedParameterHelper.SetFixedContentParameter(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconActiveAcknowledged.ToString(), (Byte[])dataRowInfo.GetValue("Icon2", null));
					AttachedParameterHelper.SetFixedContentParameter(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconInactive.ToString(), (Byte[])dataRowInfo.GetValue("Icon4", null));
					AttachedParameterHelper.SetFixedContentParameter(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, AttachedAlarmClassParameterNames.IconCleared.ToString(), (Byte[])dataRowInfo.GetValue("Icon5", null));

					// Each key is renamed in every language, from the value saved before the
					// rename to the value the class reports now. Keys stay untouched when no
					// rename took place.
					if (oldLocalizedNameKey != null)
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizedNameKey, definition.LocalizableName);
					if (oldActiveKey != null)
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldActiveKey, definition.LocalizableTextActive);
					if (oldActiveAcknowledgedKey != null)
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldActiveAcknowledgedKey, definition.LocalizableTextActiveAcknowledged);
					if (oldInactiveKey != null)
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldInactiveKey, definition.LocalizableTextInactive);
					if (oldAcknowledgedInactiveKey != null)
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldAcknowledgedInactiveKey, definition.LocalizableTextAcknowledgedInactive);
					if (oldClearedKey != null)
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldClearedKey, definition.LocalizableTextCleared);

					// Texts are written after the key renames, so they land on the class's current
					// keys. The slot numbers match those in WriteInDataRow.
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow, -1);
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextActive, dataRowInfo.DataRow, 1);
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextActiveAcknowledged, dataRowInfo.DataRow, 2);
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextInactive, dataRowInfo.DataRow, 3);
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextAcknowledgedInactive, dataRowInfo.DataRow, 4);
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableTextCleared, dataRowInfo.DataRow, 5);

					AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);

					// Runs last, once the name and the texts are settled.
					alarmSystemHelper.AlarmSystem.ChangeAlarmClassReferences(oldKey, newKey);
				}
			}
            #endregion Methods

			#region Helpers
			/// <summary>
			/// Applies one modified row to the class stored under its old name. If the row takes a
			/// name another class still holds, that class is put in dummyNameDefintions under its
			/// name and renamed to a new dummy name; the row's values are also written into it. A
			/// later row whose old name was parked gets the parked class. Example, rows A to B and
			/// then B to A: the first parks B and renames A to B, and the second takes the parked B
			/// and names it A.
			/// </summary>
			private void ModifyDefinition(aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmSystem alarmSystem, DataRowInfoModified dataRowInfoModified, Dictionary<string, aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass> dummyNameDefintions)
            {
                // A row whose old name is not found is ignored.
                if (alarmSystem.AlarmClasses.Contains(dataRowInfoModified.OldName))
                {
                    aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass alarmClass = alarmSystem.AlarmClasses[dataRowInfoModified.OldName];

                    aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass existingAlarmClassDummy = null;
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            alarmClass = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        if (alarmSystem.AlarmClasses.Contains(dataRowInfoModified.Name))
                        {
                            existingAlarmClassDummy = alarmSystem.AlarmClasses[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(existingAlarmClassDummy.Name, existingAlarmClassDummy);
                            this.WriteInObject(existingAlarmClassDummy, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    this.WriteInObject(alarmClass, dataRowInfoModified, null);
                }
            }

            /// <summary>
            /// A class with no attached parameters is skipped.
            /// </summary>
            private void RemoveFixedContentParameters(aliasNameProjectFileModel::RaldeRen.ProjectFileModel.AlarmClass alarmClass)
            {
                if (alarmClass != null && alarmClass.AttachedParameters != null)
                {
					AttachedParameterHelper.RemoveFixedContentParameterFiles(alarmClass.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory);
                }
            }

            /// <summary>
            /// Compares against SYSTEMALARMCLASS_ALARM ignoring case: "ALARM" and "alarm" give
            /// true, and null gives false.
            /// </summary>
            private Boolean IsSystemAlarmClasssName(string alarmClassName)
            {
                if (alarmClassName != null && alarmClassName.ToLowerInvariant() == SYSTEMALARMCLASS_ALARM.ToLowerInvariant())
                {
                    return true;
                }

                return false;
            }
            #endregion Helpers
        }
        #endregion ItemDefinitionHelper
        #endregion Classes
    }
}
