/*
 * Wraps a language text group row with one typed property, Name, and gives plug-ins by-name access
 * to the other columns. Its edit dialogs are the Language Group dialog and the plug-in Common
 * control.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class TextGroupNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
    {
        public TextGroupNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #region overrides
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(EditDialogs.Language.Group),
                    typeof(Shared.PlugIn.Controls.Common)
                };
            }
        }
        #endregion

        #region Getter/Setter
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        /// <summary>
        /// Returns the raw cell, possibly DBNull.Value, for an existing column, and defaultValue
        /// only when the column is missing.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name)) return _dataRow[name];
            return defaultValue;
        }

        /// <summary>
        /// Unknown names are dropped silently, and OnChanged is then not called.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }
        #endregion



    }
}
