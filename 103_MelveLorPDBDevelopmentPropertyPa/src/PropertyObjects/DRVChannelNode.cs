/*
 * Wraps one channel row of a data table as an editable property object. Each property reads or
 * writes a named column of the row given to the constructor, and every setter calls OnChanged
 * after the write. The driver configuration dictionary is taken from the row once, at
 * construction. Its Changed event is forwarded to OnChanged, so edits inside the dictionary count
 * as changes to the node. EditDialogTypes picks the edit pages and adds the Specific page only
 * when the current device has a device-specific config node.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Selection.Dialogs.Devices;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver;

using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class DRVChannelNode : ChannelNode
    {
        /// <summary>
        /// Taken from the row's Configuration cell once and never reassigned, so a later
        /// replacement of that cell is not seen by this node.
        /// </summary>
        ConfigEntryDictionary _driverConfiguration;

        public DRVChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // The explicit cast requires the cell to hold a ConfigEntryDictionary. A DBNull or any
            // other value throws here, before the event is subscribed.
            _driverConfiguration = (ConfigEntryDictionary)_dataRow["Configuration"];
            _driverConfiguration.Changed += new EventHandler(_driverConfiguration_Changed);
        }

        /// <summary>
        /// Passes every Changed event of the dictionary on to OnChanged and ignores the sender and
        /// arguments.
        /// </summary>
        private void _driverConfiguration_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                var editDialogTypes = new List<Type>();

                editDialogTypes.Add(typeof(Common));
                editDialogTypes.Add(typeof(Extended));
                editDialogTypes.Add(typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common));

                // The list is rebuilt on every read, so the Specific check always uses the current
                // Device value. For example, after Device is set, the next read asks
                // DevicesHelper2 again with the new name.
                if (DevicesHelper2.HasIDeviceSpecificConfigNode((ChannelTypes)_dataRow["Type"], this.Device))
                {
                    editDialogTypes.Add(typeof(Specific));
                }

                editDialogTypes.Add(typeof(DataFormat));
                editDialogTypes.Add(typeof(Traces));
                editDialogTypes.Add(typeof(DataTrace));

                return editDialogTypes.ToArray();
            }
        }

        /// <summary>
        /// Device also feeds EditDialogTypes, so setting it can change which pages the next read
        /// returns.
        /// </summary>
        public string Device
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Device"); }
            set
            {
                _dataRow["Device"] = value;
                OnChanged();
            }
        }

        public string DriverName
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DriverName"); }
            set
            {
                _dataRow["DriverName"] = value;
                OnChanged();
            }
        }

        public bool DontReadStartValuesSynchronous
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontReadStartValuesSynchronous"); }
            set
            {
                _dataRow["DontReadStartValuesSynchronous"] = value;
                OnChanged();
            }
        }

        public bool AllowSynchronousCommunication
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "AllowSynchronousCommunication"); }
            set
            {
                _dataRow["AllowSynchronousCommunication"] = value;
                OnChanged();
            }
        }

        public ConfigEntryDictionary DriverConfiguration
        {
            get { return _driverConfiguration; }
        }
    }
}
