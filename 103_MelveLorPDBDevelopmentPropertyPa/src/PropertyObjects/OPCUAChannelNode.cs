/*
 * Presents one OPC UA channel row as a property object for edit pages and property grids. Nearly
 * every property maps a column of the same name; the exceptions are OPCServerName, which uses
 * OpcServerName, and SingleAccessToFieldElements, which uses WriteSingleFieldElements. Every
 * setter writes the cell and then calls OnChanged. The XmlDocument taken from the Configuration
 * cell is watched through its node events, so edits inside it also call OnChanged. EditDialogTypes
 * is computed once, on the first read, from the server name present at that moment.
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
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class OPCUAChannelNode : ChannelNode
    {
        /// <summary>
        /// Filled on the first read of EditDialogTypes and kept for the life of the node.
        /// </summary>
        private Type[] _editDialogTypes = null;
        /// <summary>
        /// The document behind OpcConfiguration. It is read from the row once, and edits are
        /// tracked through its node events; this class never writes the Configuration cell back.
        /// </summary>
        private XmlDocument _configuration = null;

        public OPCUAChannelNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
            // The subscriptions below dereference this result at once, so the Configuration cell
            // must yield an XmlDocument. NodeChanged, NodeInserted and NodeRemoved together cover
            // value changes, additions and removals of nodes.
            _configuration = DataRowObjectHelper<XmlDocument>.TryToGet(_dataRow, "Configuration");
            _configuration.NodeChanged += new XmlNodeChangedEventHandler(ConfigurationChanged);
            _configuration.NodeInserted += new XmlNodeChangedEventHandler(ConfigurationChanged);
            _configuration.NodeRemoved += new XmlNodeChangedEventHandler(ConfigurationChanged);
        }

        /// <summary>
        /// One handler serves all three document events and ignores their arguments, so every kind
        /// of node edit leads to the same OnChanged call.
        /// </summary>
        private void ConfigurationChanged(object sender, XmlNodeChangedEventArgs e)
        {
            OnChanged();
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // Built lazily: the first read fixes the page set, so a server name changed later
                // on this instance does not add or remove the Specific page.
                if (_editDialogTypes == null)
                {
                    List<Type> editDialogTypes = new List<Type>();

                    editDialogTypes.Add(typeof(Common));
                    editDialogTypes.Add(typeof(Extended));
                    editDialogTypes.Add(typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common));

                    // Specific is added only when both checks pass, and && skips
                    // HasIDeviceSpecificConfigNode when the first check fails. The channel type
                    // passed is the fixed OPCUAChannel value, not the row's Type column. If
                    // IsMelveLorOPCUAServer is false, the list has six pages: Common, Extended,
                    // plug-in Common, Optimisation, Security and Diagnostics. If both checks pass,
                    // it has seven, with Specific fourth.
                    if (DevicesHelper2.IsMelveLorOPCUAServer(OPCServerName) &&
                        DevicesHelper2.HasIDeviceSpecificConfigNode(ChannelTypes.OPCUAChannel, OPCServerName))
                    {
                        editDialogTypes.Add(typeof(Specific));
                    }

                    editDialogTypes.Add(typeof(Optimisation));
                    editDialogTypes.Add(typeof(Security));
                    editDialogTypes.Add(typeof(Diagnostics));

                    _editDialogTypes = editDialogTypes.ToArray();
                }

                return _editDialogTypes;
            }
        }

        /// <summary>
        /// Returns the cached document, so callers edit the same instance whose events the
        /// constructor subscribed to.
        /// </summary>
        public XmlDocument OpcConfiguration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Setters here store the value as given, without trimming or validation, and then call
        /// OnChanged.
        /// </summary>
        public string ComputerName
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ComputerName"); }
            set
            {
                _dataRow["ComputerName"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Maps to the OpcServerName column. The value also drives the Specific page check, but
        /// only on the first EditDialogTypes read.
        /// </summary>
        public string OPCServerName
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "OpcServerName"); }
            set
            {
                _dataRow["OpcServerName"] = value;
                OnChanged();
            }
        }

        public string DefaultAccesspath
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefaultAccesspath"); }
            set
            {
                _dataRow["DefaultAccesspath"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The Category attributes group these properties in a PropertyGrid. Properties without one
        /// fall into the grid's default category.
        /// </summary>
        [System.ComponentModel.Category("Erweitert")]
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

        [System.ComponentModel.Category("Erweitert")]
        public bool SingleAccessToFieldElements
        {
            // Reads WriteSingleFieldElements with a direct unboxing cast instead of TryToGet, so
            // here a DBNull cell throws InvalidCastException.
            get { return (bool)_dataRow["WriteSingleFieldElements"]; }
            set
            {
                _dataRow["WriteSingleFieldElements"] = value;
                OnChanged();
            }
        }

        [System.ComponentModel.Category("Erweitert")]
        public bool RetryConnectingAfterInitialization
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "RetryConnectingAfterInitialization"); }
            set
            {
                _dataRow["RetryConnectingAfterInitialization"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Properties that share the same Category string appear together in the grid; the string
        /// is matched exactly as written.
        /// </summary>
        [System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool ActivateItemsStatic
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ActivateItemsStatic"); }
            set
            {
                _dataRow["ActivateItemsStatic"] = value;
                OnChanged();
            }
        }

        [System.ComponentModel.Category("Kommunikationsoptimierung")]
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

        [System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool RepeatReadingInCaseOfReadWriteConflict
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "RepeatReadingInCaseOfReadWriteConflict"); }
            set
            {
                _dataRow["RepeatReadingInCaseOfReadWriteConflict"] = value;
                OnChanged();
            }
        }

        [System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool SampleInactiveItems
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SampleInactiveItems"); }
            set
            {
                _dataRow["SampleInactiveItems"] = value;
                OnChanged();
            }
        }

        [System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool ValueChangeByTimeStamp
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ValueChangeByTimeStamp"); }
            set
            {
                _dataRow["ValueChangeByTimeStamp"] = value;
                OnChanged();
            }
        }

        [System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool UseHalfScanTime
        {
            get
            { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "UseHalfScanTime"); }
            set
            {
                _dataRow["UseHalfScanTime"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The setter hands the int to the row, which converts it to the column's type or throws
        /// ArgumentException when it cannot.
        /// </summary>
        [System.ComponentModel.Category("Erweitert")]
        public int StructureAccess
        {
            get
            { return DataRowObjectHelper<int>.TryToGet(_dataRow, "StructureAccess"); }
            set
            {
                _dataRow["StructureAccess"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// MessageFilter sits alone under the Options category, apart from the other groups.
        /// </summary>
        [System.ComponentModel.Category("Options")]
        public int MessageFilter
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "MessageFilter");
            }
            set
            {
                _dataRow["MessageFilter"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The boolean options from here on carry no Category attribute, so they appear in the
        /// grid's default group. Each still maps to the column of the same name.
        /// </summary>
        public bool ReconnectUnavailableVariables
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ReconnectUnavailableVariables");
            }
            set
            {
                _dataRow["ReconnectUnavailableVariables"] = value;
                OnChanged();
            }
        }

        public bool AcceptCompatibleStructureExtensions
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "AcceptCompatibleStructureExtensions");
            }
            set
            {
                _dataRow["AcceptCompatibleStructureExtensions"] = value;
                OnChanged();
            }
        }

        public bool OnCreateMonitorItemsDoNotUseRegisterNodes
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OnCreateMonitorItemsDoNotUseRegisterNodes");
            }
            set
            {
                _dataRow["OnCreateMonitorItemsDoNotUseRegisterNodes"] = value;
                OnChanged();
            }
        }

        public bool OnReadingWritingVariablesUseNodeId
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OnReadingWritingVariablesUseNodeId");
            }
            set
            {
                _dataRow["OnReadingWritingVariablesUseNodeId"] = value;
                OnChanged();
            }
        }

        public bool SingleAccessFieldElementsWithIndexRange
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SingleAccessFieldElementsWithIndexRange");
            }
            set
            {
                _dataRow["SingleAccessFieldElementsWithIndexRange"] = value;
                OnChanged();
            }
        }

        public bool AutodetectSingleAccessToStructureElements
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "AutodetectSingleAccessToStructureElements");
            }
            set
            {
                _dataRow["AutodetectSingleAccessToStructureElements"] = value;
                OnChanged();
            }
        }

        public bool DetermineEncodingInfoOfStructuresOnSystemStart
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DetermineEncodingInfoOfStructuresOnSystemStart");
            }
            set
            {
                _dataRow["DetermineEncodingInfoOfStructuresOnSystemStart"] = value;
                OnChanged();
            }
        }

        public bool InsertComputerNameInApplicationURI
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "InsertComputerNameInApplicationURI");
            }
            set
            {
                _dataRow["InsertComputerNameInApplicationURI"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Each Encryption flag is its own column. The setters neither clear nor check the other
        /// flags, so several can be true at the same time.
        /// </summary>
        public bool EncryptionNone
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionNone");
            }
            set
            {
                _dataRow["EncryptionNone"] = value;
                OnChanged();
            }
        }

        public bool EncryptionBasic128Rsa15
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic128Rsa15");
            }
            set
            {
                _dataRow["EncryptionBasic128Rsa15"] = value;
                OnChanged();
            }
        }

        public bool EncryptionBasic256
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256");
            }
            set
            {
                _dataRow["EncryptionBasic256"] = value;
                OnChanged();
            }
        }

        public bool EncryptionBasic256Sha256
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionBasic256Sha256");
            }
            set
            {
                _dataRow["EncryptionBasic256Sha256"] = value;
                OnChanged();
            }
        }

        public bool EncryptionAes128Sha256RsaOaep
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionAes128Sha256RsaOaep");
            }
            set
            {
                _dataRow["EncryptionAes128Sha256RsaOaep"] = value;
                OnChanged();
            }
        }

        public bool EncryptionAes256Sha256RsaPss
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "EncryptionAes256Sha256RsaPss");
            }
            set
            {
                _dataRow["EncryptionAes256Sha256RsaPss"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The Security flags follow the same pattern: independent columns, written one at a time,
        /// with no check across them.
        /// </summary>
        public bool SecurityUnsafe
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityUnsafe");
            }
            set
            {
                _dataRow["SecurityUnsafe"] = value;
                OnChanged();
            }
        }

        public bool SecurityIdentifire
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityIdentifire");
            }
            set
            {
                _dataRow["SecurityIdentifire"] = value;
                OnChanged();
            }
        }

        public bool SecurityIdentifireAndCrypt
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityIdentifireAndCrypt");
            }
            set
            {
                _dataRow["SecurityIdentifireAndCrypt"] = value;
                OnChanged();
            }
        }

        public bool SecurityTrustAll
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SecurityTrustAll");
            }
            set
            {
                _dataRow["SecurityTrustAll"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Stored in a column of its own and not derived from, or kept in step with, the separate
        /// Encryption and Security flags above.
        /// </summary>
        public OPCUASecurityEncryptionOptions SecurityAndEncryptionOptions
        {
            get
            {
                return DataRowObjectHelper<OPCUASecurityEncryptionOptions>.TryToGet(_dataRow, "SecurityAndEncryptionOptions");
            }
            set
            {
                _dataRow["SecurityAndEncryptionOptions"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Held as text in the row. The setter stores whatever string it is given without parsing
        /// it as a certificate.
        /// </summary>
        public string ServerCertificate
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ServerCertificate");
            }
            set
            {
                _dataRow["ServerCertificate"] = value;
                OnChanged();
            }
        }

        // The members below are taken from 104's copy of this class; its pages use them.
        public string UserName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "UserName"); }
            set
            {
                _dataRow["UserName"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// A plain column mapping: unlike the Password setter, setting PasswordCrypt leaves the
        /// Password column untouched.
        /// </summary>
        public string PasswordCrypt
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "PasswordCrypt"); }
            set
            {
                _dataRow["PasswordCrypt"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The getter returns only the Password column and does not fall back to PasswordCrypt when
        /// Password is empty.
        /// </summary>
        public string Password
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Password"); }
            set
            {
                // PasswordCrypt is cleared before the new plain value is stored, so setting
                // Password always discards the encrypted value, even when the new password is
                // empty.
                _dataRow["PasswordCrypt"] = null;
                // A null or empty password is stored as null; for example, setting "" leaves both
                // columns null. Any other string is stored unchanged.
                _dataRow["Password"] = (String.IsNullOrEmpty(value) ? null : value);
                OnChanged();
            }
        }
    }
}
