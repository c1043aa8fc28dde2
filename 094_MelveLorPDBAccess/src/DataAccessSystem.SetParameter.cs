/*
 * Writes an edited parameter row back to the project database and then brings the in-memory node
 * tree in line with it, choosing the work by the node's type. Each branch first folds editor
 * columns into packed integer columns such as BlobMode. It then builds pipe-separated script
 * commands, registers the values they name through SetParameterValue and runs them with Command on
 * the shared script engine. Parameters must be registered before Command runs, and the engine is
 * reset first so values from an earlier call are dropped. Node text, node parameters, group copies
 * and redisplay events change only after a successful Command.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Text.RegularExpressions;

using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access
{
   internal partial class DataAccessSystem : SystemBase, ISystem
   {
      /// <summary>
      /// Returns nothing. A false result from Command only skips the node updates of that branch
      /// and is not passed on to the caller.
      /// </summary>
      protected override void SetParameter(Node node, EditorTable parameter)
      {
         // reset stored parameters
         _parentScriptEngine.Reset();

         // With a null node or a null table the method ends after the reset and writes nothing.
         if (node != null && parameter != null)
         {
            // Only the first row of the editor table is read or written, and an empty table makes
            // Rows[0] throw. This row belongs to the table the scripts later receive as
            // @Parameters, so the column values set on it below are what gets stored.
            DataRow row = parameter.Rows[0];

            // read old and new channel name
            string channelNameOld;
            string channelNameNew;
            // The old and new channel names are read before any column is changed. The channel
            // branches later overwrite channelNameNew from the Name column, so the value read here
            // matters mostly as channelNameOld.
            ReadChannelOldAndNewName(node, row, out channelNameOld, out channelNameNew);

            // Declared outside the switch so the OPC UA and SQL branches can share it. It stays
            // null for every other node type.
            XmlDocument opcAccessConfig = null;

            // One array variable serves several branches, and each branch assigns its own command
            // set before calling Command.
            string[] commands;

            #region switch over node type
            // OpcDaSoftChannel, ChannelOPCUA and SqlChannel write TpdbDevices, and VirtualChannel
            // writes TpdbGroups. StructDef writes TpdbStructDefs and the two enum types write
            // TpdbUnitClasses. Mapping and Multiplexer write their own group and state tables, and
            // the two plug-in types write configuration entries and, for MultiplexerFactory,
            // DefaultValue in TpdbMultiplex. Any other node type reaches default and does nothing.
            switch (node.NodeType)
            {
               // device types drivers, DB-channel, PLC-channel
               #region driver, DB-channel, PLC-channel
               case NodeTypes.OpcDaSoftChannel:

                  // only if there are changes
                  if (row.RowState == DataRowState.Modified)
                  {
                     // apply results to plugin flags per options
                     _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                     // apply changed PlugInFlags to the node parameters for updating the PlugInFlags in the nodes
                     _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                     #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                     // Called after both plug-in helper steps, in the same order used by every
                     // branch that calls it.
                     _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                     #endregion

                     // ProgID is rebuilt from computer and server name whenever the row changed,
                     // and `as string` passes null instead of DBNull for an empty column. The
                     // Original version of ProgID keeps the loaded value, which is why @OldProgID
                     // below can differ from @NewProgID.
                     row["ProgID"] = ProgIDHelper.CreateProgID(row["ComputerName"] as string, row["OpcServerName"] as string);

                     // Each line reads the current BlobMode back from the row, so the bits written
                     // by earlier lines accumulate. Each boolean column controls the bit index
                     // given as the second argument; for example, ActivateItemsStatic goes to bit
                     // 11. In this block every index is used once and none lies in bits 0 to 2, so
                     // the order of the lines does not matter. The one exception is the
                     // StructureAccess line, which rewrites those low bits.
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 11, (bool)row["ActivateItemsStatic"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 14, (bool)row["DontConnectOPCShutdownInterface"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 12, (bool)row["DontReadStartValuesSynchronous"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 15, (bool)row["OPCServerUsesUnicodeStrings"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 10, (bool)row["ReadDataDirectFromPLC"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 16, (bool)row["RepeatReadingInCaseOfReadWriteConflict"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 13, (bool)row["UseOnlyDataCallbackInterfaceV1_0"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 3, (bool)row["Byteswapping"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 6, (bool)row["FloatingpointConversionIEEE_S5_S7"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 4, (bool)row["WordSwappingVT_R4__VT_R8"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 5, (bool)row["WordSwappingVT_I4__VT_UI4"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 17, (bool)row["RetryConnectingAfterInitialization"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 30, (bool)row["ReconnectUnavailableVariables"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 9, (bool)row["SaveConfigurationInOPCServerProject"]);
                     // & ~7 clears the lowest three bits and StructureAccess is added in their
                     // place. For example, BlobMode 13 (binary 1101) & ~7 gives 8, and adding
                     // StructureAccess 2 gives 10 (binary 1010). Values 0 to 7 stay inside the
                     // cleared bits, while a larger value would carry into bit 3 and above.
                     row["BlobMode"] = ((int)row["BlobMode"] & ~7) + (int)row["StructureAccess"]; // Handling of StructureAccess            
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 18, (bool)row["IgnoreBadQualityValues"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 22, (bool)row["BooleanSizeOneByte"]);
                     // Bits 18, 22 and 28 are set after the StructureAccess line, which does not
                     // touch them because it keeps everything from bit 3 upward.
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 28, (bool)row["StartSuspended"]);
                  }

                  // The three steps run in this order. READSCHEMA loads the layout of TpdbDevices
                  // into @Schema. UPDATEPARAMETERROW then writes the @Parameters row into
                  // TpdbDevices, matched by ID = $ID and using that schema, with empty ParentID
                  // fields. WRITEOPCCONFIGURATION receives the old and new ProgID and the
                  // configuration entries. The @ names are resolved only when Command runs, so
                  // registering them after the array is built is enough.
                  commands = new string[]{"READSCHEMA | " + 
                                     "Select * FROM TpdbDevices WHERE ID = 0 | " + 
                                     "@Schema ", 

                                     "UPDATEPARAMETERROW | " + 
                                     "@Parameters | " +           // Parameter-Parameters
                                     "TpdbDevices | " +           // Datenbank-Tabelle
                                     "@Schema | " +               // @Schema-Parameter
                                     "ID | " +                    // Spaltenname für ID
                                     "| " +                       // Spaltenname für ParentID
                                     "| " +                       // ParentColumn-Wert
                                     "ID = $ID ",

                                     "WRITEOPCCONFIGURATION | " + 
                                     "@OldProgID | " +
                                     "@NewProgID | " +
                                     "@ConfigEntries "};
                                         
                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                  // The Original version is the ProgID as loaded, and the plain indexer gives the
                  // one computed above. When the row was not modified, both values are equal.
                  // Reading the Original version requires the row to have one, which a newly added
                  // DataRow does not.
                  _parentScriptEngine.SetParameterValue("@OldProgID", row["ProgID", DataRowVersion.Original]);
                  _parentScriptEngine.SetParameterValue("@NewProgID", row["ProgID"]);
                  // Configuration is passed as it is. Unlike the OPC UA branch, it is not copied
                  // into DriverConfiguration here.
                  _parentScriptEngine.SetParameterValue("@ConfigEntries", row["Configuration"]);

                  // Everything inside runs only when Command reports success, so a failed database
                  // write leaves the tree nodes untouched.
                  if (_parentScriptEngine.Command(commands))
                  {
                     #region update parameter entry IsDefaultChannel in current node
                     // Nodes without an IsDefaultChannel entry are skipped instead of failing on
                     // the indexer, so they never receive the value.
                     if (node.DBParameters.Contains("IsDefaultChannel"))
                     {
                        node.DBParameters["IsDefaultChannel"].Value = row["IsDefaultChannel"];
                     }
                     #endregion

                     // located starts true when the hierarchical browse separator was edited.
                     // Redisplay and language-item updates then run even if the display text stays
                     // the same.
                     bool located = (string)row["HierarchBrowseSeparator", DataRowVersion.Original] != (string)row["HierarchBrowseSeparator", DataRowVersion.Current];

                     // update Text of currently selected channel
                     string culturedText = (string)row["Name"] + ": " + (string)row["OpcServerName"];

                     // The stored Name column replaces the name read at the start. The settings
                     // file and the language items therefore get the name that was just written.
                     channelNameNew = (string)row["Name"];

                     // update settings file
                     UpdateChannelInfoInSettingsFile(channelNameOld, channelNameNew, row);

                     // The tree shows "Name: OpcServerName"; for example, Name "Line1" and server
                     // "Srv" give "Line1: Srv". A changed name or server therefore changes the
                     // text, updates the Name node parameter and sets located.
                     if (node.Text != culturedText)
                     {
                        node.Text = culturedText;
                        node.DBParameters["Name"].Value = channelNameNew;
                        located = true;
                     }

                     // update the node text culture specific
                     if(located)
                     {                        
                        // trigger redisplay of node
                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));

                        // Update all related language items
                        UpdateLanguageItems(_parentScriptEngine, parameter, channelNameOld, channelNameNew);
                     }

                     // update the whole group subtree 
                     foreach (Node groupNode in _systemRoot.FlatNodes["Groups"].Children)
                     {
                        // Group subtrees hold copies of the channel keyed by group and channel ID.
                        // For example, group ID 3 and channel ID 12 give "Group3|Channel12". The
                        // null check skips groups that do not contain this channel.
                        string key = "Group" + groupNode.DBParameters["ID"].Value + "|" + "Channel" + node.DBParameters["ID"].Value; 
                        Node copyOfChannelNode = _systemRoot.FlatNodes[key];

                        // Copies whose text already matches raise no update event.
                        if ((copyOfChannelNode != null) && copyOfChannelNode.Text != culturedText)
                        {
                           copyOfChannelNode.Text = culturedText;
                           OnAfterNodeUpdated(new NodeEventArgs(SystemType, copyOfChannelNode.Key));
                        }
                     }
                  }

                  break;
               #endregion

               #region OPC UA
               // The OPC UA branch computes ProgID the same way as OPC DA. Its configuration is
               // stored as XML text in the row instead of being written by a separate
               // configuration command.
               case NodeTypes.ChannelOPCUA:

                  // only if there are changes
                  if (row.RowState == DataRowState.Modified)
                  {
                     // calculated fields (like ProgID)
                     row["ProgID"] = ProgIDHelper.CreateProgID(row["ComputerName"] as string, row["OpcServerName"] as string);
                  }

                  // `as XmlDocument` gives null when Configuration holds anything else, such as
                  // DBNull.
                  opcAccessConfig = row["Configuration"] as XmlDocument;

                  // Runs on every OPC UA save, modified or not. The XML text of the configuration
                  // is copied into DriverConfiguration, and a missing document or an empty
                  // InnerXml stores null instead. This write happens before the RowState check
                  // below.
                  row["DriverConfiguration"] = (opcAccessConfig != null && !string.IsNullOrEmpty(opcAccessConfig.InnerXml)) ? opcAccessConfig.InnerXml : null;

                  // only if there are changes
                  if (row.RowState == DataRowState.Modified)
                  {
                     // apply results to plugin flags per options
                     _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                     // apply changed PlugInFlags to the node parameters for updating the PlugInFlags in the nodes
                     _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                     #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                     _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                     #endregion

                     // The cast requires StructureAccess to hold a boxed int.
                     int structAccess = (int)row["StructureAccess"];

                     // For 5, 6 and 7 the calls write bits 0, 1 and 2 so that they spell the value
                     // in binary: 5 is 101, 6 is 110 (bit 0 clear, bits 1 and 2 set) and 7 is 111.
                     // Any other StructureAccess value leaves bits 0 to 2 as they were. The OPC DA
                     // branch, by contrast, always overwrites them.
                     if (structAccess == 5)
                     {
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 0, true);
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 1, false);
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 2, true);
                     }
                     else if (structAccess == 6)
                     {
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 0, false);
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 1, true);
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 2, true);
                     }
                     else if (structAccess == 7)
                     {
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 0, true);
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 1, true);
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 2, true);
                     }

                     SetChannelMessageFilter(row);
                     // Same pattern as in the OPC DA branch, but with its own index set. Bits 19
                     // to 21, 23 to 27, 29 and 31 are used only here. When bit 31 is set, BlobMode
                     // reads as a negative int because that is the sign bit.
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 18, (bool)row["IgnoreBadQualityValues"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 11, (bool)row["ActivateItemsStatic"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 17, (bool)row["RetryConnectingAfterInitialization"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 30, (bool)row["ReconnectUnavailableVariables"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 31, (bool)row["AcceptCompatibleStructureExtensions"]); 
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 12, (bool)row["DontReadStartValuesSynchronous"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 16, (bool)row["RepeatReadingInCaseOfReadWriteConflict"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 19, (bool)row["SampleInactiveItems"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 20, (bool)row["ValueChangeByTimeStamp"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 21, (bool)row["UseHalfScanTime"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 23, (bool)row["OnCreateMonitorItemsDoNotUseRegisterNodes"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 24, (bool)row["OnReadingWritingVariablesUseNodeId"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 25, (bool)row["SingleAccessFieldElementsWithIndexRange"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 26, (bool)row["AutodetectSingleAccessToStructureElements"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 27, (bool)row["DetermineEncodingInfoOfStructuresOnSystemStart"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 28, (bool)row["StartSuspended"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 29, (bool)row["InsertComputerNameInApplicationURI"]);

                     // Encryption holds one bit per policy column, bits 0 to 9 in the order
                     // listed. For example, with EncryptionNone (bit 0) and
                     // EncryptionBasic256Sha256 (bit 7) set and no higher bits present, the result
                     // is 1 + 128 = 129.
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 0, (bool)row["EncryptionNone"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 1, (bool)row["EncryptionBasic128"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 2, (bool)row["EncryptionBasic128Rsa15"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 3, (bool)row["EncryptionBasic192"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 4, (bool)row["EncryptionBasic192Rsa15"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 5, (bool)row["EncryptionBasic256"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 6, (bool)row["EncryptionBasic256Rsa15"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 7, (bool)row["EncryptionBasic256Sha256"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 8, (bool)row["EncryptionAes128Sha256RsaOaep"]);
                     row["Encryption"] = BlobModeHelper.SetBlobModeBit((int)row["Encryption"], 9, (bool)row["EncryptionAes256Sha256RsaPss"]);

                     // Security uses bits 0, 1, 2 and 8. Bits 3 to 7 keep whatever value the row
                     // already had.
                     row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 0, (bool)row["SecurityUnsafe"]);
                     row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 1, (bool)row["SecurityIdentifire"]);
                     row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 2, (bool)row["SecurityIdentifireAndCrypt"]);
                     row["Security"] = BlobModeHelper.SetBlobModeBit((int)row["Security"], 8, (bool)row["SecurityTrustAll"]);
                  }

                  // Same two steps as in the OPC DA branch, without WRITEOPCCONFIGURATION. The
                  // configuration reaches the database only through the DriverConfiguration column
                  // of the @Parameters row.
                  commands = new string[]{"READSCHEMA | " + 
                                     "Select * FROM TpdbDevices WHERE ID = 0 | " + 
                                     "@Schema ", 

                                     "UPDATEPARAMETERROW | " + 
                                     "@Parameters | " +           // Parameter-Parameters
                                     "TpdbDevices | " +           // Datenbank-Tabelle
                                     "@Schema | " +               // @Schema-Parameter
                                     "ID | " +                    // Spaltenname für ID
                                     "| " +                       // Spaltenname für ParentID
                                     "| " +                       // ParentColumn-Wert
                                     "ID = $ID " };                   
                     
                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                  _parentScriptEngine.SetParameterValue("@OldProgID", row["ProgID", DataRowVersion.Original]);
                  _parentScriptEngine.SetParameterValue("@NewProgID", row["ProgID"]);

                  if (_parentScriptEngine.Command(commands))
                  {
                     #region update parameter entry IsDefaultChannel in current node
                     if (node.DBParameters.Contains("IsDefaultChannel"))
                     {
                        node.DBParameters["IsDefaultChannel"].Value = row["IsDefaultChannel"];
                     }
                     #endregion

                     // As in the OPC DA branch, a changed browse separator alone is enough to
                     // refresh the node and its language items.
                     bool located = (string)row["HierarchBrowseSeparator", DataRowVersion.Original] != (string)row["HierarchBrowseSeparator", DataRowVersion.Current];

                     // update Text of currently selected channel
                     string culturedText = (string)row["Name"] + ": " + (string)row["OpcServerName"];

                     channelNameNew = (string)row["Name"];

                     // The settings file is updated on every successful save, whether or not the
                     // node text changed.
                     UpdateChannelInfoInSettingsFile(channelNameOld, channelNameNew, row);

                     if (node.Text != culturedText)
                     {
                        node.Text = culturedText;
                        node.DBParameters["Name"].Value = channelNameNew;
                        located = true;
                     }

                     // update the node text culture specific
                     if (located)
                     {
                        // trigger redisplay of node
                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));

                        // Update all related language items
                        UpdateLanguageItems(_parentScriptEngine, parameter, channelNameOld, channelNameNew);
                     }

                     // update the whole group subtree 
                     foreach (Node groupNode in _systemRoot.FlatNodes["Groups"].Children)
                     {
                        string key = "Group" + groupNode.DBParameters["ID"].Value + "|" + "Channel" + node.DBParameters["ID"].Value;
                        Node copyOfChannelNode = _systemRoot.FlatNodes[key];

                        if ((copyOfChannelNode != null) && copyOfChannelNode.Text != culturedText)
                        {
                           copyOfChannelNode.Text = culturedText;
                           OnAfterNodeUpdated(new NodeEventArgs(SystemType, copyOfChannelNode.Key));
                        }
                     }
                  }

                  break;
               #endregion

               // device types DB-channel, PLC-channel
               #region SQL, ODBC, WinCC
               case NodeTypes.SqlChannel:

                  // The Type column decides the path. A Device channel builds ProgID from server
                  // and database name and writes a configuration section. Every other SQL channel
                  // type uses DriverName as ProgID and keeps its configuration as XML.
                  ChannelTypes channelType = (ChannelTypes)row["Type"];
                  // `as string` leaves these variables null for DBNull. A null server name skips
                  // the configuration section below.
                  string dectool_sqlserver = row["Device"] as string;
                  string dectool_databasename = row["DriverName"] as string;

                  #region Table TpdbDevices/TpdbSystems in case of modifyed row
                  if (row.RowState == DataRowState.Modified)
                  {
                     // apply results to plugin flags per options
                     _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                     // apply changed PlugInFlags to the node parameters for updating the PlugInFlags in the nodes
                     _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                     #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                     _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                     #endregion

                     // if sql channel
                     if (channelType == ChannelTypes.Device)
                     {
                        // For a Device channel the server comes from the Device column and the
                        // database from DriverName. Other types store DriverName itself, so their
                        // ProgID is null when DriverName is not a string.
                        row["ProgID"] = ProgIDHelper.CreateProgID(dectool_sqlserver, dectool_databasename);

                        // read missing values into blobmode
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 12, (bool)row["DontReadStartValuesSynchronous"]);
                        // Bit 30 here reflects AllowSynchronousCommunication. In the two OPC
                        // branches the same index carries ReconnectUnavailableVariables.
                        row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 30, (bool)row["AllowSynchronousCommunication"]);
                     }
                     else
                     {
                        row["ProgID"] = dectool_databasename;
                     }
                  }
                  #endregion

                  // A list is used because the number of commands depends on how many
                  // configuration entries the row holds.
                  List<string> commandList = new List<string>();

                  #region Table TpdbDevices/TpdbSystems
                  commandList.Add("READSCHEMA | " + 
                                  "Select * FROM TpdbDevices WHERE ID = 0 | " + 
                                  "@Schema ");

                  commandList.Add("UPDATEPARAMETERROW | " +
                                  "@Parameters | " +           // Parameter-Parameters
                                  "TpdbDevices | " +           // Datenbank-Tabelle
                                  "@Schema | " +               // @Schema-Parameter
                                  "ID | " +                    // Spaltenname für ID
                                  "| " +                       // Spaltenname für ParentID
                                  "| " +                       // ParentColumn-Wert
                                  "ID = $ID ");
                  #endregion
                  
                  #region delete all configuration entries of Section Device<DataSource> prior entries are written
                  // The section is deleted first so that keys removed in the editor do not
                  // survive, and each entry is then written back. With server "SQL01" and an entry
                  // "Timeout", the commands target section "DeviceSQL01" and the value is passed
                  // as @cfgValue_Timeout.
                  if (channelType == ChannelTypes.Device)
                  {
                     if (dectool_sqlserver != null)
                     {
                        commandList.Add("DELETECONFIGURATIONSECTION | " + 
                                        "Device" + dectool_sqlserver);

                        // The cast throws if Configuration holds anything other than a
                        // ConfigEntryDictionary. An empty dictionary leaves only the delete
                        // command, which clears the section.
                        GenericDictionaryBase<string, object> configuration = (ConfigEntryDictionary)row["Configuration"];
                        foreach (KeyValuePair<string, object> componentDataPair in configuration)
                        {
                           string cfgKey = componentDataPair.Key;
                           object cfgValue = componentDataPair.Value;
                           string scriptParameterName = string.Concat("@cfgValue_", cfgKey);

                           commandList.Add("WRITECONFIGURATIONVALUE | " + 
                                           "Device" + dectool_sqlserver + " | " +
                                           cfgKey + " | " +
                                           scriptParameterName + " ");

                           // Each key gets its own parameter name, so the values of different
                           // entries do not overwrite each other in the engine.
                           _parentScriptEngine.SetParameterValue(scriptParameterName, cfgValue);
                        }
                     }
                  }
                  else
                  {
                     // For non-Device SQL channels these three bits are set on every save, not
                     // only for a modified row.
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 12, (bool)row["DontReadStartValuesSynchronous"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 18, (bool)row["IgnoreBadQualityValues"]);
                     row["BlobMode"] = BlobModeHelper.SetBlobModeBit((int)row["BlobMode"], 28, (bool)row["StartSuspended"]);

                     opcAccessConfig = row["Configuration"] as XmlDocument;
                     // When Configuration is not an XmlDocument, DriverConfiguration keeps its
                     // previous value. The OPC UA branch writes null in that case.
                     if (opcAccessConfig != null)
                     {
                        row["DriverConfiguration"] = opcAccessConfig.InnerXml;
                     }
                  }
                  #endregion

                  // Only @Parameters is registered here. @Schema is filled by READSCHEMA, and the
                  // @cfgValue_ values were registered in the loop above.
                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                  if (_parentScriptEngine.Command(commandList.ToArray()))
                  {
                     #region update parameter entry IsDefaultChannel in current node
                     if (node.DBParameters.Contains("IsDefaultChannel"))
                     {
                        node.DBParameters["IsDefaultChannel"].Value = row["IsDefaultChannel"];
                     }
                     #endregion

                     // Update Text of currently selected channel in tree
                     string culturedText = CreateChannelName((string)row["Name"], row["ProgID"] is string ? (string)row["ProgID"] : "");

                     // The tree text comes from CreateChannelName with the name and ProgID, using
                     // an empty ProgID when that column is not a string, for example DBNull.
                     channelNameNew = (string)row["Name"];

                     // update settings file
                     UpdateChannelInfoInSettingsFile(channelNameOld, channelNameNew, row);

                     // This branch has no separator check, so redisplay and language-item updates
                     // happen only when the text changes.
                     if (node.Text != culturedText)
                     {                                              
                        node.Text = culturedText;
                        node.DBParameters["Name"].Value = channelNameNew;

                        // trigger redisplay of node
                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));

                        // Update all related language items
                        UpdateLanguageItems(_parentScriptEngine, parameter, channelNameOld, channelNameNew);
                     }

                     // update the whole group subtree 
                     foreach (Node groupNode in _systemRoot.FlatNodes["Groups"].Children)
                     {
                        string key = "Group" + groupNode.DBParameters["ID"].Value + "|" + "Channel" + node.DBParameters["ID"].Value;
                        Node copyOfChannelNode = _systemRoot.FlatNodes[key];

                        // Every group copy found is given the text and an update event, even when
                        // its text already matches.
                        if (copyOfChannelNode != null)
                        {
                           copyOfChannelNode.Text = culturedText;
                           OnAfterNodeUpdated(new NodeEventArgs(SystemType, copyOfChannelNode.Key));
                        }
                     }
                  }
           
                  break;
               #endregion

               // device types PLC-channel
               #region virtual channels, sampling
               case NodeTypes.VirtualChannel:
                  // plugin flags
                  if (row.RowState == DataRowState.Modified)
                  {
                     // apply results to plugin flags per options
                     _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                     // apply changed PlugInFlags to the node parameters for updating the PlugInFlags in the nodes
                     _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                     #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                     _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                     #endregion

                     // AsyncRead and AsyncWrite are true exactly when the matching mode is
                     // AccessMode.Asynchronous. For example, ReadMode Asynchronous with any other
                     // WriteMode gives AsyncRead true and AsyncWrite false.
                     row["AsyncRead"]  = (AccessMode)row["ReadMode"] == AccessMode.Asynchronous;
                     row["AsyncWrite"] = (AccessMode)row["WriteMode"] == AccessMode.Asynchronous;
                  }

                  // Virtual channels are rows of TpdbGroups rather than TpdbDevices, and no ProgID
                  // or configuration is written for them.
                  commands = new string[]{"READSCHEMA | " + 
                                     "Select * FROM TpdbGroups WHERE ID = 0 | " + 
                                     "@Schema ", 

                                     "UPDATEPARAMETERROW | " + 
                                     "@Parameters | " +           // Parameter-Parameters
                                     "TpdbGroups | " +            // Datenbank-Tabelle
                                     "@Schema | " +               // @Schema-Parameter
                                     "ID | " +                    // Spaltenname für ID
                                     "| " +                       // Spaltenname für ParentID
                                     "| " +                       // ParentColumn-Wert
                                     "ID = $ID " };                   

                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);

                  // execute commands
                  if (_parentScriptEngine.Command(commands))
                  {
                     // update Text of currently selected channel
                     string culturedText = (string)row["Name"];

                     // The text is the bare Name, without the server suffix used for device
                     // channels, and no group copies or language items are touched. After any
                     // successful write the variable-group enumeration is marked dirty, whether or
                     // not the name changed.
                     if(node.Text != culturedText)
                     {
                        node.Text = culturedText;
                        node.DBParameters["Name"].Value = culturedText;

                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                     }
                     
                     // in case the expert mode changes valid uservariables maybe change and the enumeration flag has to be set
                     SetVariableGroupsEnumurationDirty();
                  }
                  break;
               #endregion

               // structure definition
               #region structs
               case NodeTypes.StructDef:
                  // Structure definitions are saved to TpdbStructDefs with the same READSCHEMA and
                  // UPDATEPARAMETERROW pair used for the other tables.
                  commands = new string[]{"READSCHEMA | " + 
                                     "Select * FROM TpdbStructDefs WHERE ID = 0 | " + 
                                     "@Schema ", 

                                     "UPDATEPARAMETERROW | " + 
                                     "@Parameters | " +           // Parameter-Parameters
                                     "TpdbStructDefs | " +        // Datenbank-Tabelle
                                     "@Schema | " +               // @Schema-Parameter
                                     "ID | " +                    // Spaltenname für ID
                                     "| " +                       // Spaltenname für ParentID
                                     "| " +                       // ParentColumn-Wert
                                     "ID = $ID "};                    

                  // In this branch and in the enum and mapping branches, the plug-in helpers run
                  // on every save, without the RowState check the channel branches use.
                  _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                  _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                  #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                  _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                  #endregion

                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);

                  // Member names are refreshed only on success and only when the name changed. The
                  // data-type enumeration is then marked dirty after every successful write.
                  if (_parentScriptEngine.Command(commands))
                  {
                     string culturedText = (string)row["Name"];

                     if(node.Text != culturedText)
                     {
                        // Rebuilds the TidxTexts name of every member of struct $ID as struct
                        // name, dot, member name, joining the strings with &. For example, a
                        // struct renamed to "Motor" with member "Speed" gives "Motor.Speed". The
                        // statement reads the new name from TpdbStructDefs, so it must run after
                        // the first Command has saved the row. Its result is not checked.
                        commands = new string[]{"SQL | UPDATE " + 
                                                "(SELECT TidxTexts.Name, " +
                                                        "MyQuery.NewName  " +
                                                 "FROM TidxTexts INNER JOIN " +
                                                 "(SELECT TpdbStructMembers.TextID, " +                            
                                                 "TpdbStructDefs.Name & '.' & TpdbStructMembers.Name AS NewName " +
                                                  "FROM TpdbStructMembers INNER JOIN " + 
                                                  "TpdbStructDefs ON TpdbStructMembers.ParentID = TpdbStructDefs.ID " + 
                                                   "WHERE TpdbStructDefs.ID = $ID " + 
                                                  ") AS MyQuery ON TidxTexts.ID = MyQuery.TextID" +
                                               ") " +
                                                " AS MyQuery2 " +
                                                "SET MyQuery2.Name = MyQuery2.NewName"};

                        // update text of child nodes (child nodes in flat database they are not contained in the node hierarchy):
                        _parentScriptEngine.Command(commands);

                        // Node text and the Name node parameter are kept equal to the saved Name.
                        node.Text = culturedText;
                        node.DBParameters["Name"].Value = culturedText;

                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                     }

                     // in case the expert mode changes valid DataTypes maybe change and the enumeration flag has to be set
                     SetDataTypesEnumurationDirty();                   
                  }
                  break;

               // Both node types share the table TpdbUnitClasses and the same steps.
               case NodeTypes.DataTypesEnum:
               case NodeTypes.UnitsEnum:
                  commands = new string[]{"READSCHEMA | " + 
                                     "Select * FROM TpdbUnitClasses WHERE ID = 0 | " + 
                                     "@Schema ", 

                                     "UPDATEPARAMETERROW | " + 
                                     "@Parameters | " +           // Parameter-Parameters
                                     "TpdbUnitClasses | " +       // Datenbank-Tabelle
                                     "@Schema | " +               // @Schema-Parameter
                                     "ID | " +                    // Spaltenname für ID
                                     "| " +                       // Spaltenname für ParentID
                                     "| " +                       // ParentColumn-Wert
                                     "ID = $ID "};                    

                  _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                  _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                  #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                  _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                  #endregion

                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);

                  if (_parentScriptEngine.Command(commands))
                  {
                     // update Text of currently selected datatype
                     string culturedText = (string)row["Name"];

                     // On success the node shows the saved Name, and the unit-class enumeration is
                     // marked dirty whether or not the text changed.
                     if(node.Text != culturedText)
                     {
                        node.Text = culturedText;
                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                     }

                     // in case the expert mode changes valid uservariables maybe change and the enumeration flag has to be set
                     SetUnitClassesEnumurationDirty();
                  }
                  break;
               #endregion

               // device types with switch variable
               #region Channel-Mapping
               case NodeTypes.Mapping:
               // Mapping and Multiplexer share one path. They differ in the state type compared
               // (Switch or Value), in the table names, and in Multiplexer's default-value step.
               case NodeTypes.Multiplexer:

                  _parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, parameter);
                  _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);

                  #region collection of all source projects (self and all referenced projects) in the PlugIn data table for calculation of available PlugIns
                  _parentScriptEngine.SetPlugInDataTableSourceProjects(parameter);
                  #endregion

                  // The States column holds the editor's StateCollection. Its pending additions
                  // and deletions drive the state-table scripts below, and after saving it is
                  // stored back on the node.
                  StateCollection stateCollection = (StateCollection)row["States"];

                  // General setting
                  if (node.NodeType == NodeTypes.Mapping)
                  {
                     // For a mapping, the deactivated channels of the "Default" state are copied
                     // into the group row before it is written, so that state must exist in the
                     // collection.
                     row["DeactivatedChannels"] = stateCollection["Default"].DeactivatedChannelsString;
                  }

                  DataTable currentDataPageStates = null;
                  DataTable deletedDataPageStates = null;

                  if (node.NodeType == NodeTypes.Mapping)
                  {
                     // Mappings track Switch states and multiplexers track Value states. Each call
                     // yields only the added or only the deleted states of that kind.
                     currentDataPageStates = stateCollection.GetChanges(StateCollection.StateType.Switch, DataRowState.Added);
                     deletedDataPageStates = stateCollection.GetChanges(StateCollection.StateType.Switch, DataRowState.Deleted);
                  }
                  else
                  {
                     currentDataPageStates = stateCollection.GetChanges(StateCollection.StateType.Value, DataRowState.Added);
                     deletedDataPageStates = stateCollection.GetChanges(StateCollection.StateType.Value, DataRowState.Deleted);
                  }

                  // A null result is replaced by an empty table, so the scripts and the loops
                  // below run over zero rows.
                  if (currentDataPageStates == null)
                     currentDataPageStates = new DataTable();

                  if (deletedDataPageStates == null)
                     deletedDataPageStates = new DataTable();
               
                  // The ScriptDataTable bundles a table with per-row scripts. DATAPAGESCRIPT later
                  // receives it through @DataPageStates.
                  ScriptDataTable scriptedDataTable = new ScriptDataTable();
                  string switchVariableContainerName = null;
                  string switchVariablesContainerName = null;
                  string switchVariableContainerEntryAlias = null;

                  // A mapping, for example, writes its group row to TpdbMappingGroups and its
                  // states to TpdbMappingStates, and removes items from TpdbMappingItems.
                  if (node.NodeType == NodeTypes.Mapping)
                  {
                     switchVariableContainerName = "TpdbMappingGroups";
                     switchVariablesContainerName = "TpdbMappingStates";
                     switchVariableContainerEntryAlias = "TpdbMappingItems";
                  }
                  else
                  {
                     switchVariableContainerName = "TpdbMultiplex";
                     switchVariablesContainerName = "TpdbMultiplexStates";
                     switchVariableContainerEntryAlias = "TpdbMultiplexItems";
                  }

                  // SetMultiplexerDefaultValue gets the row and both change tables before any
                  // script runs. Anything it sets on the row is therefore included in the
                  // UPDATEPARAMETERROW below.
                  if (node.NodeType == NodeTypes.Multiplexer)
                  {
                     // set default state
                     SetMultiplexerDefaultValue(row, stateCollection, currentDataPageStates, deletedDataPageStates);
                  }

                  #region deleting deleted states in database
                  #region deletion of irrelevant target Sections and Frames    
                  // For each deleted state, the items referring to it through StateID are removed
                  // before the state row itself, so no item is left pointing at a removed state
                  // ID.
                  scriptedDataTable.ScriptDelete = new string[]{"SQL | DELETE * FROM " + switchVariableContainerEntryAlias + " WHERE StateID = $ID | " + 
                                                                "Null-Transact ",

                                                                "DELETEROW | " + 
                                                                switchVariablesContainerName + " | " +  
                                                                "ID = $ID "};
                  #endregion
                  // Uses the Original version of Name for the rename. For example, renaming "MapA"
                  // to "MapB" produces "RENAMECONFIGURATIONENTRY | ItemMapping | MapA | MapB".
                  // Without a rename, both names are equal.
                  string newConfigurationName = (string)row["Name"];
                  string oldConfigurationName = (string)row["Name", DataRowVersion.Original];
                  // The first pass saves the group row, renames the ItemMapping entry, reads the
                  // state schema into @StateSchema and applies DATAPAGESCRIPT to the deleted
                  // states. Its result is not checked, and the second pass runs either way.
                  commands = new string[]{"READSCHEMA | " + 
                                          "Select * FROM " + switchVariableContainerName + " WHERE ID = 0 | " + 
                                          "@Schema ", 

                                          "UPDATEPARAMETERROW | " + 
                                          "@Parameters | " +           // Parameter-Parameters
                                          switchVariableContainerName + " | " +             // Datenbank-Tabelle
                                          "@Schema | " +               // @Schema-Parameter
                                          "ID | " +                    // Spaltenname für ID
                                          "| " +                       // Spaltenname für ParentID
                                          "| " +                       // ParentColumn-Wert
                                          "ID = $ID ",    

                                          // rename item mapping section and its entries prior to writing potentially additional or mutated entries
                                          "RENAMECONFIGURATIONENTRY | " +                  // Prefix
                                          "ItemMapping | " +                               // Section path
                                          oldConfigurationName + " | " +                   // old entry name
                                          newConfigurationName,                            // new entry name

                                          "READSCHEMA | " + 
                                          "Select * FROM " + switchVariablesContainerName + " WHERE ID = 0 | " + 
                                          "@StateSchema ", 

                                          "DATAPAGESCRIPT | " +
                                          "@DataPageStates "};


                  scriptedDataTable.Table = deletedDataPageStates;
                  _parentScriptEngine.SetParameterValue("@DataPageStates", scriptedDataTable);
                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                  // The node's ID is passed as @GroupID, and the cast requires it to be a boxed
                  // int.
                  _parentScriptEngine.SetParameterValue("@GroupID", (int)node.DBParameters["ID"].Value);
                  _parentScriptEngine.Command(commands);
                  #endregion


                  #region writing changed entries into database
                  // INSERTROW adds a state row using @StateSchema and @StateID. SETROWVALUE then
                  // copies @StateID into the ID column of the data row, which the loop after the
                  // second Command reads back.
                  scriptedDataTable.ScriptAddNew = new string[]{"INSERTROW | " + 
                                                                switchVariablesContainerName + " | " + 
                                                                "@StateSchema | " + 
                                                                "@StateID | " +
                                                                "ID | " +
                                                                " | " +
                                                                " ",

                                                                // Rückgabewert nach lokalisierter Spaltenbezeichung, zumindest bei einem Wert zwingend erforderlich
                                                                "SETROWVALUE | " +
                                                                "ID | " +
                                                                "@StateID "};

                  // UPDATEROW rewrites an existing state row located by ID = $ID.
                  scriptedDataTable.ScriptUpdate = new string[]{"UPDATEROW | " + 
                                                                switchVariablesContainerName + " | " + 
                                                                "@StateSchema | " +
                                                                "ID | " + 
                                                                " | " +
                                                                " | " +
                                                                "ID = $ID"};

                  // The second pass repeats the group-row update and the rename before
                  // DATAPAGESCRIPT runs on the added states. The same ScriptDataTable instance is
                  // reused, so ScriptDelete is still attached next to ScriptAddNew and
                  // ScriptUpdate.
                  commands = new string[]{"READSCHEMA | " + 
                                          "Select * FROM " + switchVariableContainerName + " WHERE ID = 0 | " + 
                                          "@Schema ", 

                                          "UPDATEPARAMETERROW | " + 
                                          "@Parameters | " +           // Parameter-Parameters
                                          switchVariableContainerName + " | " +             // Datenbank-Tabelle
                                          "@Schema | " +               // @Schema-Parameter
                                          "ID | " +                    // Spaltenname für ID
                                          "| " +                       // Spaltenname für ParentID
                                          "| " +                       // ParentColumn-Wert
                                          "ID = $ID ",  
                  
                                          // rename item mapping section and its entries prior to writing potentially additional or mutated entries
                                          "RENAMECONFIGURATIONENTRY | " +                  // Prefix
                                          "ItemMapping | " +                               // Section path
                                          oldConfigurationName + " | " +                   // old entry name
                                          newConfigurationName,                            // new entry name

                                          "READSCHEMA | " + 
                                          "Select * FROM " + switchVariablesContainerName + " WHERE ID = 0 | " + 
                                          "@StateSchema ", 

                                          "DATAPAGESCRIPT | " +
                                          "@DataPageStates "};

                  scriptedDataTable.Table = currentDataPageStates;
                  _parentScriptEngine.SetParameterValue("@DataPageStates", scriptedDataTable);
                  _parentScriptEngine.SetParameterValue("@Parameters", parameter);
                  _parentScriptEngine.SetParameterValue("@GroupID", (int)node.DBParameters["ID"].Value);
                  
                  // execute commands
                  if (_parentScriptEngine.Command(commands))
                  {
                     if (currentDataPageStates != null)
                     {
                        // Each added state found by its key in the collection is replaced by an
                        // entry that carries the database ID from the row; rows with no matching
                        // key are skipped. For a multiplexer the key is the Value converted to a
                        // string, so 3 becomes "3".
                        foreach (DataRow stateDataRow in currentDataPageStates.Rows)
                        {
                           string state = node.NodeType == NodeTypes.Mapping ? (string)stateDataRow["Switch"] : Convert.ToString(stateDataRow["Value"]);
                           State existingState = stateCollection[state];

                           if (existingState != null)
                           {
                              // remove existing state
                              stateCollection.Remove(existingState);

                              if (node.NodeType == NodeTypes.Mapping)
                              {
                                 // add Tpdb state
                                 stateCollection.Add((int)stateDataRow["ID"], (string)stateDataRow["Switch"], (string)stateDataRow["DeactivatedChannels"]);       
                              }
                              else
                              {
                                 // add Tpdb state
                                 stateCollection.Add((int)stateDataRow["ID"], Convert.ToString(stateDataRow["Value"]), string.Empty); 
                              }
                           }
                        }
                     }

                     if (deletedDataPageStates != null)
                     {
                        // Deleted rows go through the same replacement, so a matching state in the
                        // collection is rebuilt from that row's ID, switch or value, and
                        // deactivated channels.
                        foreach (DataRow dr in deletedDataPageStates.Rows)
                        {
                           string state = node.NodeType == NodeTypes.Mapping ? (string)dr["Switch"] : Convert.ToString(dr["Value"]);

                           State existingState = stateCollection[state];

                           if (existingState != null)
                           {
                              // remove existing state
                              stateCollection.Remove(existingState);

                              if (node.NodeType == NodeTypes.Mapping)
                              {
                                 // add Tpdb state
                                 stateCollection.Add((int)dr["ID"], (string)dr["Switch"], (string)dr["DeactivatedChannels"]);       
                              }
                              else
                              {
                                 // add tpdb state
                                 stateCollection.Add((int)dr["ID"], Convert.ToString(dr["Value"]), string.Empty); 
                              }
                           }
                        }
                     }

                     // Runs only after a successful second pass.
                     stateCollection.ClearDeletedStates();

                     // The node is refreshed when the name changed, and always when
                     // IsShellPlugInSystemPlugIn holds for the project type. Otherwise the node's
                     // parameters are left as they were.
                     if (node.Text != newConfigurationName
                         || MelveLor.ProjectTypesExtensions.IsShellPlugInSystemPlugIn(_parentScriptEngine.ProjectInfo.ProjectType)) // BUG 3692 
                     {
                        node.Text = newConfigurationName;
                        node.DBParameters["Name"].Value = (string)row["Name"];

                        if (node.NodeType == NodeTypes.Mapping)
                        {
                           #region set virtual adapter internally, so it can be queried without specific method
                           // Each entry is added when the node lacks it and overwritten otherwise,
                           // so repeated saves keep a single entry per key.
                           if (!node.DBParameters.Contains("VirtualAdaptor"))
                           {
                              node.DBParameters.Add("VirtualAdaptor", new DBParameter(row["VirtualAdaptor"]));
                           }
                           else
                           {
                              node.DBParameters["VirtualAdaptor"].Value = row["VirtualAdaptor"];
                           }
                           #endregion
                        }

                        #region set "Comment" internally, so it can be queried without specific method
                        if (!node.DBParameters.Contains("Comment"))
                        {
                           node.DBParameters.Add("Comment", new DBParameter(row["Comment"]));
                        }
                        else
                        {
                           node.DBParameters["Comment"].Value = row["Comment"];
                        }
                        #endregion

                        #region set States
                        // reset states into internal dbparameters (propagating it to all other involved object)                        
                        if (!node.DBParameters.Contains("States"))
                        {
                           // The collection instance itself is handed to DBParameter, after
                           // ClearDeletedStates has run.
                           node.DBParameters.Add("States", new DBParameter(stateCollection));
                        }
                        else
                        {
                           node.DBParameters["States"].Value = stateCollection;
                        }

                        // ApplyChanges is called once, after VirtualAdaptor, Comment and States
                        // are written and before the update event is raised.
                        node.ApplyChanges();
                        #endregion

                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                     }

                  }
                  #endregion
                  break;
               #endregion

               // device types general plugin
               #region Shell-System
               case NodeTypes.SystemPlugIn:     
                  // The ItemMapping section is cleared and rebuilt with one
                  // WRITECONFIGURATIONVALUE per state entry, plus PlugInExternal and PlugInShared.
                  // The cast throws if the column holds another type.
                  ConfigStateEntry[] ItemAdaptorStateEntries = (ConfigStateEntry[])row["ItemAdaptorStateEntries"];

                  List<string> commandLines = new List<string>();
                  string ItemMappingSectionPath = "ItemMapping";
                  string deleteConfigurationSection = "DELETECONFIGURATIONSECTION | " + ItemMappingSectionPath;
                  commandLines.Add(deleteConfigurationSection);
               
                  foreach (ConfigStateEntry cfgEntry in ItemAdaptorStateEntries)
                  {
                     string configEntryConfigValueName = cfgEntry.Name;
                     // A fresh GUID names each entry's script parameter, so entries with equal
                     // names still use separate parameters. The GUID string has no @ prefix,
                     // matching how the command refers to it.
                     Guid configEntryScriptParameterName = Guid.NewGuid();

                     _parentScriptEngine.SetParameterValue(configEntryScriptParameterName.ToString(), cfgEntry.ActiveState);

                     string configEntryInsert = "WRITECONFIGURATIONVALUE | " +
                                                ItemMappingSectionPath + " | " +
                                                configEntryConfigValueName + " | " +
                                                configEntryScriptParameterName.ToString();
                     commandLines.Add(configEntryInsert);
                  }

                  // These two parameters are named without @, exactly as the commands below
                  // reference them.
                  _parentScriptEngine.SetParameterValue("PlugInExternal", row["PlugInExternal"]);
                  _parentScriptEngine.SetParameterValue("PlugInShared", row["PlugInShared"]);
                  commandLines.Add("WRITECONFIGURATIONVALUE | " + ItemMappingSectionPath + " | " + "PlugInExternal" + " | " + "PlugInExternal");
                  commandLines.Add("WRITECONFIGURATIONVALUE | " + ItemMappingSectionPath + " | " + "PlugInShared" + " | " + "PlugInShared");

                  // The node's plug-in flags are updated before the script runs. The result of
                  // Command is ignored, and the node text does not change for this type.
                  _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);
                  _parentScriptEngine.Command(commandLines.ToArray());
               
                  break;
               #endregion
             
               #region MultiplexerFactory
               case NodeTypes.MultiplexerFactory:
                  // For each state entry an SQL update sets DefaultValue in TpdbMultiplex on the
                  // row whose Name equals the entry name. Both values are passed through newly
                  // generated, @-prefixed GUID parameter names that are embedded in the statement.
                  string ItemMultiplexerSectionPath = "ItemMultiplexer";
                  ConfigStateEntry[] MultiplexerStateEntries = (ConfigStateEntry[])row["MultiplexerStateEntries"];
                  {
                     List<string> commandLinesMF = new List<string>();
                     foreach (ConfigStateEntry cfgEntry in MultiplexerStateEntries)
                     {
                        // Two GUIDs per entry keep its name and value parameters apart from those
                        // of every other entry.
                        string configEntryScriptParameterName = "@"+Guid.NewGuid().ToString();
                        string updateTableScriptParameterName = "@"+Guid.NewGuid();
                        string updateJob = "SQL | UPDATE TpdbMultiplex SET DefaultValue = '"+ updateTableScriptParameterName+ "' WHERE Name = '"+ configEntryScriptParameterName +"'";
           
                        _parentScriptEngine.SetParameterValue(configEntryScriptParameterName, cfgEntry.Name);
                        _parentScriptEngine.SetParameterValue(updateTableScriptParameterName, cfgEntry.ActiveState);

                        commandLinesMF.Add(updateJob);
                     }

                     _parentScriptEngine.SetParameterValue("PlugInExternal", row["PlugInExternal"]);
                     _parentScriptEngine.SetParameterValue("PlugInShared", row["PlugInShared"]);
                     // The two plug-in values go to the section ItemMultiplexer, not to
                     // ItemMapping as in the SystemPlugIn branch.
                     commandLinesMF.Add("WRITECONFIGURATIONVALUE | " + ItemMultiplexerSectionPath + " | " + "PlugInExternal" + " | " + "PlugInExternal");
                     commandLinesMF.Add("WRITECONFIGURATIONVALUE | " + ItemMultiplexerSectionPath + " | " + "PlugInShared" + " | " + "PlugInShared");
               
                     _parentScriptEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(node, row);
                     _parentScriptEngine.Command(commandLinesMF.ToArray());
                     // The braces only open a scope, and this break leaves the switch.
                     break;
              
                  }
               #endregion
            
               // Other node types only get the engine reset done at the top.
               default:
                  break;
            }
            #endregion
         }
      }
   }
}
