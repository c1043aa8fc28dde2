/*
 * Property object for a channel row whose driver configuration is an XmlDocument. The constructor
 * hooks the document's NodeChanged, NodeInserted and NodeRemoved events, so any edit to its nodes
 * calls OnChanged. Column-backed properties write the row and call OnChanged, and SetChanged lets
 * outside code make the same call. The list of edit pages is built on the first read and then
 * cached for the life of the node.
 */
using System;
using System.Xml;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using RaldeRen.Development.PDB;

using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Selection.Dialogs.Devices;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Shared;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class NetDRVChannelNode : ChannelNode
    {
        /// <summary>
        /// Null until EditDialogTypes is first read, and never reset after that.
        /// </summary>
        Type[] _editDialogTypes = null;
        XmlDocument _driverConfiguration = null;

        public NetDRVChannelNode(IDataPage dataPage, DataRow dataRow)
            :
            base(dataPage, dataRow)
        {
            // The three subscriptions below dereference this result, so the Configuration cell
            // must yield a document. The field is not reassigned later, so a new document placed
            // in the cell is not watched.
            _driverConfiguration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
            _driverConfiguration.NodeChanged += new XmlNodeChangedEventHandler(DriverConfigurationChanged);
            _driverConfiguration.NodeInserted += new XmlNodeChangedEventHandler(DriverConfigurationChanged);
            _driverConfiguration.NodeRemoved += new XmlNodeChangedEventHandler(DriverConfigurationChanged);
        }

        private void DriverConfigurationChanged(object sender, XmlNodeChangedEventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Because the array is cached, the Specific check uses the DriverName present at
                // the first read. Setting DriverName afterwards does not change the pages of this
                // instance.
                if (_editDialogTypes == null)
                {
                    var editDialogTypes = new List<Type>();

                    editDialogTypes.Add(typeof(Common));

                    if (DevicesHelper2.HasIDeviceSpecificConfigNode((ChannelTypes)_dataRow["Type"], DriverName))
                    {
                        editDialogTypes.Add(typeof(Specific));
                    }

                    editDialogTypes.Add(typeof(Optimisation));
                    editDialogTypes.Add(typeof(Extended));
                    editDialogTypes.Add(typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common));

                    _editDialogTypes = editDialogTypes.ToArray();
                }

                return _editDialogTypes;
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

        /// <summary>
        /// Category groups the property under that name in a PropertyGrid.
        /// </summary>
        [Category("Kommunikationsoptimierung")]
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

        public bool IgnoreBadQualityValues
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
            set
            {
                _dataRow["IgnoreBadQualityValues"] = value;
                OnChanged();
            }
        }

        public XmlDocument DriverConfiguration
        {
            get { return _driverConfiguration; }
        }

        /// <summary>
        /// Lets callers outside the class trigger the same OnChanged call that the setters and
        /// document events make.
        /// </summary>
        public void SetChanged()
        {
            OnChanged();
        }
    }
}
