/*
 * Extends the channel base with OPC settings. The constructor takes the row's Configuration cell
 * as a ConfigEntryDictionary and forwards that dictionary's Changed event to OnChanged, so edits
 * inside it mark the object changed like any column write. EditDialogTypes builds its list once,
 * from the server name and the channel Type, and keeps it for the object's lifetime. The remaining
 * properties are bool or int flags stored in same-named columns and grouped by Category
 * attributes.
 */
using System;
using System.Collections.Generic;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class OPCChannelNode : ChannelNode
    {
        /// <summary>
        /// Null until the first read of EditDialogTypes, then holds the list built at that time.
        /// </summary>
        private Type[] _editDialogTypes;
        /// <summary>
        /// The same dictionary instance that sits in the row's Configuration cell, not a copy made
        /// by this class.
        /// </summary>
        private ConfigEntryDictionary _configuration;

        /// <summary>
        /// The row must hold a ConfigEntryDictionary in Configuration. A null or other value fails
        /// here, before any property can be used.
        /// </summary>
        public OPCChannelNode(IDataPage dataPage, System.Data.DataRow dataRow)
            : base(dataPage, dataRow)
        {
            _configuration = (ConfigEntryDictionary)_dataRow["Configuration"];
            // Subscribing here means edits made through OpcConfiguration call OnChanged without
            // any column being rewritten.
            _configuration.Changed += _configuration_Changed;
        }

        private void _configuration_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Once built, the cached array is returned as is, so later changes to OPCServerName or the
        /// Type cell do not alter this object's dialog list.
        /// </summary>
        public override System.Type[] EditDialogTypes
        {
            get
            {
                if (_editDialogTypes == null)
                {
                    // The four base dialogs come first in a fixed order, so any added dialogs
                    // always follow Optimisation.
                    List<Type> list = new List<Type>();
                    list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Common));
                    list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Extended));
                    list.Add(typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common));
                    list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Optimisation));

                    // Both checks must pass, using the current server name and the raw Type cell
                    // cast to ChannelTypes. Only then are the Specific, SystemConfig, TraceConfig
                    // and Traces dialogs appended, giving eight entries instead of four.
                    if (MelveLor.Development.Selection.Dialogs.Devices.DevicesHelper2.IsMelveLorOPCServer(OPCServerName) &&
                        MelveLor.Development.Selection.Dialogs.Devices.DevicesHelper2.HasIDeviceSpecificConfigNode((ChannelTypes)_dataRow["Type"], OPCServerName))
                    {
                        list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Specific));
                        list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.SystemConfig));
                        list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.TraceConfig));
                        list.Add(typeof(Development.PropertyPages.EditDialogs.DataAccess.OPCChannel.Traces));
                    }

                    _editDialogTypes = list.ToArray();
                }
                return _editDialogTypes;
            }
        }

        /// <summary>
        /// Read-only access to the live dictionary. Callers edit it in place, and its Changed event
        /// raises OnChanged.
        /// </summary>
        public ConfigEntryDictionary OpcConfiguration
        {
            get { return _configuration; }
        }

        #region Kommunikationsoptimierung

        /// <summary>
        /// Like the other flags here, the getter goes through the helper and the setter writes the
        /// column directly and then calls OnChanged.
        /// </summary>
        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool ActivateItemsStatic
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "ActivateItemsStatic");
            }
            set
            {
                _dataRow["ActivateItemsStatic"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool DontConnectOPCShutdownInterface
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontConnectOPCShutdownInterface");
            }
            set
            {
                _dataRow["DontConnectOPCShutdownInterface"] = value;
                OnChanged();

            }
        }

        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool DontReadStartValuesSynchronous
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "DontReadStartValuesSynchronous");
            }
            set
            {
                _dataRow["DontReadStartValuesSynchronous"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool OPCServerUsesUnicodeStrings
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "OPCServerUsesUnicodeStrings");
            }
            set
            {
                _dataRow["OPCServerUsesUnicodeStrings"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool ReadDataDirectFromPLC
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "ReadDataDirectFromPLC");
            }
            set
            {
                _dataRow["ReadDataDirectFromPLC"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool RepeatReadingInCaseOfReadWriteConflict
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "RepeatReadingInCaseOfReadWriteConflict");
            }
            set
            {
                _dataRow["RepeatReadingInCaseOfReadWriteConflict"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Kommunikationsoptimierung")]
        public bool UseOnlyDataCallbackInterfaceV1_0
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "UseOnlyDataCallbackInterfaceV1_0");
            }
            set
            {
                _dataRow["UseOnlyDataCallbackInterfaceV1_0"] = value;
                OnChanged();
            }
        }
        #endregion

        #region Datentypkonvertierung

        [global::System.ComponentModel.Category("Datentypkonvertierung")]
        public bool Byteswapping
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Byteswapping");
            }
            set
            {
                _dataRow["Byteswapping"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Datentypkonvertierung")]
        public bool FloatingpointConversionIEEE_S5_S7
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "FloatingpointConversionIEEE_S5_S7");
            }
            set
            {
                _dataRow["FloatingpointConversionIEEE_S5_S7"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Datentypkonvertierung")]
        public bool WordSwappingVT_R4__VT_R8
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "WordSwappingVT_R4__VT_R8");
            }
            set
            {
                _dataRow["WordSwappingVT_R4__VT_R8"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Datentypkonvertierung")]
        public bool WordSwappingVT_I4__VT_UI4
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "WordSwappingVT_I4__VT_UI4");
            }
            set
            {
                _dataRow["WordSwappingVT_I4__VT_UI4"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Datentypkonvertierung")]
        public bool BooleanSizeOneByte
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "BooleanSizeOneByte");
            }
            set
            {
                _dataRow["BooleanSizeOneByte"] = value;
                OnChanged();
            }
        }
        #endregion

        #region Erweitert

        [global::System.ComponentModel.Category("Erweitert")]
        public bool RetryConnectingAfterInitialization
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "RetryConnectingAfterInitialization");
            }
            set
            {
                _dataRow["RetryConnectingAfterInitialization"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Stored in the WriteSingleFieldElements column and read with a direct cast, so that
        /// column must exist and hold a bool.
        /// </summary>
        [global::System.ComponentModel.Category("Erweitert")]
        public bool SingleAccessToFieldElements
        {
            get
            {
                return (bool)_dataRow["WriteSingleFieldElements"];
            }
            set
            {
                _dataRow["WriteSingleFieldElements"] = value;
                OnChanged();
            }
        }

        [global::System.ComponentModel.Category("Erweitert")]
        public bool SaveConfigurationInOPCServerProject
        {
            get
            {
                return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveConfigurationInOPCServerProject");
            }
            set
            {
                _dataRow["SaveConfigurationInOPCServerProject"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Kept as a plain int, and this class checks no range on it.
        /// </summary>
        [global::System.ComponentModel.Category("Erweitert")]
        public int StructureAccess
        {
            get
            {
                return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "StructureAccess");
            }
            set
            {
                _dataRow["StructureAccess"] = value;
                OnChanged();
            }
        }
        #endregion

        #region Standard

        /// <summary>
        /// Stored in the CreateItems column with a direct cast, so an empty cell throws. It is
        /// grouped under Erweitert although it sits in the Standard region.
        /// </summary>
        [global::System.ComponentModel.Category("Erweitert")]
        public bool VWECreatesItems
        {
            get { return (bool)_dataRow["CreateItems"]; }
            set { _dataRow["CreateItems"] = value; OnChanged(); }
        }

        [global::System.ComponentModel.Category("Standard")]
        public string ComputerName
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ComputerName"); }
            set { _dataRow["ComputerName"] = value; OnChanged(); }
        }

        /// <summary>
        /// Stored in the OpcServerName column. Its value at the first read of EditDialogTypes
        /// decides whether the extra dialogs appear.
        /// </summary>
        [global::System.ComponentModel.Category("Standard")]
        public string OPCServerName
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "OpcServerName"); }
            set { _dataRow["OpcServerName"] = value; OnChanged(); }
        }

        /// <summary>
        /// Carries no Category attribute, unlike the other flags in this region.
        /// </summary>
        public bool IgnoreBadQualityValues
        {
            get { return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "IgnoreBadQualityValues"); }
            set { _dataRow["IgnoreBadQualityValues"] = value; OnChanged(); }
        }

        public bool ReconnectUnavailableVariables
        {
            get { return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "ReconnectUnavailableVariables"); }
            set { _dataRow["ReconnectUnavailableVariables"] = value; OnChanged(); }
        }

        #endregion
    }
}
