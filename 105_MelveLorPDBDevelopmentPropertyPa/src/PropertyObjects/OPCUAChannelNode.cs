/*
 * Wraps an OPC UA channel row as typed properties. It covers computer and server names, quality
 * and sampling flags, a set of boolean encryption and security columns, a combined options enum
 * and the server certificate text. It also holds the XML document taken from the Configuration
 * column. Each setter writes one column and then calls OnChanged, and edits to the document call
 * OnChanged through its node events. EditDialogTypes is built once per instance from
 * OPCServerName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.ComponentModel;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable]
	public class OPCUAChannelNode : ChannelNode
	{
		public OPCUAChannelNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
			// The document is dereferenced on the following lines, so the Configuration column
			// must yield a non-null XmlDocument. The handlers keep this node reachable while the
			// document is.
			_configuration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
			// Changing, inserting or removing nodes in the configuration marks the project changed.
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
				// Cached on first read. The list is Common and Extended, then Specific only when
				// IsMelveLorOPCUAServer accepts the server and a device-specific config node
				// exists, then Optimisation and Security. That gives four or five pages, and
				// changing OPCServerName afterwards does not rebuild the array.
				if (_editDialogTypes == null)
				{
					List<Type> list = new List<Type>();
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Common));
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Extended));
					// Because && short-circuits, HasIDeviceSpecificConfigNode is called only for
					// servers that IsMelveLorOPCUAServer accepts.
					if (DevicesHelper2.IsMelveLorOPCUAServer(OPCServerName) && DevicesHelper2.HasIDeviceSpecificConfigNode(ChannelTypes.OPCUA, OPCServerName)) 
						list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Specific));
 
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Optimisation));
					list.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Security));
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

		public bool IgnoreBadQualityValues
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
			set { _dataRow["IgnoreBadQualityValues"] = value; OnChanged(); }
		}

		/// <summary>
		/// CategoryAttribute groups this property in any property grid that honours the attribute.
		/// It is the only property in this class that carries a category.
		/// </summary>
		[Category("Kommunikationsoptimierung")]
		public bool SampleInactiveItems
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SampleInactiveItems"); }
			set { _dataRow["SampleInactiveItems"] = value; OnChanged(); }
		}


		/// <summary>
		/// Each encryption flag is its own boolean column. Every setter writes just one column, so
		/// nothing here keeps several flags consistent with each other or with
		/// SecurityAndEncryptionOptions.
		/// </summary>
		public bool EncryptionNone
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionNone"); }
			set { _dataRow["EncryptionNone"] = value; OnChanged(); }
		}

		public bool EncryptionBasic128
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic128"); }
			set { _dataRow["EncryptionBasic128"] = value; OnChanged(); }
		}

		public bool EncryptionBasic128Rsa15
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic128Rsa15"); }
			set { _dataRow["EncryptionBasic128Rsa15"] = value; OnChanged(); }
		}

		public bool EncryptionBasic192
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic192"); }
			set { _dataRow["EncryptionBasic192"] = value; OnChanged(); }
		}

		public bool EncryptionBasic192Rsa15
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic192Rsa15"); }
			set { _dataRow["EncryptionBasic192Rsa15"] = value; OnChanged(); }
		}

		public bool EncryptionBasic256
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256"); }
			set { _dataRow["EncryptionBasic256"] = value; OnChanged(); }
		}

		public bool EncryptionBasic256Rsa15
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256Rsa15"); }
			set { _dataRow["EncryptionBasic256Rsa15"] = value; OnChanged(); }
		}

		public bool EncryptionBasic256Sha256
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256Sha256"); }
			set { _dataRow["EncryptionBasic256Sha256"] = value; OnChanged(); }
		}

		/// <summary>
		/// The three security-mode flags follow the same one-column-per-flag pattern, and their
		/// column names are spelled exactly like the properties.
		/// </summary>
		public bool SecurityUnsafe
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityUnsafe"); }
			set { _dataRow["SecurityUnsafe"] = value; OnChanged(); }
		}

		public bool SecurityIdentifire
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityIdentifire"); }
			set { _dataRow["SecurityIdentifire"] = value; OnChanged(); }
		}

		public bool SecurityIdentifireAndCrypt
		{
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityIdentifireAndCrypt"); }
			set { _dataRow["SecurityIdentifireAndCrypt"] = value; OnChanged(); }
		}

		/// <summary>
		/// The setter stores the enum value itself in the column, boxed by the object-typed DataRow
		/// indexer. The getter reads it back through TryToGet typed as
		/// OPCUASecurityEncryptionOptions.
		/// </summary>
		public OPCUASecurityEncryptionOptions SecurityAndEncryptionOptions
		{
			get { return DataRowObjectHelper<OPCUASecurityEncryptionOptions>.TryToGet(_dataRow, "SecurityAndEncryptionOptions"); }
			set { _dataRow["SecurityAndEncryptionOptions"] = value; OnChanged(); }
		}

		/// <summary>
		/// Kept as plain text in a string column; the setter does no parsing or checking.
		/// </summary>
		public string ServerCertificate
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerCertificate"); }
			set { _dataRow["ServerCertificate"] = value; OnChanged(); }
		}
	}
}
