/*
 * Presents one channel's DataRow as a set of typed properties for editing. Every getter reads one
 * column and every setter writes that column and then calls OnChanged, so the row always holds the
 * current state and each edit is reported. ChannelNode holds the columns every channel kind
 * shares, and four derived classes add the columns for their own kind. Each derived class also
 * lists, through EditDialogTypes, which edit-page types to show, some of them only when
 * DevicesHelper2 reports a device-specific config node. The OPC UA, driver and .NET driver nodes
 * read their Configuration object in the constructor and subscribe to its events, so edits inside
 * it are reported the same way as column writes.
 */
using System;

using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Helper;
using MelveLor.Development.DeviceDescriptions;
using System.ComponentModel;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel;
using System.Collections.Generic;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver;
using System.Xml;

using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	/// <summary>
	/// Abstract base with no fields of its own: all state lives in the _dataRow supplied by the
	/// base class, and each property maps to one named column of it.
	/// </summary>
	[Serializable()]
	public abstract class ChannelNode : DataRowObjectBase
	{
        /// <summary>
        /// Passes the page and row straight to the base and reads no column, unlike the derived
        /// constructors, which read Configuration at once.
        /// </summary>
        public ChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }
       
        [Category("Standard")]
        public string Comment
        {
            // Read through TryToGet, as most columns in this file are, rather than by a direct
            // cast as DefinitionActive and CommunicationActive do.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set
            {
				_dataRow["Comment"] = value;
                // Called only after the write, so anything reacting to the change already sees the
                // new column value; every setter in this file keeps this order.
                OnChanged();
            }
        }

        /// <summary>
        /// Exposed as DefinitionActive but stored in the Enabled column, so a search for the
        /// property name alone will not find where the flag is written.
        /// </summary>
        [Category("Standard")]
        public bool DefinitionActive
        { 
            // Direct cast instead of TryToGet: the Enabled column must hold a bool, because a
            // DBNull value here makes the cast throw InvalidCastException.
            get { return (bool)_dataRow["Enabled"]; }
            set
            {
                _dataRow["Enabled"] = value;
                OnChanged();
            }        
        }
        
        [Category("Standard")]
        public bool CommunicationActive
        { 
            // Same direct-cast rule as DefinitionActive: the CommunicationActive column must hold
            // a bool, not DBNull.
            get { return (bool)_dataRow["CommunicationActive"]; }
            set
            {
                _dataRow["CommunicationActive"] = value;
                OnChanged();
            }        
        }

        [Category("Standard")]
        public string Description
        {
            // Description is stored in the ShortDescriptor column, not in a column named
            // Description.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ShortDescriptor"); }
            set
            {
                _dataRow["ShortDescriptor"] = value;
                OnChanged();
            }
        }
       
        [Category("Standard")]
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set
            {
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public string Separator
        {
            // Separator is stored in the HierarchBrowseSeparator column.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "HierarchBrowseSeparator"); }
            set
            {
                _dataRow["HierarchBrowseSeparator"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Browser, BrowserConfig and BrowserProperties have no Category attribute. In a property
        /// grid they therefore fall into the grid's default group rather than under Standard or
        /// Erweitert.
        /// </summary>
        public string Browser
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Browser"); }
            set
            {
                _dataRow["Browser"] = value;
                OnChanged();
            }
        }

        public string BrowserConfig
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserConfig"); }
            set
            {
                _dataRow["BrowserConfig"] = value;
                OnChanged();
            }
        }

        public string BrowserProperties
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserProperties"); }
            set
            {
                _dataRow["BrowserProperties"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Read-only on the node. DRVChannelNode and NetDRVChannelNode read the same Type column
        /// again with a direct cast when they decide whether to add their Specific page.
        /// </summary>
        public ChannelTypes Type
        {
            get { return DataRowObjectHelper<ChannelTypes>.TryToGet(_dataRow, "Type"); }
        }
	}

    /// <summary>
    /// Node whose edit pages are a fixed list of three. It adds server-location, simulation,
    /// communication and data-conversion flags, each one a plain column.
    /// </summary>
    [Serializable()]
    public class OPCChannelNode : ChannelNode
    {
        /// <summary>
        /// Cache for EditDialogTypes; it stays null until the first read and is then reused for the
        /// life of the object.
        /// </summary>
        private Type[] _editDialogTypes = null;
        private ConfigEntryDictionary _configuration;

        public OPCChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { 
        }

        private void _configuration_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Built only once. The three page types depend on no row data, so the cached array
                // stays correct for every later read.
                if (_editDialogTypes == null)
                {
                    List<Type> types = new List<Type>();
                    // The order added here is the order of the returned array: Common, Extended,
                    // Optimisation.
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Common));
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Extended));
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Optimisation));
                    _editDialogTypes = types.ToArray();
                }
                return _editDialogTypes;
            }
        }

        public ConfigEntryDictionary OpcConfiguration
        {
            get { return _configuration; }
        }

        [Category("Simulation")]
		public bool UseSimulationOPCServer
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "UseSimulationOPCServer"); }
            set
            {
                _dataRow["UseSimulationOPCServer"] = value;
                OnChanged();
            }
        }


        [Category("Kommunikationsoptimierung")]
        public bool ActivateItemsStatic
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ActivateItemsStatic"); }
            set
            {
                _dataRow["ActivateItemsStatic"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool DontConnectOPCShutdownInterface
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontConnectOPCShutdownInterface"); }
            set
            {
                _dataRow["DontConnectOPCShutdownInterface"] = value;
                OnChanged();
            }
        }
        

        [Category("Kommunikationsoptimierung")]
        public bool DontReadStartValuesSynchronous
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontReadStartValuesSynchronous"); }
            set
            {
                _dataRow["DontReadStartValuesSynchronous"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool OPCServerUsesUnicodeStrings
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OPCServerUsesUnicodeStrings"); }
            set
            {
                _dataRow["OPCServerUsesUnicodeStrings"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool ReadDataDirectFromPLC
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ReadDataDirectFromPLC"); }
            set
            {
                _dataRow["ReadDataDirectFromPLC"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool RepeatReadingInCaseOfReadWriteConflict
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "RepeatReadingInCaseOfReadWriteConflict"); }
            set
            {
                _dataRow["RepeatReadingInCaseOfReadWriteConflict"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool UseOnlyDataCallbackInterfaceV1_0
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "UseOnlyDataCallbackInterfaceV1_0"); }
            set
            {
                _dataRow["UseOnlyDataCallbackInterfaceV1_0"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The Datentypkonvertierung flags below are independent bool columns; setting one does not
        /// change any of the others.
        /// </summary>
        [Category("Datentypkonvertierung")]
        public bool Byteswapping
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Byteswapping"); }
            set
            { 
                _dataRow["Byteswapping"] = value;
                OnChanged();
            }
        }
		
		[Category("Datentypkonvertierung")]
		public bool FloatingpointConversionIEEE_S5_S7
        {
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "FloatingpointConversionIEEE_S5_S7"); }
			set
			{ 
				_dataRow["FloatingpointConversionIEEE_S5_S7"] = value;
				OnChanged();
			}
		}
		
		[Category("Datentypkonvertierung")]
		public bool WordSwappingVT_R4__VT_R8
        {
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "WordSwappingVT_R4__VT_R8"); }
			set
					{ 
				_dataRow["WordSwappingVT_R4__VT_R8"] = value;
				OnChanged();
			}
		}
		
		[Category("Datentypkonvertierung")]
		public bool WordSwappingVT_I4__VT_UI4
        {
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "WordSwappingVT_I4__VT_UI4"); }
			set
			{ 
				_dataRow["WordSwappingVT_I4__VT_UI4"] = value;
				OnChanged();
			}
		}
		
		[Category("Datentypkonvertierung")]
		public bool BooleanSizeOneByte
        {
			get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "BooleanSizeOneByte"); }
			set
			{ 
				_dataRow["BooleanSizeOneByte"] = value;
				OnChanged();
			}
		}		

        [Category("Erweitert")]
        public bool RetryConnectingAfterInitialization
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "RetryConnectingAfterInitialization"); }
            set
            {
                _dataRow["RetryConnectingAfterInitialization"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Stored in the WriteSingleFieldElements column and read with a direct cast, so that
        /// column must hold a bool and not DBNull.
        /// </summary>
        [Category("Erweitert")]
        public bool SingleAccessToFieldElements
        {
            get { return (bool)_dataRow["WriteSingleFieldElements"]; }
            set
            {
                _dataRow["WriteSingleFieldElements"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public bool SaveConfigurationInOPCServerProject
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveConfigurationInOPCServerProject"); }
            set
            {
                _dataRow["SaveConfigurationInOPCServerProject"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public int StructureAccess
        {
            // Stored as given through the setter; this class does not check the range of the
            // value.
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "StructureAccess"); }
            set
            {
                _dataRow["StructureAccess"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Stored in the CreateItems column and read with a direct cast, so that column must not be
        /// DBNull.
        /// </summary>
        [Category("Erweitert")]
        public bool VWECreatesItems
        {
            get { return (bool)_dataRow["CreateItems"]; }
            set
            {
                _dataRow["CreateItems"] = value;
                OnChanged();
            }
        }

        [Category("Standard")]
        public string ComputerName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ComputerName"); }
            set
            {
                _dataRow["ComputerName"] = value;
                OnChanged();
            }
        }

        [Category("Standard")]
        public string OPCServerName
        {
            // The column is named OpcServerName, with a different casing from the property.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "OpcServerName"); }
            set
            {
                _dataRow["OpcServerName"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// No Category here, while OPCUAChannelNode files the same IgnoreBadQualityValues column
        /// under Erweitert.
        /// </summary>
        public bool IgnoreBadQualityValues
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
            set
            {
                _dataRow["IgnoreBadQualityValues"] = value;
                OnChanged();
            }
        }
    }

    /// <summary>
    /// Node for a channel whose configuration is an XmlDocument taken from the row. Its page list
    /// may include a Specific page, and it adds credential, encryption and certificate settings as
    /// separate columns.
    /// </summary>
    [Serializable()]
    public class OPCUAChannelNode : ChannelNode
    {
        private Type[] _editDialogTypes = null;
        /// <summary>
        /// The document read from the Configuration column once in the constructor;
        /// OpcConfiguration hands out this same reference, so callers edit it in place.
        /// </summary>
        private XmlDocument _configuration;

        public OPCUAChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // The result is used on the next line without a null check, so if TryToGet yields null
            // for Configuration, subscribing throws NullReferenceException.
            _configuration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
            // Changes, inserts and removals inside this document are all reported as a change of
            // this node.
            _configuration.NodeChanged += new XmlNodeChangedEventHandler(ConfigurationChanged);
            _configuration.NodeInserted += new XmlNodeChangedEventHandler(ConfigurationChanged);
            _configuration.NodeRemoved += new XmlNodeChangedEventHandler(ConfigurationChanged);
        }

        /// <summary>
        /// The event arguments are ignored. Each reported XML event calls OnChanged once, so an
        /// edit that touches several nodes raises several notifications.
        /// </summary>
        private void ConfigurationChanged(object sender, XmlNodeChangedEventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Built on the first read and then reused. Whether Specific is included is decided
                // from OPCServerName at that first read, and a later change of the server name
                // does not rebuild this list.
                if (_editDialogTypes == null)
                {
                    List<Type> types = new List<Type>();
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Common));
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Extended));
                    // Checks the fixed OPCUA channel type with the server name, not the row's Type
                    // column. A true result gives five pages (Common, Extended, Specific,
                    // Security, Authentication); otherwise there are four.
                    if (DevicesHelper2.HasIDeviceSpecificConfigNode(MelveLor.Development.DeviceDescriptions.ChannelTypes.OPCUA, this.OPCServerName))
                    {
                        types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Specific));
                    }
                    // Security and Authentication are added in every case and always come last.
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Security));
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Authentication));
                    _editDialogTypes = types.ToArray();
                }
                return _editDialogTypes;
            }
        }

        public XmlDocument OpcConfiguration
        {
            get { return _configuration; }
        }

        public string UserName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "UserName"); }
            set
            {
                _dataRow["UserName"] = value;
                OnChanged();
            }
        }

        public string PasswordCrypt
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "PasswordCrypt"); }
            set
            {
                // Written as passed, without touching Password; only the Password setter clears
                // the other column.
                _dataRow["PasswordCrypt"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Setting a plain password always sets PasswordCrypt to null first, so after this setter
        /// PasswordCrypt is empty whatever value was given.
        /// </summary>
        public string Password
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Password"); }
            set
            {
                _dataRow["PasswordCrypt"] = null;
                // Null and the empty string are both stored as null. For example, setting ""
                // leaves both Password and PasswordCrypt null.
                _dataRow["Password"] = (String.IsNullOrEmpty(value) ? null : value);
                OnChanged();
            }
        }

        /// <summary>
        /// Uses the same ComputerName and OpcServerName columns as OPCChannelNode but without a
        /// Category attribute. OPCServerName here also decides the Specific page at the first
        /// EditDialogTypes read.
        /// </summary>
        public string ComputerName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ComputerName"); }
            set
            {
                _dataRow["ComputerName"] = value;
                OnChanged();
            }
        }

        public string OPCServerName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "OpcServerName"); }
            set
            {
                _dataRow["OpcServerName"] = value;
                OnChanged();
            }
        }

        public string DefaultAccessPath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefaultAccessPath"); }
            set
            {
                _dataRow["DefaultAccessPath"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public bool IgnoreBadQualityValues
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
            set
            {
                _dataRow["IgnoreBadQualityValues"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public bool SingleAccessToFieldElements
        {
            // Direct cast of WriteSingleFieldElements, as in OPCChannelNode; the column must hold
            // a bool, not DBNull.
            get { return (bool)_dataRow["WriteSingleFieldElements"]; }
            set
            {
                _dataRow["WriteSingleFieldElements"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public bool RetryConnectingAfterInitialization
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "RetryConnectingAfterInitialization"); }
            set
            {
                _dataRow["RetryConnectingAfterInitialization"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool ActivateItemsStatic
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ActivateItemsStatic"); }
            set
            {
                _dataRow["ActivateItemsStatic"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool DontReadStartValuesSynchronous
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontReadStartValuesSynchronous"); }
            set
            {
                _dataRow["DontReadStartValuesSynchronous"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool RepeatReadingInCaseOfReadWriteConflict
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "RepeatReadingInCaseOfReadWriteConflict"); }
            set
            {
                _dataRow["RepeatReadingInCaseOfReadWriteConflict"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool SampleInactiveItems
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SampleInactiveItems"); }
            set
            {
                _dataRow["SampleInactiveItems"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// ValueChangeByTimeStamp and UseHalfScanTime have no Category attribute, unlike the
        /// optimisation flags above them.
        /// </summary>
        public bool ValueChangeByTimeStamp
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ValueChangeByTimeStamp"); }
            set
            {
                _dataRow["ValueChangeByTimeStamp"] = value;
                OnChanged();
            }
        }

        public bool UseHalfScanTime
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "UseHalfScanTime"); }
            set
            {
                _dataRow["UseHalfScanTime"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]
        public int StructureAccess
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "StructureAccess"); }
            set
            {
                _dataRow["StructureAccess"] = value;
                OnChanged();
            }
        }

        [Category("Erweitert")]        
        public bool SingleAccessFieldElementsWithIndexRange
        {
            // A separate column from WriteSingleFieldElements; the two flags are read and written
            // independently.
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SingleAccessFieldElementsWithIndexRange"); }
            set
            {
                _dataRow["SingleAccessFieldElementsWithIndexRange"] = value;
                OnChanged();
            }
        }
        
		/// <summary>
		/// Each encryption option has its own bool column, and no setter changes any other option.
		/// Any combination can be stored, including all of them false or all true.
		/// </summary>
		public bool EncryptionNone
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionNone"); }
            set
            {
                _dataRow["EncryptionNone"] = value;
                OnChanged();
            }
        }

        public bool EncryptionBasic128Rsa15
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic128Rsa15"); }
            set
            {
                _dataRow["EncryptionBasic128Rsa15"] = value;
                OnChanged();
            }
        }

        public bool EncryptionBasic256
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256"); }
            set
            {
                _dataRow["EncryptionBasic256"] = value;
                OnChanged();
            }
        }

        public bool EncryptionBasic256Sha256
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256Sha256"); }
            set
            {
                _dataRow["EncryptionBasic256Sha256"] = value;
                OnChanged();
            }
        }

        public bool EncryptionAes128Sha256RsaOaep
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionAes128Sha256RsaOaep"); }
            set
            {
                _dataRow["EncryptionAes128Sha256RsaOaep"] = value;
                OnChanged();
            }
        }

        public bool EncryptionAes256Sha256RsaPss
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionAes256Sha256RsaPss"); }
            set
            {
                _dataRow["EncryptionAes256Sha256RsaPss"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The Security flags are independent columns in the same way, and they are not derived
        /// from or synced with SecurityAndEncryptionOptions.
        /// </summary>
        public bool SecurityUnsafe
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityUnsafe"); }
            set
            {
                _dataRow["SecurityUnsafe"] = value;
                OnChanged();
            }
        }

        public bool SecurityIdentifire
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityIdentifire"); }
            set
            {
                _dataRow["SecurityIdentifire"] = value;
                OnChanged();
            }
        }

        public bool SecurityIdentifireAndCrypt
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityIdentifireAndCrypt"); }
            set
            {
                _dataRow["SecurityIdentifireAndCrypt"] = value;
                OnChanged();
            }
        }

        public bool SecurityTrustAll
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityTrustAll"); }
            set
            {
                _dataRow["SecurityTrustAll"] = value;
                OnChanged();
            }
        }

        public int CertificateLifetimeInMonths
        {
            // Read and stored as a plain int; zero or negative month counts are not rejected by
            // this class.
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "CertificateLifetimeInMonths"); }
            set
            {
                _dataRow["CertificateLifetimeInMonths"] = value;
                OnChanged();
            }
        }

        public OPCUASecurityEncryptionOptions SecurityAndEncryptionOptions
        {
            // Stored as the enum value itself in its own column and read back through TryToGet
            // with the enum type.
            get { return DataRowObjectHelper<OPCUASecurityEncryptionOptions>.TryToGet(_dataRow, "SecurityAndEncryptionOptions"); }
            set
            {
                _dataRow["SecurityAndEncryptionOptions"] = value;
                OnChanged();
            }
        }

        public string ServerCertificate
        {
            // The certificate is kept as a string column; this class neither parses nor checks it.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerCertificate"); }
            set
            {
                _dataRow["ServerCertificate"] = value;
                OnChanged();
            }
        }

        public bool OnCreateMonitorItemsDoNotUseRegisterNodes
        {
            // These two flags are plain bool columns like the others, with no effect on
            // EditDialogTypes.
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OnCreateMonitorItemsDoNotUseRegisterNodes"); }
            set
            {
                _dataRow["OnCreateMonitorItemsDoNotUseRegisterNodes"] = value;
                OnChanged();
            }
        }

        public bool OnReadingWritingVariablesUseNodeId
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OnReadingWritingVariablesUseNodeId"); }
            set
            {
                _dataRow["OnReadingWritingVariablesUseNodeId"] = value;
                OnChanged();
            }
        }
    }
	
	 /// <summary>
	 /// Node for a driver channel whose configuration is a ConfigEntryDictionary held in the row.
	 /// Its page list is rebuilt on every read.
	 /// </summary>
	 [Serializable()]
    public class DRVChannelNode : ChannelNode
    {
        /// <summary>
        /// Taken from the Configuration column in the constructor and exposed through
        /// DriverConfiguration; edits to it are reported through its Changed event.
        /// </summary>
        private ConfigEntryDictionary _driverConfiguration;

        public DRVChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // Direct cast: the Configuration column must hold a ConfigEntryDictionary. DBNull or
            // any other type throws InvalidCastException, so the node cannot be built for such a
            // row.
            _driverConfiguration = (ConfigEntryDictionary)_dataRow["Configuration"];
            // Subscribing here makes every change reported by the dictionary call OnChanged on
            // this node, the same as a column setter.
            _driverConfiguration.Changed += new EventHandler(_driverConfiguration_Changed);
        }

        void _driverConfiguration_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

		/// <summary>
		/// Unlike the other nodes, there is no cache: the list is rebuilt on each read, so it
		/// follows the current Type and DriverName columns.
		/// </summary>
		public override Type[] EditDialogTypes
        {
            get
            {
                List<Type> types = new List<Type>();
                types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Common));
                // Uses the row's own Type column, cast directly, with DriverName. For example, if
                // a new DriverName makes this check true, the next read returns six pages instead
                // of five, with Specific second.
                if (DevicesHelper2.HasIDeviceSpecificConfigNode((ChannelTypes)_dataRow["Type"], this.DriverName))
                {
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Specific));
                }
                // Extended, DataFormat, Traces and DataTrace follow in this order in every case.
                types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Extended));
                types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.DataFormat));
                types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Traces));
                types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.DataTrace));
                return types.ToArray();
            }
        }

        public string Device
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Device"); }
            set
            {
                _dataRow["Device"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// A change here can alter the next EditDialogTypes result, because that list is rebuilt
        /// from DriverName each time.
        /// </summary>
        public string DriverName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DriverName"); }
            set
            {
                _dataRow["DriverName"] = value;
                OnChanged();
            }
        }

        public bool DontReadStartValuesSynchronous
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontReadStartValuesSynchronous"); }
            set
            {
                _dataRow["DontReadStartValuesSynchronous"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Independent of DontReadStartValuesSynchronous; each flag has its own column.
        /// </summary>
        public bool AllowSynchronousCommunication
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "AllowSynchronousCommunication"); }
            set
            {
                _dataRow["AllowSynchronousCommunication"] = value;
                OnChanged();
            }
        }


        /// <summary>
        /// Returns the instance read in the constructor, not a fresh read of the column. If the
        /// row's Configuration value is replaced later, this still returns the first object.
        /// </summary>
        public ConfigEntryDictionary DriverConfiguration
        {
            get { return _driverConfiguration; }
        }
    }

    /// <summary>
    /// Node for a driver channel whose configuration is an XmlDocument, with a cached page list of
    /// three or four entries.
    /// </summary>
    [Serializable()]
    public class NetDRVChannelNode : ChannelNode
    {
        private Type[] _editDialogTypes = null;
        /// <summary>
        /// The document read from Configuration once in the constructor; DriverConfiguration
        /// returns this same reference.
        /// </summary>
        private XmlDocument _driverConfiguration;

        public NetDRVChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // Used without a null check, so a null result from TryToGet makes the first
            // subscription throw NullReferenceException. The three events together report changes,
            // inserts and removals inside the document.
            _driverConfiguration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
            _driverConfiguration.NodeChanged += new XmlNodeChangedEventHandler(DriverConfigurationChanged);
            _driverConfiguration.NodeInserted += new XmlNodeChangedEventHandler(DriverConfigurationChanged);
            _driverConfiguration.NodeRemoved += new XmlNodeChangedEventHandler(DriverConfigurationChanged);
        }

        
        /// <summary>
        /// Turns every document event into one OnChanged, with the event arguments ignored.
        /// </summary>
        private void DriverConfigurationChanged(object sender, XmlNodeChangedEventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Built on the first read and cached. Type and DriverName are sampled only then,
                // giving Common, [Specific], Extended and Optimisation, which is three or four
                // pages.
                if (_editDialogTypes == null)
                {
                    List<Type> types = new List<Type>();
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver.Common));
                    // Same check as DRVChannelNode, using the row's Type column and DriverName,
                    // but its result is fixed by the cache after the first read.
                    if (DevicesHelper2.HasIDeviceSpecificConfigNode((ChannelTypes)_dataRow["Type"], this.DriverName))
                    {
                        types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver.Specific));
                    }
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver.Extended));
                    types.Add(typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.NETDriver.Optimisation));

                    _editDialogTypes = types.ToArray();
                }
                return _editDialogTypes;
            }
        }

        /// <summary>
        /// Unlike DRVChannelNode, changing DriverName after the first EditDialogTypes read does not
        /// change the cached page list.
        /// </summary>
        public string DriverName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DriverName"); }
            set
            {
                _dataRow["DriverName"] = value;
                OnChanged();
            }
        }

        [Category("Kommunikationsoptimierung")]
        public bool DontReadStartValuesSynchronous
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontReadStartValuesSynchronous"); }
            set
            {
                _dataRow["DontReadStartValuesSynchronous"] = value;
                OnChanged();
            }
        } 
        
        public XmlDocument DriverConfiguration
        {
			// The same document the constructor subscribed to, so in-place edits through this
			// reference are reported without any extra call.
			get { return _driverConfiguration; }
        }

        public bool IgnoreBadQualityValues
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
            set
            {
                _dataRow["IgnoreBadQualityValues"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Raises the same change notification as the setters, for code outside this class that has
        /// changed the node's state some other way.
        /// </summary>
        public void SetChanged()
        {
            OnChanged();
        }
    }
}
