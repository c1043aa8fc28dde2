/*
 * Wraps a multiplexer row for the property tree, exposing its name, comment, enabled flag, switch
 * item and collection of multiplex states. As with the item adapter node, the constructor hooks
 * the Changed event of the StateCollection in the States cell, so edits inside it call OnChanged.
 * Plug-ins reach any other column by name through GetPlugInValue and SetPlugInValue.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Stellt einen Knoten für den Propertytree dar 
    /// </summary>
	[Serializable]
    public class MultiplexerNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
    {
        /// <summary>
        /// The States cell must hold a StateCollection at construction, or the cast or subscription
        /// throws. Only this instance is watched for changes.
        /// </summary>
        public MultiplexerNode(IDataPage dataPage, DataRow dataRow)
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
                // Multiplexer.Common is written out in full to tell it apart from the plug-in
                // Common control listed after it.
                return new Type[]{
                typeof(Development.PropertyPages.EditDialogs.DataAccess.Multiplexer.Common),
                typeof(Extended),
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
            // Unboxes directly, so a DBNull.Value cell throws InvalidCastException.
            get { return (bool)_dataRow["Enabled"]; }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }

        /// <summary>
        /// SwitchItem maps to the Switch column.
        /// </summary>
        public string SwitchItem
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Switch"); }
            set { _dataRow["Switch"] = value; OnChanged(); }
        }

        /// <summary>
        /// Reads the cell on each call. A replaced collection would be returned here, even though
        /// only the one present at construction triggers OnChanged.
        /// </summary>
        public StateCollection MultiplexStates
        {
            get { return (StateCollection)_dataRow["States"]; }
        }
        #endregion
    }
}
