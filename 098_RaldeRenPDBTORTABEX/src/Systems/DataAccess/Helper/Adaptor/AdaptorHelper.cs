/*
 * Keeps the variable adaptors of the data access system in step with their nodes in the project
 * tree and with the grid tables an editor shows for them. The outer helper receives the tree calls
 * (initial load, add, remove, and fetching or storing one adaptor or the whole group) and forwards
 * each one to the nested definition helper, together with the shared VariableAdaptors collection.
 * The nested helper builds editor tables with one row per adaptor and marks them unchanged, so
 * later edits show up as added, modified or deleted rows. It then writes those rows back into
 * adaptor objects and tree nodes. Node keys come from a counter shared by all instances. Each
 * change to the collection is mirrored into the system root's node tree, and node events are
 * raised where the caller asks for them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Adaptor
{
	internal class AdaptorHelper : GroupsHelper<DataAccessSystemHelper>
	{
		/// <summary>
		/// Counter shared by every instance of this helper. CreateNewViewNode appends it to
		/// "ItemAdaptor" and post-increments it, so keys run ItemAdaptor0, ItemAdaptor1 and so on
		/// for the life of the process, and a key is not reused after its node is removed.
		/// </summary>
		private static int keyIndexForViewNode;
		private DataAccessSystemHelper dataAccessSystemHelper;
		/// <summary>
		/// Nested helper that does the actual work; each override below delegates to it with the
		/// same VariableAdaptors collection.
		/// </summary>
		private GroupDefinitionHelper groupDefinitionHelper;

		internal AdaptorHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
		{
			this.dataAccessSystemHelper = dataAccessSystemHelper;
			groupDefinitionHelper = new GroupDefinitionHelper(dataAccessSystemHelper);
		}

		/// <summary>
		/// Builds one tree node per existing adaptor under the given parent, with withEvent false
		/// so loading raises no node-added events.
		/// </summary>
		internal override void Initialize(Node viewNodeParent)
		{
			foreach (VariableAdaptor variableAdaptor in dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors)
			{
				groupDefinitionHelper.AddViewNode(viewNodeParent, variableAdaptor, false);
			}
		}

		/// <summary>
		/// Adds a blank adaptor to the collection. AddDefinition gives it a generated default name
		/// and a "Default" state before its node is created, and no event is raised on this path.
		/// </summary>
		internal override Node CreateNewViewNode(Node viewNodeParent)
		{
			return groupDefinitionHelper.AddDefinition(viewNodeParent, dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors, new VariableAdaptor(), false);
		}

		/// <summary>
		/// Returns false when no adaptor in the collection carries the node's text as its name; no
		/// delete event is raised on this path.
		/// </summary>
		internal override Boolean RemoveViewNode(Node viewNodeDelete)
		{
			return groupDefinitionHelper.RemoveDefinition(viewNodeDelete, dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors, false);
		}

		/// <summary>
		/// Builds a one-row table for the adaptor behind the node. AcceptChanges turns the freshly
		/// loaded row into an unchanged row, so afterwards only the user's edits count as changes.
		/// EndInit closes the BeginInit opened in GetEditorTable.
		/// </summary>
		internal override EditorTable GetParameterForView(Node viewNode)
		{
			VariableAdaptor variableAdaptor = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as VariableAdaptor;
			EditorTable definition = groupDefinitionHelper.GetDefinition(viewNode, variableAdaptor);
			if (definition != null)
			{
				definition.ParentNode = viewNode;
				definition.AcceptChanges();
				definition.EndInit();
			}
			return definition;
		}

		internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
		{
			// Rows are matched by the "Name" column, which lets the helper report each modified
			// row's old and new name.
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
			// Only a single modified row is written back; with zero or several changed rows
			// nothing is stored and the table keeps its pending changes.
			if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
			{
				// ModifyDefinition searches the children of the node it is given, matching by
				// name, so the edited node's parent is fetched from the flat node map. A fresh
				// dictionary means no name swap can span separate calls.
				groupDefinitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors, editorTableHelper.ModifiedRows[0], new Dictionary<String, VariableAdaptor>());
				editorTable.AcceptChanges();
			}
		}

		/// <summary>
		/// Same load-then-accept sequence as GetParameterForView, but with one row per adaptor in
		/// collection order.
		/// </summary>
		internal override EditorTable GetGroupsForView(Node viewNode)
		{
			EditorTable definitions = groupDefinitionHelper.GetDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors);
			if (definitions != null)
			{
				definitions.ParentNode = viewNode;
				definitions.AcceptChanges();
				definitions.EndInit();
			}
			return definitions;
		}

		internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
		{
			// Removals run first and renames before additions, so a name freed by a deleted or
			// renamed row can be reused by a new or renamed one in the same edit.
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
			groupDefinitionHelper.RemoveDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors, editorTableHelper);
			groupDefinitionHelper.ModifyDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors, editorTableHelper);
			groupDefinitionHelper.AddDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors, editorTableHelper);
			// Marks the written rows as unchanged so the same edits are not applied again on the
			// next store.
			editorTable.AcceptChanges();
		}

		/// <summary>
		/// Maps VariableAdaptor objects to editor rows and tree nodes, and back, for the collection
		/// passed into each call.
		/// </summary>
		internal class GroupDefinitionHelper : GroupDefinitionHelper<DataAccessSystemHelper, VariableAdaptor, VariableAdaptorCollection>
		{
			private DataAccessSystemHelper dataAccessSystemHelper;
			/// <summary>
			/// Never added to any collection; serves only as the source of column defaults and of
			/// fallback values when a row lacks a cell.
			/// </summary>
			private VariableAdaptor variableAdaptorDefaultValues = new VariableAdaptor();

			internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
			{
				this.dataAccessSystemHelper = dataAccessSystemHelper;
			}

			/// <summary>
			/// Appends one row per adaptor in collection order; an empty collection yields a table
			/// with its columns but no rows.
			/// </summary>
			internal override EditorTable GetDefinitions(Node viewNode, VariableAdaptorCollection definitionParent)
			{
				EditorTable editorTable = GetEditorTable(viewNode);
				if (editorTable != null)
				{
					foreach (VariableAdaptor variableAdaptor in definitionParent)
					{
						CreateNewDataRow(editorTable, variableAdaptor);
					}
				}
				return editorTable;
			}

			/// <summary>
			/// Same as GetDefinitions but for a single adaptor, giving the one-row table used for
			/// the parameter view.
			/// </summary>
			internal override EditorTable GetDefinition(Node viewNode, VariableAdaptor definition)
			{
				EditorTable editorTable = GetEditorTable(viewNode);
				if (editorTable != null)
				{
					CreateNewDataRow(editorTable, definition);
				}
				return editorTable;
			}

			internal override void AddDefinitions(Node viewNodeParent, VariableAdaptorCollection definitionParent, EditorTableHelper editorTableHelper)
			{
				foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
				{
					VariableAdaptor definition = new VariableAdaptor();
					// A newly constructed adaptor is given a "Default" state before the row is
					// written, because WriteInObject copies the row's "Default" channels only into
					// an existing state of that name.
					if (definition.States.Count == 0)
					{
						definition.States.Add(new VariableAdaptorState
						{
							Name = "Default"
						});
					}
					WriteInObject(definition, dataRowInfo, null);
					// AddDefinition then sees a non-empty state list, so it leaves ActiveStateName
					// at the value WriteInObject set, which is the first state's name when it was
					// empty.
					AddDefinition(viewNodeParent, definitionParent, definition, true);
				}
			}

			internal override Node AddDefinition(Node viewNodeParent, VariableAdaptorCollection definitionParent, VariableAdaptor definition, Boolean withEvent = true)
			{
				if (definitionParent != null)
				{
					// An empty or null name is replaced by a default name built from the localized
					// "new" text and the names already in the collection.
					if (String.IsNullOrEmpty(definition.Name))
					{
						definition.Name = GetObjectDefaultName(definitionParent, dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.New"));
					}

					// An adaptor with no states gets a "Default" state that is also made active.
					if (definition.States.Count == 0)
					{
						definition.States.Add(new VariableAdaptorState
						{
							Name = "Default"
						});
						definition.ActiveStateName = "Default";
					}

					// The adaptor joins the collection before its node is built, so the collection
					// and the tree grow together; a null collection adds nothing and returns null.
					definitionParent.Add(definition);
					return AddViewNode(viewNodeParent, definition, withEvent);
				}
				else
				{
					return null;
				}
			}

			internal override void RemoveDefinitions(Node viewNodeParent, VariableAdaptorCollection definitionParent, EditorTableHelper editorTableHelper)
			{
				foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
				{
					// Each deleted row is resolved to its node by the row's name. When no node has
					// that name, RemoveDefinition gets null and returns false, so the row is
					// skipped.
					RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
				}
			}

			internal override Boolean RemoveDefinition(Node viewNodeDelete, VariableAdaptorCollection definitionParent, Boolean withEvent = true)
			{
				if (viewNodeDelete != null && definitionParent != null)
				{
					// The adaptor is found by the node's text, which the private ModifyDefinition
					// keeps equal to the adaptor name.
					VariableAdaptor variableAdaptor = definitionParent.GetNamedElement(viewNodeDelete.Text) as VariableAdaptor;
					if (variableAdaptor != null)
					{
						definitionParent.Remove(variableAdaptor);
						if (withEvent)
						{
							// Raised after the adaptor has left the collection but while its node
							// is still in the tree, so listeners can still reach the node by its
							// key.
							dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataAccess, viewNodeDelete.Key));
						}
						dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
						// The item helper's cache is cleared after every successful removal, and
						// not when the method returns false.
						dataAccessSystemHelper.adaptorItemHelper.ClearCacheData();
						return true;
					}
				}

				return false;
			}

			internal override void ModifyDefinitions(Node viewNodeParent, VariableAdaptorCollection definitionParent, EditorTableHelper editorTableHelper)
			{
				// Shared across all modified rows of one store so that a name swap between two
				// rows can be resolved; see ModifyDefinition below.
				Dictionary<String, VariableAdaptor> dummyNameDefintions = new Dictionary<String, VariableAdaptor>();
				foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
				{
					ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
				}
			}

			internal override void ModifyDefinition(Node viewNodeParent, VariableAdaptorCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<String, VariableAdaptor> dummyNameDefintions)
			{
				// A row whose old name matches no node is skipped.
				Node viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
				if (viewNode == null)
				{
					return;
				}

				Node viewNodeNew = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
				VariableAdaptor variableAdaptor = null;
				VariableAdaptor variableAdaptorNew = null;
				if (viewNode != null)
				{
					variableAdaptor = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as VariableAdaptor;
				}

				if (viewNodeNew != null)
				{
					variableAdaptorNew = definitionParent.GetNamedElement(dataRowInfoModified.Name) as VariableAdaptor;
				}

				// When the new name is already taken by another adaptor, that adaptor is parked
				// under a generated dummy name and recorded in the dictionary under its old name.
				// Example, swapping A and B: row 1 (A to B) parks adaptor B under a dummy name and
				// renames A to B. Row 2 (B to A) would now find the renamed adaptor A under the
				// name B. The dictionary entry for B instead redirects the row to the parked
				// adaptor and its node, which are then renamed to A.
				if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
				{
					if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
					{
						variableAdaptor = dummyNameDefintions[dataRowInfoModified.OldName];
						viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, variableAdaptor.Name, true);
						dummyNameDefintions.Remove(dataRowInfoModified.OldName);
					}
					if (variableAdaptorNew != null)
					{
						dummyNameDefintions.Add(variableAdaptorNew.Name, variableAdaptorNew);
						// The private overload also writes this row's other values into the parked
						// adaptor, using the dummy name in place of the row's name. When the
						// parked adaptor's own modified row is processed later, its values are
						// written again from that row.
						ModifyDefinition(variableAdaptorNew, viewNodeNew, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
					}
				}

				// Writes the row into the adaptor and renames its node; with an unchanged name
				// this only updates the other values.
				ModifyDefinition(variableAdaptor, viewNode, dataRowInfoModified, null);
			}

			internal override EditorTable GetEditorTable(Node viewNode)
			{
				EditorTable editorTable = new EditorTable();
				// BeginInit is paired with the EndInit that the outer helper calls after the rows
				// are loaded and accepted.
				editorTable.BeginInit();
				editorTable.Configuration = GetConfiguration(viewNode);

				if (viewNode.NodeType == NodeTypes.DAVariableAdaptor)
				{
					editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ItemadaptorNode";
				}
				editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Move | EditFunctions.Modify;
				editorTable.Symbol = "ItemAdapter";
				editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.Caption");
				editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.Caption");
				editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.New"), "Name");

				// A hidden auto-increment column is the primary key, so rows keep their identity
				// when their name is edited.
				editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
				editorTable.Columns.Add<String>("Name", variableAdaptorDefaultValues.Name, true);
				editorTable.Columns.Add<String>("DefaultValue", variableAdaptorDefaultValues.ActiveStateName);
				// Channels and States hold an array and a collection rather than text;
				// WriteInDataRow fills them for each row.
				editorTable.Columns.Add<String[]>("Channels", null);
				editorTable.Columns.Add<String>("DeactivatedChannels", "");
				editorTable.Columns.Add<StateCollection>("States", new StateCollection(-1));
				editorTable.Columns.Add<Boolean>("Enabled", variableAdaptorDefaultValues.Enabled);
				editorTable.Columns.Add<String>("Comment", variableAdaptorDefaultValues.Comment);

				return editorTable;
			}

			internal override ConfigurationDictionary GetConfiguration(Node viewNode)
			{
				ConfigurationDictionary configuration = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
				// Entries added as invisible stay out of the grid while their columns still travel
				// with each row; "DefaultValue" and "States" share one caption key.
				configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
				configuration.AddInvisibleConfigurationEntry("Channels");
				configuration.AddInvisibleConfigurationEntry("DeactivatedChannels");
				configuration.AddInvisibleConfigurationEntry("ID");
				configuration.AddInvisibleConfigurationEntry("DefaultValue", "ItemAdaptor.Parameter.DefaultValue");
				configuration.AddInvisibleConfigurationEntry("States", "ItemAdaptor.Parameter.DefaultValue");

				ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "ItemAdaptor.Parameter.Name");
				// Freezes the name column at index 1, and InvalidInputs supplies the inputs that a
				// variable adaptor name is checked against.
				configurationEntry.FrozenColumnIndex = 1;
				configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
					InvalidInputs.InvalidInputFileType.PDB,
					SystemTypes.DataAccess,
					NodeTypes.DAVariableAdaptor,
					false,
					configurationEntry.ClipboardName,
					-1);

				configurationEntry = configuration.AddVisibleConfigurationEntry("Switch", FieldType.UniqueNameMultipleSelectionBox, "ItemAdaptor.Parameter.Switch");
				configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
					dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType,
					MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Database,
					SystemTypes.DataAccess,
					NodeTypes.DAVariableAdaptor,
					false,
					configurationEntry.ClipboardName);

				// The switch selection entry is configured with an item filter and then hidden.
				configurationEntry.Visible = false;
				configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "ItemAdaptor.Parameter.Comment");
				configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Bool, "ItemAdaptor.Parameter.Enabled");

				return configuration;
			}

			internal override Node AddViewNode(Node viewNodeParent, VariableAdaptor definition, Boolean withEvent = true)
			{
				Node NewNode = CreateNewViewNode(viewNodeParent, definition);
				// The node is added to the system root before the added event fires, so listeners
				// can find it by its key.
				dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(NewNode);
				if (withEvent)
				{
					dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(NewNode.SystemType, NewNode.Key));
				}
				return NewNode;
			}

			internal override Node CreateNewViewNode(Node viewNodeParent, VariableAdaptor definition)
			{
				// The node's text is the adaptor name, which is how FindViewNodeByName and
				// RemoveDefinition later locate it. Its key comes from the shared counter, and it
				// refers to its parent by the parent's key.
				Node pdbNode = new Node
				(
					dataAccessSystemHelper.DataAccessSystem.SystemType,
					NodeTypes.DAVariableAdaptor,
					definition.Name,
					"ItemAdaptor" + (keyIndexForViewNode++).ToString(),
					viewNodeParent.Key
				)
				{
					Symbol = "ItemAdapter",
					SymbolSelected = "ItemAdapter",
					Functions = EditFunctions.Delete | EditFunctions.Move
				};

				// The stored name and hierarchical item key are refreshed by the private
				// ModifyDefinition whenever the adaptor is rewritten from a row.
				pdbNode.DBParameters.Add("Name", new DBParameter(definition.Name));
				pdbNode.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));
				pdbNode.ApplyChanges();

				return pdbNode;
			}

			internal override void CreateNewDataRow(EditorTable editorTable, VariableAdaptor definition)
			{
				DataRow dataRow = editorTable.NewRow();
				WriteInDataRow(definition, dataRow);
				editorTable.Rows.Add(dataRow);
			}

			internal override void WriteInDataRow(VariableAdaptor definition, DataRow dataRow)
			{
				if (definition != null && dataRow != null)
				{
					dataRow["Name"] = definition.Name;
					dataRow["Comment"] = definition.Comment;
					dataRow["Enabled"] = definition.Enabled;
					// Each state becomes an entry with value 0, its name and its deactivated
					// channels joined by ";". For example, {"C1","C2"} gives "C1;C2", and a null
					// or empty array gives "".
					StateCollection states = new StateCollection(-1);

					foreach (VariableAdaptorState variableAdaptorState in definition.States)
					{
						String deactivatedChannelsString = "";
						if (variableAdaptorState.DeactivatedChannelNames != null && variableAdaptorState.DeactivatedChannelNames.Length > 0)
						{
							deactivatedChannelsString = String.Join(";", variableAdaptorState.DeactivatedChannelNames);
						}
						states.Add(0, variableAdaptorState.Name, deactivatedChannelsString);
					}
					dataRow["States"] = states;

					// Each row lists the same channel names: all channels of the variable system
					// except those of the variable manager and timer manager types.
					List<String> channelNames = new List<String>();
					foreach (RaldeRen.ProjectFileModel.Channel channel in dataAccessSystemHelper.NewPdbVariableSystem.Channels)
					{
						if (channel.ChannelType != ChannelType.VariableManager && channel.ChannelType != ChannelType.TimerManager)
						{
							channelNames.Add(channel.Name);
						}
					}

					dataRow["Channels"] = channelNames.ToArray();
				}
			}

			internal override void WriteInObject(VariableAdaptor definition, DataRowInfo dataRowInfo, Object dummyName)
			{
				if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
				{
					// A dummy name overrides the row's name; ModifyDefinition passes one only when
					// parking an adaptor whose name another row is taking.
					if (dummyName != null)
					{
						definition.Name = (String)dummyName;
					}
					else if (definition.Name != (String)dataRowInfo.GetValue("Name", variableAdaptorDefaultValues.Name))
					{
						definition.Name = (String)dataRowInfo.GetValue("Name", "");
					}

					// Missing cells fall back to the values of a freshly constructed adaptor.
					definition.Comment = (String)dataRowInfo.GetValue("Comment", variableAdaptorDefaultValues.Comment);
					definition.Enabled = (Boolean)dataRowInfo.GetValue("Enabled", variableAdaptorDefaultValues.Enabled);

					StateCollection states = (StateCollection)dataRowInfo.GetValue("States", variableAdaptorDefaultValues.States);
					// Only changes to switch-type states are applied below. A null result means
					// there are none, and then the loop and ClearDeletedStates are skipped.
					DataTable changes = states.GetChanges(StateCollection.StateType.Switch);

					String deactivatedChannels = "";
					// The "Default" state's channels are always written back, before the change
					// list, because edits to it may not show up as switch changes; this is
					// skipped when the adaptor itself no longer has a state named "Default".
					if (states["Default"] != null)
					{
						deactivatedChannels = states["Default"].DeactivatedChannelsString;
					}

					VariableAdaptorState defaultState = definition.States["Default"];
					// Split drops empty parts, so "C1;;C2" gives {"C1","C2"}; an empty string sets
					// the list to null instead of an empty array.
					if (defaultState != null && deactivatedChannels.Length > 0)
					{
						defaultState.DeactivatedChannelNames = deactivatedChannels.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					}
					else if (defaultState != null)
					{
						defaultState.DeactivatedChannelNames = null;
					}

					if (changes != null)
					{
						foreach (DataRow row in changes.Rows)
						{
							String deactivatedChannelsInMemory = "";
							switch (row.RowState)
							{
								case DataRowState.Deleted:
									// A deleted row's current values cannot be read, so its
									// original switch name is used. The state is removed from the
									// adaptor and from each item that refers to it.
									String switchTobeDeleted = (String)row["Switch", DataRowVersion.Original];
									definition.States.RemoveNamedElement(switchTobeDeleted);
									foreach (VariableAdaptorItem adaptorItem in definition.Items)
									{
										if (adaptorItem.States.Contains(switchTobeDeleted))
										{
											adaptorItem.States.RemoveNamedElement(switchTobeDeleted);
										}
									}
									break;
								case DataRowState.Added:
									VariableAdaptorState variableAdaptorState = new VariableAdaptorState
									{
										Name = (String)row["Switch"]
									};
									// A DBNull channel cell counts as no deactivated channels.
									deactivatedChannelsInMemory = row["DeactivatedChannels"] == DBNull.Value ? "" : (String)row["DeactivatedChannels"];
									if (deactivatedChannelsInMemory.Length > 0)
									{
										variableAdaptorState.DeactivatedChannelNames = deactivatedChannelsInMemory.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
									}

									// A switch whose name the adaptor already has is not added a
									// second time.
									if (!definition.States.Contains(variableAdaptorState.Name))
									{
										definition.States.Add(variableAdaptorState);
									}

									// In the edited collection, the entry named by the row's Value
									// is replaced by a new entry with value 0, that name and the
									// row's channel string. If no entry has that name, nothing is
									// replaced.
									MelveLor.PDB.Collections.State stateTobeDeleted = states[row.GetValueTyped<String>("Value", String.Empty)];
									if (stateTobeDeleted != null)
									{
										states.Remove(stateTobeDeleted);
										states.Add(0, Convert.ToString(row["Value"]), deactivatedChannelsInMemory);
									}
									break;
								case DataRowState.Modified:
									String modifiedSwitchOld = (String)row["Switch", DataRowVersion.Original];
									String modifiedSwitch = (String)row["Switch"];
									deactivatedChannelsInMemory = row["DeactivatedChannels"] == DBNull.Value ? "" : (String)row["DeactivatedChannels"];
									if (deactivatedChannelsInMemory.Length > 0)
									{
										// The state is looked up by its original name, since the
										// rename below has not been applied yet.
										definition.States[modifiedSwitchOld].DeactivatedChannelNames = deactivatedChannelsInMemory.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
									}
									else
									{
										definition.States[modifiedSwitchOld].DeactivatedChannelNames = null;
									}

									// A rename is carried to each item that references the old
									// state name, so those items stay linked to the renamed state.
									if (definition.States[modifiedSwitchOld].Name != modifiedSwitch)
									{
										definition.States[modifiedSwitchOld].Name = modifiedSwitch;
										foreach (VariableAdaptorItem variableAdaptorItem in definition.Items)
										{
											if (variableAdaptorItem.States.Contains(modifiedSwitchOld))
											{
												variableAdaptorItem.States[modifiedSwitchOld].StateName = modifiedSwitch;
											}
										}
									}
									break;
							}
						}
						// Runs once, after all changes in the list are applied.
						states.ClearDeletedStates();
					}

					// Keeps the active state in line with the list. With no states the name is
					// cleared, so "Default" becomes null; with states but no active name, the
					// first state is selected.
					if (definition.States.Count == 0 && !String.IsNullOrEmpty(definition.ActiveStateName))
					{
						definition.ActiveStateName = null;
					}
					else
					{
						if (definition.States.Count > 0 && String.IsNullOrEmpty(definition.ActiveStateName))
						{
							definition.ActiveStateName = definition.States[0].Name;
						}
					}
				}
			}

			internal override String GetObjectDefaultName(VariableAdaptorCollection definitionParent, String defaultPrefix)
			{
				return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
			}

			/// <summary>
			/// Applies one row to an adaptor and its node: the node's text and both stored
			/// parameters follow the adaptor's new name and key, and then an update event is raised
			/// with the node's key.
			/// </summary>
			private void ModifyDefinition(VariableAdaptor newPdbVariableAdaptor, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, Object dummyName)
			{
				WriteInObject(newPdbVariableAdaptor, dataRowInfoModified, dummyName);
				// Keeping the node text equal to the adaptor name is what lets later lookups by
				// name find this node.
				viewNodeEdit.Text = newPdbVariableAdaptor.Name;
				viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbVariableAdaptor.Name);
				viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbVariableAdaptor.GetHierarchicalItemKey());
				viewNodeEdit.ApplyChanges();
				dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataAccess, viewNodeEdit.Key));
			}
		}
	}
}
