/*
 * Applies pending edits from editor tables to the in-memory node tree and to the project database.
 * For channels and sub-group kinds (groups, unit classes, structures, item adaptors,
 * multiplexers), the changed rows are read one by one. For each row the code removes, updates or
 * creates tree nodes, raises node-updated or node-added events, writes newly assigned IDs back
 * into the editor rows, and finally accepts the table's changes. Element tables are instead bound
 * to add, update and delete scripts that the parent script engine runs against tables such as
 * TpdbItems, TpdbStructMembers, TpdbUnits, TpdbMappingOuts and TpdbMultiplexOuts. Before rows are
 * applied, plug-in flags are written into the Options column, and the engine parameters the
 * scripts reference must be set before its Command call. A nested helper collects existing
 * out-item and default-item names from TpdbMappingOuts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Helper;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access
{
	internal partial class DataAccessSystem : SystemBase, ISystem
	{
		#region Channels

		/// <summary>
		/// Insert / Delete / Update Channels in the datatable across the tree-nodes
		/// </summary>
		private void SetChannelsDataTable(Node node, EditorTable editorTable)
		{
			// The PlugInFlags muss in der Options Spalte gesetzt werden, bevor die Änderungen durchgeführt werden
			// weil während der Änderung die PlugInOptionQueue statt findet und die Flags benötigt
			_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, editorTable);
            // Both plug-in calls run before GetChanges, so any values they put into the editor
            // table are included in the change copy taken on the next line.
            _parentScriptEngine.SetPlugInDataTableSourceProjects(editorTable);
            // GetChanges returns a separate table holding only added, modified and deleted rows,
            // or null when nothing changed; the rows iterated below are copies, so anything that
            // must reach the editor goes through editorTable itself, as the ID write-back for
            // added rows does.
            DataTable changesTable = ((DataTable)editorTable).GetChanges();
			if (changesTable != null)
			{
				// Maps each changed non-InternVars row to its settings section; this first pass
				// finishes every lookup before the second pass adds, removes or updates any node,
				// and the dictionary is later handed to UpdateChannelNode.
				var _SettingsSectionNames = new Dictionary<DataRow, SettingsSection>();
				SettingsFile settingsFile = MelveLor.Development.Services.Settings.GetProjectSettings(_parentScriptEngine.ProjectInfo);

				foreach (DataRow dataRow in changesTable.Rows)
				{
					// A deleted row throws when its current version is read, so for deleted rows
					// the type comes from the Original version.
					ChannelTypes _ChannelType = dataRow.RowState != DataRowState.Deleted ? (ChannelTypes)dataRow["Type"] : (ChannelTypes)dataRow["Type", DataRowVersion.Original];
					if (_ChannelType != ChannelTypes.InternVars)
					{
						if (dataRow.RowState == DataRowState.Modified || dataRow.RowState == DataRowState.Deleted)
						{
							// Modified and deleted rows use the Original name, so a renamed
							// channel is matched to the section stored under its old name, e.g. a
							// row renamed from "PLC1" to "PLC2" resolves
							// "Development/DataAccess/Channels/PLC1".
							_SettingsSectionNames.Add(dataRow, settingsFile.GetSection("Development/DataAccess/Channels/" + dataRow["Name", DataRowVersion.Original]));
						}
						else if (dataRow.RowState == DataRowState.Added)
						{
							// Added rows have no original version, so the current name forms the
							// section path.
							_SettingsSectionNames.Add(dataRow, settingsFile.GetSection("Development/DataAccess/Channels/" + dataRow["Name"]));
						}
					}
				}

				// The second pass applies each change to the tree; InternVars rows are skipped in
				// both passes, so they get neither a settings section nor a node change here.
				foreach (DataRow dataRow in changesTable.Rows)
				{
					ChannelTypes _ChannelType = dataRow.RowState != DataRowState.Deleted ? (ChannelTypes)dataRow["Type"] : (ChannelTypes)dataRow["Type", DataRowVersion.Original];
					if (_ChannelType == ChannelTypes.InternVars)
						continue;

					switch (dataRow.RowState)
					{
						case DataRowState.Deleted:
							{
								// delete the node from the tree
								Node nodeToDelete = _systemRoot.FlatNodes["Channel" + dataRow["ID", DataRowVersion.Original].ToString()];
								// The tree key is "Channel" followed by the original ID, e.g. ID
								// 12 is looked up as "Channel12".
								this.RemoveChannelNode(nodeToDelete, true);
								break;
							}
						case DataRowState.Modified:
							{
								Node modifiedNode = _systemRoot.FlatNodes["Channel" + dataRow["ID"].ToString()];
								if (modifiedNode != null)
								{
									// Update the DBParameters of the node with the updated node
									string[] columnsToUpdate = new string[modifiedNode.DBParameters.Keys.Count];
									// The node's own DBParameters keys decide which values are
									// copied, and only keys that also exist as editor columns are
									// kept, so parameters the editor does not carry keep their
									// node values.
									modifiedNode.DBParameters.Keys.CopyTo(columnsToUpdate, 0);
									List<string> validColumns = new List<string>();
									foreach (string columnName in columnsToUpdate)
									{
										if (editorTable.Columns.Contains(columnName))
											validColumns.Add(columnName);
									}
									// ID is left out so the node keeps the ID it already holds
									// instead of taking the editor row's value.
									if (validColumns.Contains("ID"))
										validColumns.Remove("ID");
									foreach (string columnName in validColumns)
									{
										modifiedNode.DBParameters[columnName].Value = dataRow[columnName];
									}
									// UpdateChannelNode runs after the DBParameters copy, so it
									// sees the new values, and it receives the settings sections
									// gathered in the first pass; the updated event is raised only
									// after both steps.
									this.UpdateChannelNode(dataRow, modifiedNode, _ChannelType, _SettingsSectionNames);

									NodeEventArgs eventArgs = new NodeEventArgs(this.SystemType, modifiedNode.Key);
									this.OnAfterNodeUpdated(eventArgs);
								}
								break;
							}
						case DataRowState.Added:
							{
								// Create new Node from the new Channels-Datarow and add it to the Tree
								Node newNode = this.AddChannelNode(_ChannelType);

								if (newNode != null)
								{
									// The new node's parameter table must be an EditorTable with
									// exactly one row for the ID write-back; with none, several,
									// or another type, the write-back is skipped.
									EditorTable editorTableNode = GetParameter(newNode) as EditorTable;
									if (editorTableNode?.Rows.Count == 1)
									{
										// Rows.Find searches the editor table's primary key with
										// the UniqueDataRow value to reach the editor row this
										// change copy came from, and gives it the new node's ID,
										// so later edits of that row address the created channel.
										DataRow foundRow = editorTable.Rows.Find((int)dataRow["UniqueDataRow"]);
										if (foundRow != null)
											foundRow["ID"] = editorTableNode.Rows[0]["ID"];
									}

									// Update the DBParameters of the new node with the updated node
									string[] columnsToUpdate = new string[newNode.DBParameters.Keys.Count];
									newNode.DBParameters.Keys.CopyTo(columnsToUpdate, 0);
									List<string> validColumns = new List<string>();
									foreach (string columnName in columnsToUpdate)
									{
										if (editorTable.Columns.Contains(columnName))
											validColumns.Add(columnName);
									}
									if (validColumns.Contains("ID"))
										validColumns.Remove("ID");
									// BlobMode is copied only for Driver channels whose row holds
									// a non-null BlobMode equal to 512; for any other type or
									// value the new node keeps its own BlobMode.
									if (validColumns.Contains("BlobMode"))
									{
										if (_ChannelType != ChannelTypes.Driver ||
											dataRow["BlobMode"] == DBNull.Value ||
											(int)dataRow["BlobMode"] != 512)
											validColumns.Remove("BlobMode");
									}
									// Copies the remaining editor values into the new node before
									// UpdateChannelNode runs, in the same way as the modified
									// branch.
									foreach (string columnName in validColumns)
									{
										newNode.DBParameters[columnName].Value = dataRow[columnName];
									}

									// Same follow-up as for modified rows, after which the added
									// event carries the new node's key.
									UpdateChannelNode(dataRow, newNode, _ChannelType, _SettingsSectionNames);

									// PerformAfterNodeAdded() Событие
									NodeEventArgs eventArgs = new NodeEventArgs(this.SystemType, newNode.Key);
									this.OnAfterNodeAdded(eventArgs);
								}
								break;
							}
					}
				}
			}
			// Project settings are saved once after all rows, and only when the settings service,
			// the script engine and its project info are all present; this also runs when the
			// table had no changes.
			if (MelveLor.Development.Services.Settings.Instance != null)
			{
				if (_parentScriptEngine != null)
				{
					if (_parentScriptEngine.ProjectInfo != null)
					{
						SettingsFile settingsFile = MelveLor.Development.Services.Settings.GetProjectSettings(_parentScriptEngine.ProjectInfo);
						settingsFile?.Save();
					}
				}
			}
			// Marks every editor row unchanged and drops deleted rows, so a later call does not
			// apply the same inserts, updates or deletes again.
			editorTable.AcceptChanges();
		}
		#endregion
		#region Groups
		/// <summary>
		/// Groups use "Groups" as the parent key for new nodes and "Group" as the tree-key prefix,
		/// e.g. group ID 5 is looked up as "Group5"; deleted groups go through RemoveGroup.
		/// </summary>
		private void SetGroupsDataTable(Node node, EditorTable groups)
		{
			RemoveNodeDelegate removeNodeDelegate = this.RemoveGroup;
			this.SetSubGroupsDataTableCore(node, groups, "Groups", "Group", removeNodeDelegate);
		}
		#endregion
		#region UnitClasses
		/// <summary>
		/// Only Dimensions and UnitSystem nodes are handled, selecting the LD or VD parent key and
		/// prefix; for any other node type nothing is applied and the table's changes are not
		/// accepted.
		/// </summary>
		private void SetUnitClassesDataTable(Node node, EditorTable groups)
		{
			RemoveNodeDelegate removeNodeDelegate = this.RemoveUnitClass;
			if (node.NodeType == NodeTypes.Dimensions)
			{
				this.SetSubGroupsDataTableCore(node, groups, "UnitClassesLD", "UnitClassLD", removeNodeDelegate);
			}
			else if (node.NodeType == NodeTypes.UnitSystem)
			{
				this.SetSubGroupsDataTableCore(node, groups, "UnitClassesVD", "UnitClassVD", removeNodeDelegate);
			}
		}
		#endregion
		#region Structures
		private void SetStructuresDataTable(Node node, EditorTable groups)
		{
			RemoveNodeDelegate removeNodeDelegate = this.RemoveStructure;
			this.SetSubGroupsDataTableCore(node, groups, "Structures", "Structure", removeNodeDelegate);
		}
		#endregion
		#region ItemAdapters
		/// <summary>
		/// The prefix is used verbatim with the row ID to build the FlatNodes key, so "Itemadaptor"
		/// plus an ID must match the key under which the node sits in the tree.
		/// </summary>
		private void SetItemAdaptorsDataTable(Node node, EditorTable groups)
		{
			RemoveNodeDelegate removeNodeDelegate = this.RemoveItemAdaptor;
			this.SetSubGroupsDataTableCore(node, groups, "Itemadaptors", "Itemadaptor", removeNodeDelegate);
		}
		#endregion
		#region Multiplexers
		private void SetMultiplexersDataTable(Node node, EditorTable groups)
		{
			RemoveNodeDelegate removeNodeDelegate = this.RemoveMultiplexer;
			this.SetSubGroupsDataTableCore(node, groups, "Multiplexers", "Multiplexer", removeNodeDelegate);
		}
		#endregion
		#region General
		/// <summary>
		/// Shared worker for the sub-group tables: parentKey names where AddNode creates new nodes,
		/// baseKeyName plus a row ID forms the FlatNodes key, and remNodeDele removes deleted
		/// nodes. Each changed row is mirrored into the node's single-row parameter table through
		/// GetParameter and SetParameter. A null table is ignored completely, and a table without
		/// changes is only accepted.
		/// </summary>
		private void SetSubGroupsDataTableCore(Node node, EditorTable groups, string parentKey, string baseKeyName, RemoveNodeDelegate remNodeDele)
		{
			if (groups != null)
			{
				DataTable changesTable = ((DataTable)groups).GetChanges();
				if (changesTable != null)
				{
					// The PlugInFlags muss in der Options Spalte gesetzt werden, bevor die Änderungen durchgeführt werden
					// weil während der Änderung die PlugInOptionQueue statt findet und die Flags benötigt
					_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, groups);
                    // Here the plug-in calls run only when the table actually has changes.
                    _parentScriptEngine.SetPlugInDataTableSourceProjects(groups);
					foreach (DataRow dataRow in changesTable.Rows)
					{
						switch (dataRow.RowState)
						{
							case DataRowState.Deleted:
								{
									// The ID is read from the Original version because a deleted
									// row's current values cannot be accessed.
									Node nodeToDelete = _systemRoot.FlatNodes[baseKeyName + dataRow["ID", DataRowVersion.Original]?.ToString()];
									remNodeDele(nodeToDelete, true);

									break;
								}
							case DataRowState.Modified:
								{
									Node modifiedNode = _systemRoot.FlatNodes[baseKeyName + dataRow["ID"]?.ToString()];
									// The node's parameter table is expected to hold one row; row
									// 0 receives every column of the change row apart from the
									// ones filtered below.
									EditorTable editorTable = GetParameter(modifiedNode);
									DataRow parameterRow = editorTable.Rows[0];

									// Set the Parameter-Table with the Changed DataTable rows
									foreach (DataColumn dataColumn in changesTable.Columns)
									{
										string columnName = dataColumn.ColumnName;

										// A column is skipped only when its configuration entry
										// exists, is hidden, has no ClipboardName, and is neither
										// ParamNames nor PlugInOptions; a column without a
										// configuration entry is always copied.
										ConfigurationEntry configEntry = editorTable.Configuration[columnName];
										if (configEntry != null && (!configEntry.Visible))
										{
											if ("ParamNames" != columnName && configEntry.ClipboardName == null && "PlugInOptions" != columnName)
											{
												// continue when the ConfigurationEntry handles a value, which is not stored in the database (PlugInParams)
												continue;
											}
										}
										parameterRow[columnName] = dataRow[dataColumn];
									}
									// SetParameter stores the edited table back on the node before
									// the updated event fires.
									this.SetParameter(modifiedNode, editorTable);

									NodeEventArgs eventArgs = new NodeEventArgs(this.SystemType, modifiedNode.Key);
									this.OnAfterNodeUpdated(eventArgs);

									break;
								}
							case DataRowState.Added:
								{
									// create new node
									Node newNode = this.AddNode(parentKey);
									// When AddNode returns null, the row is skipped, but the table
									// is still accepted at the end.
									if (newNode != null)
									{
										// The new node's parameter row already carries its
										// assigned ID, which is why the editor row is patched from
										// it below.
										EditorTable editorTable = GetParameter(newNode);
										DataRow parameterRow = editorTable.Rows[0];

										// Set the Parameter-Table with the Changed DataTable rows
										foreach (DataColumn dataColumn in changesTable.Columns)
										{
											string columnName = dataColumn.ColumnName;
											ConfigurationEntry configEntry = editorTable.Configuration[columnName];
											// When the ID column is reached, the editor row found
											// by UniqueDataRow through Rows.Find on the primary
											// key receives the new node's ID; this happens before
											// the visibility filter, so it also applies when ID is
											// hidden.
											if (columnName == "ID")
											{
												var idParent = (int)dataRow["UniqueDataRow"];
												groups.Rows.Find(idParent)["ID"] = parameterRow["ID"];
											}
											if (configEntry != null && (!configEntry.Visible))
											{
												if ("ParamNames" != columnName &&
													configEntry.ClipboardName == null &&
													"PlugInOptions" != columnName)
												{
													// continue when the ConfigurationEntry handles a value, which is not stored in the database (PlugInParams)
													continue;
												}
											}

											parameterRow[columnName] = dataRow[dataColumn];
										}
										// The filled parameter table is stored on the new node,
										// then the added event fires with its key.
										this.SetParameter(newNode, editorTable);

										NodeEventArgs eventArgs = new NodeEventArgs(this.SystemType, newNode.Key);
										this.OnAfterNodeAdded(eventArgs);
									}

									break;
								}
						}
					}
				}
				((DataTable)groups).AcceptChanges();
			}
		}
		#endregion

		#region Elements

		/// <summary>
		/// Inserts / Deletes / Updates Adapter-OutElements in the datatable across the tree-nodes
		/// </summary>
		protected override void SetElements(Node node, EditorTable elements)
		{
			// The engine is reset before any parameter for this call is set.
			_parentScriptEngine.Reset();
			if (elements != null)
			{
				// Only these node types get plug-in flags and bit packing at this point;
				// unit-class, mapping and multiplexer elements set their flags inside their own
				// switch cases.
				if (node.NodeType == NodeTypes.Channel ||
					node.NodeType == NodeTypes.Device ||
					node.NodeType == NodeTypes.PlcChannelOutItems ||
					node.NodeType == NodeTypes.Intern ||
					node.NodeType == NodeTypes.OutItems ||
					node.NodeType == NodeTypes.Group ||
					node.NodeType == NodeTypes.Structure)
				{
					// The PlugInFlags muss in der Options Spalte gesetzt werden, bevor die Änderungen durchgeführt werden
					// weil während der Änderung die PlugInOptionQueue statt findet und die Flags benötigt
					_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                    _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
					// Iterates the live element table, not a change copy, so the packed
					// DefaultMode and Options values land in the same rows the scripts later save;
					// deleted and unchanged rows are not touched.
					foreach (DataRow dataRow in ((DataTable)elements).Rows)
					{
						if (dataRow.RowState == DataRowState.Modified || dataRow.RowState == DataRowState.Added)
						{
							// beim Structures nicht vorhanden - aber schon vorbereitet
							if (node.NodeType != NodeTypes.Structure)
							{
								// Each call folds one boolean column into DefaultMode at bit
								// positions 0 to 4 in turn, starting from the value the previous
								// call wrote; e.g. with only InsertIntoItem and SendOnStartup
								// true, bits 0 and 2 receive true and bits 1, 3 and 4 receive
								// false.
								dataRow["DefaultMode"] = BlobModeHelper.SetBlobModeBit((int)dataRow["DefaultMode"], 0, (bool)dataRow["InsertIntoItem"]);
								dataRow["DefaultMode"] = BlobModeHelper.SetBlobModeBit((int)dataRow["DefaultMode"], 1, (bool)dataRow["SendToOPCServer"]);
								dataRow["DefaultMode"] = BlobModeHelper.SetBlobModeBit((int)dataRow["DefaultMode"], 2, (bool)dataRow["SendOnStartup"]);
								dataRow["DefaultMode"] = BlobModeHelper.SetBlobModeBit((int)dataRow["DefaultMode"], 3, (bool)dataRow["SendOnCancel"]);
								dataRow["DefaultMode"] = BlobModeHelper.SetBlobModeBit((int)dataRow["DefaultMode"], 4, (bool)dataRow["SendOnExit"]);
							}
							// Options is built the same way for bits 0 to 3; bit 4 and the OPC UA
							// access rights follow for non-structure rows only.
							dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 0, (bool)dataRow["OPCKernel"]);
							dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 1, (bool)dataRow["Logging"]);
							dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 2, (bool)dataRow["PowerTags"]);
							dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 3, (bool)dataRow["ClientIntern"]);
							// beim Structure nicht vorhanden - aber schon vorbereitet
							if (node.NodeType != NodeTypes.Structure)
							{
								dataRow["Options"] = BlobModeHelper.SetBlobModeBit((int)dataRow["Options"], 4, (bool)dataRow["AutoBlockOptimization"]);
								// The OPC UA access rights helper receives the row and the Options
								// column name after all Options bits have been set.
								OPCUAAccessRightsHelper.SetOPCUAAccessRights(dataRow, "Options");
							}
						}
					}
				}

				// Each case builds a ScriptDataTable of add, update and delete scripts bound to
				// the element table, sets the engine parameters those scripts reference, then runs
				// READSCHEMA and DATAPAGESCRIPT. Node types not listed write nothing to the
				// database, and this method does not call AcceptChanges.
				switch (node.NodeType)
				{
					case NodeTypes.Device:
					case NodeTypes.Channel:
					case NodeTypes.Intern:
					case NodeTypes.PlcChannelOutItems:
						{
							// Insert/Update/Delete Into the MainTable-Schema
							var helper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
							// Item1 and Item2 are the localized-text column list and the matching
							// value list spliced into the TidxTexts INSERT statements, while
							// GetSQL_Update supplies the SET fragment for existing texts.
							var helperInsertUpdate = helper.GetSQL_Insert();

							ScriptDataTable schemaFor_Channel = new ScriptDataTable();
							// A new item is inserted into TpdbItems and its ID written back to the
							// row; a text is then created under the TidxGroups group found by the
							// scalar query and linked through TextID. A simulation row is added
							// subject to the IF on $SimulationFunction, and a TpdbConnections row
							// ties the item to $GroupID.
							schemaFor_Channel.ScriptAddNew = new string[]{
							"INSERTROW | TpdbItems | @Schema | @ItemID | ID | DeviceID, Name | @DeviceID , $TpdbItems.Name ",
							"SETROWVALUE | ID | @ItemID ",
							"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -3 AND ParentID = 0 | @TextGroupID ",
							"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperInsertUpdate.Item1 + " , ParamNames, PlugInOptions ) VALUES (@TextGroupID , '@ChannelName' & '.' &  '$TpdbItems.Name' , " + helperInsertUpdate.Item2 + " , '$ParamNames' , '$PlugInOptions' ) | @NewTextID ",
							"SQL | UPDATE TpdbItems SET TpdbItems.TextID = @NewTextID WHERE TpdbItems.ID = @ItemID ",
							"SETROWVALUE | TextID | @NewTextID ",
							"IF | $SimulationFunction | = | | 1",
							"SQL | INSERT INTO TpdbSimulation ( ItemID, SimulationFunction, SimulationParameters ) VALUES (@ItemID , '$SimulationFunction' , '$SimulationParameters' )",
							"SQL | INSERT INTO TpdbConnections ( GroupID, ItemID ) VALUES ( $GroupID , @ItemID )"};
							// An update rewrites DeviceID and Name, moves the connection to the
							// row's GroupID, then branches on $TextID: one path creates and links
							// a new text, the other renames and updates the existing TidxTexts
							// row.
							schemaFor_Channel.ScriptUpdate = new string[]{
							"UPDATEROW | TpdbItems | @Schema | ID | DeviceID , Name | @DeviceID , $TpdbItems.Name | ID = $ID",
							"SQL | Update TpdbConnections SET GroupID = $GroupID  WHERE ItemID = $ID ",
							"IF | $TextID  | <> | 0 | 5",
							"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -3 AND ParentID = 0 | @TextGroupID ",
							"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperInsertUpdate.Item1 + " , ParamNames , PlugInOptions ) VALUES (@TextGroupID , '@ChannelName' & '.' &  '$TpdbItems.Name' , " + helperInsertUpdate.Item2 + " , '$ParamNames'  , '$PlugInOptions') | @NewTextID ",
							"SQL | UPDATE TpdbItems SET TpdbItems.TextID = @NewTextID WHERE TpdbItems.ID = $ID ",
							"SETROWVALUE | TextID | @NewTextID ",
							"IF | $TextID  | <> | 0 | 1",
							"SQL | Update TidxTexts SET TidxTexts.Name = '@ChannelName' & '.' &  '$TpdbItems.Name' , " + helper.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames' , TidxTexts.PlugInOptions = '$PlugInOptions'  WHERE ID = $TextID "};
							// Deleting an item removes its TpdbItems row and, marked
							// Null-Transact, its text, connection and simulation rows.
							schemaFor_Channel.ScriptDelete = new string[]{
							"DELETEROW | TpdbItems | ID = $ID ",
							// löscht die Übersetzung aus TidxTexts
							"SQL | DELETE * FROM TidxTexts WHERE ID = $TextID | Null-Transact",
							"SQL | DELETE * FROM TpdbConnections WHERE ItemID = $ID | Null-Transact",
							"SQL | DELETE * FROM TpdbSimulation WHERE ItemID = $ID | Null-Transact"};
							schemaFor_Channel.Table = elements;
							// For Intern nodes the fixed name "INTERN" and device ID "0" are used;
							// otherwise both come from the node's Name and ID parameters.
							if (node.NodeType == NodeTypes.Intern)
							{
								_parentScriptEngine.SetParameterValue("@ChannelName", "INTERN");
							}
							else
							{
								_parentScriptEngine.SetParameterValue("@ChannelName", (string)node.DBParameters["Name"].Value);
							}
							// @DataPage carries the script table itself, which DATAPAGESCRIPT
							// below runs against the rows in elements.
							_parentScriptEngine.SetParameterValue("@DataPage", schemaFor_Channel);
							if (node.NodeType == NodeTypes.Intern)
							{
								_parentScriptEngine.SetParameterValue("@DeviceID", "0");
							}
							else
							{
								_parentScriptEngine.SetParameterValue("@DeviceID", (node.DBParameters["ID"].Value).ToString());
							}
							// READSCHEMA queries TpdbItems with ID = 0 into @Schema, the name that
							// INSERTROW and UPDATEROW refer to.
							_parentScriptEngine.Command(new string[]{
							"READSCHEMA | Select * FROM TpdbItems WHERE ID = 0 | @Schema ",
							"DATAPAGESCRIPT | @DataPage"});
							break;
						}
					case NodeTypes.Group:
					case NodeTypes.OutItems:
						{
							// Insert/Update/Delete Into the MainTable-Schema
							ScriptDataTable schemaFor_GroupItems = new ScriptDataTable();
							// Group and out-item lists only edit existing items: the add and
							// delete scripts are empty, so added or deleted rows get no script
							// commands here.
							schemaFor_GroupItems.ScriptAddNew = new string[0];
							// @ChannelName is looked up per row from TpdbDevices by $DeviceID,
							// unioned with a row named INTERN, instead of being set from the node;
							// the text branches create, delete or update the text in the single
							// DevelopmentLCID column depending on $TextID and $LanguageText.
							schemaFor_GroupItems.ScriptUpdate = new string[]{
							"UPDATEROW | TpdbItems | @Schema | ID, DeviceID |  Name | $TpdbItems.Name | ID = $ID",
							"SQLScalar | SELECT 'INTERN' AS Name, 2147483648 AS ID FROM TpdbDevices UNION SELECT Name, ID FROM TpdbDevices WHERE ID = $DeviceID  ORDER BY ID ASC | @ChannelName ",
							"SQL | Update TpdbConnections SET GroupID = $GroupID  WHERE ItemID = $ID ",
							"IF | $TextID  | <> | 0 | 5",
							"IF | $LanguageText | = | | 4",
							"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -3 AND ParentID = 0 | @TextGroupID ",
							"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + _parentScriptEngine.DevelopmentLCID + " , ParamNames ) VALUES (@TextGroupID , '@ChannelName' & '.' &  '$TpdbItems.Name' , '$LanguageText' , '$ParamNames' ) | @NewTextID ",
							"SQL | UPDATE TpdbItems SET TpdbItems.TextID = @NewTextID WHERE TpdbItems.ID = $ID ",
							"SETROWVALUE | TextID | @NewTextID ",
							"IF | $TextID  | = | 0 | 6",
							"IF | $LanguageText | <> | | 3",
							"SQL | DELETE * FROM TidxTexts WHERE ID = $TextID | null-transact ",
							"SQL | UPDATE TpdbItems SET TpdbItems.TextID = 0 WHERE TpdbItems.ID = $ID ",
							"SETROWVALUE | TextID | Default ",
							"IF | $LanguageText | = | | 2",
							"SQL | Update TidxTexts SET TidxTexts.Name = '@ChannelName' & '.' &  '$TpdbItems.Name' , TidxTexts." + _parentScriptEngine.DevelopmentLCID + " = '$LanguageText' , TidxTexts.ParamNames = '$ParamNames' WHERE ID = $TextID "};
							schemaFor_GroupItems.ScriptDelete = new string[0];
							schemaFor_GroupItems.Table = elements;
							_parentScriptEngine.SetParameterValue("@DataPage", schemaFor_GroupItems);
							_parentScriptEngine.Command(new string[]{
							"READSCHEMA | Select * FROM TpdbItems WHERE ID = 0 | @Schema ",
							"DATAPAGESCRIPT | @DataPage"});
							break;
						}
					case NodeTypes.Structure:
						{
							// Insert/Update/Delete Into the MainTable-Schema
							var helper = _parentScriptEngine.GetLocalizedTextsSQL_Helper();
							var helperInsertUpdate = helper.GetSQL_Insert();

							ScriptDataTable schemaFor_Structure = new ScriptDataTable();
							// Structure members are inserted into TpdbStructMembers under
							// @ParentID, the structure node's ID, with a text named from
							// @StructureName and the member name, following the same
							// create-and-link pattern as channel items.
							schemaFor_Structure.ScriptAddNew = new string[]{
							"INSERTROW | TpdbStructMembers | @Schema | @StructMemberID | ID | ParentID, Name | @ParentID , $TpdbStructMembers.Name ",
							"SETROWVALUE | ID | @StructMemberID ",
							"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -3 AND ParentID = 0 | @TextGroupID ",
							"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperInsertUpdate.Item1 + " , ParamNames, PlugInOptions ) VALUES (@TextGroupID , '@StructureName' & '.' &  '$TpdbStructMembers.Name' , " + helperInsertUpdate.Item2 + " , '$ParamNames' , '$PlugInOptions' ) | @NewTextID ",
							"SQL | UPDATE TpdbStructMembers SET TpdbStructMembers.TextID = @NewTextID WHERE TpdbStructMembers.ID = @StructMemberID ",
							"SETROWVALUE | TextID | @NewTextID "};
							schemaFor_Structure.ScriptUpdate = new string[]{
							"UPDATEROW | TpdbStructMembers | @Schema | ID | ParentID , Name | @ParentID , $TpdbStructMembers.Name | ID = $ID",
							"IF | $TextID  | <> | 0 | 5",
							"SQLScalar | SELECT ID FROM TidxGroups WHERE Type = -3 AND ParentID = 0 | @TextGroupID ",
							"SQL | INSERT INTO TidxTexts ( ParentID, Name, " + helperInsertUpdate.Item1 + " , ParamNames , PlugInOptions ) VALUES (@TextGroupID , '@StructureName' & '.' &  '$TpdbStructMembers.Name' , " + helperInsertUpdate.Item2 + " , '$ParamNames'  , '$PlugInOptions') | @NewTextID ",
							"SQL | UPDATE TpdbStructMembers SET TpdbStructMembers.TextID = @NewTextID WHERE TpdbStructMembers.ID = $ID ",
							"SETROWVALUE | TextID | @NewTextID ",
							"IF | $TextID  | <> | 0 | 1",
							"SQL | Update TidxTexts SET TidxTexts.Name = '@StructureName' & '.' &  '$TpdbStructMembers.Name' , " + helper.GetSQL_Update() + " , TidxTexts.ParamNames = '$ParamNames' , TidxTexts.PlugInOptions = '$PlugInOptions'  WHERE ID = $TextID "};
							// Deleting a member also removes its text row.
							schemaFor_Structure.ScriptDelete = new string[]{
							"DELETEROW | TpdbStructMembers | ID = $ID ",
							// löscht die Übersetzung aus TidxTexts
							"SQL | DELETE * FROM TidxTexts WHERE ID = $TextID | Null-Transact"};
							schemaFor_Structure.Table = elements;
							_parentScriptEngine.SetParameterValue("@StructureName", (string)node.DBParameters["Name"].Value);
							_parentScriptEngine.SetParameterValue("@DataPage", schemaFor_Structure);
							_parentScriptEngine.SetParameterValue("@ParentID", (node.DBParameters["ID"].Value).ToString());
							_parentScriptEngine.Command(new string[]{
							"READSCHEMA | Select * FROM TpdbStructMembers WHERE ID = 0 | @Schema ",
							"DATAPAGESCRIPT | @DataPage"});
							break;
						}
					case NodeTypes.UnitClassLD:
					case NodeTypes.UnitClassVD:
						{
							// The PlugInFlags muss in der Options Spalte gesetzt werden, bevor die Änderungen durchgeführt werden
							// weil während der Änderung die PlugInOptionQueue statt findet und die Flags benötigt
							_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                            // These node types are not in the earlier type list, so their plug-in
                            // flags are written here, and no DefaultMode or Options packing is
                            // done for them.
                            _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
							// Insert/Update/Delete Into the MainTable-Schema
							ScriptDataTable schemaFor_UnitClasses = new ScriptDataTable();
							// Units are inserted and updated with ParentID set to @UnitClassID,
							// the unit-class node's ID, and no text rows are involved.
							schemaFor_UnitClasses.ScriptAddNew = new string[]{
							"INSERTROW | TpdbUnits | @Schema | @UnitID | ID | ParentID | @UnitClassID ",
							"SETROWVALUE | ID | @UnitID "};
							schemaFor_UnitClasses.ScriptUpdate = new string[]{
							"UPDATEROW | TpdbUnits | @Schema | ID | ParentID | @UnitClassID | ID = $ID"};
							schemaFor_UnitClasses.ScriptDelete = new string[]{
							"DELETEROW | TpdbUnits | ID = $ID "};
							schemaFor_UnitClasses.Table = elements;
							_parentScriptEngine.SetParameterValue("@DataPage", schemaFor_UnitClasses);
							_parentScriptEngine.SetParameterValue("@UnitClassID", (node.DBParameters["ID"].Value).ToString());
							_parentScriptEngine.Command(new string[]{
							"READSCHEMA | Select * FROM TpdbUnits WHERE ID = 0 | @Schema ",
							"DATAPAGESCRIPT | @DataPage"});
							break;
						}
					case NodeTypes.PlcMappingOutItems:
						{
							// The unique-name helper is refreshed with the element table before
							// any script runs.
							this.adapterItemUniqueNamesHelper.Refresh(elements);
							
							// The PlugInFlags muss in der Options Spalte gesetzt werden, bevor die Änderungen durchgeführt werden
							// weil während der Änderung die PlugInOptionQueue statt findet und die Flags benötigt
							_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                            _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
							// Insert/Update/Delete Into the MainTable-Schema
							ScriptDataTable schemaForAdaptorOuts = new ScriptDataTable();
							schemaForAdaptorOuts.ScriptAddNew = new string[]{
							"INSERTROW | TpdbMappingOuts | @Schema | @ID | ID | ParentID | @MappingGroupID ",
							"SETROWVALUE | ID | @ID ",
							"CROSSTABLE | INSERT INTO TpdbMappingItems (OutID, StateID, Item) VALUES ( $ID , <ColumnValueSplitFilter>, '<Field>' ) | TpdbMappingItems. "};
							// An update deletes all TpdbMappingItems rows of the out and reinserts
							// them through CROSSTABLE, so the item rows follow the current editor
							// row; deletion removes the out together with its items.
							schemaForAdaptorOuts.ScriptUpdate = new string[]{
							"UPDATEROW | TpdbMappingOuts | @Schema | ID | ParentID  | @MappingGroupID | ID = $ID",
							"SQL | DELETE * FROM TpdbMappingItems WHERE OutID = $ID | null-transact ", // Update and Delete done this Way
							"CROSSTABLE | INSERT INTO TpdbMappingItems (OutID, StateID, Item) VALUES ( $ID , <ColumnValueSplitFilter>, '<Field>' ) | TpdbMappingItems. "};
							schemaForAdaptorOuts.ScriptDelete = new string[]{
							"DELETEROW | TpdbMappingOuts | ID = $ID ",
							"SQL | DELETE * FROM TpdbMappingItems WHERE OutID = $ID | null-transact "};
							schemaForAdaptorOuts.Table = elements;
							_parentScriptEngine.SetParameterValue("@DataPage", schemaForAdaptorOuts);
							// The mapping group's ID is passed as the raw value, not as a string
							// as in the device, structure and unit-class cases.
							_parentScriptEngine.SetParameterValue("@MappingGroupID", node.DBParameters["ID"].Value);
							_parentScriptEngine.Command(new string[]{
							"READSCHEMA | Select * FROM TpdbMappingOuts WHERE ID = 0 | @Schema ",
							"DATAPAGESCRIPT | @DataPage"});
							break;
						}

					case NodeTypes.MultiplexerOutItems:
						{
							// The PlugInFlags muss in der Options Spalte gesetzt werden, bevor die Änderungen durchgeführt werden
							// weil während der Änderung die PlugInOptionQueue statt findet und die Flags benötigt
							_parentScriptEngine.PlugInHelper.SetPlugInFlagsToOptions(node, elements);
                            _parentScriptEngine.SetPlugInDataTableSourceProjects(elements);
							// Insert/Update/Delete Into the MainTable-Schema
							ScriptDataTable schemaFor_Multiplexer = new ScriptDataTable();
							// Multiplexer outs follow the mapping pattern with TpdbMultiplexOuts
							// and TpdbMultiplexItems, parented by @MultiplexID.
							schemaFor_Multiplexer.ScriptAddNew = new string[]{
							"INSERTROW | TpdbMultiplexOuts | @Schema | @ID | ID | ParentID | @MultiplexID ",
							"SETROWVALUE | ID | @ID ",
							"CROSSTABLE | INSERT INTO TpdbMultiplexItems (OutID, StateID, Item) VALUES ( $ID , <ColumnValueSplitFilter>, '<Field>' ) | TpdbMultiplexItems. "};
							schemaFor_Multiplexer.ScriptUpdate = new string[]{
							"UPDATEROW | TpdbMultiplexOuts | @Schema | ID | ParentID  | @MultiplexID | ID = $ID",
							"SQL | DELETE * FROM TpdbMultiplexItems WHERE OutID = $ID | null-transact ", // Update and Delete done this Way
							"CROSSTABLE | INSERT INTO TpdbMultiplexItems (OutID, StateID, Item) VALUES ( $ID , <ColumnValueSplitFilter>, '<Field>' ) | TpdbMultiplexItems. "};
							schemaFor_Multiplexer.ScriptDelete = new string[]{
							"DELETEROW | TpdbMultiplexOuts | ID = $ID ",
							"SQL | DELETE * FROM TpdbMultiplexItems WHERE OutID = $ID | null-transact "};
							schemaFor_Multiplexer.Table = elements;
							_parentScriptEngine.SetParameterValue("@DataPage", schemaFor_Multiplexer);
							_parentScriptEngine.SetParameterValue("@MultiplexID", node.DBParameters["ID"].Value);
							_parentScriptEngine.Command(new string[]{
							"READSCHEMA | Select * FROM TpdbMultiplexOuts WHERE ID = 0 | @Schema ",
							"DATAPAGESCRIPT | @DataPage"});
							break;
						}
				}
			}
		}
		#endregion
		#region private methods

		/// <summary>
		/// Merges MessageFilter into BlobMode only when both columns hold values; if either is null
		/// or DBNull, the row is left unchanged.
		/// </summary>
		private void SetChannelMessageFilter(DataRow parameterRow)
		{
			if (parameterRow != null)
			{
				// This is the ChannelMessageFilter we have to insert into the Database.
				if (parameterRow["MessageFilter"] != null && parameterRow["MessageFilter"] != DBNull.Value)
				{
					if (parameterRow["BlobMode"] != null && parameterRow["BlobMode"] != DBNull.Value)
					{
						parameterRow["BlobMode"] = ChannelMessageFilterHelper.SetChannelMessageFilterinBlobMode((int)parameterRow["BlobMode"], (int)parameterRow["MessageFilter"]);
					}
				}
			}
		}
		/// <summary>
		/// Counterpart of the merge above: extracts the filter from a BlobMode value and returns 0
		/// when the value is null or DBNull.
		/// </summary>
		private int GetChannelMessageFilter(object blobMode)
		{
			if (blobMode != null && blobMode != DBNull.Value)
			{
				return ChannelMessageFilterHelper.GetChannelMessageFilterFromBlobMode((int)blobMode);
			}
			return 0;
		}
		#endregion

		/// <summary>
		/// Mapping OutElement Parameters
		/// </summary>
		private partial class AdapterItemUniqueNamesHelper
		{
			/// <summary>
			/// Holds OutItem names, built with the clipboard name of the adaptor element's Name
			/// entry.
			/// </summary>
			internal UniqueNamesHelper Item = new UniqueNamesHelper("OutItem", PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.Name.ClipboardName);
			/// <summary>
			/// Holds DefaultItem names, built with the clipboard name of the adaptor element's
			/// DefaultItem entry.
			/// </summary>
			internal UniqueNamesHelper DefaultItem = new UniqueNamesHelper("DefaultItem", PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.DefaultItem.ClipboardName);

			internal AdapterItemUniqueNamesHelper()
			{
			}

			/// <summary>
			/// Emptying both sets lets the next Init call reload them from the database.
			/// </summary>
			internal void Clear()
			{
				this.Item.Clear();
				this.DefaultItem.Clear();
			}

			internal void Init(ScriptEngineADONET scriptEngineADONET)
			{
				// Loads only when both sets are empty, so once either holds a name, later Init
				// calls do nothing until Clear is called.
				if (this.Item.Names.Count == 0 && this.DefaultItem.Names.Count == 0)
				{
					scriptEngineADONET.Reset();
					// Reads OutItem and DefaultItem from every TpdbMappingOuts row through a
					// DATAREADER command into @DataAdaptorOutsAll; if Command returns false, the
					// sets stay empty.
					string _SQLString = "SELECT TpdbMappingOuts.OutItem, TpdbMappingOuts.DefaultItem FROM TpdbMappingOuts";
					var scriptCommands = new string[]{"DATAREADER | " + _SQLString + " | @DataAdaptorOutsAll"};
					if (scriptEngineADONET.Command(scriptCommands))
					{
						// The result table is disposed once its names have been passed to both
						// sets.
						using (var _PropertyTable = (DataTable)scriptEngineADONET.GetParameterValue("@DataAdaptorOutsAll"))
						{
							foreach (DataRow row in _PropertyTable.Rows)
							{
								this.Item.TryToAdd((string)row["OutItem"], null);
								this.DefaultItem.TryToAdd((string)row["DefaultItem"], null);
							}
						}
					}
				}
			}
		}
	}
}
