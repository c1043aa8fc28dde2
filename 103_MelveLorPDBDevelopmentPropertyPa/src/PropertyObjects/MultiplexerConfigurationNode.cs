/*
 * Wraps a multiplexer configuration row and forwards change notifications from its
 * ConfigStateEntry objects to OnChanged. The entries are read once in the constructor and each
 * gets a Changed handler. MultiplexerStateEntries then returns that cached array instead of
 * re-reading the row.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer.Configuration;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Stellt einen Knoten für den Propertytree dar 
    /// </summary>
    [Serializable]
	public class MultiplexerConfigurationNode:DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
		/// <summary>
		/// Cached at construction; later writes to the MultiplexerStateEntries cell, for example
		/// through SetPlugInValue, do not update it.
		/// </summary>
		private ConfigStateEntry[] _multiplexerStateEntries;

        public MultiplexerConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // The loop below enumerates this result, so the cell must supply a non-null array when
            // the node is created.
            _multiplexerStateEntries = DataRowObjectHelper<ConfigStateEntry[]>.TryToGet(_dataRow, "MultiplexerStateEntries");
            //OnChanged erzeugen, wenn sich ein Wert ändert
            foreach (ConfigStateEntry stateEntry in _multiplexerStateEntries) stateEntry.Changed += new EventHandler(configStateEntry_Changed);
        }

        void configStateEntry_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        #region override
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]{
                    typeof(Development.PropertyPages.EditDialogs.DataAccess.Multiplexer.Configuration.Common),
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

        /// <summary>
        /// Has no setter; changes arrive through the entries' Changed events, which the constructor
        /// hooks.
        /// </summary>
        public ConfigStateEntry[] MultiplexerStateEntries
        {
            get { return _multiplexerStateEntries; }
        }
    }
}
