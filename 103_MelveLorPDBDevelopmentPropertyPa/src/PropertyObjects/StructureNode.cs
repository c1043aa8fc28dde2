/*
 * Wraps a structure row as a property object with the Structure edit page and the plug-in Common
 * page. Name, Comment and OrderByOffset read and write columns of the same names, and each setter
 * calls OnChanged after the write. GetPlugInValue and SetPlugInValue reach any other column by
 * name and do nothing for names the table lacks.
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
    public class StructureNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        public StructureNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(Structure),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            // A null cell comes back as DBNull.Value rather than defaultValue, because only the
            // column's existence is checked.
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

        public bool OrderByOffset
        {
            // OrderByOffset unboxes the cell directly, so the column must hold a non-null bool and
            // a DBNull cell throws. Name and Comment, by contrast, go through TryToGet.
            get
            { return (bool)_dataRow["OrderByOffset"]; }
            set
            {
                _dataRow["OrderByOffset"] = value;
                OnChanged();
            }
        }
    }
}
