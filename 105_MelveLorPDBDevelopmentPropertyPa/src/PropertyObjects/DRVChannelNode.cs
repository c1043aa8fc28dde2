/*
 * Wraps a driver channel row, adding the driver name column and an XML configuration document to
 * ChannelNode. The constructor takes the document from the Configuration column and subscribes to
 * its node change, insert and remove events. As a result, edits made through DriverConfiguration
 * call OnChanged just as a column setter does. EditDialogTypes builds its page list once per
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public class DRVChannelNode : ChannelNode
	{
		public DRVChannelNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
			_driverConfiguration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
			// The document is dereferenced immediately, so the Configuration column must yield a
			// non-null XmlDocument. These handlers also keep this node reachable for as long as
			// the document is.
			_driverConfiguration.NodeChanged += DriverConfigurationChanged;
			_driverConfiguration.NodeInserted += DriverConfigurationChanged;
			_driverConfiguration.NodeRemoved += DriverConfigurationChanged;
		}

		private void DriverConfigurationChanged(object sender, XmlNodeChangedEventArgs e)
		{
			OnChanged();
		}

		Type[] _editDialogTypes = null;
		public override Type[] EditDialogTypes
		{
			get
			{
				// Cached on first read. The list is Common and Extended, then Specific only when a
				// device-specific config node exists for the row's Type and DriverName, then
				// Traces, giving three or four pages. A later DriverName change does not rebuild
				// it.
				if (_editDialogTypes == null)
				{
					List<Type> list = new List<Type>();
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Common));
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Extended));
					if (DevicesHelper2.HasIDeviceSpecificConfigNode((MelveLor.Development.DeviceDescriptions.ChannelTypes)(_dataRow["Type"]), DriverName))
						list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Specific));
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Traces));
					_editDialogTypes = list.ToArray();
				}
				return _editDialogTypes;
			}
		}
		
		public string DriverName
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "OpcServerName"); }
			set { _dataRow["OpcServerName"] = value; OnChanged(); }
		}

		private XmlDocument _driverConfiguration;
		public XmlDocument DriverConfiguration
		{
			get { return _driverConfiguration; }
		}

		/// <summary>
		/// Lets callers raise OnChanged for edits that neither a setter nor the document events
		/// report.
		/// </summary>
		public void SetChanged()
		{
			OnChanged();
		}
	}
}
