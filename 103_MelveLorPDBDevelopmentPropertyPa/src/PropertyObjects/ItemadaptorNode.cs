/*
 * Wraps an item-adapter row for the property tree, exposing its name, comment, flags, channels and
 * state collection. The constructor subscribes to the Changed event of the StateCollection in the
 * States cell, so edits made inside that collection also reach OnChanged, not only writes through
 * the setters. Plug-ins read and write other columns by name through GetPlugInValue and
 * SetPlugInValue.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Stellt einen Knoten für den Propertytree dar 
    /// </summary>
	[Serializable]
	public class ItemadaptorNode :DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
        /// <summary>
        /// The States cell must hold a StateCollection when the node is built, or the cast or the
        /// subscription throws. Only the collection present at this point is watched, so a
        /// collection placed in the cell later is not observed.
        /// </summary>
        public ItemadaptorNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            ((StateCollection)_dataRow["States"]).Changed += new EventHandler(stateCollection_Changed);
        }

        void stateCollection_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        #region overides/abstrace
        public override Type[] EditDialogTypes
        {
            get
            {
                 return new Type[]{
                typeof(Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter.Common),
                typeof(Development.PropertyPages.EditDialogs.DataAccess.ItemAdapter.Extended),
                typeof(Shared.PlugIn.Controls.Common)
                };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name)) return _dataRow[name];
            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }	
		#endregion

        #region Getter/Setter
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        public bool Enabled
        {
            // Enabled and VirtualAdaptor unbox directly, so a DBNull.Value cell throws
            // InvalidCastException.
            get { return (bool)_dataRow["Enabled"]; }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }

        public bool VirtualAdaptor
        {
            get { return (bool)_dataRow["VirtualAdaptor"]; }
            set { _dataRow["VirtualAdaptor"] = value; OnChanged(); }
        }

        /// <summary>
        /// Has no setter, so Channels cannot be reassigned through this node.
        /// </summary>
        public string[] Channels
        {
            get { return DataRowObjectHelper<string[]>.TryToGet(_dataRow, "Channels"); }
        }

        /// <summary>
        /// Reads the cell on each call, so it returns whatever collection the row holds now, which
        /// may differ from the one subscribed in the constructor.
        /// </summary>
        public StateCollection MappingStates
        {
            get { return (StateCollection)_dataRow["States"]; }
        }

        #endregion
    }
}
