using System.Data;
using System.Collections.Generic;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

using NewPdb = RaldeRen.ProjectFileModel;
using System;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
	/// <summary>
	/// Presents the value alarms of one value alarm type as an EditorTable and writes edited rows
	/// back; the table and the project model are linked only by the alarm name.
	/// </summary>
	internal class ValueAlarmHelper : ItemsHelper<AlarmSystemHelper>
	{
		#region Private fields

		private AlarmSystemHelper alarmSystemHelper;
		private ItemDefinitionHelper itemDefinitionHelper;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ValueAlarmHelper"/> class.
		/// </summary>
		/// <param name="alarmSystemHelper">The parent alarm system helper.</param>
		internal ValueAlarmHelper(AlarmSystemHelper alarmSystemHelper)
			: base(alarmSystemHelper)
		{
			this.alarmSystemHelper = alarmSystemHelper;

			itemDefinitionHelper = new ItemDefinitionHelper(this.alarmSystemHelper);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Gets the items for a particular node in the visitree.
		/// </summary>
		/// <param name="viewNode">The node in the visitree of the Texts.</param>
		/// <returns></returns>
		internal override EditorTable GetItemsForView(Node viewNode)
		{
			// The cast yields null when the view node does not resolve to a ValueAlarmType; the
			// helpers then return an empty table or write nothing.
			NewPdb.ValueAlarmType valueAlarmTypes = GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as NewPdb.ValueAlarmType;

			// Die EditorTable erzeugen anhand der Nummern der Key und Value Texten.
			EditorTable valueAlarmsEditorTable = itemDefinitionHelper.GetDefinitions(viewNode, valueAlarmTypes);
			if (valueAlarmsEditorTable != null)
			{
				valueAlarmsEditorTable.ParentNode = viewNode;
				// Rows loaded from the model are marked unchanged so that only the user's later
				// edits show up as added, modified or deleted in SetItemsFromView.
				valueAlarmsEditorTable.AcceptChanges();
				// Pairs with the BeginInit in GetEditorTable; EndInit is skipped when no table was
				// created.
				valueAlarmsEditorTable.EndInit();
			}

			return valueAlarmsEditorTable;
		}

		/// <summary>
		/// Sets the items in a particular node of the visitree.
		/// </summary>
		/// <param name="viewNode">The node in the visitree of the Texts.</param>
		/// <param name="editorTable">The rows with the items of a particular node.</param>
		internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
		{
			NewPdb.ValueAlarmType valueAlarmTypes = TORTABEX.GlobalFunctions.GetHierarchicalItemFromViewNode(alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as NewPdb.ValueAlarmType;

			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

			// Remove Definitions from PDB
			itemDefinitionHelper.RemoveDefinitions(viewNode, valueAlarmTypes, editorTableHelper);
			// Modify Definitions in PDB, before the additions, so a name freed by a rename can be
			// taken by an added row
			itemDefinitionHelper.ModifyDefinitions(viewNode, valueAlarmTypes, editorTableHelper, new Dictionary<string, NewPdb.ValueAlarm>());
			// Add Definitions to PDB
			itemDefinitionHelper.AddDefinitions(viewNode, valueAlarmTypes, editorTableHelper);

			// Accepting the changes clears the row states, so the next save sees only later edits
			// as added, deleted or modified rows.
			editorTable.AcceptChanges();
		}
		#endregion

		#region Private classes

		internal class ItemDefinitionHelper : TORTABEX.ItemDefinitionHelper<AlarmSystemHelper, NewPdb.ValueAlarm, NewPdb.ValueAlarmType>
		{
			# region Private fields

			private AlarmSystemHelper alarmSystemHelper;
			/// <summary>
			/// A freshly constructed ValueAlarm supplies the model's defaults for new columns and
			/// for empty cells read back from rows.
			/// </summary>
			private NewPdb.ValueAlarm valueAlarmDefaultValues = new NewPdb.ValueAlarm();

			#endregion

			#region Constructors

			internal ItemDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
				: base(alarmSystemHelper)
			{
				this.alarmSystemHelper = alarmSystemHelper;
			}

			#endregion

			#region Internal methods

			/// <summary>
			/// Fills the editor table with the definitions.
			/// </summary>
			/// <param name="viewNode">The node in the visitree.</param>
			/// <param name="definitionParent">The parent object, containing the definitions.</param>
			/// <returns>The editor table with all definitions.</returns>
			internal override EditorTable GetDefinitions(Node viewNode, NewPdb.ValueAlarmType definitionParent)
			{
				EditorTable valueAlarmsEditorTable = GetEditorTable(viewNode);
				if (valueAlarmsEditorTable != null)
				{
					if (definitionParent != null)
					{
						foreach (NewPdb.ValueAlarm valueAlarm in definitionParent.Values)
						{
							CreateNewDataRow(valueAlarmsEditorTable, valueAlarm);
						}
					}
				}

				return valueAlarmsEditorTable;
			}

			/// <summary>
			/// Adds the definitions to the parent object.
			/// </summary>
			/// <param name="viewNodeParent">The node in the visitree.</param>
			/// <param name="definitionParent">The parent object.</param>
			/// <param name="editorTableHelper">The helper class of the EditorTable.</param>
			internal override void AddDefinitions(Node viewNodeParent, NewPdb.ValueAlarmType definitionParent, EditorTableHelper editorTableHelper)
			{
				if (definitionParent != null)
				{
					foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
					{
						// A row whose name already exists in the type is skipped, so duplicates
						// are not added twice.
						if (!definitionParent.Values.Contains(dataRowInfo.Name))
						{
							NewPdb.ValueAlarm valueAlarmType = new NewPdb.ValueAlarm();
							valueAlarmType.Name = (string)dataRowInfo.GetValue("Name", "");
							// The alarm is added to the collection before WriteInObject, so its
							// texts are set while it already belongs to the type.
							definitionParent.Values.Add(valueAlarmType);
							WriteInObject(valueAlarmType, dataRowInfo, null);
						}
					}
				}
			}

			/// <summary>
			/// Removes the definitions from the parent object.
			/// </summary>
			/// <param name="viewNodeParent">The node in the visitree.</param>
			/// <param name="definitionParent">The parent object.</param>
			/// <param name="editorTableHelper">The helper class of the EditorTable.</param>
			internal override void RemoveDefinitions(Node viewNodeParent, NewPdb.ValueAlarmType definitionParent, EditorTableHelper editorTableHelper)
			{
				if ((editorTableHelper.DeletedRows.Count > 0) && (definitionParent != null))
				{
					NewPdb.ValueAlarm valueAlarm = null;

					List<string> definitionKeysToDelete = new List<string>();
					foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
					{
						if (definitionParent.Values.Contains(dataRowInfo.Name))
						{
							valueAlarm = definitionParent.Values[dataRowInfo.Name];

							// Key-Texte für spätere Löschung merken
							definitionKeysToDelete.Add(valueAlarm.LocalizableText);

							definitionParent.Values.Remove(valueAlarm);
						}
					}

					// Nicht mehr benötigte lokalisierte Texte löschen.
					TORTABEX.GlobalFunctions.RemoveLocalizedTexts(alarmSystemHelper.NewPdbLanguageSystem.Languages, definitionKeysToDelete);
				}
			}

			/// <summary>
			/// Modifies the definitions from the parent object.
			/// </summary>
			/// <param name="viewNodeParent">The node in the visitree.</param>
			/// <param name="definitionParent">The parent object.</param>
			/// <param name="editorTableHelper">The helper class of the EditorTable.</param>
			/// <param name="dummyNameDefintions"></param>
			internal override void ModifyDefinitions(Node viewNodeParent, NewPdb.ValueAlarmType definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, NewPdb.ValueAlarm> dummyNameDefintions)
			{
				if ((editorTableHelper.ModifiedRows.Count > 0) && (definitionParent != null))
				{
					foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
					{
						this.ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
					}
				}
			}

			/// <summary>
			/// Creates the editor table for a given visitree node.
			/// </summary>
			/// <param name="viewNode">The node in the visitree.</param>
			/// <returns>The editor table with table header and all property object rows.</returns>
			internal override EditorTable GetEditorTable(Node viewNode)
			{
				EditorTable valueAlarmEditorTable = new EditorTable();
				valueAlarmEditorTable.BeginInit();
				valueAlarmEditorTable.Configuration = this.GetConfiguration(viewNode);

				valueAlarmEditorTable.Functions =
					( EditFunctions.ReadOnlyLines
						| EditFunctions.Extended_Selection_Dialog
						| EditFunctions.Extended_LineModification
						| EditFunctions.Line_Selection_Dialog
					);

				valueAlarmEditorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmDataRowObject";
				valueAlarmEditorTable.Symbol = "AlarmGroup";
				valueAlarmEditorTable.Caption = alarmSystemHelper.ResTexts.GetText("ValueAlarms.Caption");
				valueAlarmEditorTable.CaptionItems = alarmSystemHelper.ResTexts.GetText("ValueAlarm.Caption");
				valueAlarmEditorTable.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("ValueAlarm.New"), "Name");
				// An auto-increment key identifies rows, because names can change while the table
				// is being edited.
				valueAlarmEditorTable.PrimaryKey = new DataColumn[] { valueAlarmEditorTable.Columns.AddAutoIncrement("UniqueDataRow") };

				/*
				 * Im EditorTable werden die Texte der Ausdrücke, Meldungen und Variablen
				 * in verschiedenen Spalten gehalten; um diese wieder in TORTABEX.ProjectFileModel 
				 * zu schreiben, verwende ich nicht die DefaultValues in der DataTable (EditorTable).
				 * Es können folgende DefaultValues angegeben werden: false, true, short, int, long,
				 * uint, ulong, double, decimal, DateTime, string 
				 */

				valueAlarmEditorTable.Columns.Add<string>("Name", valueAlarmDefaultValues.Name, true);
				valueAlarmEditorTable.Columns.Add<int>("Value", valueAlarmDefaultValues.Value, false);

				// Spalten für Texte und NumberDefault setzen.
				alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(valueAlarmEditorTable, valueAlarmEditorTable.Configuration, null);

				// Kollektion für den Parameternamen
				valueAlarmEditorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue =
					new List<TextAttachedParameterBase>();
				valueAlarmEditorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

				valueAlarmEditorTable.Columns.Add<string>("Comment", valueAlarmDefaultValues.Comment, false);
				// An empty default class name falls back to "Alarm".
				valueAlarmEditorTable.Columns.Add<string>("ClassID", (String.IsNullOrEmpty(valueAlarmDefaultValues.ClassName) ?
												"Alarm" : valueAlarmDefaultValues.ClassName),
												false);
				valueAlarmEditorTable.Columns.Add<bool>("Enabled", valueAlarmDefaultValues.Enabled, false);
				valueAlarmEditorTable.Columns.Add<int>("Priority", valueAlarmDefaultValues.Priority, false);
				valueAlarmEditorTable.Columns.Add<string>("VarAck", valueAlarmDefaultValues.AcknowledgeVariableFullName, false);
				valueAlarmEditorTable.Columns.Add<int>("VarAckBitno", Convert.ToInt32(valueAlarmDefaultValues.AcknowledgeVariableBitNumber), false);
				valueAlarmEditorTable.Columns.Add<string>("VarState", valueAlarmDefaultValues.StateVariableFullName, false);
				valueAlarmEditorTable.Columns.Add<int>("VarStateBitNo", Convert.ToInt32(valueAlarmDefaultValues.StateVariableBitNumber), false);

				valueAlarmEditorTable.Columns.Add<string>("Parameter1", alarmSystemHelper.Parameter1DeafaultValue, false);
				valueAlarmEditorTable.Columns.Add<int>("Parameter2", alarmSystemHelper.Parameter2DeafaultValue, false);


				return valueAlarmEditorTable;
			}

			/// <summary>
			/// Creates the configurations objects for each column of a EditorTable.
			/// </summary>
			/// <param name="viewNode">The node in the visitree.</param>
			/// <returns>The a object with the configuration for each column of the EditorTable.</returns>
			internal override ConfigurationDictionary GetConfiguration(Node viewNode)
			{
				ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(alarmSystemHelper.ResTexts);
				configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
				configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.TextParameters");

				ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
											"Name",
											FieldType.String,
											"Message.Column.Name"); // gleich wie im AlarmTyp
				// Keeps the Name column frozen when the table scrolls sideways.
				configurationEntry.FrozenColumnIndex = 1;
				configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
						InvalidInputs.InvalidInputFileType.Ident,
						viewNode.SystemType,
						viewNode.NodeType,
						true,
						configurationEntry.ClipboardName);
				configurationDictionary.AddVisibleConfigurationEntry(
											"Value",
											FieldType.Long,
											"ValueAlarm.Column.Value");  // Wert der Meldung (wie die tmiMsg des int. TreeControls)
				configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
											"Comment",
											FieldType.String,
											"Message.Column.Comment");
				configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
											"ClassID",
											FieldType.TableLookup,
											"Message.Column.ClassID");

				alarmSystemHelper.SetMessageClasses(configurationEntry);

				configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
											"Priority",
											FieldType.Long,
											"Message.Column.Priority");
				configurationDictionary.AddVisibleConfigurationEntry(
											"Enabled",
											FieldType.Bool,
											"Message.Column.Enabled");
				configurationDictionary.AddVisibleConfigurationEntry(
											"Parameter1",
											FieldType.ParameterLookup,
											"Message.Column.Parameter1");
				configurationDictionary.AddVisibleConfigurationEntry(
											"Parameter2",
											FieldType.Long,
											"Message.Column.Parameter2");
				configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
											"VarState",
											FieldType.SubItemSelectionButton,
											"Message.Column.VarState");
				// Ties the state variable to its bit number column; VarAck is tied to VarAckBitno
				// the same way below.
				configurationEntry.BitNumberColumn = "VarStateBitNo";
				configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(
						 alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
						 ItemSelectionDialogFilter.ProviderType.SubItemsFromProvider,
						 viewNode.SystemType,
						 viewNode.NodeType,
						 true,
						 configurationEntry.ClipboardName);
				configurationDictionary.AddVisibleConfigurationEntry(
											"VarStateBitNo",
											FieldType.Long,
											"Message.Column.VarStateBitNo");
				configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
											"VarAck",
											FieldType.SubItemSelectionButton,
											"Message.Column.VarAck");
				configurationEntry.BitNumberColumn = "VarAckBitno";
				configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(
						 alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
						 ItemSelectionDialogFilter.ProviderType.SubItemsFromProvider,
						 viewNode.SystemType,
						 viewNode.NodeType,
						 true,
						 configurationEntry.ClipboardName);
				configurationDictionary.AddVisibleConfigurationEntry(
											"VarAckBitno",
											FieldType.Long,
											"Message.Column.VarAckBitno");

				return configurationDictionary;
			}

			/// <summary>
			/// Creates a new DataRow in the given editor table.
			/// </summary>
			/// <param name="editorTable">The editor table.</param>
			/// <param name="definition">The table with all properties of the definition.</param>
			internal override void CreateNewDataRow(EditorTable editorTable, NewPdb.ValueAlarm definition)
			{
				DataRow dataRow = editorTable.NewRow();
				WriteInDataRow(definition, dataRow);

				editorTable.Rows.Add(dataRow);
			}

			/// <summary>
			/// Writes the values from a object (ProjectFileModel.ValueAlarm) into a DataRow.
			/// </summary>
			/// <param name="definition">The value alarm.</param>
			/// <param name="dataRow">The DataRow.</param>
			internal override void WriteInDataRow(NewPdb.ValueAlarm definition, DataRow dataRow)
			{
				if ((definition != null) && (dataRow != null))
				{
					dataRow["Name"] = definition.Name;
					dataRow["Value"] = definition.Value;
					dataRow["ClassID"] = definition.ClassName;
					dataRow["Comment"] = definition.Comment;
					dataRow["Enabled"] = definition.Enabled;
					dataRow["Priority"] = definition.Priority;
					dataRow["VarAck"] = definition.AcknowledgeVariableFullName;
					dataRow["VarAckBitno"] = definition.AcknowledgeVariableBitNumber;
					dataRow["VarState"] = definition.StateVariableFullName;
					dataRow["VarStateBitNo"] = definition.StateVariableBitNumber;

					AttachedParameterHelper.WriteParameter1InDataRow(definition.AttachedParameters, dataRow, alarmSystemHelper.Parameter1DeafaultValue);
					AttachedParameterHelper.WriteParameter2InDataRow(definition.AttachedParameters, dataRow, alarmSystemHelper.Parameter2DeafaultValue);

					// Texte, NumberDefault und TextParameter setzen.
					GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages,
								alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper,
								alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
								definition.LocalizableText, -1);

					// Texts are set first, then the text attached parameter list is read from the
					// same alarm's parameters.
					dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);                    
                }
			}

			/// <summary>
			/// Writes the values from a object (DataRowInfo) into a ProjectFileModel.ValueAlarm.
			/// </summary>
			/// <param name="definition">The definition within the <see cref="NewPdb.ValueAlarmType"/> collection. </param>
			/// <param name="dataRowInfo">The data row info with the values of the value alarm.</param>
			/// <param name="dummyName">Not used; parking under a dummy name is done by ParkUnderDummyName.</param>
			internal override void WriteInObject(NewPdb.ValueAlarm definition, DataRowInfo dataRowInfo, object dummyName)
			{
				if ((definition != null) && (dataRowInfo != null) && (dataRowInfo.DataRow != null))
				{
					string oldPdbKey = null;
					if (String.IsNullOrEmpty(definition.Name) || (definition.Name != dataRowInfo.Name))
					{
						//Gegebenenfalls umbenennen der Key's der zugehörigen Texte anhand der kompletten Aliasnamen.
						oldPdbKey = definition.LocalizableText;
						definition.Name = dataRowInfo.Name;
					}

					// Numeric columns go through GetNumericValue with the model default as
					// fallback, so an empty cell stores the default rather than failing a cast.
					definition.Value = CGlobal.GetNumericValue(dataRowInfo.GetValue("Value", valueAlarmDefaultValues.Value), valueAlarmDefaultValues.Value);
					definition.ClassName = (string)dataRowInfo.GetValue("ClassID", valueAlarmDefaultValues.ClassName);
					definition.Comment = (string)dataRowInfo.GetValue("Comment", valueAlarmDefaultValues.Comment);
					definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", valueAlarmDefaultValues.Enabled);
					definition.Priority = (int)dataRowInfo.GetValue("Priority", valueAlarmDefaultValues.Priority);
					definition.AcknowledgeVariableFullName = (string)dataRowInfo.GetValue("VarAck", valueAlarmDefaultValues.AcknowledgeVariableFullName);
					definition.AcknowledgeVariableBitNumber = CGlobal.GetNumericValue(dataRowInfo.GetValue("VarAckBitno", valueAlarmDefaultValues.AcknowledgeVariableBitNumber), valueAlarmDefaultValues.AcknowledgeVariableBitNumber);
					definition.StateVariableFullName = (string)dataRowInfo.GetValue("VarState", valueAlarmDefaultValues.StateVariableFullName);
					definition.StateVariableBitNumber = CGlobal.GetNumericValue(dataRowInfo.GetValue("VarStateBitNo", valueAlarmDefaultValues.StateVariableBitNumber), valueAlarmDefaultValues.StateVariableBitNumber);

					AttachedParameterHelper.SetParameter1ValueInObject(
						definition.AttachedParameters,
						dataRowInfo,
						alarmSystemHelper.Parameter1DeafaultValue);
					AttachedParameterHelper.SetParameter2ValueInObject(
						definition.AttachedParameters,
						dataRowInfo,
						alarmSystemHelper.Parameter2DeafaultValue);

					// Texte ermitteln und LanguageKeys und LocalizableText ändern.
					if (oldPdbKey != null) // Alter PDB0Key aus dem Editor ermittelt.
					{
						GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldPdbKey, definition.LocalizableText);
					}

					// Texte, NumberDefault und TextParameter setzen.
					GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages,
							alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper,
							alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
							definition.LocalizableText, dataRowInfo.DataRow, -1);

					// A missing or wrongly typed ParamNames cell comes through the as-cast as
					// null.
					AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);
				}
			}

			/// <summary>
			/// Modifies the definition.
			/// </summary>
			/// <param name="newPdbValueAlarmType">The NewPDB.</param>
			/// <param name="dataRowInfoModified">The modified definition.</param>
			/// <param name="dummyNameDefintions">dummy names for name clashes.</param>
			private void ModifyDefinition(NewPdb.ValueAlarmType newPdbValueAlarmType, DataRowInfoModified dataRowInfoModified, Dictionary<string, NewPdb.ValueAlarm> dummyNameDefintions)
			{
				if (newPdbValueAlarmType.Values.Contains(dataRowInfoModified.OldName))
				{
					// Vorhandene Zeile ändern.
					NewPdb.ValueAlarm valueAlarm = newPdbValueAlarmType.Values[dataRowInfoModified.OldName];
					NewPdb.ValueAlarm valueAlarmOldNameFound = null;

					// Beim Namen gibt es eine Änderung
					if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
					{
						// Wurde die Definition dieser Zeile vorher in diesem Speichern unter einem Dummynamen
						// geparkt (ParkUnderDummyName), dann die geparkte statt der unter dem alten Namen
						// gefundenen Definition nehmen.
						if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
						{
							valueAlarm = dummyNameDefintions[dataRowInfoModified.OldName];
							dummyNameDefintions.Remove(dataRowInfoModified.OldName); // Eintrag wieder löschen
						}
						if (newPdbValueAlarmType.Values.Contains(dataRowInfoModified.Name))
						{
							// Beim ModifyDefinition gibt es das Problem, daß es sein kann, daß ein Datensatz
							// ein Valuealarm A auf VA B umbenannt wird, aber VA B bereits in dataRowInfoModifieds ist.
							// --> hier wird ein Dummy-Übergangsname verwendet, damit ev. Clashes aufgelöst werden können.
							valueAlarmOldNameFound = newPdbValueAlarmType.Values[dataRowInfoModified.Name];
							// Dictionary.Add throws if the same name is parked twice within one
							// save; SetItemsFromView passes a fresh dictionary for each save.
							dummyNameDefintions.Add(valueAlarmOldNameFound.Name, valueAlarmOldNameFound);
							this.ParkUnderDummyName(valueAlarmOldNameFound);
						}
					}
					// Runs for every modified row, renamed or not, so all columns and texts are
					// rewritten from the row.
					this.WriteInObject(valueAlarm, dataRowInfoModified, null);
				}
			}

			/// <summary>
			/// Parks a value alarm under a new dummy name. Only its name changes; its texts move to
			/// the new key and its own values stay.
			/// </summary>
			/// <param name="valueAlarm">The value alarm that holds a name another row is renamed to.</param>
			private void ParkUnderDummyName(NewPdb.ValueAlarm valueAlarm)
			{
				string oldLocalizableText = valueAlarm.LocalizableText;
				valueAlarm.Name = GlobalFunctions.CreateNewDummyName();
				GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, valueAlarm.LocalizableText);
			}

			#endregion
		}
		#endregion
	}
}
