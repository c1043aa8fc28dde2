using System;
using System.Data;

namespace MelveLor.PDB.Access.Systems
{
    /// <summary>
    /// Helper for DataRowInfo.
    /// </summary>
    /// <typeparam name="T1">Definition type.</typeparam>
    internal class DefinitionDataRowInfoHelper<T1>
    {
        /// <summary>
        /// Add required columns to editortable.
        /// </summary>
        /// <param name="editorTable">EditorTable.</param>
        public void AddRequiredColumnsToEditorTable(EditorTable editorTable)
        {
            // The column check makes repeated calls harmless; adding the column twice would throw
            // a duplicate-name error.
            if (!editorTable.Columns.Contains("UniqueDataRow"))
            {
                // The auto-increment column becomes the primary key, so every row gets a unique
                // key even when no definition column could serve as one.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                editorTable.Configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
            }
            if (!editorTable.Columns.Contains("ModelDefinition"))
            {
                // The definition object sits in a hidden column so that each row carries the model
                // object it was built from.
                DataColumn dataColumn = editorTable.Columns.Add<T1>("ModelDefinition", default(T1), false);
                // A null default leaves new rows without a definition, which lets SetDefinition
                // fill it in later.
                dataColumn.DefaultValue = null;
                editorTable.Configuration.AddInvisibleConfigurationEntry("ModelDefinition");
            }
        }

        /// <summary>
        /// Get current definition from data row.
        /// </summary>
        /// <param name="dataRowInfo">DataRowInfo.</param>
        /// <returns>Definition.</returns>
        public T1 GetDefinition(DataRowInfo dataRowInfo)
        {
            if (dataRowInfo != null)
            {
                // A deleted row throws when its current version is read, so the stored object must
                // come from the Original version.
                if (dataRowInfo.DataRow.RowState == DataRowState.Deleted)
                {
                    // Open for editing from deleted dataset.
                    object val = dataRowInfo.DataRow["ModelDefinition", DataRowVersion.Original];
                    if (val is T1)
                    {
                        return (T1)val;
                    }
                }
                else
                {
                    // Get value from data set.
                    object oDefinition = dataRowInfo.GetValue("ModelDefinition", null);
                    if (oDefinition is T1)
                    {
                        return (T1)oDefinition;
                    }
                }
            }
            // Returns the default of T1 for a null info, for a missing definition or for a value
            // of another type.
            return default(T1);
        }

        /// <summary>
        /// Create new data row with definition for editortable.
        /// </summary>
        /// <param name="editorTable">EditorTable.</param>
        /// <param name="definition">Definition.</param>
        /// <returns>DataRow.</returns>
        public DataRow NewDataRow(EditorTable editorTable, T1 definition)
        {
            DataRow dataRow = editorTable.NewRow();
            dataRow["ModelDefinition"] = definition;
            return dataRow;
        }

        /// <summary>
        /// Add new definition to editortable.
        /// </summary>
        /// <param name="editorTable">EditorTable.</param>
        /// <param name="definitionName">Definition Name.</param>
        /// <param name="definitionValue">Definition value.</param>
        public DataRow AddNewDataRow(EditorTable editorTable, string definitionName, string definitionValue)
        {
            DataRow dataRow = editorTable.NewRow();
            // The named column must exist in the table, or the indexer throws.
            dataRow[definitionName] = definitionValue;
            // Tables that show language text get the same value, so a new row never shows a blank
            // text.
            if (editorTable.Columns.Contains("LanguageText"))
            {
                dataRow["LanguageText"] = definitionValue;
            }
            editorTable.Rows.Add(dataRow);
            return dataRow;
        }

        /// <summary>
        /// Set definition to data row if none is set.
        /// </summary>
        /// <param name="dataRowInfo">DataRowInfo.</param>
        /// <param name="definition">Definition.</param>
        public void SetDefinition(DataRowInfo dataRowInfo, T1 definition)
        {
            this.SetDefinition(dataRowInfo.DataRow, definition);
        }

        /// <summary>
        /// Set definition to data row if none is set.
        /// </summary>
        /// <param name="dataRow">DataRow.</param>
        /// <param name="definition">Definition.</param>
        public void SetDefinition(DataRow dataRow, T1 definition)
        {
            if (dataRow != null)
            {
                // The definition is written only into an empty cell, so an existing object is
                // never replaced by a later call.
                if ((dataRow["ModelDefinition"] == null) || (dataRow["ModelDefinition"] == DBNull.Value))
                {
                    dataRow["ModelDefinition"] = definition;
                }
            }
        }
    }
}
