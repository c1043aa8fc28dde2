/*
 * Wraps a unit class row for the UnitClassLanguage edit page and the plug-in Common page. Name and
 * Comment map to their own columns, and DefaultLanguage maps to the Switch column. Each setter
 * writes the cell and then calls OnChanged. GetPlugInValue returns defaultValue, and
 * SetPlugInValue does nothing, when the table has no column of the given name.
 */
using System;
using System.Data;
using System.Windows.Forms;

using RaldeRen.Development.PDB;

using MelveLor.Development;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Shared;
using MelveLor.PDB.Shared.PlugIn.Controls;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess;

using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class UnitClassLDNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        public UnitClassLDNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(UnitClassLanguage),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name) == true)
                return _dataRow[name];
            else return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name) == true)
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }

        public string Comment
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set
            {
                _dataRow["Comment"] = value;
                OnChanged();
            }
        }

        public string Name
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set
            {
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        public int DefaultLanguage
        {
            // Switch is read as an int here, while UnitClassVDNode reads a column of the same name
            // as a string. Each class therefore relies on its own table typing Switch to match.
            get
            { return DataRowObjectHelper<int>.TryToGet(_dataRow, "Switch"); }
            set
            {
                _dataRow["Switch"] = value;
                OnChanged();
            }
        }
    }
}
