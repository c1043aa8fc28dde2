/*
 * Wraps an OPC channel row: the server computer and name, the managed-config and bad-quality
 * flags, and an XML configuration document whose node change, insert and remove events call
 * OnChanged. EditDialogTypes depends on the server name and is cached on first read, so the dialog
 * set reflects OPCServerName as it was at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public class OPCChannelNode : ChannelNode
	{
		public OPCChannelNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
			_configuration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
			// The document is dereferenced here, so the Configuration column must yield a non-null
			// XmlDocument.
			_configuration.NodeChanged += ConfigurationChanged;
			_configuration.NodeInserted += ConfigurationChanged;
			_configuration.NodeRemoved += ConfigurationChanged;
		}

		private void ConfigurationChanged(object sender, XmlNodeChangedEventArgs e)
		{
			OnChanged();
		}

		Type[] _editDialogTypes = null;
		public override Type[] EditDialogTypes
		{
			get
			{
				// Common and Extended are always present. The remaining pages appear only when
				// IsMelveLorOPCServer accepts the server name: first Specific, if a
				// device-specific config node exists, then SystemConfig, TraceConfig and Traces.
				// The result has two, five or six entries; for example, an unrecognised server
				// yields only Common and Extended.
				if (_editDialogTypes == null)
				{
					List<Type> list = new List<Type>();
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Common));
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Extended));
					if (DevicesHelper2.IsMelveLorOPCServer(OPCServerName))
					{
						if (DevicesHelper2.HasIDeviceSpecificConfigNode(ChannelTypes.OPC, OPCServerName)) 
							list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Specific));
 
						list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.SystemConfig));
						list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.TraceConfig));
						list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Traces));
					}
					_editDialogTypes = list.ToArray();
				}
				return _editDialogTypes;
			}
		}
		
		private XmlDocument _configuration;
		public XmlDocument OpcConfiguration
		{
			get { return _configuration; }
		}

		public string ComputerName
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ComputerName"); }
			set { _dataRow["ComputerName"] = value; OnChanged(); }
		}

		public string OPCServerName
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "OpcServerName"); }
			set { _dataRow["OpcServerName"] = value; OnChanged(); }
		}

		public bool ManageOPCconfig
		{
			// Casts the raw column directly instead of going through TryToGet, so a DBNull
			// ManageOPCconfig value throws InvalidCastException.
			get { return (bool)_dataRow["ManageOPCconfig"]; }
			set { _dataRow["ManageOPCconfig"] = value; OnChanged(); }
		}

		public bool IgnoreBadQualityValues
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
			set { _dataRow["IgnoreBadQualityValues"] = value; OnChanged(); }
		}
	}
}
