/*
 * Helpers that carry edited table rows and free parameter values into the project file model.
 * EditorTableHelper sorts an editor table's rows by row state into added, deleted and modified
 * lists of DataRowInfo objects. Each object holds the row and its identifier, read as a string
 * Name or an int ID. The abstract group and item definition helpers take such an EditorTableHelper
 * for their batch add, remove and modify steps. FreeParametersHelper writes row values into
 * parameter collections and per-language localized values, keeps binary content in files under a
 * content directory, and renames or removes localized entries by their value keys. The remaining
 * small classes turn data type codes and order and bit number pairs into other forms.
 */
using System;
using System.Collections.Generic;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX
{
	internal class DataTypeHelper
    {
        /// <summary>
        /// A code classified as "Struct" becomes Structure, and its name comes from the first
        /// enumeration value of configurationEntry whose Value equals the code. If nothing matches,
        /// StructureName stays null. Any other code is cast to VariableDataType and gets
        /// structureDefaultName.
        /// </summary>
        internal DataTypeHelper(ConfigurationEntry configurationEntry, int dataTypeValue, string structureDefaultName)
        {
            if(MelveLor.Development.Helper.CDataAccess.GetDataType(dataTypeValue) == "Struct")
            {
                this.VariableDataType = RaldeRen.ProjectFileModel.VariableDataType.Structure;
                foreach (MelveLor.PDB.Collections.EnumerationValue enumerationValue in configurationEntry.EnumerationValues)
                {
                    // The (int) unboxing cast needs every enumeration Value checked before a match
                    // to be a boxed int, or it throws InvalidCastException.
                    if ((int)enumerationValue.Value == dataTypeValue)
                    {
                        this.StructureName = (string)enumerationValue.DisplayValue;
                        break;
                    }
                }
            }
            else
            {
                // The enum cast does no range check, so a code with no named member still becomes
                // that numeric VariableDataType.
                this.VariableDataType = (RaldeRen.ProjectFileModel.VariableDataType)dataTypeValue;
                this.StructureName = structureDefaultName;
            }
        }

		/// <summary>
		/// Offsets the name's string hash by 65536, and null, empty or whitespace names give 0. In
		/// the default unchecked context a hash above int.MaxValue - 65536 wraps around to a
		/// negative result.
		/// </summary>
		internal static int GetStructureDataType(string structureName)
		{
            if (!string.IsNullOrWhiteSpace(structureName))
                return structureName.GetHashCode() + 65536;
            else
                return 0;
		}

		internal RaldeRen.ProjectFileModel.VariableDataType VariableDataType { get; private set; }
		internal string StructureName { get; private set; }
	}

	/// <summary>
	/// Hilfsklasse zum Umgang mit DataTables
	/// </summary>
	internal class EditorTableHelper
	{
		/// <summary>
		/// Filled once by InitMe, so later edits to the table are not reflected. The properties
		/// hand out these same list instances, which callers can change.
		/// </summary>
		private List<DataRowInfo> addedRows = new List<DataRowInfo>();
		private List<DataRowInfo> deletedRows = new List<DataRowInfo>();
		private List<DataRowInfoModified> modifiedRows = new List<DataRowInfoModified>();

		/// <summary>
		/// nameIdentifire is the column from which every DataRowInfo reads its Name or ID.
		/// </summary>
		internal EditorTableHelper(MelveLor.PDB.EditorTable editorTable, string nameIdentifire)
		{
			this.EditorTable = editorTable;
			this.NameIdentifire = nameIdentifire;
			this.InitMe();
		}

		/// <summary>
		/// Rows in Unchanged or Detached state fall through the switch and are not recorded.
		/// </summary>
		private void InitMe()
		{
			foreach (System.Data.DataRow dataRow in this.EditorTable.Rows)
			{
				switch (dataRow.RowState)
				{
					case System.Data.DataRowState.Added:
						this.addedRows.Add(new DataRowInfo(this, dataRow, NameIdentifire));
						break;
					case System.Data.DataRowState.Deleted:
						this.deletedRows.Add(new DataRowInfo(this, dataRow, NameIdentifire));
						break;
					case System.Data.DataRowState.Modified:
						// Modified rows get DataRowInfoModified so that both the Current and the
						// Original identifier are available.
						this.modifiedRows.Add(new DataRowInfoModified(this, dataRow, NameIdentifire));
						break;
				}
			}
		}

		internal MelveLor.PDB.EditorTable EditorTable { get; private set; }

		private string NameIdentifire { get; set; }

		internal List<DataRowInfo> AddedRows
		{
			get { return this.addedRows; }
		}

		internal List<DataRowInfo> DeletedRows
		{
			get { return this.deletedRows; }
		}

		internal List<DataRowInfoModified> ModifiedRows
		{
			get { return this.modifiedRows; }
		}
	}

	/// <summary>
	/// Holds one changed row with its owning helper and the identifier read from the nameIdentifire
	/// column.
	/// </summary>
	internal class DataRowInfo
	{
		public DataRowInfo(EditorTableHelper editorTableHelper, System.Data.DataRow dataRow, string nameIdentifire)
		{
			this.DataRow = dataRow;
			this.EditorTableHelper = editorTableHelper;
			// ADO.NET does not allow reading the Current version of a deleted row, so for deleted
			// rows the identifier comes from the Original version.
			if (dataRow.RowState != System.Data.DataRowState.Deleted)
			{
				// Only exact string or int values are taken. DBNull or any other type leaves Name
				// null and ID 0.
				if (dataRow[nameIdentifire].GetType() == typeof(string))
					this.Name = (string)dataRow[nameIdentifire];
				if (dataRow[nameIdentifire].GetType() == typeof(int))
					this.ID = (int)dataRow[nameIdentifire];
			}
			else
			{
				if (dataRow[nameIdentifire, System.Data.DataRowVersion.Original].GetType() == typeof(string))
					this.Name = (string)dataRow[nameIdentifire, System.Data.DataRowVersion.Original];
				if (dataRow[nameIdentifire, System.Data.DataRowVersion.Original].GetType() == typeof(int))
					this.ID = (int)dataRow[nameIdentifire, System.Data.DataRowVersion.Original];
			}
		}

		internal EditorTableHelper EditorTableHelper { get; private set; }
		internal System.Data.DataRow DataRow { get; private set; }
		internal string Name { get; private set; }
		internal int ID { get; private set; }

		/// <summary>
		/// Passes the call to the GetValue&lt;object&gt; extension on DataRow, with defaultValue as
		/// the fallback.
		/// </summary>
		internal object GetValue(string columnName, object defaultValue = null)
		{
			return this.DataRow.GetValue<object>(columnName, defaultValue);
		}

		/// <summary>
		/// Returns false only when the row is Modified and the Original and Current values of the
		/// column are equal by object.Equals. A null row, a missing column and a row in any other
		/// state, Unchanged included, all count as changed. Example: in a Modified row, a column
		/// that went from 5 to 5 gives false, and one that went from 5 to 6 gives true.
		/// </summary>
		internal bool IsValueChanged(string columnName)
		{
            if (DataRow != null && DataRow.Table.Columns.Contains(columnName))
            {
                if (this.DataRow.RowState == System.Data.DataRowState.Modified)
                {
                    if (object.Equals(this.DataRow[columnName, System.Data.DataRowVersion.Original], this.DataRow[columnName, System.Data.DataRowVersion.Current]))
                        return false;
                    else
                        return true;
                }
                else
                    return true;
            }
            else
                return true;
		}
	}

	/// <summary>
	/// Packs an order number and a bit number into one float, with the bit number's digits placed
	/// after the decimal point.
	/// </summary>
	internal class OrderBitNumberToFloat
	{
		private float value;

		internal OrderBitNumberToFloat(int orderNumber, int bitNumber)
		{
			CreateFloatValue(orderNumber, bitNumber);
		}

		private void CreateFloatValue(int orderNumber, int bitNumber)
		{
			// ten grows to 10 raised to the digit count of bitNumber's invariant text. Example:
			// order 3 and bit 25 have two digits, so ten is 100 and the value is 3 + 25/100 =
			// 3.25. Bit 7 gives ten = 10 and the value 3.7.
			int ten = 10;
            for (int i = 1; i < bitNumber.ToString(System.Globalization.CultureInfo.InvariantCulture).Length; i++)
            {
                ten = ten * 10;
            }
            // The sum is computed in double and then narrowed to float.
            this.value = (float)(orderNumber + ((double)bitNumber / (double)ten));
		}

		internal float Value
		{
			get { return this.value; }
		}
	}

	/// <summary>
	/// Klasse zum Umwandeln eines float Wertes in OrderNumber.BitNumber
	/// </summary>
	internal class FloatToOrderBitNumber
	{
		private int orderNumber;
		private int bitNumber;

		internal FloatToOrderBitNumber(float value)
		{
			CreateOrderBitNumber(value);
		}

		/// <summary>
		/// Splits the float's invariant-culture text at '.', so the digits after the point become
		/// the bit number. Example: 3.25f prints as "3.25", which gives order 3 and bit 25. 4f
		/// prints as "4", which gives order 4 and leaves bit at 0.
		/// </summary>
		private void CreateOrderBitNumber(float value)
		{
            string[] ordnerBitNumber = value.ToString(System.Globalization.CultureInfo.InvariantCulture).Split(new char[] { '.' });
			this.orderNumber = Convert.ToInt32(ordnerBitNumber[0]);
            if (ordnerBitNumber.Length == 2)
                this.bitNumber = Convert.ToInt32(ordnerBitNumber[1]);
		}

		internal int OrderNumber
		{
			get { return this.orderNumber; }
		}

		internal int BitNumber
		{
			get { return this.bitNumber; }
		}
	}

	/// <summary>
	/// Adds the identifier's Original value as OldName or OldID, while the base class holds the
	/// Current value, so callers can compare the old identifier with the new one. The row must have
	/// an Original version, which Modified rows from InitMe have.
	/// </summary>
	internal class DataRowInfoModified : DataRowInfo
	{
		internal DataRowInfoModified(EditorTableHelper editorTableHelper, System.Data.DataRow dataRow, string nameIdentifire)
			: base(editorTableHelper, dataRow, nameIdentifire)
		{
			if (dataRow[nameIdentifire, System.Data.DataRowVersion.Original].GetType() == typeof(string))
				this.OldName = (string)dataRow[nameIdentifire, System.Data.DataRowVersion.Original];
			if (dataRow[nameIdentifire, System.Data.DataRowVersion.Original].GetType() == typeof(int))
				this.OldID = (int)dataRow[nameIdentifire, System.Data.DataRowVersion.Original];
		}

		internal string OldName { get; private set; }
		internal int OldID { get; private set; }
	}

	/// <summary>
	/// Contract for moving group data between view nodes and editor tables. This base class does
	/// not store the constructor argument.
	/// </summary>
	internal abstract class GroupsHelper<T1>
	{
		internal GroupsHelper(T1 systemHelper) { }
		internal abstract void Initialize(MelveLor.PDB.Node viewNodeParent);
		internal abstract MelveLor.PDB.Node CreateNewViewNode(MelveLor.PDB.Node viewNodeParent);
		internal abstract bool RemoveViewNode(MelveLor.PDB.Node viewNodeDelete);
		internal abstract MelveLor.PDB.EditorTable GetParameterForView(MelveLor.PDB.Node viewNode);
		internal abstract void SetParameterFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable);
		internal abstract MelveLor.PDB.EditorTable GetGroupsForView(MelveLor.PDB.Node viewNode);
		internal abstract void SetGroupsFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable);
	}

	/// <summary>
	/// Contract for definitions T1 that belong to a parent T2 and are exchanged with view nodes and
	/// editor tables. The batch Add, Remove and ModifyDefinitions methods take an
	/// EditorTableHelper's row lists. ModifyDefinition takes a single DataRowInfoModified with old
	/// and new identifiers. T0 is only the constructor's argument type, and it is not stored here.
	/// </summary>
	internal abstract class GroupDefinitionHelper<T0, T1, T2>
	{
		internal GroupDefinitionHelper(T0 systemHelper) { }
		internal abstract MelveLor.PDB.EditorTable GetDefinitions(MelveLor.PDB.Node viewNode, T2 definitionParent);
		internal abstract MelveLor.PDB.EditorTable GetDefinition(MelveLor.PDB.Node viewNode, T1 definition);
		internal abstract void AddDefinitions(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, EditorTableHelper editorTableHelper);
		internal abstract MelveLor.PDB.Node AddDefinition(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, T1 definition, bool withEvent);
		internal abstract void RemoveDefinitions(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, EditorTableHelper editorTableHelper);
		internal abstract bool RemoveDefinition(MelveLor.PDB.Node viewNodeDelete, T2 definitionParent, bool withEvent);
		internal abstract void ModifyDefinitions(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, EditorTableHelper editorTableHelper);
		internal abstract void ModifyDefinition(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, T1> dummyNameDefintions);
		internal abstract MelveLor.PDB.EditorTable GetEditorTable(MelveLor.PDB.Node viewNode);
		internal abstract MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(MelveLor.PDB.Node viewNode);
		internal abstract MelveLor.PDB.Node AddViewNode(MelveLor.PDB.Node viewNodeParent, T1 definition, bool withEvent);
		internal abstract MelveLor.PDB.Node CreateNewViewNode(MelveLor.PDB.Node viewNodeParent, T1 definition);
		internal abstract void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable, T1 definition);
		internal abstract void WriteInDataRow(T1 definition, System.Data.DataRow dataRow);
		internal abstract void WriteInObject(T1 definition, DataRowInfo dataRowInfo, object dummyName);
		internal abstract string GetObjectDefaultName(T2 definitionParent, string defaultPrefix);
	}

	/// <summary>
	/// Item counterpart of GroupsHelper, and it does not store the constructor argument either.
	/// </summary>
	internal abstract class ItemsHelper<T1>
	{
		internal ItemsHelper(T1 systemHelper) { }
        internal abstract MelveLor.PDB.EditorTable GetItemsForView(MelveLor.PDB.Node viewNode);
        internal abstract void SetItemsFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable);
    }

	/// <summary>
	/// Item counterpart of GroupDefinitionHelper without the single-definition members. Here
	/// ModifyDefinitions receives the dummyNameDefintions dictionary directly.
	/// </summary>
	internal abstract class ItemDefinitionHelper<T0, T1, T2>
	{
		internal ItemDefinitionHelper(T0 systemHelper) { }
		internal abstract MelveLor.PDB.EditorTable GetDefinitions(MelveLor.PDB.Node viewNode, T2 definitionParent);
		internal abstract void AddDefinitions(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, EditorTableHelper editorTableHelper);
		internal abstract void RemoveDefinitions(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, EditorTableHelper editorTableHelper);
		internal abstract void ModifyDefinitions(MelveLor.PDB.Node viewNodeParent, T2 definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, T1> dummyNameDefintions);
		internal abstract MelveLor.PDB.EditorTable GetEditorTable(MelveLor.PDB.Node viewNode);
		internal abstract MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(MelveLor.PDB.Node viewNode);
		internal abstract void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable, T1 definition);
		internal abstract void WriteInDataRow(T1 definition, System.Data.DataRow dataRow);
		internal abstract void WriteInObject(T1 definition, DataRowInfo dataRowInfo, object dummyName);
	}

	internal class FreeParametersHelper
	{
		/// <summary>
		/// Builds a visible entry whose key and clipboard name are the parameter name and whose
		/// caption is that name in square brackets, so "Speed" gives "[Speed]".
		/// </summary>
		internal static MelveLor.PDB.FreeParameterConfigurationEntry GetFreeParameterConfiguration(string freeParameterName, MelveLor.PDB.Collections.FieldType fieldType)
		{
			return new MelveLor.PDB.FreeParameterConfigurationEntry()
			{
				Key = freeParameterName,
				Visible = true,
				FieldType = fieldType,
				Caption = "[" + freeParameterName + "]",
				ClipboardName = freeParameterName,
			};
		}

		/// <summary>
		/// Maps each LocalizableValueParameter's current ValueKey to that parameter. Other
		/// parameter kinds and parameters without a ValueKey are skipped, and Dictionary.Add throws
		/// if two parameters share a ValueKey.
		/// </summary>
		internal static Dictionary<string, LocalizableValueParameter> GetRenameLocalizedValueKeys(ParameterCollection parameterCollection)
		{
			Dictionary<string, LocalizableValueParameter> listLocalizedValueParameters = new Dictionary<string, LocalizableValueParameter>();
			foreach (ParameterBase freeParameter in parameterCollection)
			{
				LocalizableValueParameter parameter = freeParameter as LocalizableValueParameter;
				if (parameter != null && parameter.ValueKey != null)
					listLocalizedValueParameters.Add(parameter.ValueKey, parameter);
			}
			return listLocalizedValueParameters;
		}

		/// <summary>
		/// Every language's entry under a collected key is rekeyed to the parameter's current
		/// hierarchical key, and only after that is the parameter's ValueKey updated, so the
		/// parameter and the language entries end up on the same key. A null map does nothing.
		/// </summary>
		internal static void RenameLocalizableValueKeys(LanguageCollection languageCollection, Dictionary<string, LocalizableValueParameter> listLocalizedValueParameters)
		{
			if (listLocalizedValueParameters != null)
			{
				foreach (string key in listLocalizedValueParameters.Keys)
				{
					foreach (RaldeRen.ProjectFileModel.Language language in languageCollection)
					{
						language.LocalizedValues.ChangeItemKey(key, listLocalizedValueParameters[key].GetHierarchicalItemKey());
					}
					listLocalizedValueParameters[key].ValueKey = listLocalizedValueParameters[key].GetHierarchicalItemKey();
				}
			}
		}

		/// <summary>
		/// Collects the ValueKey of each LocalizableValueParameter that has one, and duplicate keys
		/// are kept.
		/// </summary>
		internal static List<string> GetRemoveLocalizedValueKeys(ParameterCollection parameterCollection)
		{
			List<string> listLocalizedValueParameters = new List<string>();
			foreach (ParameterBase freeParameter in parameterCollection)
			{
				LocalizableValueParameter parameter = freeParameter as LocalizableValueParameter;
				if (parameter != null && parameter.ValueKey != null)
					listLocalizedValueParameters.Add(parameter.ValueKey);
			}
			return listLocalizedValueParameters;
		}

		/// <summary>
		/// Removes the given keys from every language's localized values, and a null list does
		/// nothing.
		/// </summary>
		internal static void RemoveLocalizableValueKeys(LanguageCollection languageCollection, List<string> listLocalizedValueParameters)
		{
			if (listLocalizedValueParameters != null)
			{
				foreach (RaldeRen.ProjectFileModel.Language language in languageCollection)
				{
					language.LocalizedValues.RemoveByKeys(listLocalizedValueParameters);
				}
			}
		}

		/// <summary>
		/// Writes value for one language under parameterName and creates the
		/// LocalizableValueParameter when the collection lacks one. Content types store value as
		/// bytes in a file under contentDirectory and reference it through a LocalizedContentValue.
		/// Other types store value directly in a LocalizedValue. Nothing is written when value is
		/// the default object from GetFreeParameterDefaultValue, which is null for content types.
		/// </summary>
		internal static void WriteLocalizableValue(RaldeRen.ProjectFileModel.Language language, ParameterCollection parameterCollection, string parameterName, object value, string contentDirectory, MelveLor.PDB.FreeParameterDataTypes freeParameterDataType)
		{
			LocalizableValueParameter parameter = null;
			object defaultValue = GetFreeParameterDefaultValue(freeParameterDataType);
			if (freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.ContentDateiOrFile || freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.ContentDateiOrKonstante)
			{
				LocalizedContentValue localizedContentValue = null;
				if (parameterCollection.Contains(parameterName))
				{
					parameter = parameterCollection[parameterName] as LocalizableValueParameter;
					// The existing entry must be a LocalizableValueParameter here, because its
					// ValueKey is read right away.
					if (language.LocalizedValues.ContainsKey(parameter.ValueKey))
					{
						localizedContentValue = language.LocalizedValues[parameter.ValueKey] as LocalizedContentValue;
						if (localizedContentValue != null && value != defaultValue)
						{
							// If the entry's file is missing from contentDirectory, the entry gets
							// a new file name before the bytes are saved.
							if (!System.IO.File.Exists(contentDirectory + "\\" + localizedContentValue.FileName))
								localizedContentValue.FileName = AttachedParameterHelper.CreateBinaryDataFileName(contentDirectory);
							// Content that could not be written is not referenced.
							if (!AttachedParameterHelper.SaveToBinaryFile((byte[])value, contentDirectory + "\\" + localizedContentValue.FileName))
								language.LocalizedValues.Remove(parameter.ValueKey);

						}
					}
					else if (value != defaultValue)
					{
						// The entry is added to the language only after the bytes were saved, so
						// it never points to a file that failed to write.
						localizedContentValue = new RaldeRen.ProjectFileModel.LocalizedContentValue()
						{
							FileName = AttachedParameterHelper.CreateBinaryDataFileName(contentDirectory),
							Name = parameter.ValueKey
						};
						if (AttachedParameterHelper.SaveToBinaryFile((byte[])value, contentDirectory + "\\" + localizedContentValue.FileName))
							language.LocalizedValues.Add(localizedContentValue);
					}
				}
				else if (value != defaultValue)
				{
					// The parameter is added to the collection before its ValueKey is taken from
					// GetHierarchicalItemKey, so the key is computed with the parameter already in
					// place.
					parameter = new LocalizableValueParameter();
					parameter.Name = parameterName;
					parameterCollection.Add(parameter);
					parameter.ValueKey = parameter.GetHierarchicalItemKey();

					localizedContentValue = new RaldeRen.ProjectFileModel.LocalizedContentValue()
					{
						FileName = AttachedParameterHelper.CreateBinaryDataFileName(contentDirectory),
						Name = parameter.ValueKey
					};
					if (AttachedParameterHelper.SaveToBinaryFile((byte[])value, contentDirectory + "\\" + localizedContentValue.FileName))
						language.LocalizedValues.Add(localizedContentValue);
				}
			}
			else
			{
				if (parameterCollection.Contains(parameterName))
				{
					parameter = parameterCollection[parameterName] as LocalizableValueParameter;
					RaldeRen.ProjectFileModel.LocalizedValue localizedValue = null;
					if (language.LocalizedValues.ContainsKey(parameter.ValueKey))
					{
						// An existing entry that is not a LocalizedValue is left unchanged.
						localizedValue = language.LocalizedValues[parameter.ValueKey] as RaldeRen.ProjectFileModel.LocalizedValue;
						if (localizedValue != null && value != defaultValue)
							localizedValue.Value = value;
					}
					else if (value != defaultValue)
					{
						localizedValue = new LocalizedValue()
						{
							Name = parameter.ValueKey,
							Value = value,
						};
						language.LocalizedValues.Add(localizedValue);
					}
				}
				else if (value != defaultValue)
				{
					// Follows the same order as the content branch: add the parameter first, then
					// derive its ValueKey.
					parameter = new LocalizableValueParameter();
					parameter.Name = parameterName;
					parameterCollection.Add(parameter);
					parameter.ValueKey = parameter.GetHierarchicalItemKey();
					LocalizedValue localizedValue = new LocalizedValue()
					{
						Name = parameter.ValueKey,
						Value = value,
					};
					language.LocalizedValues.Add(localizedValue);
				}
			}
		}

		/// <summary>
		/// Saves the row's bytes for attachedParameter into the file of a FixedContentParameter. An
		/// existing FixedContentParameter keeps its file name and is removed from the collection if
		/// saving fails. Otherwise a new one with a fresh file name is added only after a
		/// successful save.
		/// </summary>
		internal static void WriteFixedContentValue(ParameterCollection parameterCollection, ParameterBase attachedParameter, DataRowInfo dataRowInfo, string contentDirectory, MelveLor.PDB.FreeParameterDataTypes freeParameterDataType)
		{
			object defaultValue = GetFreeParameterDefaultValue(freeParameterDataType);
			if (parameterCollection.Contains(attachedParameter.Name))
			{
				RaldeRen.ProjectFileModel.FixedContentParameter fixedValueParameter = parameterCollection[attachedParameter.Name] as RaldeRen.ProjectFileModel.FixedContentParameter;
				// A parameter of another kind under the same name, or a null cell, leaves the
				// collection untouched.
				if (fixedValueParameter != null && dataRowInfo.GetValue(attachedParameter.Name, null) != null && fixedValueParameter != null && ((byte[])dataRowInfo.GetValue(attachedParameter.Name, null)) != defaultValue)
					if (!AttachedParameterHelper.SaveToBinaryFile((byte[])dataRowInfo.GetValue(attachedParameter.Name, defaultValue), contentDirectory + "\\" + fixedValueParameter.FileName))
						parameterCollection.Remove(fixedValueParameter);
			}
			else
			{
				// For content types the default is null, so a null cell adds nothing.
				if (((byte[])dataRowInfo.GetValue(attachedParameter.Name, null)) != defaultValue)
				{
					FixedContentParameter fixedContentParameter = new RaldeRen.ProjectFileModel.FixedContentParameter();
					fixedContentParameter.Name = attachedParameter.Name;
					fixedContentParameter.FileName = AttachedParameterHelper.CreateBinaryDataFileName(contentDirectory);
					if (AttachedParameterHelper.SaveToBinaryFile((byte[])dataRowInfo.GetValue(attachedParameter.Name, defaultValue), contentDirectory + "\\" + fixedContentParameter.FileName))
						parameterCollection.Add(fixedContentParameter);
				}
			}
		}

		/// <summary>
		/// Copies the row's value for attachedParameter into a FixedValueParameter, updating an
		/// existing one or adding a new one. A parameter of another kind under that name is left as
		/// is. The cell is read with the default as fallback, and nothing is written when the
		/// result is that default object itself.
		/// </summary>
		internal static void WriteFixedValueParameter(ParameterCollection parameterCollection, ParameterBase attachedParameter, DataRowInfo dataRowInfo, MelveLor.PDB.FreeParameterDataTypes freeParameterDataType)
		{
			object defaultValue = GetFreeParameterDefaultValue(freeParameterDataType);
			FixedValueParameter fixedValueParameter = null;
			if (parameterCollection.Contains(attachedParameter.Name))
			{
				fixedValueParameter = parameterCollection[attachedParameter.Name] as FixedValueParameter;
				if (fixedValueParameter != null && dataRowInfo.GetValue(attachedParameter.Name, defaultValue) != defaultValue)
				{
					if (fixedValueParameter != null)
						fixedValueParameter.Value = dataRowInfo.GetValue(attachedParameter.Name, defaultValue);
				}
			}
			else
			{
				if (dataRowInfo.GetValue(attachedParameter.Name, defaultValue) != defaultValue)
				{
					fixedValueParameter = new FixedValueParameter();
					fixedValueParameter.Name = attachedParameter.Name;
					fixedValueParameter.Value = dataRowInfo.GetValue(attachedParameter.Name, defaultValue);
					parameterCollection.Add(fixedValueParameter);
				}
			}
		}

		/// <summary>
		/// Ganzzahl gives int 0, Gleitkommazahl gives double 0, and Zeichenkette gives the empty
		/// string. The two content types and any other type give null.
		/// </summary>
		internal static object GetFreeParameterDefaultValue(MelveLor.PDB.FreeParameterDataTypes freeParameterDataType)
		{
			object defaultValue = null;
			if (freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.Ganzzahl)
				defaultValue = (int)0;
			if (freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.Gleitkommazahl)
				defaultValue = (double)0;
			if (freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.Zeichenkette)
				defaultValue = (string)"";
			if (freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.ContentDateiOrKonstante)
				defaultValue = null;
			if (freeParameterDataType == MelveLor.PDB.FreeParameterDataTypes.ContentDateiOrFile)
				defaultValue = null;
			return defaultValue;
		}
	}

	/// <summary>
	/// Pairs a localized text with its attached parameters and keeps a text-attached view of those
	/// parameters that is built once at construction.
	/// </summary>
	internal class LocalizedSystemTextInfo
	{
		internal LocalizedSystemTextInfo(RaldeRen.ProjectFileModel.LocalizedText localizedText, RaldeRen.ProjectFileModel.ParameterCollection attachedParameters)
		{
			this.LocalizedText = localizedText;
			this.AttachedParameters = attachedParameters;
			this.TextAttachedParameters = AttachedParameterHelper.GetTextAttachedParameters(attachedParameters);
		}

		internal RaldeRen.ProjectFileModel.LocalizedText LocalizedText { get; private set; }
		internal List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> TextAttachedParameters { get; private set; }
		internal RaldeRen.ProjectFileModel.ParameterCollection AttachedParameters { get; private set; }

		/// <summary>
		/// Writes an edited list back into AttachedParameters when both are non-null.
		/// TextAttachedParameters is not rebuilt afterwards and still reflects the state at
		/// construction.
		/// </summary>
		internal void ApplyTextAttachedParameters(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> newTextAttachedParameters)
		{
			if (newTextAttachedParameters != null && this.AttachedParameters != null)
				AttachedParameterHelper.SetTextAttachedParameters(newTextAttachedParameters, this.AttachedParameters);
		}
	}
}
