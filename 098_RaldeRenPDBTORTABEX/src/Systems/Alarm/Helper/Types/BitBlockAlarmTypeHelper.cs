/*
 * Connects the alarm system's bit block alarm types to the project view. The outer helper takes
 * view-level requests (load nodes, create, delete, read and write editor tables) and passes each
 * one to the nested GroupDefinitionHelper, which works on the BitBlockAlarmTypes collection of
 * NewPdAlarmSystem. A change is mirrored in several places: the collection, the view nodes under
 * SystemRoot, the alarm text nodes, the language system's localized texts and keys, and the alarm
 * references to the type name. Editor tables are built between BeginInit and EndInit, filled one
 * row per definition, then accepted, so only the user's later edits appear as added, modified or
 * deleted rows. A rename that hits an existing name parks the other definition under a dummy name,
 * kept in a dictionary shared by one batch of modified rows.
 */
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{

   /// <summary>
   /// Manages read and write access to the bit blocks of an alarm system
   /// </summary>
   internal class BitBlockAlarmTypeHelper : GroupsHelper<AlarmSystemHelper>
   {
      /// <summary>
      /// Shared by every instance, because it is static. Each CreateNewViewNode call takes the
      /// current value and then increments it, so successive calls produce different keys such as
      /// BitBlockAlarmType0 and then BitBlockAlarmType1.
      /// </summary>
      private static int keyIndexForViewNode = 0;

      /// <summary>
      /// Same object that is passed to the base class. It gives access to NewPdAlarmSystem,
      /// AlarmSystem, ResTexts and the language system.
      /// </summary>
      private AlarmSystemHelper alarmSystemHelper;
      /// <summary>
      /// Receives every operation of the outer helper. The outer class holds no definition logic of
      /// its own.
      /// </summary>
      private GroupDefinitionHelper groupDefinitionHelper;




      /// <summary>
      /// Initializes a new instance of the <see cref="BitBlockAlarmTypeHelper" /> class.
      /// </summary>
      /// <param name="alarmSystemHelper">The alarm system helper.</param>
      internal BitBlockAlarmTypeHelper(AlarmSystemHelper alarmSystemHelper)
         : base(alarmSystemHelper)
      {
         this.alarmSystemHelper = alarmSystemHelper;
         // Built once per outer helper and bound to the same alarm system helper, so both classes
         // work on the same collections and node tree.
         this.groupDefinitionHelper = new GroupDefinitionHelper(this.alarmSystemHelper);
      }

      /// <summary>
      /// Initializes the specified view node parent.
      /// </summary>
      /// <param name="viewNodeParent">The view node parent.</param>
      internal override void Initialize(MelveLor.PDB.Node viewNodeParent)
      {
         // Loads existing definitions into the view, so it should run once for an empty parent
         // node. Running it again would add a second set of nodes with new keys.
         foreach (BitBlockAlarmType bitBlockAlarm in this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes)
         {
            // withEvent is false, so OnAfterNodeAdded is not raised for nodes that already existed
            // when the view was built.
            this.groupDefinitionHelper.AddViewNode(viewNodeParent, bitBlockAlarm, false);
         }
      }

      /// <summary>
      /// Creates the new view node.
      /// </summary>
      /// <param name="viewNodeParent">The view node parent.</param>
      /// <returns>The new created view node.</returns>
      internal override Node CreateNewViewNode(Node viewNodeParent)
      {
         // Adds a BitBlockAlarmType with default values. Its Name is empty, so AddDefinition gives
         // it a generated default name before it goes into the collection. Returns null only when
         // the collection is null.
         return this.groupDefinitionHelper.AddDefinition(viewNodeParent, this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, new BitBlockAlarmType(), false);
      }

      /// <summary>
      /// Removes the given view node.
      /// </summary>
      /// <param name="viewNodeDelete">The view node to delete.</param>
      /// <returns>True when removing of view node has been successful.</returns>
      internal override bool RemoveViewNode(Node viewNodeDelete)
      {
         // false suppresses the OnBeforeNodeDeleted event for this single-node delete. The batch
         // path through RemoveDefinitions passes true.
         return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, false);
      }

      /// <summary>
      /// Gets the parameters for the given view node.
      /// </summary>
      /// <param name="viewNode">The view node.</param>
      /// <returns>The parameters of the object for the given view node as EditorTable.</returns>
      internal override EditorTable GetParameterForView(Node viewNode)
      {
         // The definition is found from the view node's database parameters, not from its text.
         // The as-cast yields null if the item is not a BitBlockAlarmType. GetDefinition then
         // passes that null on to WriteInDataRow, which skips null input and leaves the added
         // row's cells unset.
         BitBlockAlarmType pdBitBlockAlarm = GlobalFunctions.GetHierarchicalItemFromViewNode(this.alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as BitBlockAlarmType;
         EditorTable editorTable = this.groupDefinitionHelper.GetDefinition(viewNode, pdBitBlockAlarm);
         if (editorTable != null)
         {
            // ParentNode ties the table back to the node it describes. AcceptChanges marks the
            // filled row as unchanged. EndInit closes the BeginInit opened in GetEditorTable.
            editorTable.ParentNode = viewNode;
            editorTable.AcceptChanges();
            editorTable.EndInit();
         }
         return editorTable;
      }

      /// <summary>
      /// Sets the parameters from the data of the view node and the given data table.
      /// </summary>
      /// <param name="viewNode">The view node.</param>
      /// <param name="editorTable">The data table with the definitions to set.</param>
      internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
      {
         // The helper compares table rows by the "Name" column. That is how OldName and Name are
         // available for a renamed row.
         EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
         // A single-definition table holds one row, so only exactly one modified row is applied.
         // Zero or several modified rows leave the definition and the table's pending changes as
         // they are.
         if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
         {
            // ModifyDefinition searches the children of the node it is given, so the parent of
            // viewNode is fetched from FlatNodes. A new, empty dummy-name dictionary is enough
            // because only one row is changed.
            this.groupDefinitionHelper.ModifyDefinition(this.alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[viewNode.ParentKey], this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, editorTableHelper.ModifiedRows[0], new Dictionary<string, BitBlockAlarmType>());
            // Marks the applied edit as accepted, so it is not seen as modified again next time.
            editorTable.AcceptChanges();
         }
      }

      /// <summary>
      /// Gets the groups for the given view node.
      /// </summary>
      /// <param name="viewNode">The ProjectView node of the parent object.</param>
      /// <returns>
      /// The available groups for the parent object, as EditorTable.
      /// </returns>
      internal override EditorTable GetGroupsForView(Node viewNode)
      {
         // One row per definition, in collection order. The RowUp and RowDown functions of the
         // table work on this order.
         EditorTable editorTable = this.groupDefinitionHelper.GetDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes);
         if (editorTable != null)
         {
            editorTable.ParentNode = viewNode;
            editorTable.AcceptChanges();
            editorTable.EndInit();
         }
         return editorTable;
      }

      /// <summary>
      /// Sets the groups from the data of the ProjectView node and the given data table.
      /// </summary>
      /// <param name="viewNode">The ProjectView node of the parent object.</param>
      /// <param name="editorTable">Table with the new groups.</param>
      internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
      {
         // Sorts the table's pending changes into added, modified and deleted rows, matched by
         // "Name". Each of the three calls below handles one of these lists.
         EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
         // The order matters. Deletions run first so that their names are free, then
         // modifications, then additions, so an added row can take a name that a rename freed.
         this.groupDefinitionHelper.RemoveDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, editorTableHelper);
         this.groupDefinitionHelper.ModifyDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, editorTableHelper);
         this.groupDefinitionHelper.AddDefinitions(viewNode, this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes, editorTableHelper);
         // Runs only after all three passes, so the helper's lists of row changes stay valid while
         // the passes run.
         editorTable.AcceptChanges();
      }


      /// <summary>
      /// Works on single BitBlockAlarmType definitions. It reads and writes them to table rows,
      /// keeps their view nodes in step, and carries name changes into localized texts, language
      /// keys and alarm type references.
      /// </summary>
      internal class GroupDefinitionHelper : GroupDefinitionHelper<AlarmSystemHelper, BitBlockAlarmType, BitBlockAlarmTypeCollection>
      {
         private AlarmSystemHelper alarmSystemHelper;
         private ModeHelper modeHelper;
         /// <summary>
         /// A fresh instance used only for its default property values. These supply column
         /// defaults in GetEditorTable and fallbacks when a row lacks a value in WriteInObject.
         /// </summary>
         private BitBlockAlarmType bitBlockAlarmTypeDefaultValues = new BitBlockAlarmType();



         internal GroupDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
            : base(alarmSystemHelper)
         {
            this.alarmSystemHelper = alarmSystemHelper;
            // Converts between the alarm type's mode enums and the integer values held in the
            // combo columns. It also writes the two parameter columns.
            this.modeHelper = new ModeHelper(alarmSystemHelper);
         }



         internal override EditorTable GetDefinitions(Node viewNode, BitBlockAlarmTypeCollection definitionParent)
         {
            // GetEditorTable always returns a new table, so the null check passes and each
            // definition gets one row.
            EditorTable editorTable = GetEditorTable(viewNode);
            if (editorTable != null)
            {
               foreach (BitBlockAlarmType pdBitBlockAlarm in definitionParent)
               {
                  CreateNewDataRow(editorTable, pdBitBlockAlarm);
               }
            }
            return editorTable;
         }

         internal override EditorTable GetDefinition(Node viewNode, BitBlockAlarmType definition)
         {
            EditorTable editorTable = GetEditorTable(viewNode);
            if (editorTable != null)
            {
               // Writes a row for exactly one definition. The caller finishes the table with
               // AcceptChanges and EndInit.
               CreateNewDataRow(editorTable, definition);
            }
            return editorTable;
         }

         internal override void AddDefinitions(Node viewNodeParent, BitBlockAlarmTypeCollection definitionParent, EditorTableHelper editorTableHelper)
         {
            foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
            {
               // Each added row becomes a fresh definition. WriteInObject fills it from the row
               // with no dummy name, and then AddDefinition inserts it and raises the add event.
               BitBlockAlarmType pdBitBlockAlarm = new BitBlockAlarmType();
               WriteInObject(pdBitBlockAlarm, dataRowInfo, null);
               AddDefinition(viewNodeParent, definitionParent, pdBitBlockAlarm, true);
            }
         }

         internal override Node AddDefinition(Node viewNodeParent, BitBlockAlarmTypeCollection definitionParent, BitBlockAlarmType definition, bool withEvent)
         {
            if (definitionParent != null)
            {
               // A row or new object without a name gets a generated name.
               // GlobalFunctions.GetObjectDefaultName builds it from the localized
               // "BitBlockAlarmType.New" prefix and the existing collection.
               if (string.IsNullOrEmpty(definition.Name))
               {
                  definition.Name = GetObjectDefaultName(definitionParent, this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmType.New"));
               }

               // The definition must be in the collection before its text node and view node are
               // created. The view node records the hierarchical item key of the definition.
               definitionParent.Add(definition);

               // Creates the alarm text node that belongs to the new definition.
               this.alarmSystemHelper.AddBitBlockAlarmTextNode(definition, true);

               return AddViewNode(viewNodeParent, definition, withEvent);
            }
            // A null collection adds nothing, and the caller receives null in place of a view
            // node.
            return null;
         }

         internal override void RemoveDefinitions(Node viewNodeParent, BitBlockAlarmTypeCollection definitionParent, EditorTableHelper editorTableHelper)
         {
            foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
            {
               // Deleted rows are matched to view nodes by the name stored in the row. If no node
               // has that name, the lookup returns null and RemoveDefinition returns false for
               // that row.
               RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
            }
         }

         internal override bool RemoveDefinition(Node viewNodeDelete, BitBlockAlarmTypeCollection definitionParent, bool withEvent)
         {
            if (viewNodeDelete != null && definitionParent != null)
            {
               // The definition is matched by the node's current text. The node text and the
               // definition name therefore have to stay equal, which is what the private
               // ModifyDefinition keeps.
               BitBlockAlarmType pdBitBlockAlarm = definitionParent.GetNamedElement(viewNodeDelete.Text) as BitBlockAlarmType;
               if (pdBitBlockAlarm != null)
               {
                  // Removes the text node and the localized texts of each bit first, while the
                  // definition still has its name and its bits.
                  this.alarmSystemHelper.RemoveBitBlockAlarmTypeTextNode(pdBitBlockAlarm);
                  GlobalFunctions.RemoveLocalizedTexts(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, GetBitBlockAlarmTypeBitBlockAlarmLocalizableTexts(pdBitBlockAlarm));

                  definitionParent.Remove(pdBitBlockAlarm);

                  if (withEvent)
                  {
                     // Raised before RemoveSubNode, so listeners can still find the node by its
                     // key.
                     this.alarmSystemHelper.AlarmSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataPool, viewNodeDelete.Key));
                  }
                  this.alarmSystemHelper.AlarmSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                  // Removes references to the deleted type by name, after everything else has been
                  // removed.
                  this.alarmSystemHelper.AlarmSystem.RemoveAlarmTypeReferences(pdBitBlockAlarm.Name);

                  return true;
               }
            }
            // Returns false when the node or the collection is null, or when no definition has the
            // node's name.
            return false;
         }

         internal override void ModifyDefinitions(Node viewNodeParent, BitBlockAlarmTypeCollection definitionParent, EditorTableHelper editorTableHelper)
         {
            // Shared by every modified row of one batch. A definition moved to a dummy name by one
            // row is found here when a later row edits it under its old name.
            Dictionary<string, BitBlockAlarmType> dummyNameDefintions = new Dictionary<string, BitBlockAlarmType>();
            foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
            {
               ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
            }
         }

         /// <summary>
         /// Modifies the  from the PdbBitBlockAlarmType and the given ProjectView node.
         /// </summary>
         /// <param name="viewNodeParent">The view node parent.</param>
         /// <param name="definitionParent">The definition parent.</param>
         /// <param name="dataRowInfoModified">Modified row.</param>
         internal override void ModifyDefinition(Node viewNodeParent, BitBlockAlarmTypeCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, BitBlockAlarmType> dummyNameDefintions)
         {
            // The row's OldName is the name the user saw, so the edited node is looked up by that
            // name. A row whose node cannot be found is ignored.
            Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
            if (viewNodeEdit == null)
            {
               return;
            }

            // Check whether the new name is already existing
            Node viewNodeNewNameExisting = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
            // The rule for a conflict comes from GlobalFunctions.IsNameExisting. When it rejects
            // the row, nothing is changed for that row.
            if (GlobalFunctions.IsNameExisting(viewNodeNewNameExisting, viewNodeEdit, dataRowInfoModified))
            {
               // New name already existing -> error in table -> do nothing and exit
               return;
            }

            BitBlockAlarmType pdBitBlockAlarmEdit = null;
            BitBlockAlarmType pdBitBlockAlarmInsert = null;
            if (viewNodeEdit != null)
            {
               // Looked up by OldName, matching the node found above. If OldName is in
               // dummyNameDefintions, the lookup below replaces this result.
               pdBitBlockAlarmEdit = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as BitBlockAlarmType;
            }
            if (viewNodeNewNameExisting != null)
            {
               pdBitBlockAlarmInsert = definitionParent.GetNamedElement(dataRowInfoModified.Name) as BitBlockAlarmType;
            }


            /* Check whether the new name already exists (another definition with the new name),
             * if there exists another definition, the name has to be change to a dummy name for
             * modifying this definition.
             */
            if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
            {
               // Maybe the saved name is a dummy name
               // The modified name is changed again to the dummy name (only in dictionary)
               // (check of IsNameExisting and saving of failed).
               if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
               {
                  // Example of a swap, with rows A→B and then B→A, when IsNameExisting lets the
                  // first row through. On the first row, B is stored under key "B" and renamed to
                  // a dummy, and A becomes B. On the second row, the key "B" finds the original B,
                  // now under its dummy name.
                  pdBitBlockAlarmEdit = dummyNameDefintions[dataRowInfoModified.OldName];
                  // The node is found again by the definition's current name, which is the dummy.
                  // Searching by OldName would return the node that was just renamed to that name.
                  viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, pdBitBlockAlarmEdit.Name, true);
                  // Removed once used, so a later row with the same OldName goes back to a normal
                  // lookup.
                  dummyNameDefintions.Remove(dataRowInfoModified.OldName);
               }
               if (pdBitBlockAlarmInsert != null)
               {
                  // New name already existing. The name has to be resettet to a dummy name during
                  // the modification of the definition.

                  dummyNameDefintions.Add(pdBitBlockAlarmInsert.Name, pdBitBlockAlarmInsert);

                  // Only the name is set to the dummy name. The edited definition can then take
                  // the name in the final call without two definitions sharing it.
                  ModifyDefinition(pdBitBlockAlarmInsert, viewNodeNewNameExisting, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
               }
            }
            // Modify the data
            ModifyDefinition(pdBitBlockAlarmEdit, viewNodeEdit, dataRowInfoModified, null);
         }



         /// <summary>
         /// Used by GetDefinitions and GetDefinition. BeginInit stays open until those callers run
         /// EndInit after filling the table.
         /// </summary>
         internal override EditorTable GetEditorTable(Node viewNode)
         {
            EditorTable editorTable = new EditorTable();
            editorTable.BeginInit();
            editorTable.Configuration = GetConfiguration(viewNode);
            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode";
            editorTable.Functions = EditFunctions.Edit | EditFunctions.RowUp | EditFunctions.RowDown | EditFunctions.Security;
            editorTable.Symbol = "AlarmTypeBitBlock";
            editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmTypes.Caption");
            editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmType.Caption");
            editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmType.New"), "Name");

            // The hidden auto-increment column is the primary key. Rows therefore stay distinct
            // even while two of them hold the same Name during editing.
            editorTable.PrimaryKey = new DataColumn[]
            {
               editorTable.Columns.AddAutoIncrement("UniqueDataRow")
            };

            // The column names here must match the keys in GetConfiguration, WriteInDataRow and
            // WriteInObject. The default of each column comes from a default BitBlockAlarmType or,
            // for modes, from modeHelper.
            editorTable.Columns.Add("Name", bitBlockAlarmTypeDefaultValues.Name, true);
            editorTable.Columns.Add("Comment", bitBlockAlarmTypeDefaultValues.Comment, false);
            editorTable.Columns.Add("AlarmClassMode", this.modeHelper.GetAlarmClassMode(this.bitBlockAlarmTypeDefaultValues.AlarmClassMode, 0), false);
            editorTable.Columns.Add("TextMode", this.modeHelper.GetTextMode(this.bitBlockAlarmTypeDefaultValues.TextMode, 0), false);
            editorTable.Columns.Add("PriorityMode", this.modeHelper.GetPriorityMode(this.bitBlockAlarmTypeDefaultValues.PriorityMode, 0), false);
            editorTable.Columns.Add("AckVarMode", this.modeHelper.GetItemMode(this.bitBlockAlarmTypeDefaultValues.AcknowledgeVariableMode, 0), false);
            editorTable.Columns.Add("StateVarMode", this.modeHelper.GetItemMode(this.bitBlockAlarmTypeDefaultValues.StateVariableMode, 0), false);
            // The two parameter columns default to None. The modeHelper then fills them per row
            // from the definition.
            editorTable.Columns.Add("Param1Mode", this.modeHelper.GetParameter1Mode(AlarmTypeStringParameterMode.None, 0), false);
            editorTable.Columns.Add("Param2Mode", this.modeHelper.GetParameter2Mode(AlarmTypeValueParameterMode.None, 0), false);
            editorTable.Columns.Add("DefaultValue", this.bitBlockAlarmTypeDefaultValues.DefaultAssignment, false);

            return editorTable;
         }

         internal override ConfigurationDictionary GetConfiguration(Node viewNode)
         {
            ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.alarmSystemHelper.ResTexts);

            // Registered but hidden, so the key column exists without being shown to the user.
            configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");

            ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.STRING, "ValueAlarmType.Parameter.Name");
            // Keeps the Name column fixed in place while the user scrolls horizontally.
            configurationEntry.FrozenColumnIndex = 1;

            // InvalidInputs mit Filter zusammenstellen
            configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.MESSAGES, SystemTypes.DataPool, NodeTypes.DataPoolAlarmTypeBitBlock, false, configurationEntry.ClipboardName, -1);

            configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.STRING, "ValueAlarmType.Parameter.Comment");

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("AlarmClassMode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.AlarmClassMode");
            // Each mode column is a simple combo. Its choices come from modeHelper, so the integer
            // in a row maps to a list entry.
            configurationEntry.EnumerationValues = this.modeHelper.AlarmClassModes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("PriorityMode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.PriorityMode");
            configurationEntry.EnumerationValues = this.modeHelper.PriorityModes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("TextMode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.TextMode");
            configurationEntry.EnumerationValues = this.modeHelper.TextModes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("AckVarMode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.AcknowledgeItemMode");
            // The acknowledge and state variable columns use the same ItemModes list.
            configurationEntry.EnumerationValues = this.modeHelper.ItemModes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("StateVarMode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.StateItemMode");
            configurationEntry.EnumerationValues = this.modeHelper.ItemModes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Param1Mode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.Parameter1Mode");
            configurationEntry.EnumerationValues = this.modeHelper.Parameter1Modes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Param2Mode", FieldType.COMBO_SIMPLE, "ValueAlarmType.Parameter.Parameter2Mode");
            configurationEntry.EnumerationValues = this.modeHelper.Parameter2Modes;

            configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("DefaultValue", FieldType.STRING, "ValueAlarmType.Parameter.DefaultValue");
            // The column is named "DefaultValue" in the table, but "DefaultAssignment" is used as
            // its clipboard name, which matches the property it maps to.
            configurationEntry.ClipboardName = "DefaultAssignment";

            return configurationDictionary;
         }

         internal override Node AddViewNode(Node viewNodeParent, BitBlockAlarmType definition, bool withEvent)
         {
            // The node is created, added under SystemRoot, and then announced. When withEvent is
            // false, it is added without any event.
            Node viewNode = CreateNewViewNode(viewNodeParent, definition);
            this.alarmSystemHelper.AlarmSystem.SystemRoot.AddSubNode(viewNode);
            if (withEvent)
            {
               this.alarmSystemHelper.AlarmSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
            }
            return viewNode;
         }

         internal override Node CreateNewViewNode(Node viewNodeParent, BitBlockAlarmType definition)
         {
            SystemTypes systemType = this.alarmSystemHelper.AlarmSystem.SystemType;
            NodeTypes nodeType = NodeTypes.DataPoolAlarmTypeBitBlock;
            string text = definition.Name;
            // Keys come from the shared static counter, not from the definition name. Renaming a
            // definition therefore keeps its node key.
            string key = "BitBlockAlarmType" + (keyIndexForViewNode++).ToString();
            string parentKey = viewNodeParent.Key;
            var node = new Node(systemType, nodeType, text, key, parentKey)
            {
               Symbol = "AlarmTypeBitBlock",
               SymbolSelected = "AlarmTypeBitBlock",
               Functions = EditFunctions.Edit | EditFunctions.Security,
               DBParameters = {
                     { "Name", new DBParameter(definition.Name) },
                     { "HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()) }
                  }
            };
            // Commits the initial properties and parameters to the node before it is returned.
            node.ApplyChanges();
            return node;
         }

         internal override void CreateNewDataRow(EditorTable editorTable, BitBlockAlarmType definition)
         {
            // The row is filled before it is added, so it joins the table complete. AcceptChanges
            // later marks it as unchanged.
            var newRow = editorTable.NewRow();
            WriteInDataRow(definition, newRow);
            editorTable.Rows.Add(newRow);
         }

         internal override void WriteInDataRow(BitBlockAlarmType definition, DataRow dataRow)
         {
            // A null definition or row leaves the row's values as they are.
            if (definition != null && dataRow != null)
            {
               dataRow["Name"] = definition.Name;
               dataRow["Comment"] = definition.Comment;
               // Each mode enum is converted to the integer held in its combo column, with 0 as
               // the fallback. WriteInObject does the reverse.
               dataRow["AlarmClassMode"] = this.modeHelper.GetAlarmClassMode(definition.AlarmClassMode, 0);
               dataRow["TextMode"] = this.modeHelper.GetTextMode(definition.TextMode, 0);
               dataRow["PriorityMode"] = this.modeHelper.GetPriorityMode(definition.PriorityMode, 0);
               dataRow["AckVarMode"] = this.modeHelper.GetItemMode(definition.AcknowledgeVariableMode, 0);
               dataRow["StateVarMode"] = this.modeHelper.GetItemMode(definition.StateVariableMode, 0);
               // The parameter columns are written by modeHelper, which decides their values from
               // the definition.
               this.modeHelper.WriteParameter1InDataRow(definition, dataRow);
               this.modeHelper.WriteParameter2InDataRow(definition, dataRow);
               dataRow["DefaultValue"] = definition.DefaultAssignment;
            }
         }

         internal override void WriteInObject(BitBlockAlarmType definition, DataRowInfo dataRowInfo, object dummyName)
         {
            // With a null definition, row info or DataRow, nothing is written and no references
            // are changed.
            if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
            {
               Dictionary<BitBlockAlarm, string> oldBitBlockAlarmLocalizableTexts = null;
               string oldName = null;
               string newName = null;
               // A dummy name takes priority over the row's Name, for the definition moved aside
               // during a swap. Either kind of rename records the old and new names and captures
               // each bit's localizable text while the old name is still in place.
               if (dummyName != null)
               {
                  oldName = definition.Name;
                  newName = (string)dummyName;
                  oldBitBlockAlarmLocalizableTexts = GetBitBlockAlarmTypeOldVBitBlockAlarmLocalizableTexts(definition);
                  definition.Name = (string)dummyName;
               }
               else if (definition.Name != (string)dataRowInfo.GetValue("Name", this.bitBlockAlarmTypeDefaultValues.Name))
               {
                  oldName = definition.Name;
                  newName = dataRowInfo.Name;
                  oldBitBlockAlarmLocalizableTexts = GetBitBlockAlarmTypeOldVBitBlockAlarmLocalizableTexts(definition);
                  definition.Name = (string)dataRowInfo.GetValue("Name", "");
               }

               definition.Comment = (string)dataRowInfo.GetValue("Comment", this.bitBlockAlarmTypeDefaultValues.Comment);
               // A cell value that modeHelper cannot map falls back to the given None value. A
               // missing cell falls back to the default object's mode converted to its integer.
               definition.AlarmClassMode = this.modeHelper.GetAlarmClassMode((int)dataRowInfo.GetValue("AlarmClassMode", this.modeHelper.GetAlarmClassMode(this.bitBlockAlarmTypeDefaultValues.AlarmClassMode, 0)), AlarmClassMode.None);
               definition.TextMode = this.modeHelper.GetTextMode((int)dataRowInfo.GetValue("TextMode", this.modeHelper.GetTextMode(this.bitBlockAlarmTypeDefaultValues.TextMode, 0)), AlarmTypeStringParameterMode.None);
               definition.PriorityMode = this.modeHelper.GetPriorityMode((int)dataRowInfo.GetValue("PriorityMode", this.modeHelper.GetPriorityMode(this.bitBlockAlarmTypeDefaultValues.PriorityMode, 0)), AlarmTypeValueParameterMode.None);
               definition.AcknowledgeVariableMode = this.modeHelper.GetItemMode((int)dataRowInfo.GetValue("AckVarMode", this.modeHelper.GetItemMode(this.bitBlockAlarmTypeDefaultValues.AcknowledgeVariableMode, 0)), AlarmTypeStringParameterMode.None);
               definition.StateVariableMode = this.modeHelper.GetItemMode((int)dataRowInfo.GetValue("StateVarMode", this.modeHelper.GetItemMode(this.bitBlockAlarmTypeDefaultValues.StateVariableMode, 0)), AlarmTypeStringParameterMode.None);
               this.modeHelper.WriteParameter1ModeInObject(definition, dataRowInfo);
               this.modeHelper.WriteParameter2ModeInObject(definition, dataRowInfo);
               definition.DefaultAssignment = (string)dataRowInfo.GetValue("DefaultValue", this.bitBlockAlarmTypeDefaultValues.DefaultAssignment);

               // Moves each bit's language keys from its captured old localizable text to its
               // current one. When there was no rename, the dictionary is null and nothing is
               // renamed.
               SetBitBlockAlarmTypeNewBitBlockAlarmLocalizableTexts(definition, oldBitBlockAlarmLocalizableTexts);
               // Called after every write, renamed or not. Without a rename, oldName and newName
               // are both null.
               this.alarmSystemHelper.AlarmSystem.ChangeAlarmTypeReferences(oldName, newName);
            }
         }

         internal override string GetObjectDefaultName(BitBlockAlarmTypeCollection definitionParent, string defaultPrefix)
         {
            // Delegates to GlobalFunctions, which builds the name from the prefix and the existing
            // collection.
            return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
         }



         /// <summary>
         /// Applies one row to one definition and its view node. It then renames the matching
         /// language system node and raises OnAfterNodeUpdated. Passing a dummy name moves the
         /// definition aside instead of applying the row's name.
         /// </summary>
         private void ModifyDefinition(BitBlockAlarmType newPdbBitBlockAlarmType, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
         {
            // Save key (necessary for renaming in languagesystem)
            string oldBitBlockAlarmTypeHierarchicalItemKey = newPdbBitBlockAlarmType.GetHierarchicalItemKey();

            // write the values of the data row in the PdbBitBlockAlarmType
            WriteInObject(newPdbBitBlockAlarmType, dataRowInfoModified, dummyName);

            // set the ProjectView node text and hierarchical item key
            viewNodeEdit.Text = newPdbBitBlockAlarmType.Name;
            // Both parameters are rewritten from the definition, because CreateNewViewNode stored
            // the old name and key there.
            viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbBitBlockAlarmType.Name);
            viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbBitBlockAlarmType.GetHierarchicalItemKey());

            // update the ProjectView node
            viewNodeEdit.ApplyChanges();

            // Renames the language system's view node from the key saved before the write to the
            // key after it. The definition name is used for both name arguments.
            this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(
               oldBitBlockAlarmTypeHierarchicalItemKey,
               newPdbBitBlockAlarmType.GetHierarchicalItemKey(),
               newPdbBitBlockAlarmType.Name,
               newPdbBitBlockAlarmType.Name);

            // Raised last, after the definition, the node and the language system agree.
            this.alarmSystemHelper.AlarmSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataPool, viewNodeEdit.Key));
         }

         /// <summary>
         /// Records each bit's current localizable text, keyed by the bit. It must run before the
         /// name changes, so the matching setter can move language keys from these values.
         /// </summary>
         private Dictionary<BitBlockAlarm, string> GetBitBlockAlarmTypeOldVBitBlockAlarmLocalizableTexts(BitBlockAlarmType definition)
         {
            // An empty dictionary is returned for a null definition, so callers do not need a null
            // check.
            Dictionary<BitBlockAlarm, string> bitBlockAlarmLocalizableTexts = new Dictionary<BitBlockAlarm, string>();
            if (definition != null)
            {
               foreach (BitBlockAlarm pdBitBlockAlarm in definition.Bits)
               {
                  bitBlockAlarmLocalizableTexts.Add(pdBitBlockAlarm, pdBitBlockAlarm.LocalizableText);
               }
            }
            return bitBlockAlarmLocalizableTexts;
         }

         /// <summary>
         /// The same as the text snapshot above, but for each bit's LocalizableName.
         /// </summary>
         private Dictionary<BitBlockAlarm, string> GetBitBlockAlarmTypeOldVBitBlockAlarmLocalizableNames(BitBlockAlarmType definition)
         {
            Dictionary<BitBlockAlarm, string> bitBlockAlarmLocalizableTexts = new Dictionary<BitBlockAlarm, string>();
            if (definition != null)
            {
               foreach (BitBlockAlarm pdBitBlockAlarm in definition.Bits)
               {
                  bitBlockAlarmLocalizableTexts.Add(pdBitBlockAlarm, pdBitBlockAlarm.LocalizableName);
               }
            }
            return bitBlockAlarmLocalizableTexts;
         }

         /// <summary>
         /// Pairs with the name snapshot above. Only bits present in the snapshot are renamed, so
         /// bits added after the snapshot are left as they are.
         /// </summary>
         private void SetBitBlockAlarmTypeNewBitBlockAlarmLocalizableNames(BitBlockAlarmType definition, Dictionary<BitBlockAlarm, string> oldBitBlockAlarmLocalizableNames)
         {
            if (definition != null && oldBitBlockAlarmLocalizableNames != null)
            {
               foreach (BitBlockAlarm pdBitBlockAlarm in definition.Bits)
               {
                  if (oldBitBlockAlarmLocalizableNames.ContainsKey(pdBitBlockAlarm))
                  {
                     GlobalFunctions.RenameLanguageKeys(
                        this.alarmSystemHelper.NewPdbLanguageSystem.Languages,
                        oldBitBlockAlarmLocalizableNames[pdBitBlockAlarm],
                        pdBitBlockAlarm.LocalizableName);
                  }
               }
            }
         }

         /// <summary>
         /// Called from WriteInObject after a rename. Every bit present in the snapshot gets its
         /// language keys moved from the old text to the new one in each language of
         /// NewPdbLanguageSystem.
         /// </summary>
         private void SetBitBlockAlarmTypeNewBitBlockAlarmLocalizableTexts(BitBlockAlarmType definition, Dictionary<BitBlockAlarm, string> oldBitBlockAlarmLocalizableTexts)
         {
            if (definition != null && oldBitBlockAlarmLocalizableTexts != null)
            {
               foreach (BitBlockAlarm pdBitBlockAlarm in definition.Bits)
               {
                  if (oldBitBlockAlarmLocalizableTexts.ContainsKey(pdBitBlockAlarm))
                  {
                     GlobalFunctions.RenameLanguageKeys(
                        this.alarmSystemHelper.NewPdbLanguageSystem.Languages,
                        oldBitBlockAlarmLocalizableTexts[pdBitBlockAlarm],
                        pdBitBlockAlarm.LocalizableText);
                  }
               }
            }
         }

         /// <summary>
         /// Lists each bit's localizable name in the order of the bits. An empty list is returned
         /// for a null definition.
         /// </summary>
         private List<string> GetBitBlockAlarmTypeBitBlockAlarmLocalizableNames(BitBlockAlarmType definition)
         {
            List<string> bitBlockAlarmLocalizableNames = new List<string>();
            if (definition != null)
            {
               foreach (BitBlockAlarm pdBitBlockAlarm in definition.Bits)
               {
                  bitBlockAlarmLocalizableNames.Add(pdBitBlockAlarm.LocalizableName);
               }
            }
            return bitBlockAlarmLocalizableNames;
         }

         /// <summary>
         /// The list of each bit's localizable text that RemoveDefinition passes to
         /// RemoveLocalizedTexts. It must be built before the definition leaves the collection.
         /// </summary>
         private List<string> GetBitBlockAlarmTypeBitBlockAlarmLocalizableTexts(BitBlockAlarmType definition)
         {
            List<string> bitBlockAlarmLocalizableTexts = new List<string>();
            if (definition != null)
            {
               foreach (BitBlockAlarm pdBitBlockAlarm in definition.Bits)
               {
                  bitBlockAlarmLocalizableTexts.Add(pdBitBlockAlarm.LocalizableText);
               }
            }
            return bitBlockAlarmLocalizableTexts;
         }
      }
   }
}
