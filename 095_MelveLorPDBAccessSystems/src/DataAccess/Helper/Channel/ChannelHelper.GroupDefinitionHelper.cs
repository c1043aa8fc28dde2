/*
 * Maps the channel rows of the project's device table to view nodes and to editable EditorTable
 * rows, and writes edits back to the table. On the read side, CreateNewDataRow calls
 * WriteInDataRow, which unpacks the packed BlobMode, Encryption and Security integers into one
 * column per flag. On the write side, WriteInObject packs those columns back, moves the channel's
 * settings section and renames dependent text names. GetEditorTable and GetConfiguration build the
 * columns and their display entries from the node type, and that choice decides which flags
 * WriteInDataRow fills. The add, remove and modify methods keep the device table, the view nodes
 * under SystemRoot and the node events in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Helper;
using MelveLor.Development.Services;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel
{
    partial class ChannelHelper
    {
        /// <summary>
        /// ChannelHelper creates one instance of this nested helper and forwards its calls to it.
        /// The generic arguments bind the base helper to DataAccessSystemHelper and to rows of the
        /// device table, so every definition handled here is a Row&lt;TpdbDevicesColumns&gt;.
        /// </summary>
        private class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<DataAccessSystemHelper, Row<TpdbDevicesColumns>>
        {
            readonly DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// The project's device table, resolved once in the constructor. Every method here uses
            /// it both as the source of channels and as the place where new channels are added and
            /// old ones deleted. GetDefinitions checks it for null; the other methods use it
            /// directly.
            /// </summary>
            readonly TpdbDevices tpdbDevicesAll;
            /// <summary>
            /// Looks up the channel row behind a view node. CreateNewViewNode stores that row on
            /// the node as the ModelDefinition parameter, and the lookups here compare the result
            /// with a channel using ==.
            /// </summary>
            readonly DefinitionViewNodeHelper<Row<TpdbDevicesColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbDevicesColumns>>();
            /// <summary>
            /// Creates editor rows bound to a channel, links a DataRow to a channel, and adds the
            /// columns that every editor table needs. GetEditorTable, CreateNewDataRow,
            /// AddDefinition and CreateNewChannel all rely on it.
            /// </summary>
            readonly DefinitionDataRowInfoHelper<Row<TpdbDevicesColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbDevicesColumns>>();

            public GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                // The table is fetched through the ProjectEngine chain at construction, so every
                // later call works on the same table instance.
                tpdbDevicesAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbDevices>();
            }

            /// <summary>
            /// Builds one view node for each row of the device table, directly under viewNode.
            /// withEvent is false, so OnAfterNodeAdded is not raised for any of these nodes.
            /// </summary>
            internal override void Initialize(Node viewNode)
            {
                foreach (Row<TpdbDevicesColumns> ChannelRow in tpdbDevicesAll.Rows)
                {
                    AddViewNode(viewNode, ChannelRow, false);
                }
            }

            /// <summary>
            /// Builds the channels list. It adds one editor row per channel that is not in Deleted
            /// state (CreateNewDataRow skips those), then the Intern row at index 0. When viewNode
            /// is the channels list node, PropertyObjectTypeName stays empty, so WriteInDataRow
            /// fills only the shared columns.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if ((editorTable != null) && (tpdbDevicesAll != null))
                {
                    // all channels are required
                    foreach (Row<TpdbDevicesColumns> ChannelRow in tpdbDevicesAll.Rows.ToList())
                    {
                        CreateNewDataRow(editorTable, ChannelRow);
                    }
                    // The Intern row is inserted after the loop but at position 0, so it always
                    // leads the list. No device-table row is created for it.
                    InsertIntern(editorTable);
                }
                return editorTable;
            }

            /// <summary>
            /// Builds a one-row editor table for a single channel node, then lets the plug-in
            /// helpers add their flags and source-project data. If the node has no channel,
            /// editorTable stays null, that null is still passed to both plug-in calls below, and
            /// null is returned.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                Row<TpdbDevicesColumns> channel = definitionViewNodeHelper.GetDefinition(viewNode);
                if (channel != null)
                {
                    editorTable = GetEditorTable(viewNode);
                    CreateNewDataRow(editorTable, channel);
                }
                // The plug-in calls run after the row exists, so they see the channel's values
                // already written by WriteInDataRow.
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// For each row the user added in the list, this creates a new device-table row and
            /// stores it in the row's ModelDefinition column, so later modify and remove passes can
            /// find it. It then copies the edited values in and adds a view node, raising the
            /// added-node event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Row<TpdbDevicesColumns> channel = CreateNewChannel(dataRowInfo.DataRow, dataRowInfo.Name);
                    dataRowInfo.DataRow["ModelDefinition"] = channel;
                    // WriteInObject runs before AddViewNode because the node text and parameters
                    // are read from the channel's values.
                    WriteInObject(channel, dataRowInfo, null);
                    AddViewNode(viewNodeParent, channel, true);
                }
            }

            /// <summary>
            /// Adds one channel with a generated unique name and no user editing. A temporary
            /// editor table supplies the column defaults, WriteInObject converts its single new
            /// row, and the using block disposes the table afterwards. Returns the new view node,
            /// or null if no editor table was built.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (EditorTable editorTable = GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        // The prefix is the Channel.New resource text. GetObjectDefaultName
                        // appends the first counter value that gives a name not yet in the device
                        // table.
                        string channelName = GetObjectDefaultName(viewNodeParent, dataAccessSystemHelper.ResTexts.GetText("Channel.New"));
                        // CreateNewChannel adds the table row and links it to the new editor row
                        // before any column values are copied.
                        Row<TpdbDevicesColumns> channel = CreateNewChannel(definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", channelName), channelName);

                        // The table was created empty above and received one row, so that row is
                        // taken as AddedRows[0].
                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        WriteInObject(channel, editorTableHelper.AddedRows[0], string.Empty);
                        return AddViewNode(viewNodeParent, channel, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Deletes the channels of the rows removed from the list in three passes. First it
            /// collects their channel rows, then it finds their view nodes under viewNodeParent,
            /// then it deletes each row and its node, raising a before-delete event.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // Search channels to delete
                Dictionary<Row<TpdbDevicesColumns>, Node> dicChannelToNodeList = new Dictionary<Row<TpdbDevicesColumns>, Node>();
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // In ADO.NET a deleted DataRow exposes only its Original version, and reading
                    // the current version would throw, so ModelDefinition is read from Original.
                    // Rows without a channel give null and are skipped. If two deleted rows
                    // pointed to the same channel, Dictionary.Add would throw.
                    Row<TpdbDevicesColumns> channel = dataRowInfo.DataRow["ModelDefinition", DataRowVersion.Original] as Row<TpdbDevicesColumns>;
                    if (channel != null)
                    {
                        dicChannelToNodeList.Add(channel, null);
                    }
                }

                // Search view nodes of channels to delete
                SetChannelViewNodes(viewNodeParent, dicChannelToNodeList);

                // Delete channels (and view nodes)
                foreach (Row<TpdbDevicesColumns> channelToDelete in dicChannelToNodeList.Keys)
                {
                    // Each entry holds the node that SetChannelViewNodes found, or null if no
                    // child of viewNodeParent carries that channel.
                    RemoveChannel(dicChannelToNodeList[channelToDelete], channelToDelete, true);
                }
            }

            /// <summary>
            /// Deletes the channel behind one node, together with the node itself. When the node
            /// has no channel it returns false and changes nothing. Otherwise it returns the result
            /// of RemoveChannel, which is true.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TpdbDevicesColumns> channelToDelete = definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                return channelToDelete != null && RemoveChannel(viewNodeDelete, channelToDelete, withEvent);
            }

            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // Applies each edited list row in turn through ModifyDefinition, so each row
                // follows the same single-row path used by SetParameterFromView.
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    ModifyDefinition(viewNodeParent, dataRowInfoModified);
                }
            }

            /// <summary>
            /// Writes one edited row back to its channel. If a matching node sits directly under
            /// viewNodeParent, it also refreshes that node's text, its Name parameter and its
            /// plug-in flags, and raises the updated-node event. A null argument, or a row without
            /// a channel, does nothing.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TpdbDevicesColumns> channel = (Row<TpdbDevicesColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                if (channel != null)
                {
                    Node viewNodeModified = null;
                    // Only direct children are searched, so callers must pass the parent of the
                    // channel nodes. SetParameterFromView looks that parent up by ParentKey.
                    foreach (Node viewNode in viewNodeParent.Children)
                    {
                        if (definitionViewNodeHelper.GetDefinition(viewNode) == channel)
                        {
                            viewNodeModified = viewNode;
                            break;
                        }
                    }

                    // WriteInObject must run before the node text is rebuilt below, because that
                    // text is read back from the channel's new Name and ProgID. If no node
                    // matched, the channel is still updated but no event is raised.
                    WriteInObject((Row<TpdbDevicesColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);

                    if (viewNodeModified != null)
                    {
                        viewNodeModified.Text = GetChannelName((string)channel[TpdbDevicesColumns.Name], (string)channel[TpdbDevicesColumns.ProgID]);
                        // Only the Name parameter is refreshed here. The other column parameters
                        // attached in CreateNewViewNode keep the values they had when the node was
                        // created.
                        viewNodeModified.DBParameters[TpdbDevicesColumns.Name.ToString()].Value = (string)channel[TpdbDevicesColumns.Name];

                        dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNodeModified, dataRowInfoModified.DataRow);
                        dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataAccess, viewNodeModified.Key));
                    }
                }
            }

            /// <summary>
            /// The node's own type selects the column set. The channels list node gets the list
            /// columns; a channel node gets the columns for its channel type.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                return GetEditorTable(viewNode, viewNode.NodeType);
            }

            /// <summary>
            /// Uses the same node-type choice as GetEditorTable, applied to the display entries
            /// alone.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                return GetConfiguration(viewNode, viewNode.NodeType);
            }

            /// <summary>
            /// Creates the node and registers it on SystemRoot. Only when withEvent is true does it
            /// raise OnAfterNodeAdded with the node's system type and key. Initialize passes false,
            /// AddDefinitions passes true, and AddDefinition forwards its caller's choice.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TpdbDevicesColumns> channel, bool withEvent)
            {
                Node viewNode = CreateNewViewNode(viewNodeParent, channel);
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }
                return viewNode;
            }

            /// <summary>
            /// Derives a node from a channel row. The node type comes from the low three BlobMode
            /// bits, the text from the name and ProgID, and the key from "Channel" plus the ID, so
            /// ID 7 gives "Channel7". The row itself and every column value are attached as DB
            /// parameters.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TpdbDevicesColumns> channel)
            {
                // A missing or DBNull PlugInOptions counts as 0. CreateNewChannel sets 0
                // explicitly, so new rows take the same path.
                int plugInOptions = channel[TpdbDevicesColumns.PlugInOptions] == null || channel[TpdbDevicesColumns.PlugInOptions] == DBNull.Value ? 0 : (int)channel[TpdbDevicesColumns.PlugInOptions];

                // The direct int casts on ID and BlobMode require both to hold ints; a DBNull
                // there throws InvalidCastException.
                int channelID = (int)channel[TpdbDevicesColumns.ID];
                string channelName = GetChannelName((string)channel[TpdbDevicesColumns.Name], (string)channel[TpdbDevicesColumns.ProgID]);
                string iconKey = "ItemChannel";
                // Example: BlobMode 0x0405 has low bits 5, so the channel type is OPCUA and the
                // node type is ChannelOPCUA.
                ChannelTypes channelType = GetChannelType((int)channel[TpdbDevicesColumns.BlobMode]);
                NodeTypes nodeType = GetNodeType(channelType);

                Node viewNode = new Node(dataAccessSystemHelper.DataAccessSystem.SystemType, nodeType, channelName, "Channel" + channelID.ToString(), viewNodeParent.Key);

                // Node settings
                viewNode.Symbol = iconKey;
                viewNode.Functions = EditFunctions.Add | EditFunctions.Move | EditFunctions.View;
                // The row stored under ModelDefinition is what ModifyDefinition and
                // SetChannelViewNodes later compare against a channel to find the node.
                viewNode.DBParameters.Add("ModelDefinition", new DBParameter(channel));

                // Add table columns
                foreach (TpdbDevicesColumns column in channel.Table.Columns)
                {
                    // Parameter keys are the enum member names, such as "Name". ModifyDefinition
                    // uses that key to update the Name entry.
                    viewNode.DBParameters.Add(column.ToString(), new DBParameter(channel[column]));
                }
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNode, plugInOptions);

                return viewNode;
            }

            /// <summary>
            /// Rows in Deleted state get no editor row. Every other row gets a new DataRow linked
            /// to the channel through definitionDataRowInfoHelper, filled by WriteInDataRow, and
            /// then appended to the table.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TpdbDevicesColumns> channel)
            {
                if (channel.State != RowState.Deleted)
                {
                    DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, channel);
                    WriteInDataRow(channel, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

         /// <summary>
         /// Copies a channel into an editor row. Shared columns come straight from the channel.
         /// Then, only for tables built for a single channel node (PropertyObjectTypeName not
         /// empty), the packed BlobMode, Encryption and Security integers are split into one bool
         /// column per bit according to the channel type. WriteInObject does the reverse with the
         /// same bit numbers, so the two methods must change together.
         /// </summary>
         internal override void WriteInDataRow(Row<TpdbDevicesColumns> channel, DataRow dataRow)
         {
            // Created up front so that DRV and OPCUA rows get an empty document when
            // DriverConfiguration is null or empty. WriteInObject turns an empty document back
            // into null.
            XmlDocument xmlBrowserProperties = new XmlDocument();

            if (channel != null && dataRow != null)
            {
               // Browser, BrowserConfig and BrowserProperties come from the project settings
               // section named after the channel, not from the device table. They are filled
               // before the other columns.
               SetRowChannelInfosFromSettingsFile(dataRow, (string)channel[TpdbDevicesColumns.Name]);

               // BlobMode is read once here and decoded in every branch below; a non-int value
               // throws on this cast.
               int iBlobMode = (int)channel[TpdbDevicesColumns.BlobMode];

               dataRow["Name"] = channel[TpdbDevicesColumns.Name];
               // Type is not stored in the device table. GetChannelType derives it from the low
               // three BlobMode bits each time a row is written.
               dataRow["Type"] = GetChannelType(iBlobMode);
               dataRow["ID"] = channel[TpdbDevicesColumns.ID];
               // ComputerName and OpcServerName are split from ProgID for every channel type. The
               // DRV branch below splits the same ProgID again into Device and DriverName.
               WriteInDataRowComputerNameAndServerName(channel, dataRow);
               dataRow["Comment"] = channel[TpdbDevicesColumns.Comment];
               dataRow["Enabled"] = channel[TpdbDevicesColumns.Enabled];
               dataRow["BlobMode"] = channel[TpdbDevicesColumns.BlobMode];
               dataRow["BrowserStructurePrefix"] = channel[TpdbDevicesColumns.BrowserStructurePrefix];
               dataRow["CreateItems"] = channel[TpdbDevicesColumns.CreateItems];
               dataRow["DefaultAccesspath"] = channel[TpdbDevicesColumns.DefaultAccessPath];
               dataRow["Enabled"] = channel[TpdbDevicesColumns.Enabled];
               dataRow["Encryption"] = channel[TpdbDevicesColumns.Encryption];
               dataRow["HierarchBrowseSeparator"] = channel[TpdbDevicesColumns.HierarchBrowseSeparator];
               dataRow["IsBrowsed"] = channel[TpdbDevicesColumns.IsBrowsed];
               dataRow["IsVirtual"] = channel[TpdbDevicesColumns.IsVirtual];
               dataRow["IsDefaultChannel"] = channel[TpdbDevicesColumns.IsDefaultChannel];
               dataRow["ProgID"] = channel[TpdbDevicesColumns.ProgID];
               dataRow["ProgIDConfigTool"] = channel[TpdbDevicesColumns.ProgIDConfigTool];
               dataRow["Security"] = channel[TpdbDevicesColumns.Security];
               dataRow["SecurityAndEncryptionOptions"] = channel[TpdbDevicesColumns.SecurityAndEncryptionOptions];
               dataRow["ServerCertificate"] = channel[TpdbDevicesColumns.ServerCertificate];
               dataRow["ShortDescriptor"] = channel[TpdbDevicesColumns.ShortDescriptor];
               dataRow["WriteSingleFieldElements"] = channel[TpdbDevicesColumns.WriteSingleFieldElements];
               dataRow["PlugInOptions"] = channel[TpdbDevicesColumns.PlugInOptions];
               dataRow["PlugInSourceProjectID"] = channel[TpdbDevicesColumns.PlugInSourceProjectID];
               // StartSuspended is bit 28 for every channel type. WriteInObject sets that bit back
               // before its type branches.
               dataRow["StartSuspended"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 28);

               EditorTable editorTable = (EditorTable)dataRow.Table;
               // Only DRV, OPC and OPCUA node tables get a PropertyObjectTypeName in
               // GetEditorTable. The channels list table has none, and it also lacks the per-type
               // flag columns, so it stops here.
               if (!string.IsNullOrEmpty(editorTable.PropertyObjectTypeName))
               {
                  // IsVirtual only counts in Simulation projects. In any other project the
                  // non-virtual caption is used even if IsVirtual is set.
                  bool isVirtual = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.ProjectType == ProjectTypes.Simulation && (bool)dataRow["IsVirtual"];

                  // KEPServerEX, and any other type that is not named below, matches no branch, so
                  // only the shared columns are filled for it.
                  ChannelTypes StateChannelDefinition_Type = (ChannelTypes)dataRow["Type"];
                  if (StateChannelDefinition_Type == ChannelTypes.DRV)
                  {
                     editorTable.CaptionItems = isVirtual ? dataAccessSystemHelper.ResTexts.GetText("ChannelDRVVirtual.Caption") : dataAccessSystemHelper.ResTexts.GetText("ChannelDRV.Caption");

                     // The as string cast turns DBNull into null. LoadXml runs only for non-empty
                     // text and throws XmlException if the text is not well-formed XML.
                     string configurationText = channel[TpdbDevicesColumns.DriverConfiguration] as string;
                     if (configurationText != null && !string.IsNullOrEmpty(configurationText))
                     {
                        xmlBrowserProperties.LoadXml(configurationText);
                     }
                     dataRow["Configuration"] = xmlBrowserProperties;

                     // For DRV channels only bits 12 and 18 are shown as flags; WriteInObject's
                     // DRV branch writes back exactly these two bits.
                     dataRow["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 12);
                     dataRow["IgnoreBadQualityValues"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 18);

                     string progID = dataRow["ProgID"] as string;
                     string computerName = null;
                     string DriverName = null;
                     // SeperateProgID splits ProgID into a computer part and a name part, and the
                     // name part fills both DriverName and OpcServerName. WriteInObject reads
                     // DriverName and falls back to OpcServerName, so either column carries the
                     // name back.
                     ProgIDHelper.SeperateProgID(progID, ref computerName, ref DriverName);
                     dataRow["Device"] = computerName;
                     dataRow["DriverName"] = DriverName;
                     dataRow["OpcServerName"] = DriverName;
                  }
                  else if (StateChannelDefinition_Type == ChannelTypes.OPC_DA)
                  {
                     editorTable.CaptionItems = isVirtual ? dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Caption") : dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Caption");

                     // Each flag is one BlobMode bit. The bit numbers here must match the
                     // SetBlobModeBit calls in WriteInObject's OPC_DA branch.
                     dataRow["Byteswapping"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 3);
                     dataRow["WordSwappingVT_R4__VT_R8"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 4);
                     dataRow["WordSwappingVT_I4__VT_UI4"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 5);
                     dataRow["FloatingpointConversionIEEE_S5_S7"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 6);
                     dataRow["SaveConfigurationInOPCServerProject"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 9);
                     dataRow["ReadDataDirectFromPLC"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 10);
                     dataRow["ActivateItemsStatic"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 11);
                     dataRow["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 12);
                     dataRow["UseOnlyDataCallbackInterfaceV1_0"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 13);
                     dataRow["DontConnectOPCShutdownInterface"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 14);
                     dataRow["OPCServerUsesUnicodeStrings"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 15);
                     dataRow["RepeatReadingInCaseOfReadWriteConflict"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 16);
                     dataRow["RetryConnectingAfterInitialization"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 17);
                     dataRow["ReconnectUnavailableVariables"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 30);
                     dataRow["IgnoreBadQualityValues"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 18);
                     // For OPC_DA, StructureAccess is the raw value of bits 0 to 2, the same bits
                     // that GetChannelType reads. An OPC_DA channel has 0, 1 or 2 there, so the
                     // value stays within that range. Example: BlobMode 0x0402 gives
                     // StructureAccess 2.
                     dataRow["StructureAccess"] = iBlobMode & 7;
                     dataRow["BooleanSizeOneByte"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 22);

                     // OPC_DA stores a ConfigEntryDictionary in Configuration, matching the column
                     // type that GetEditorTable gives DataAccessChannel tables.
                     // DriverConfiguration is not read for this type.
                     dataRow["Configuration"] = new ConfigEntryDictionary();
                  }
                  else if (StateChannelDefinition_Type == ChannelTypes.OPCUA)
                  {
                     editorTable.CaptionItems = isVirtual ? dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUAVirtual.Caption") : dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUA.Caption");

                     // These flags share their bit numbers with the OPC_DA branch. Bit 31 is used
                     // only by OPCUA.
                     dataRow["ActivateItemsStatic"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 11);
                     dataRow["DontReadStartValuesSynchronous"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 12);
                     dataRow["RepeatReadingInCaseOfReadWriteConflict"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 16);
                     dataRow["RetryConnectingAfterInitialization"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 17);
                     dataRow["ReconnectUnavailableVariables"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 30);
                     dataRow["AcceptCompatibleStructureExtensions"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 31);
                     dataRow["IgnoreBadQualityValues"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 18);

                     // Bits 0 to 2 are decoded as a pattern. The pattern 1,0,1 (low value 5) is
                     // StatusCodeSuBInfo, 0,1,1 (6) is StatusCodeAggrInfo, and 1,1,1 (7) is
                     // SBStatusCodeAggrInfo. These are exactly the three low values that
                     // GetChannelType maps to OPCUA, so every OPCUA channel matches one branch.
                     if (BlobModeHelper.GetBlobModeBit(iBlobMode, 0) &&
                         !BlobModeHelper.GetBlobModeBit(iBlobMode, 1) &&
                         BlobModeHelper.GetBlobModeBit(iBlobMode, 2))
                     {
                        dataRow["StructureAccess"] = (int)Enums.OPCUA_StructureAccess.StatusCodeSuBInfo;
                     }
                     else if (!BlobModeHelper.GetBlobModeBit(iBlobMode, 0) &&
                              BlobModeHelper.GetBlobModeBit(iBlobMode, 1) &&
                              BlobModeHelper.GetBlobModeBit(iBlobMode, 2))
                     {
                        dataRow["StructureAccess"] = (int)Enums.OPCUA_StructureAccess.StatusCodeAggrInfo;
                     }
                     else if (BlobModeHelper.GetBlobModeBit(iBlobMode, 0) &&
                              BlobModeHelper.GetBlobModeBit(iBlobMode, 1) &&
                              BlobModeHelper.GetBlobModeBit(iBlobMode, 2))
                     {
                        dataRow["StructureAccess"] = (int)Enums.OPCUA_StructureAccess.SBStatusCodeAggrInfo;
                     }

                     // Bits 19 to 29 map to OPCUA-only flags here, except bit 22, which belongs to
                     // OPC_DA, and bit 28, which is StartSuspended.
                     dataRow["SampleInactiveItems"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 19);
                     dataRow["ValueChangeByTimeStamp"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 20);
                     dataRow["UseHalfScanTime"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 21);
                     dataRow["OnCreateMonitorItemsDoNotUseRegisterNodes"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 23);
                     dataRow["OnReadingWritingVariablesUseNodeId"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 24);
                     dataRow["SingleAccessFieldElementsWithIndexRange"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 25);
                     dataRow["AutodetectSingleAccessToStructureElements"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 26);
                     dataRow["DetermineEncodingInfoOfStructuresOnSystemStart"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 27);
                     dataRow["InsertComputerNameInApplicationURI"] = BlobModeHelper.GetBlobModeBit(iBlobMode, 29);
                     // MessageFilter is packed into BlobMode as well. ChannelMessageFilterHelper
                     // decides which bits it uses, and WriteInObject calls that helper's setter to
                     // pack it back.
                     dataRow["MessageFilter"] = ChannelMessageFilterHelper.GetChannelMessageFilterFromBlobMode(iBlobMode);

                     // Encryption is a separate int column whose bits 0 to 9 are shown as check
                     // boxes. Example: 255, the editor column default, turns on EncryptionNone
                     // through EncryptionBasic256Sha256 and leaves the two Aes flags off.
                     int iEncyption = (int)channel[TpdbDevicesColumns.Encryption];
                     dataRow["EncryptionNone"] = BlobModeHelper.GetBlobModeBit(iEncyption, 0);
                     dataRow["EncryptionBasic128"] = BlobModeHelper.GetBlobModeBit(iEncyption, 1);
                     dataRow["EncryptionBasic128Rsa15"] = BlobModeHelper.GetBlobModeBit(iEncyption, 2);
                     dataRow["EncryptionBasic192"] = BlobModeHelper.GetBlobModeBit(iEncyption, 3);
                     dataRow["EncryptionBasic192Rsa15"] = BlobModeHelper.GetBlobModeBit(iEncyption, 4);
                     dataRow["EncryptionBasic256"] = BlobModeHelper.GetBlobModeBit(iEncyption, 5);
                     dataRow["EncryptionBasic256Rsa15"] = BlobModeHelper.GetBlobModeBit(iEncyption, 6);
                     dataRow["EncryptionBasic256Sha256"] = BlobModeHelper.GetBlobModeBit(iEncyption, 7);
                     dataRow["EncryptionAes128Sha256RsaOaep"] = BlobModeHelper.GetBlobModeBit(iEncyption, 8);
                     dataRow["EncryptionAes256Sha256RsaPss"] = BlobModeHelper.GetBlobModeBit(iEncyption, 9);

                     // Security bits 0, 1, 2 and 8 become check boxes. The editor column default 3
                     // turns on SecurityUnsafe and SecurityIdentifire.
                     int iSecurity = (int)channel[TpdbDevicesColumns.Security];
                     dataRow["SecurityUnsafe"] = BlobModeHelper.GetBlobModeBit(iSecurity, 0);
                     dataRow["SecurityIdentifire"] = BlobModeHelper.GetBlobModeBit(iSecurity, 1);
                     dataRow["SecurityIdentifireAndCrypt"] = BlobModeHelper.GetBlobModeBit(iSecurity, 2);
                     dataRow["SecurityTrustAll"] = BlobModeHelper.GetBlobModeBit(iSecurity, 8);

                     // Uses the same XML handling as the DRV branch. GetEditorTable also gives
                     // OPCUA tables an XmlDocument Configuration column.
                     string configurationText = channel[TpdbDevicesColumns.DriverConfiguration] as string;
                     if (configurationText != null && !string.IsNullOrEmpty(configurationText))
                     {
                        xmlBrowserProperties.LoadXml(configurationText);
                     }
                     dataRow["Configuration"] = xmlBrowserProperties;
                  }
               }
            }
         }

            /// <summary>
            /// Copies an editor row back into a channel row. A rename is handled first, while the
            /// channel still holds the old name. Then the shared columns are copied, and BlobMode
            /// is rebuilt from the type-specific columns, starting from the row's own BlobMode
            /// value. For OPCUA, the Encryption and Security bits are rebuilt as well.
            /// </summary>
            internal override void WriteInObject(Row<TpdbDevicesColumns> channel, DataRowInfo dataRowInfo, object dummyName)
            {
                // A rename is detected by comparing the row with the channel's stored name. The
                // text names and the settings section are keyed by the old name, so they must be
                // moved before Name is overwritten below.
                if ((string)channel[TpdbDevicesColumns.Name] != (string)dataRowInfo.GetValue("Name", ""))
                {
                    RenameTextNames(channel, (string)channel[TpdbDevicesColumns.Name], (string)dataRowInfo.GetValue("Name", ""));
                    UpdateChannelInfoInSettingsFile((string)channel[TpdbDevicesColumns.Name], (string)dataRowInfo.GetValue("Name", ""), dataRowInfo.DataRow);
                }
                else
                {
                    // Without a rename both names are equal. The section is looked up by the
                    // current name and only its browser values are rewritten; if no section
                    // exists, the lookup with the true argument is used.
                    UpdateChannelInfoInSettingsFile((string)dataRowInfo.GetValue("Name", ""), (string)dataRowInfo.GetValue("Name", ""), dataRowInfo.DataRow);
                }

                // From here on the channel holds the new name.
                channel[TpdbDevicesColumns.Name] = (string)dataRowInfo.GetValue("Name", "");
                // Each column falls back to the default that GetEditorTable gave the editor
                // column. Every column read in this block has a non-null default, which the casts
                // require.
                channel[TpdbDevicesColumns.Enabled] = (bool)dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                channel[TpdbDevicesColumns.Comment] = (string)dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                channel[TpdbDevicesColumns.BrowserStructurePrefix] = (string)dataRowInfo.GetValue("BrowserStructurePrefix", dataRowInfo.DataRow.Table.Columns["BrowserStructurePrefix"].DefaultValue);
                channel[TpdbDevicesColumns.CreateItems] = (bool)dataRowInfo.GetValue("CreateItems", dataRowInfo.DataRow.Table.Columns["CreateItems"].DefaultValue);
                channel[TpdbDevicesColumns.DefaultAccessPath] = (string)dataRowInfo.GetValue("DefaultAccesspath", dataRowInfo.DataRow.Table.Columns["DefaultAccesspath"].DefaultValue);
                channel[TpdbDevicesColumns.HierarchBrowseSeparator] = (string)dataRowInfo.GetValue("HierarchBrowseSeparator", dataRowInfo.DataRow.Table.Columns["HierarchBrowseSeparator"].DefaultValue);
                channel[TpdbDevicesColumns.IsBrowsed] = (bool)dataRowInfo.GetValue("IsBrowsed", dataRowInfo.DataRow.Table.Columns["IsBrowsed"].DefaultValue);
                channel[TpdbDevicesColumns.IsVirtual] = (bool)dataRowInfo.GetValue("IsVirtual", dataRowInfo.DataRow.Table.Columns["IsVirtual"].DefaultValue);
                channel[TpdbDevicesColumns.IsDefaultChannel] = (bool)dataRowInfo.GetValue("IsDefaultChannel", dataRowInfo.DataRow.Table.Columns["IsDefaultChannel"].DefaultValue);
                channel[TpdbDevicesColumns.ProgIDConfigTool] = (string)dataRowInfo.GetValue("ProgIDConfigTool", dataRowInfo.DataRow.Table.Columns["ProgIDConfigTool"].DefaultValue);
                channel[TpdbDevicesColumns.ShortDescriptor] = (string)dataRowInfo.GetValue("ShortDescriptor", dataRowInfo.DataRow.Table.Columns["ShortDescriptor"].DefaultValue);
                channel[TpdbDevicesColumns.WriteSingleFieldElements] = (bool)dataRowInfo.GetValue("WriteSingleFieldElements", dataRowInfo.DataRow.Table.Columns["WriteSingleFieldElements"].DefaultValue);

                channel[TpdbDevicesColumns.SecurityAndEncryptionOptions] = (int)dataRowInfo.GetValue("SecurityAndEncryptionOptions", dataRowInfo.DataRow.Table.Columns["SecurityAndEncryptionOptions"].DefaultValue);
                channel[TpdbDevicesColumns.ServerCertificate] = (string)dataRowInfo.GetValue("ServerCertificate", dataRowInfo.DataRow.Table.Columns["ServerCertificate"].DefaultValue);

                // Encryption and Security are copied raw here. Only the OPCUA branch rebuilds them
                // from check boxes, so other channel types keep the row's integer unchanged.
                channel[TpdbDevicesColumns.Encryption] = (int)dataRowInfo.GetValue("Encryption", 0);
                channel[TpdbDevicesColumns.Security] = (int)dataRowInfo.GetValue("Security", 0);

                // When the row gives no Type, the OPC_DA fallback is used.
                ChannelTypes channelType = (ChannelTypes)dataRowInfo.GetValue("Type", ChannelTypes.OPC_DA);

                int iBlobMode = (int)dataRowInfo.GetValue("BlobMode", dataRowInfo.DataRow.Table.Columns["BlobMode"].DefaultValue);
                // A zero BlobMode, as on a new row, gets a starting value whose low three bits
                // give the chosen type back through GetChannelType: 4 reads as DRV, 5 as OPCUA,
                // and 0 as OPC_DA. Without this, a new DRV or OPCUA channel would reload as
                // OPC_DA.
                if (iBlobMode == 0)
                {
                    if (channelType == MelveLor.Development.DeviceDescriptions.ChannelTypes.DRV)
                        iBlobMode = 0x0004;
                    else if (channelType == MelveLor.Development.DeviceDescriptions.ChannelTypes.OPC_DA)
                        iBlobMode = 0x0000;
                    else if (channelType == MelveLor.Development.DeviceDescriptions.ChannelTypes.OPCUA)
                        iBlobMode = 0x0005;
                }
                // The fallback here is false, not the current bit as in the flags below, so a row
                // without StartSuspended clears bit 28.
                iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 28, (bool)dataRowInfo.GetValue("StartSuspended", false));

                // Each branch below writes BlobMode itself. Any type not handled here keeps its
                // stored BlobMode. A flag whose column the table lacks, as in the channels list,
                // keeps its stored value.
                if (channelType == MelveLor.Development.DeviceDescriptions.ChannelTypes.DRV)
                {
                    // ProgID for DRV is the driver name alone: DriverName first, then
                    // OpcServerName if DriverName is empty. The Device column that WriteInDataRow
                    // filled is not combined back into it.
                    string driverName = dataRowInfo.GetValue("DriverName", dataRowInfo.DataRow.Table.Columns["DriverName"].DefaultValue) as string;
                    if (string.IsNullOrEmpty(driverName))
                    {
                        driverName = dataRowInfo.GetValue("OpcServerName", dataRowInfo.DataRow.Table.Columns["OpcServerName"].DefaultValue) as string;
                    }

                    channel[TpdbDevicesColumns.ProgID] = driverName;

                    // Only single-channel DRV and OPCUA tables have an XmlDocument Configuration
                    // column. For the list table, DriverConfiguration stays as it was. An empty
                    // document is stored as null.
                    if (dataRowInfo.DataRow.Table.Columns.Contains("Configuration"))
                    {
                        XmlDocument browserProperties = dataRowInfo.GetValue("Configuration", dataRowInfo.DataRow.Table.Columns["Configuration"].DefaultValue) as XmlDocument;
                        channel[TpdbDevicesColumns.DriverConfiguration] = (browserProperties != null && !string.IsNullOrEmpty(browserProperties.InnerXml) ? browserProperties.InnerXml : null);
                    }

                    // Only bits 12 and 18 are DRV flags here; every other bit of iBlobMode passes
                    // through unchanged.
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 12, (bool)dataRowInfo.GetValue("DontReadStartValuesSynchronous", BlobModeHelper.GetBlobModeBit(iBlobMode, 12)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 18, (bool)dataRowInfo.GetValue("IgnoreBadQualityValues", BlobModeHelper.GetBlobModeBit(iBlobMode, 18)));

                    channel[TpdbDevicesColumns.BlobMode] = iBlobMode;
                }
                else if (channelType == MelveLor.Development.DeviceDescriptions.ChannelTypes.OPC_DA)
                {
                    // OPC_DA and OPCUA rebuild ProgID from ComputerName and OpcServerName with
                    // CreateProgID, the counterpart of the SeperateProgID split in WriteInDataRow.
                    string computerName = dataRowInfo.GetValue("ComputerName", dataRowInfo.DataRow.Table.Columns["ComputerName"].DefaultValue) as string;
                    string serverName = dataRowInfo.GetValue("OpcServerName", dataRowInfo.DataRow.Table.Columns["OpcServerName"].DefaultValue) as string;
                    channel[TpdbDevicesColumns.ProgID] = ProgIDHelper.CreateProgID(computerName, serverName);

                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 3, (bool)dataRowInfo.GetValue("Byteswapping", BlobModeHelper.GetBlobModeBit(iBlobMode, 3)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 4, (bool)dataRowInfo.GetValue("WordSwappingVT_R4__VT_R8", BlobModeHelper.GetBlobModeBit(iBlobMode, 4)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 5, (bool)dataRowInfo.GetValue("WordSwappingVT_I4__VT_UI4", BlobModeHelper.GetBlobModeBit(iBlobMode, 5)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 6, (bool)dataRowInfo.GetValue("FloatingpointConversionIEEE_S5_S7", BlobModeHelper.GetBlobModeBit(iBlobMode, 6)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 9, (bool)dataRowInfo.GetValue("SaveConfigurationInOPCServerProject", BlobModeHelper.GetBlobModeBit(iBlobMode, 9)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 10, (bool)dataRowInfo.GetValue("ReadDataDirectFromPLC", BlobModeHelper.GetBlobModeBit(iBlobMode, 10)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 11, (bool)dataRowInfo.GetValue("ActivateItemsStatic", BlobModeHelper.GetBlobModeBit(iBlobMode, 11)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 12, (bool)dataRowInfo.GetValue("DontReadStartValuesSynchronous", BlobModeHelper.GetBlobModeBit(iBlobMode, 12)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 13, (bool)dataRowInfo.GetValue("UseOnlyDataCallbackInterfaceV1_0", BlobModeHelper.GetBlobModeBit(iBlobMode, 13)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 14, (bool)dataRowInfo.GetValue("DontConnectOPCShutdownInterface", BlobModeHelper.GetBlobModeBit(iBlobMode, 14)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 15, (bool)dataRowInfo.GetValue("OPCServerUsesUnicodeStrings", BlobModeHelper.GetBlobModeBit(iBlobMode, 15)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 16, (bool)dataRowInfo.GetValue("RepeatReadingInCaseOfReadWriteConflict", BlobModeHelper.GetBlobModeBit(iBlobMode, 16)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 17, (bool)dataRowInfo.GetValue("RetryConnectingAfterInitialization", BlobModeHelper.GetBlobModeBit(iBlobMode, 17)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 30, (bool)dataRowInfo.GetValue("ReconnectUnavailableVariables", BlobModeHelper.GetBlobModeBit(iBlobMode, 30)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 18, (bool)dataRowInfo.GetValue("IgnoreBadQualityValues", BlobModeHelper.GetBlobModeBit(iBlobMode, 18)));
                    // This replaces bits 0 to 2 with StructureAccess and keeps every other bit.
                    // Example: iBlobMode 0x0402 with StructureAccess 1 gives 0x0400 + 1 = 0x0401.
                    // A StructureAccess of 3 or more would make GetChannelType read the channel as
                    // another type.
                    iBlobMode = (iBlobMode & ~7) +
                                (int)dataRowInfo.GetValue("StructureAccess", iBlobMode & 7); //0x00000007 StructureAccess
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 22, (bool)dataRowInfo.GetValue("BooleanSizeOneByte", BlobModeHelper.GetBlobModeBit(iBlobMode, 22)));

                    channel[TpdbDevicesColumns.BlobMode] = iBlobMode;
                }
                else if (channelType == MelveLor.Development.DeviceDescriptions.ChannelTypes.OPCUA)
                {
                    if (dataRowInfo.DataRow.Table.Columns.Contains("Configuration"))
                    {
                        XmlDocument browserProperties = dataRowInfo.GetValue("Configuration", dataRowInfo.DataRow.Table.Columns["Configuration"].DefaultValue) as XmlDocument;
                        channel[TpdbDevicesColumns.DriverConfiguration] = (browserProperties != null && !string.IsNullOrEmpty(browserProperties.InnerXml) ? browserProperties.InnerXml : null);
                    }

                    string computerName = dataRowInfo.GetValue("ComputerName", dataRowInfo.DataRow.Table.Columns["ComputerName"].DefaultValue) as string;
                    string serverName = dataRowInfo.GetValue("OpcServerName", dataRowInfo.DataRow.Table.Columns["OpcServerName"].DefaultValue) as string;
                    channel[TpdbDevicesColumns.ProgID] = ProgIDHelper.CreateProgID(computerName, serverName);

                    // StructureAccess falls back to 0, which matches none of the three patterns,
                    // so bits 0 to 2 are then left as they are. A new OPCUA row already has 1,0,1
                    // there from the starting value 5.
                    int structAccess = (int)dataRowInfo.GetValue("StructureAccess", 0);
                    if (structAccess == (int)Enums.OPCUA_StructureAccess.StatusCodeSuBInfo)
                    {
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 0, true);
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 1, false);
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 2, true);
                    }
                    else if (structAccess == (int)Enums.OPCUA_StructureAccess.StatusCodeAggrInfo)
                    {
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 0, false);
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 1, true);
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 2, true);
                    }
                    else if (structAccess == (int)Enums.OPCUA_StructureAccess.SBStatusCodeAggrInfo)
                    {
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 0, true);
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 1, true);
                        iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 2, true);
                    }
                    // These bits share their numbers with the OPC_DA branch; WriteInDataRow's
                    // OPCUA branch reads the same set.
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 11, (bool)dataRowInfo.GetValue("ActivateItemsStatic", BlobModeHelper.GetBlobModeBit(iBlobMode, 11)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 12, (bool)dataRowInfo.GetValue("DontReadStartValuesSynchronous", BlobModeHelper.GetBlobModeBit(iBlobMode, 12)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 16, (bool)dataRowInfo.GetValue("RepeatReadingInCaseOfReadWriteConflict", BlobModeHelper.GetBlobModeBit(iBlobMode, 16)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 17, (bool)dataRowInfo.GetValue("RetryConnectingAfterInitialization", BlobModeHelper.GetBlobModeBit(iBlobMode, 17)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 30, (bool)dataRowInfo.GetValue("ReconnectUnavailableVariables", BlobModeHelper.GetBlobModeBit(iBlobMode, 30)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 31, (bool)dataRowInfo.GetValue("AcceptCompatibleStructureExtensions", BlobModeHelper.GetBlobModeBit(iBlobMode, 31)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 18, (bool)dataRowInfo.GetValue("IgnoreBadQualityValues", BlobModeHelper.GetBlobModeBit(iBlobMode, 18)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 19, (bool)dataRowInfo.GetValue("SampleInactiveItems", BlobModeHelper.GetBlobModeBit(iBlobMode, 19)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 20, (bool)dataRowInfo.GetValue("ValueChangeByTimeStamp", BlobModeHelper.GetBlobModeBit(iBlobMode, 20)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 21, (bool)dataRowInfo.GetValue("UseHalfScanTime", BlobModeHelper.GetBlobModeBit(iBlobMode, 21)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 23, (bool)dataRowInfo.GetValue("OnCreateMonitorItemsDoNotUseRegisterNodes", BlobModeHelper.GetBlobModeBit(iBlobMode, 23)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 24, (bool)dataRowInfo.GetValue("OnReadingWritingVariablesUseNodeId", BlobModeHelper.GetBlobModeBit(iBlobMode, 24)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 25, (bool)dataRowInfo.GetValue("SingleAccessFieldElementsWithIndexRange", BlobModeHelper.GetBlobModeBit(iBlobMode, 25)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 26, (bool)dataRowInfo.GetValue("AutodetectSingleAccessToStructureElements", BlobModeHelper.GetBlobModeBit(iBlobMode, 26)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 27, (bool)dataRowInfo.GetValue("DetermineEncodingInfoOfStructuresOnSystemStart", BlobModeHelper.GetBlobModeBit(iBlobMode, 27)));
                    iBlobMode = BlobModeHelper.SetBlobModeBit(iBlobMode, 29, (bool)dataRowInfo.GetValue("InsertComputerNameInApplicationURI", BlobModeHelper.GetBlobModeBit(iBlobMode, 29)));
                    // The fallback is the filter already held in iBlobMode, read through the same
                    // helper that WriteInDataRow uses.
                    iBlobMode = ChannelMessageFilterHelper.SetChannelMessageFilterinBlobMode(iBlobMode, (int)dataRowInfo.GetValue("MessageFilter", ChannelMessageFilterHelper.GetChannelMessageFilterFromBlobMode(iBlobMode)));
                    channel[TpdbDevicesColumns.BlobMode] = iBlobMode;


                    // This starts from the raw Encryption value, so bits above 9 are kept. Bits 0
                    // to 9 are then set from the check boxes, where the table has them.
                    int iEncryption = (int)dataRowInfo.GetValue("Encryption", 0);
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 0, (bool)dataRowInfo.GetValue("EncryptionNone", BlobModeHelper.GetBlobModeBit(iEncryption, 0)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 1, (bool)dataRowInfo.GetValue("EncryptionBasic128", BlobModeHelper.GetBlobModeBit(iEncryption, 1)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 2, (bool)dataRowInfo.GetValue("EncryptionBasic128Rsa15", BlobModeHelper.GetBlobModeBit(iEncryption, 2)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 3, (bool)dataRowInfo.GetValue("EncryptionBasic192", BlobModeHelper.GetBlobModeBit(iEncryption, 3)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 4, (bool)dataRowInfo.GetValue("EncryptionBasic192Rsa15", BlobModeHelper.GetBlobModeBit(iEncryption, 4)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 5, (bool)dataRowInfo.GetValue("EncryptionBasic256", BlobModeHelper.GetBlobModeBit(iEncryption, 5)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 6, (bool)dataRowInfo.GetValue("EncryptionBasic256Rsa15", BlobModeHelper.GetBlobModeBit(iEncryption, 6)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 7, (bool)dataRowInfo.GetValue("EncryptionBasic256Sha256", BlobModeHelper.GetBlobModeBit(iEncryption, 7)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 8, (bool)dataRowInfo.GetValue("EncryptionAes128Sha256RsaOaep", BlobModeHelper.GetBlobModeBit(iEncryption, 8)));
                    iEncryption = BlobModeHelper.SetBlobModeBit(iEncryption, 9, (bool)dataRowInfo.GetValue("EncryptionAes256Sha256RsaPss", BlobModeHelper.GetBlobModeBit(iEncryption, 9)));
                    channel[TpdbDevicesColumns.Encryption] = iEncryption;

                    // Security gets the same treatment as Encryption. The raw value comes first,
                    // then bits 0, 1, 2 and 8 are set from the check boxes, and every other bit is
                    // kept.
                    int iSecurity = (int)dataRowInfo.GetValue("Security", 0);
                    iSecurity = BlobModeHelper.SetBlobModeBit(iSecurity, 0, (bool)dataRowInfo.GetValue("SecurityUnsafe", BlobModeHelper.GetBlobModeBit(iSecurity, 0)));
                    iSecurity = BlobModeHelper.SetBlobModeBit(iSecurity, 1, (bool)dataRowInfo.GetValue("SecurityIdentifire", BlobModeHelper.GetBlobModeBit(iSecurity, 1)));
                    iSecurity = BlobModeHelper.SetBlobModeBit(iSecurity, 2, (bool)dataRowInfo.GetValue("SecurityIdentifireAndCrypt", BlobModeHelper.GetBlobModeBit(iSecurity, 2)));
                    iSecurity = BlobModeHelper.SetBlobModeBit(iSecurity, 8, (bool)dataRowInfo.GetValue("SecurityTrustAll", BlobModeHelper.GetBlobModeBit(iSecurity, 8)));
                    channel[TpdbDevicesColumns.Security] = iSecurity;
                }

                // These two lines run for every channel type, including types with no branch
                // above. PlugInSourceProjectID is resolved by the project engine from dataRowInfo.
                channel[TpdbDevicesColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                channel[TpdbDevicesColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Tries prefix + 1, prefix + 2 and so on until the lower-cased candidate is not among
            /// the lower-cased names in the device table, so the check ignores case. Example:
            /// prefix "Ch" with channels "ch1" and "CH2" returns "Ch3".
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                List<string> existingChannelNames = GetExistingChannelNames();
                int counter = 1;
                string channelName;
                do
                {
                    // Postfix counter++ uses the current value before incrementing it, so the
                    // first candidate ends in 1.
                    channelName = defaultPrefix + counter++.ToString();
                } while (existingChannelNames.Contains(channelName.ToLowerInvariant()));

                return channelName;
            }

            /// <summary>
            /// Fills each dictionary entry with the direct child of viewNodeParent whose channel is
            /// that key. It stops once there are as many matches as keys, and keys without a
            /// matching child keep null. With an empty dictionary the loop ends after the first
            /// child.
            /// </summary>
            void SetChannelViewNodes(Node viewNodeParent, Dictionary<Row<TpdbDevicesColumns>, Node> dicChannelToNodeList)
            {
                int count = 0;
                foreach (Node childNode in viewNodeParent.Children)
                {
                    Row<TpdbDevicesColumns> channel = definitionViewNodeHelper.GetDefinition(childNode);
                    if ((channel != null) && (dicChannelToNodeList.ContainsKey(channel)))
                    {
                        dicChannelToNodeList[channel] = childNode;
                        count++;
                    }
                    if (count == dicChannelToNodeList.Keys.Count)
                        break;
                }
            }

            /// <summary>
            /// Builds the Intern row from four fixed values. The other columns keep their defaults,
            /// and no channel row is created or linked for it.
            /// </summary>
            void InsertIntern(EditorTable editorTable)
            {
                DataRow dataRow = editorTable.NewRow();
                dataRow["Name"] = "Intern";
                dataRow["Type"] = 1;
                dataRow["ShortDescriptor"] = "";
                dataRow["Enabled"] = true;

                editorTable.Rows.InsertAt(dataRow, 0);
            }

            /// <summary>
            /// Reads the channel type from bits 0 to 2 of BlobMode: 3 is KEPServerEX, 5 to 7 are
            /// OPCUA, 4 is DRV (the only value between 3 and 5), and 0 to 2 are OPC_DA. Example:
            /// 0x0006 gives OPCUA and 0x0000 gives OPC_DA.
            /// </summary>
            ChannelTypes GetChannelType(int iBlobMode)
            {
                int iChannel = iBlobMode & 7;
                if (iChannel == 3)
                    return ChannelTypes.KEPServerEX;
                if ((iChannel == 5) ||
                    (iChannel == 6) ||
                    (iChannel == 7))
                    return ChannelTypes.OPCUA;
                if ((iChannel > 3) && (iChannel < 5))
                    return ChannelTypes.DRV;

                return ChannelTypes.OPC_DA;
            }

            /// <summary>
            /// DRV and KEPServerEX share DAChannelDRV, so nodes of both types get the DRV editor
            /// table and configuration.
            /// </summary>
            NodeTypes GetNodeType(ChannelTypes channelType)
            {
                if (channelType == ChannelTypes.OPC_DA)
                    return NodeTypes.DataAccessChannel;
                else if (channelType == ChannelTypes.OPCUA)
                    return NodeTypes.ChannelOPCUA;

                //ChannelTypes.DRV or ChannelTypes.KEPServerEX
                return NodeTypes.DAChannelDRV;
            }

            /// <summary>
            /// A ProgID that is not a string, such as DBNull, is split as an empty string instead.
            /// </summary>
            void WriteInDataRowComputerNameAndServerName(Row<TpdbDevicesColumns> channel, DataRow dataRow)
            {
                string sDevice = null;
                string sServerName = null;
                ProgIDHelper.SeperateProgID(channel[TpdbDevicesColumns.ProgID] is string ? (string)channel[TpdbDevicesColumns.ProgID] : "", ref sDevice, ref sServerName);
                dataRow["ComputerName"] = sDevice;
                dataRow["OpcServerName"] = sServerName;
            }

            /// <summary>
            /// Names are lower-cased with the invariant culture so that GetObjectDefaultName can
            /// compare them without regard to case. The cast requires every Name in the table to be
            /// a string.
            /// </summary>
            List<string> GetExistingChannelNames()
            {
                List<string> existingChannelNames = new List<string>();
                foreach (Row<TpdbDevicesColumns> existingChannelRow in tpdbDevicesAll.Rows.ToList())
                {
                    existingChannelNames.Add(((string)existingChannelRow[TpdbDevicesColumns.Name]).ToLowerInvariant());
                }
                return existingChannelNames;
            }

            /// <summary>
            /// Adds a new row to the device table with PlugInOptions 0 and the given name, then
            /// links the editor row to it through definitionDataRowInfoHelper. Every other value
            /// comes later from WriteInObject.
            /// </summary>
            Row<TpdbDevicesColumns> CreateNewChannel(DataRow dataRow, string name)
            {
                Row<TpdbDevicesColumns> channel = tpdbDevicesAll.NewRow();
                channel[TpdbDevicesColumns.PlugInOptions] = 0;
                channel[TpdbDevicesColumns.Name] = name;
                tpdbDevicesAll.AddRow(channel, false);

                definitionDataRowInfoHelper.SetDefinition(dataRow, channel);
                return channel;
            }

            /// <summary>
            /// Deletes the table row first, then raises OnBeforeNodeDeleted while the node is still
            /// registered, and finally removes the node from SystemRoot. It returns true on every
            /// path that completes.
            /// </summary>
            bool RemoveChannel(Node viewNodeDelete, Row<TpdbDevicesColumns> channelDelete, bool withEvent)
            {
                // The overload returns once the row deletion has finished.
                RemoveChannel(channelDelete);

                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataAccess, viewNodeDelete.Key));
                }
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                return true;
            }

            void RemoveChannel(Row<TpdbDevicesColumns> channelToDelete)
            {
                // Blocks until DeleteRowAsync finishes. GetAwaiter().GetResult() rethrows the
                // task's exception directly rather than wrapping it in an AggregateException.
                tpdbDevicesAll.DeleteRowAsync(channelToDelete).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Builds an empty editor table. It adds the columns shared by all channel tables and
            /// then, by node type, the caption, the property object type and the extra flag columns
            /// that WriteInDataRow fills and WriteInObject reads. BeginInit is paired with EndInit
            /// in ChannelHelper once the rows are filled.
            /// </summary>
            EditorTable GetEditorTable(Node viewNode, NodeTypes nodeType)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                // The configuration is built from the same node type, so the display entries line
                // up with the columns added below.
                editorTable.Configuration = GetConfiguration(viewNode, nodeType);
                editorTable.Functions = EditFunctions.Ok | EditFunctions.Cancel | EditFunctions.Add;

                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // PlugInSourceProjectID has no default, so a new row holds DBNull in it until
                // something writes it.
                editorTable.Columns.Add<int>("PlugInOptions", 0, false).DefaultValue = 0;
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                //--------- New channel fields---------
                editorTable.Columns.Add("ID", typeof(int)).DefaultValue = 0;
                editorTable.Columns.Add<string>("Name", "", true).DefaultValue = string.Empty;
                editorTable.Columns.Add("Enabled", typeof(bool)).DefaultValue = true;
                editorTable.Columns.Add("Comment", typeof(string)).DefaultValue = string.Empty;
                editorTable.Columns.Add("BlobMode", typeof(int)).DefaultValue = 0;
                editorTable.Columns.Add("BrowserStructurePrefix", typeof(string)).DefaultValue = string.Empty;
                editorTable.Columns.Add("CreateItems", typeof(bool)).DefaultValue = false;
                editorTable.Columns.Add("DefaultAccesspath", typeof(string)).DefaultValue = string.Empty;
                // The Encryption default 1 + 2 + … + 128 = 255 sets bits 0 to 7.
                editorTable.Columns.Add("Encryption", typeof(int)).DefaultValue = 1 + 2 + 4 + 8 + 16 + 32 + 64 + 128;
                editorTable.Columns.Add("HierarchBrowseSeparator", typeof(string)).DefaultValue = ".";
                editorTable.Columns.Add("IsBrowsed", typeof(bool)).DefaultValue = false;
                editorTable.Columns.Add("IsVirtual", typeof(bool)).DefaultValue = false;
                editorTable.Columns.Add("IsDefaultChannel", typeof(bool)).DefaultValue = true;
                editorTable.Columns.Add("ProgID", typeof(string)).DefaultValue = string.Empty; // -> Drivername or computername/opcservere
                editorTable.Columns.Add("ProgIDConfigTool", typeof(string)).DefaultValue = string.Empty;
                // The Security default 3 sets bits 0 and 1.
                editorTable.Columns.Add("Security", typeof(int)).DefaultValue = 3;
                editorTable.Columns.Add("SecurityAndEncryptionOptions", typeof(int)).DefaultValue = 0;
                editorTable.Columns.Add("ServerCertificate", typeof(string)).DefaultValue = string.Empty;

                editorTable.Columns.Add("ShortDescriptor", typeof(string)).DefaultValue = string.Empty;
                editorTable.Columns.Add<bool>("WriteSingleFieldElements", false, false).DefaultValue = false;
                editorTable.Columns.Add("Browser", typeof(string)).DefaultValue = string.Empty;
                editorTable.Columns.Add("BrowserConfig", typeof(string)).DefaultValue = string.Empty;
                editorTable.Columns.Add("BrowserProperties", typeof(string)).DefaultValue = string.Empty;

                //OPC
                editorTable.Columns.Add("Type", typeof(int)).DefaultValue = 0;
                editorTable.Columns.Add("ComputerName", typeof(string)).DefaultValue = string.Empty;
                editorTable.Columns.Add("OpcServerName", typeof(string)).DefaultValue = string.Empty;

                // DRV
                editorTable.Columns.Add("DriverName", typeof(string)).DefaultValue = string.Empty;

                editorTable.Columns.Add<bool>("StartSuspended", false, false).DefaultValue = false;
                //------------------------------------

                if (nodeType == NodeTypes.DataAccessChannels)
                {
                    editorTable.Symbol = "ItemChannel";
                    editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("Channels.Caption");
                    editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("Channels.Caption");
                    editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("Channels.New"), "Name");
                }
                else if (viewNode.NodeType == NodeTypes.DAChannelDRV)
                {
                    editorTable.Symbol = "ItemChannel";
                    editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ChannelDRV.Caption");
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.NetDRVChannelNode";

                    // Each branch must add every column that WriteInDataRow writes for its type.
                    // Writing DataRow[name] on a missing column throws ArgumentException.
                    editorTable.Columns.Add("Device", typeof(string)).DefaultValue = string.Empty;
                    editorTable.Columns.Add("DontReadStartValuesSynchronous", typeof(bool)).DefaultValue = false;
                    editorTable.Columns.Add("IgnoreBadQualityValues", typeof(bool)).DefaultValue = false;

                    editorTable.Columns.Add("Configuration", typeof(XmlDocument));
                }
                else if (viewNode.NodeType == NodeTypes.DataAccessChannel)
                {
                    editorTable.Symbol = "ItemChannel";
                    editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Caption");
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCChannelNode";

                    // These flag columns have no defaults, so they hold DBNull until
                    // WriteInDataRow fills them.
                    editorTable.Columns.Add("ActivateItemsStatic", typeof(bool));
                    editorTable.Columns.Add("DontReadStartValuesSynchronous", typeof(bool));
                    editorTable.Columns.Add("RepeatReadingInCaseOfReadWriteConflict", typeof(bool));
                    editorTable.Columns.Add("RetryConnectingAfterInitialization", typeof(bool));
                    editorTable.Columns.Add("ReconnectUnavailableVariables", typeof(bool));
                    editorTable.Columns.Add("IgnoreBadQualityValues", typeof(bool));

                    editorTable.Columns.Add("OPCServerUsesUnicodeStrings", typeof(bool));
                    editorTable.Columns.Add("ReadDataDirectFromPLC", typeof(bool));
                    editorTable.Columns.Add("DontConnectOPCShutdownInterface", typeof(bool));
                    editorTable.Columns.Add("UseOnlyDataCallbackInterfaceV1_0", typeof(bool));
                    editorTable.Columns.Add("Byteswapping", typeof(bool));
                    editorTable.Columns.Add("FloatingpointConversionIEEE_S5_S7", typeof(bool));
                    editorTable.Columns.Add("WordSwappingVT_R4__VT_R8", typeof(bool));
                    editorTable.Columns.Add("WordSwappingVT_I4__VT_UI4", typeof(bool));
                    editorTable.Columns.Add("SaveConfigurationInOPCServerProject", typeof(bool));
                    editorTable.Columns.Add("StructureAccess", typeof(int));
                    editorTable.Columns.Add("BooleanSizeOneByte", typeof(bool));
                    // OPC uses a ConfigEntryDictionary for Configuration, unlike the XmlDocument
                    // used for DRV and OPCUA.
                    editorTable.Columns.Add("Configuration", typeof(ConfigEntryDictionary));
                }
                else if (viewNode.NodeType == NodeTypes.ChannelOPCUA)
                {
                    editorTable.Symbol = "ItemChannel";
                    editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUA.Caption");
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.OPCUAChannelNode";

                    // This set matches the columns written by the OPCUA branch of WriteInDataRow,
                    // including the Encryption and Security check boxes.
                    editorTable.Columns.Add("ActivateItemsStatic", typeof(bool));
                    editorTable.Columns.Add("DontReadStartValuesSynchronous", typeof(bool));
                    editorTable.Columns.Add("RepeatReadingInCaseOfReadWriteConflict", typeof(bool));
                    editorTable.Columns.Add("RetryConnectingAfterInitialization", typeof(bool));
                    editorTable.Columns.Add("ReconnectUnavailableVariables", typeof(bool));
                    editorTable.Columns.Add("AcceptCompatibleStructureExtensions", typeof(bool));
                    editorTable.Columns.Add("IgnoreBadQualityValues", typeof(bool));

                    editorTable.Columns.Add("StructureAccess", typeof(int));
                    editorTable.Columns.Add("SampleInactiveItems", typeof(bool));
                    editorTable.Columns.Add("ValueChangeByTimeStamp", typeof(bool));
                    editorTable.Columns.Add("UseHalfScanTime", typeof(bool));
                    editorTable.Columns.Add("OnCreateMonitorItemsDoNotUseRegisterNodes", typeof(bool));
                    editorTable.Columns.Add("OnReadingWritingVariablesUseNodeId", typeof(bool));
                    editorTable.Columns.Add("SingleAccessFieldElementsWithIndexRange", typeof(bool));
                    editorTable.Columns.Add("AutodetectSingleAccessToStructureElements", typeof(bool));
                    editorTable.Columns.Add("DetermineEncodingInfoOfStructuresOnSystemStart", typeof(bool));
                    editorTable.Columns.Add("InsertComputerNameInApplicationURI", typeof(bool));
                    editorTable.Columns.Add("MessageFilter", typeof(int));

                    editorTable.Columns.Add("EncryptionNone", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic128", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic128Rsa15", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic192", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic192Rsa15", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic256", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic256Rsa15", typeof(bool));
                    editorTable.Columns.Add("EncryptionBasic256Sha256", typeof(bool));
                    editorTable.Columns.Add("EncryptionAes128Sha256RsaOaep", typeof(bool));
                    editorTable.Columns.Add("EncryptionAes256Sha256RsaPss", typeof(bool));

                    editorTable.Columns.Add("SecurityUnsafe", typeof(bool));
                    editorTable.Columns.Add("SecurityIdentifire", typeof(bool));
                    editorTable.Columns.Add("SecurityIdentifireAndCrypt", typeof(bool));
                    editorTable.Columns.Add("SecurityTrustAll", typeof(bool));

                    editorTable.Columns.Add("Configuration", typeof(XmlDocument));
                }

                return editorTable;
            }

            /// <summary>
            /// Builds the display entries for an editor table: which columns are visible, their
            /// field types, combo values, locks and input checks. Entries shared by all tables come
            /// first. The list node then gets a locked Type combo and hidden storage columns.
            /// Single channel nodes get hidden entries for their type's flags and a visible
            /// StructureAccess combo, plus a MessageFilter combo for OPCUA.
            /// </summary>
            ConfigurationDictionary GetConfiguration(Node viewNode, NodeTypes nodeType)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = null;


                configurationDictionary.AddInvisibleConfigurationEntry("ID");
                configurationDictionary.AddInvisibleConfigurationEntry("Browser", "Channel.Parameter.Browser");
                configurationDictionary.AddInvisibleConfigurationEntry("BrowserConfig", "Channel.Parameter.BrowserConfig");
                configurationDictionary.AddInvisibleConfigurationEntry("BrowserProperties", "Channel.Parameter.BrowserProperties");
                configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.CheckBox, "Channel.Parameter.Enabled");

                //----------
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.String, "Channel.Parameter.Comment");
                // The Comment input checks use SystemTypes.DataAccess and the nodeType argument.
                // The later entries use viewNode's own system type and node type.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, SystemTypes.DataAccess, nodeType, false, configurationEntry.ClipboardName, -1);
                //----------

                if (nodeType == NodeTypes.DataAccessChannels)
                {
                    // On the list, the Type combo offers six channel types, with texts from the
                    // resource keys "ChannelTypes.Enum." plus the number, and is marked Locked.
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Type", FieldType.ComboBox, "Channel.Parameter.Type");
                    configurationEntry.EnumerationValues.Add((int)Enums.ChannelTypes.OPC_DA, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)Enums.ChannelTypes.OPC_DA).ToString()));
                    configurationEntry.EnumerationValues.Add((int)Enums.ChannelTypes.ADO, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)Enums.ChannelTypes.ADO).ToString()));
                    configurationEntry.EnumerationValues.Add((int)Enums.ChannelTypes.System, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)Enums.ChannelTypes.System).ToString()));
                    configurationEntry.EnumerationValues.Add((int)Enums.ChannelTypes.Net, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)Enums.ChannelTypes.Net).ToString()));
                    configurationEntry.EnumerationValues.Add((int)Enums.ChannelTypes.DRV, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)Enums.ChannelTypes.DRV).ToString()));
                    configurationEntry.EnumerationValues.Add((int)Enums.ChannelTypes.OPCUA, dataAccessSystemHelper.ResTexts.GetText("ChannelTypes.Enum." + ((int)Enums.ChannelTypes.OPCUA).ToString()));
                    configurationEntry.Locked = true;
                }
                else
                {
                    // Single channel nodes show Type as a plain integer field.
                    configurationDictionary.AddVisibleConfigurationEntry("Type", FieldType.Integer, "Channel.Parameter.Type");
                }
                configurationDictionary.AddInvisibleConfigurationEntry("Configuration", "Channel.Parameter.Configuration");
                configurationDictionary.AddInvisibleConfigurationEntry("StartSuspended", "Channel.Parameter.StartSuspended");

                //----------
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("HierarchBrowseSeparator", FieldType.String, "Channel.Parameter.Separator");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                configurationEntry.Locked = true;
                //----------
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("BrowserStructurePrefix", FieldType.String, "Channel.Parameter.BrowserStructurePrefix");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                // BrowserStructurePrefix is added as a visible entry and then hidden and locked.
                configurationEntry.Visible = false;
                configurationEntry.Locked = true;
                //----------
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("IsVirtual", FieldType.CheckBox, "Channel.Parameter.IsVirtual");
                configurationEntry.Visible = false;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("IsDefaultChannel", FieldType.CheckBox, "Channel.Parameter.IsDefaultChannel");
                configurationEntry.Visible = false;
                //----------
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.String, "Channel.Parameter.Name");
                // Only the Name entry sets FrozenColumnIndex.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                //----------
                configurationDictionary.AddVisibleConfigurationEntry("ShortDescriptor", FieldType.String, "Channel.Parameter.ShortDescriptor");


                if (nodeType == NodeTypes.DataAccessChannels)
                {
                    // The list table keeps the packed storage columns as hidden entries, so their
                    // values travel with each row without being shown.
                    configurationDictionary.AddInvisibleConfigurationEntry("ProgID");
                    configurationDictionary.AddInvisibleConfigurationEntry("BlobMode");
                    configurationDictionary.AddInvisibleConfigurationEntry("CreateItems");
                    configurationDictionary.AddInvisibleConfigurationEntry("Encryption");
                    configurationDictionary.AddInvisibleConfigurationEntry("IsBrowsed");
                    configurationDictionary.AddInvisibleConfigurationEntry("ProgIDConfigTool");
                    configurationDictionary.AddInvisibleConfigurationEntry("Security");
                    configurationDictionary.AddInvisibleConfigurationEntry("SecurityAndEncryptionOptions");
                    configurationDictionary.AddInvisibleConfigurationEntry("ServerCertificate");
                    configurationDictionary.AddInvisibleConfigurationEntry("WriteSingleFieldElements");

                    configurationDictionary.AddInvisibleConfigurationEntry("PlugInOptions");
                    configurationDictionary.AddInvisibleConfigurationEntry("DriverName");
                    // On the list, OpcServerName is the only visible server field and uses the
                    // ComputerServerName field type. ComputerName and DefaultAccesspath are added
                    // but hidden.
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("OpcServerName", FieldType.ComputerServerName, "Channel.Parameter.OPC_DRVName");
                    configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, SystemTypes.DataAccess, nodeType, false, configurationEntry.ClipboardName, -1);
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultAccesspath", FieldType.String, "Channel.Parameter.DefaultAccesspath");
                    configurationEntry.Visible = false;
                    configurationEntry.Locked = true;

                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ComputerName", FieldType.String, "ChannelOPC.Parameter.ComputerName");
                    configurationEntry.Visible = false;
                    configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, SystemTypes.DataAccess, nodeType, false, configurationEntry.ClipboardName, -1);
                }
                else
                {
                    // DriverName, IgnoreBadQualityValues and DontReadStartValuesSynchronous are
                    // hidden entries for every single channel node, whatever its type.
                    configurationDictionary.AddInvisibleConfigurationEntry("DriverName", "ChannelDRV.Parameter.DriverName");
                    configurationDictionary.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                    configurationDictionary.AddInvisibleConfigurationEntry("DontReadStartValuesSynchronous", "ChannelOPC.Parameter.DontReadStartValuesSynchronous");

                    if (viewNode.NodeType == NodeTypes.DAChannelDRV)
                    {
                        configurationDictionary.AddInvisibleConfigurationEntry("AllowSynchronousCommunication", "ChannelDRV.Parameter.AllowSynchronousCommunication");
                    }
                    else
                    {
                        // OPC and OPCUA nodes keep ComputerName and OpcServerName as hidden
                        // entries with input checks, because WriteInObject builds ProgID from
                        // them.
                        configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("ComputerName", "ChannelOPC.Parameter.ComputerName");
                        configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, SystemTypes.DataAccess, nodeType, false, configurationEntry.ClipboardName, -1);
                        configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("OpcServerName", "ChannelOPC.Parameter.OpcServerName");
                        configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB_ExportImport, SystemTypes.DataAccess, nodeType, false, configurationEntry.ClipboardName, -1);
                        configurationDictionary.AddInvisibleConfigurationEntry("WriteSingleFieldElements", "ChannelOPC.Parameter.WriteSingleFieldElements");
                        configurationDictionary.AddInvisibleConfigurationEntry("ActivateItemsStatic", "ChannelOPC.Parameter.ActivateItemsStatic");
                        configurationDictionary.AddInvisibleConfigurationEntry("RetryConnectingAfterInitialization", "ChannelOPC.Parameter.RetryConnectingAfterInitialization");
                        configurationDictionary.AddInvisibleConfigurationEntry("ReconnectUnavailableVariables", "ChannelOPC.Parameter.ReconnectUnavailableVariables");
                        configurationDictionary.AddInvisibleConfigurationEntry("RepeatReadingInCaseOfReadWriteConflict", "ChannelOPC.Parameter.RepeatReadingInCaseOfReadWriteConflict");

                        if (viewNode.NodeType == NodeTypes.DataAccessChannel)
                        {
                            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StructureAccess", FieldType.ComboBox);
                            configurationEntry.ClipboardName = dataAccessSystemHelper.ResTexts.GetClipboardName("ChannelOPC.Parameter.StructureAccess");
                            // With < and StructComponentAccess + 1, the loop includes
                            // StructComponentAccess. Every value from NoAccessElements up to it
                            // gets the resource text "…EnumValue." plus the value.
                            for (int i = (int)Enums.OPC_StructureAccess.NoAccessElements; i < (int)Enums.OPC_StructureAccess.StructComponentAccess + 1; i++)
                            {
                                configurationEntry.EnumerationValues.Add(new EnumerationValue(i, dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Parameter.StructureAccess.EnumValue." + i.ToString())));
                            }

                            configurationDictionary.AddInvisibleConfigurationEntry("DontConnectOPCShutdownInterface", "ChannelOPC.Parameter.DontConnectOPCShutdownInterface");
                            configurationDictionary.AddInvisibleConfigurationEntry("OPCServerUsesUnicodeStrings", "ChannelOPC.Parameter.OPCServerUsesUnicodeStrings");
                            configurationDictionary.AddInvisibleConfigurationEntry("ReadDataDirectFromPLC", "ChannelOPC.Parameter.ReadDataDirectFromPLC");
                            configurationDictionary.AddInvisibleConfigurationEntry("UseOnlyDataCallbackInterfaceV1_0", "ChannelOPC.Parameter.UseOnlyDataCallbackInterfaceV1_0");
                            configurationDictionary.AddInvisibleConfigurationEntry("Byteswapping", "ChannelOPC.Parameter.Byteswapping");
                            configurationDictionary.AddInvisibleConfigurationEntry("FloatingpointConversionIEEE_S5_S7", "ChannelOPC.Parameter.FloatingpointConversionIEEE_S5_S7");
                            configurationDictionary.AddInvisibleConfigurationEntry("WordSwappingVT_R4__VT_R8", "ChannelOPC.Parameter.WordSwappingVT_R4__VT_R8");
                            configurationDictionary.AddInvisibleConfigurationEntry("WordSwappingVT_I4__VT_UI4", "ChannelOPC.Parameter.WordSwappingVT_I4__VT_UI4");
                            configurationDictionary.AddInvisibleConfigurationEntry("SaveConfigurationInOPCServerProject", "ChannelOPC.Parameter.SaveConfigurationInOPCServerProject");
                            configurationDictionary.AddInvisibleConfigurationEntry("BooleanSizeOneByte", "ChannelOPC.Parameter.BooleanSizeOneByte");
                            configurationDictionary.AddInvisibleConfigurationEntry("CreateItems", "ChannelOPC.Parameter.CreateItems");
                        }
                        else if (viewNode.NodeType == NodeTypes.ChannelOPCUA)
                        {
                            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StructureAccess", FieldType.ComboBox);
                            configurationEntry.ClipboardName = dataAccessSystemHelper.ResTexts.GetClipboardName("ChannelOPCUA.Parameter.StructureAccess");
                            // Runs from StatusCodeSuBInfo to SBStatusCodeAggrInfo inclusive.
                            // WriteInObject turns each of those three named values into its bit
                            // pattern.
                            for (int i = (int)Enums.OPCUA_StructureAccess.StatusCodeSuBInfo; i < (int)Enums.OPCUA_StructureAccess.SBStatusCodeAggrInfo + 1; i++)
                            {
                                configurationEntry.EnumerationValues.Add(new EnumerationValue(i, dataAccessSystemHelper.ResTexts.GetText("ChannelOPCUA.Parameter.StructureAccess.EnumValue." + i.ToString())));
                            }

                            configurationDictionary.AddInvisibleConfigurationEntry("SampleInactiveItems", "ChannelOPC.Parameter.SampleInactiveItems");
                            configurationDictionary.AddInvisibleConfigurationEntry("OnCreateMonitorItemsDoNotUseRegisterNodes", "ChannelOPCUA.Parameter.OnCreateMonitorItemsDoNotUseRegisterNodes");
                            configurationDictionary.AddInvisibleConfigurationEntry("OnReadingWritingVariablesUseNodeId", "ChannelOPCUA.Parameter.OnReadingWritingVariablesUseNodeId");
                            configurationDictionary.AddInvisibleConfigurationEntry("SingleAccessFieldElementsWithIndexRange", "ChannelOPCUA.Parameter.SingleAccessFieldElementsWithIndexRange");
                            configurationDictionary.AddInvisibleConfigurationEntry("AutodetectSingleAccessToStructureElements", "ChannelOPCUA.Parameter.AutodetectSingleAccessToStructureElements");
                            configurationDictionary.AddInvisibleConfigurationEntry("DetermineEncodingInfoOfStructuresOnSystemStart", "ChannelOPCUA.Parameter.DetermineEncodingInfoOfStructuresOnSystemStart");
                            configurationDictionary.AddInvisibleConfigurationEntry("AcceptCompatibleStructureExtensions", "ChannelOPCUA.Parameter.AcceptCompatibleStructureExtensions");
                            configurationDictionary.AddInvisibleConfigurationEntry("InsertComputerNameInApplicationURI", "ChannelOPCUA.Parameter.InsertComputerNameInApplicationURI");

                            configurationDictionary.AddInvisibleConfigurationEntry("ValueChangeByTimeStamp", "ChannelOPC.Parameter.ValueChangeByTimeStamp");
                            configurationDictionary.AddInvisibleConfigurationEntry("UseHalfScanTime", "ChannelOPC.Parameter.UseHalfScanTime");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionNone", "ChannelOPC.Parameter.EncryptionNone");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic128", "ChannelOPC.Parameter.EncryptionBasic128");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic128Rsa15", "ChannelOPC.Parameter.EncryptionBasic128Rsa15");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic192", "ChannelOPC.Parameter.EncryptionBasic192");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic192Rsa15", "ChannelOPC.Parameter.EncryptionBasic192Rsa15");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic256", "ChannelOPC.Parameter.EncryptionBasic256");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic256Rsa15", "ChannelOPC.Parameter.EncryptionBasic256Rsa15");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionBasic256Sha256", "ChannelOPC.Parameter.EncryptionBasic256Sha256");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionAes128Sha256RsaOaep", "ChannelOPC.Parameter.EncryptionAes128Sha256RsaOaep");
                            configurationDictionary.AddInvisibleConfigurationEntry("EncryptionAes256Sha256RsaPss", "ChannelOPC.Parameter.EncryptionAes256Sha256RsaPss");
                            configurationDictionary.AddInvisibleConfigurationEntry("SecurityUnsafe", "ChannelOPC.Parameter.SecurityUnsafe");
                            configurationDictionary.AddInvisibleConfigurationEntry("SecurityIdentifire", "ChannelOPC.Parameter.SecurityIdentifire");
                            configurationDictionary.AddInvisibleConfigurationEntry("SecurityIdentifireAndCrypt", "ChannelOPC.Parameter.SecurityIdentifireAndCrypt");
                            configurationDictionary.AddInvisibleConfigurationEntry("SecurityTrustAll", "ChannelOPC.Parameter.SecurityTrustAll");
                            configurationDictionary.AddInvisibleConfigurationEntry("ServerCertificate", "ChannelOPC.Parameter.ServerCertificate");

                            // SecurityAndEncryptionOptions is a hidden combo that covers
                            // UsePasswordOrCertificat through AutomaticGenerateCertificat.
                            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SecurityAndEncryptionOptions", FieldType.ComboBox, "ChannelOPC.Parameter.SecurityAndEncryptionOptions");
                            configurationEntry.Visible = false;
                            for (int i = (int)Enums.SecurityAndEncryptionOption.UsePasswordOrCertificat; i <= (int)Enums.SecurityAndEncryptionOption.AutomaticGenerateCertificat; i++)
                            {
                                configurationEntry.EnumerationValues.Add(new EnumerationValue(i, dataAccessSystemHelper.ResTexts.GetText("ChannelOPC.Parameter.SecurityAndEncryptionOptions.EnumValue." + i.ToString())));
                            }

                            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultAccesspath", FieldType.String, "ChannelOPCUA.Parameter.DefaultAccesspath");
                            configurationEntry.Visible = false;

                            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("MessageFilter", FieldType.ComboBox);
                            configurationEntry.ClipboardName = dataAccessSystemHelper.ResTexts.GetClipboardName("Channel.Parameter.MessageFilter");
                            // MessageFilter values run from None to Error inclusive. WriteInObject
                            // packs the chosen int into BlobMode.
                            for (int i = (int)Enums.ChannelMessageFilter.None; i <= (int)Enums.ChannelMessageFilter.Error; i++)
                            {
                                configurationEntry.EnumerationValues.Add(new EnumerationValue(i, dataAccessSystemHelper.ResTexts.GetText("Channel.Parameter.MessageFilter.EnumValue." + i.ToString())));
                            }
                        }
                    }
                }

                return configurationDictionary;
            }

            /// <summary>
            /// Builds the node text as the name, then ": ", then the server part of ProgID.
            /// Example: name "Line1" with server part "Srv" gives "Line1: Srv". With no server part
            /// the text is "Line1: ", trailing space included.
            /// </summary>
            string GetChannelName(string channelName, string progID)
            {
                string newChannelName = channelName + ": ";
                string computerName = null;
                string serverName = null;
                ProgIDHelper.SeperateProgID(progID, ref computerName, ref serverName);
                if (!string.IsNullOrEmpty(serverName))
                {
                    newChannelName += serverName;
                }
                return newChannelName;
            }

            /// <summary>
            /// Reads the three browser values from the settings section
            /// "Development/DataAccess/Channels/" plus the name. Each of these columns present in
            /// the row gets the stored value, or an empty string when there is no section. Rows
            /// from tables without a Name column are left untouched.
            /// </summary>
            private void SetRowChannelInfosFromSettingsFile(DataRow dataRow, string channelName)
            {
                if (dataRow != null && dataRow.Table.Columns.Contains("Name"))
                {
                    SettingsSection channelInfo = Settings.GetProjectSettings(dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + channelName);

                    if (dataRow.Table.Columns.Contains("Browser"))
                    {
                        dataRow["Browser"] = channelInfo != null ? channelInfo.GetValue<string>("Browser", "") : "";
                    }

                    if (dataRow.Table.Columns.Contains("BrowserConfig"))
                    {
                        dataRow["BrowserConfig"] = channelInfo != null ? channelInfo.GetValue<string>("BrowserConfig", "") : "";
                    }

                    if (dataRow.Table.Columns.Contains("BrowserProperties"))
                    {
                        dataRow["BrowserProperties"] = channelInfo != null ? channelInfo.GetValue<string>("BrowserProperties", "") : "";
                    }
                }
            }

            /// <summary>
            /// Moves the settings section along with a rename and writes the row's browser values
            /// into it. If a section exists under the old name, it is renamed when the names
            /// differ. Otherwise the section under the new name is requested with the extra true
            /// argument. The three browser columns are cast to string, so they must not be DBNull;
            /// GetEditorTable gives them "" as their default.
            /// </summary>
            private void UpdateChannelInfoInSettingsFile(string oldChannelName, string newChannelName, DataRow parameterRow)
            {
                if (parameterRow != null)
                {
                    SettingsSection channelInfo = Settings.GetProjectSettings(dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + oldChannelName);
                    if (channelInfo != null)
                    {
                        if (oldChannelName != newChannelName)
                        {
                            channelInfo.Name = newChannelName;
                        }
                    }
                    else
                    {
                        channelInfo = Settings.GetProjectSettings(dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + newChannelName, true);
                    }
                    if (channelInfo != null)
                    {
                        UpdateChannelInfoInSettingsFile(channelInfo, (string)parameterRow["Browser"], (string)parameterRow["BrowserConfig"], (string)parameterRow["BrowserProperties"]);
                    }
                }
            }

            /// <summary>
            /// A variant driven by row state. A Modified row reuses the section cached for it in
            /// channelInfos and renames that section if needed. An Added row, when parameters are
            /// given, gets the section under the new name. Values come from the DB parameters'
            /// Value rather than from the row. Any other state writes nothing.
            /// </summary>
            private void UpdateChannelInfoInSettingsFile(string oldChannelName, string newChannelName, DataRow dataRow, DBParameterDictionary dbChannelParameters, Dictionary<DataRow, SettingsSection> channelInfos)
            {
                SettingsSection channelInfo = null;

                if (dataRow.RowState == DataRowState.Modified && channelInfos.ContainsKey(dataRow) && channelInfos[dataRow] != null)
                {
                    channelInfo = channelInfos[dataRow];
                    if (oldChannelName != newChannelName)
                    {
                        channelInfo.Name = newChannelName;
                    }
                }
                else if (dbChannelParameters != null && dataRow.RowState == DataRowState.Added)
                {
                    channelInfo = Settings.GetProjectSettings(dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo).GetSection("Development/DataAccess/Channels/" + newChannelName, true);
                }

                if (channelInfo != null)
                {
                    UpdateChannelInfoInSettingsFile(channelInfo, (string)dbChannelParameters["Browser"].Value, (string)dbChannelParameters["BrowserConfig"].Value, (string)dbChannelParameters["BrowserProperties"].Value);
                }
            }

            /// <summary>
            /// Writes the three browser strings into the section; a null section is ignored.
            /// </summary>
            private void UpdateChannelInfoInSettingsFile(SettingsSection channelInfo, string browser, string browserConfig, string browserProperties)
            {
                if (channelInfo != null)
                {
                    channelInfo.SetValue<string>("Browser", browser);
                    channelInfo.SetValue<string>("BrowserConfig", browserConfig);
                    channelInfo.SetValue<string>("BrowserProperties", browserProperties);
                }
            }

            /// <summary>
            /// Follows the channel's child rows to item rows, then each item's parent rows to text
            /// rows, and replaces "old." with "new." in their Name. Example: renaming Ch1 to Ch2
            /// turns "Ch1.Temp" into "Ch2.Temp". String.Replace changes every occurrence of the
            /// text, not only a leading one.
            /// </summary>
            private void RenameTextNames(Row<TpdbDevicesColumns> channel, string oldChannelName, string newChannelName)
            {
                foreach (KeyValuePair<IRowRelationship, HashSet<Row>> childRows in channel.ChildRows)
                {
                    foreach (Row childRow in childRows.Value)
                    {
                        Row<TpdbItemsColumns> item = childRow as Row<TpdbItemsColumns>;
                        if (item != null)
                        {
                            foreach (Row parentRow in item.ParentRows)
                            {
                                Row<TidxTextsColumns> tidxTextsColumns = parentRow as Row<TidxTextsColumns>;
                                if (tidxTextsColumns != null)
                                {
                                    // The trailing dot in both arguments limits the match to the
                                    // channel name followed by a dot, so "Ch10.X" is not changed
                                    // when Ch1 is renamed.
                                    tidxTextsColumns[TidxTextsColumns.Name] = tidxTextsColumns[TidxTextsColumns.Name].ToString().Replace(oldChannelName + ".", newChannelName + ".");
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
