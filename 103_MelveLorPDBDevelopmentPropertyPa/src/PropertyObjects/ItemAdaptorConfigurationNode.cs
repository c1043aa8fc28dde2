/*
 * Wraps an item adaptor configuration row and takes its array of state entries once, at
 * construction. It subscribes to each entry's Changed event, so editing any entry calls OnChanged
 * on the node. Plug-in code reads and writes other columns by name through GetPlugInValue and
 * SetPlugInValue, which act only on columns the table has.
 */
using System;
using System.Data;
using System.Windows.Forms;

using RaldeRen.Development.PDB;

using MelveLor.Development;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Shared;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter.Configuration;

using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class ItemAdaptorConfigurationNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        private ConfigStateEntry[] _itemAdaptorStateEntries = null;

        public ItemAdaptorConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // The foreach dereferences this result, so the row must yield an array. An empty array
            // leaves the node with no subscriptions. An entry put into the array later gets no
            // handler, because subscription happens only here.
            _itemAdaptorStateEntries = DataRowObjectHelper<ConfigStateEntry[]>.TryToGet(_dataRow, "ItemAdaptorStateEntries");
            foreach (ConfigStateEntry entry in _itemAdaptorStateEntries)
            {
                entry.Changed += new EventHandler(configStateEntry_Changed);
            }
        }

        private void configStateEntry_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(Common),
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

        public ConfigStateEntry[] ItemAdaptorStateEntries
        {
            get { return _itemAdaptorStateEntries; }
        }
    }
}
