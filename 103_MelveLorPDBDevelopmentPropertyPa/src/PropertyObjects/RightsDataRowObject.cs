/*
 * Presents one security right row to its edit dialogs and to plug-ins, including a connections
 * collection kept in the row's Groups column. The constructor makes sure that column holds a
 * collection and forwards the collection's Changed event to OnChanged. Edits made inside the
 * collection therefore count as changes of this object, just like property writes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()]
	public class RightsDataRowObject : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
        /// <summary>
        /// The same instance that sits in the Groups cell; outside code can only read it, through
        /// Groups.
        /// </summary>
        MelveLor.PDB.Collections.GroupToElementsConnections _groups;

		#region CTor

		public RightsDataRowObject(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
            // When the helper yields null, a new empty collection is stored in the row, so
            // constructing the object can itself modify the row. Afterwards the row and this
            // object share one collection.
            _groups = DataRowObjectHelper<MelveLor.PDB.Collections.GroupToElementsConnections>.TryToGet(_dataRow, "Groups");
            if (_groups == null)
            {
                _groups = new MelveLor.PDB.Collections.GroupToElementsConnections();
                _dataRow["Groups"] = _groups;
            }

            _groups.Changed += new EventHandler(_groups_Changed);

		}

        /// <summary>
        /// Relays collection changes so they reach OnChanged in the same way as property writes.
        /// </summary>
        void _groups_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }
        
		#endregion

        public override Type[] EditDialogTypes
        {
            get { return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Right), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) }; }
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// Returns the cell only if the table has that column, otherwise defaultValue; a present
        /// column holding DBNull returns DBNull.Value.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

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

        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        public string LocalizedText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        public int Checksum
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "Checksum"); }
            set { _dataRow["Checksum"] = value; OnChanged(); }
        }

        public bool Deleted
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Deleted"); }
            set { _dataRow["Deleted"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        /// <summary>
        /// No setter: callers edit the collection in place, and its Changed event marks this object
        /// changed.
        /// </summary>
        public MelveLor.PDB.Collections.GroupToElementsConnections Groups
        {
            get { return _groups; }
        }
	}
}
