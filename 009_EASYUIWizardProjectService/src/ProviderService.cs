/*
 * Opens one project file twice, as a copy handle used as the read source and a paste handle that
 * receives every insert, update and delete, and wraps the project's variable, alarm, trend, user,
 * language, recipe, project and logging systems in small helpers. Bulk helpers read a collection
 * from the copy handle, collect the names of its entries in enumeration order, and pass names and
 * objects together to the paste handle's batch call, so the n-th name lines up with the n-th
 * object. Single-item helpers touch only the paste handle and use fixed names. Almost every helper
 * dereferences the paste field without a null check, so InitProvider must have opened a file
 * first. InitializeProjects runs a fixed sequence: delete earlier generated entries, save, then
 * insert a numerical alarm type, its alarm, an alarm group with alarms, and a structure with
 * members, saving between steps and closing both handles at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using RaldeRen.Provider;
using RaldeRen.Settings;
using RaldeRen.MWin.BaseType;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace EASY.UI.Wizard.ProjectService
{
    /// <summary>
    /// Exported under the IProviderService contract, so a MEF container builds it through the
    /// parameterless constructor; a host then calls InitProvider with a project path before
    /// anything else and CloseProvider when done. The private helpers can only be reached from
    /// inside the class, and the ones InitializeProjects calls are the ones that run in its fixed
    /// sequence.
    /// </summary>
    [Export(typeof(IProviderService))]
    public class ProviderService : IProviderService
    {
        #region Properties

        /// <summary>
        /// Read side of every bulk copy: the plural helpers take their collections and name lists
        /// from this handle and write them into the paste handle. InitProvider opens it from the
        /// same path as the paste handle, but as a separate IProject instance, and nothing in this
        /// class saves it.
        /// </summary>
        private IProject raldeRenProjectCopyProject = null;

        // Project for INserting and Deleting
        private IProject raldeRenProjectPasteProject = null;

        /// <summary>
        /// Name prefix for generated alarm groups: InsertRootAlarmGroup prepends it to a root name,
        /// InsertAlarmGroup uses it alone as a group name, and DeleteFASTAlarmGroups deletes groups
        /// whose names start with it. With root Press the group becomes LMH_AlarmGroupPress. The
        /// field is public and static, so a new value set by any caller changes both the names
        /// created and the delete filter for every instance at once.
        /// </summary>
        public static string AlarmGroupPrefix = "LMH_AlarmGroup";

        #endregion


        #region Constructor

        /// <summary>
        /// Lets MEF create the export; both project fields stay null until InitProvider opens a
        /// file.
        /// </summary>
        public ProviderService()
        {

        }

        #endregion

        List<AlarmGroup> alarmGroups = new List<AlarmGroup>();



        /// <summary>
        /// Returns the text of the DescriptionAttribute on the enum member equal to value, found by
        /// reflecting over the public static field the compiler emits for each enum member.
        /// Enum.GetName returns null when value equals no single declared member, for example a
        /// combination of flag bits that is not itself declared, and the method then returns null;
        /// it also returns null when the member carries no DescriptionAttribute. A null argument
        /// throws on GetType.
        /// </summary>
        string GetDescription(Enum value)
        {
            // Get the Description attribute value for the enum value
            Type type = value.GetType();

            string name = Enum.GetName(type, value);
            if (name != null)
            {
                // Attributes written on an enum member are attached to this field, so the field is
                // what must be inspected, not the enum type.
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    // The as-cast yields null instead of throwing when the member has no
                    // DescriptionAttribute.
                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Adds one multiplexer named TestMultiplexer, switched by the variable TestVariable, to
        /// the paste project. The other single-item multiplexer, state and item helpers all address
        /// their parent by this name, so they find nothing until this has run, and nothing again
        /// once UpdateMultiplexer has renamed it.
        /// </summary>
        private void InsertMultiplexer()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Multiplexer multiplexer = new Multiplexer();
            multiplexer.Name = "TestMultiplexer";
            multiplexer.SwitchVariable = "TestVariable";
            multiplexer.Comment = "Comment TestMultiplexer";

            variableSystem.InsertMultiplexer(multiplexer);
        }

        /// <summary>
        /// Copies every multiplexer of the copy project into the paste project in one batch, then
        /// overwrites the paste project's multiplexer configuration with the copy project's
        /// configuration object; the two steps are independent calls, and a failure in the first
        /// does not stop the second unless it throws.
        /// </summary>
        private void InsertMultiplexers()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            variableSystemPaste.InsertMultiplexers(multiplexers);

            MultiplexerConfig multiplexerConfig = variableSystemCopy.GetMultiplexerConfiguration();
            variableSystemPaste.UpdateMultiplexerConfiguration(multiplexerConfig);
        }

        /// <summary>
        /// Looks up TestMultiplexer on the paste side; the result is held in a local and neither
        /// returned nor changed.
        /// </summary>
        private void GetMultiplexer()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Multiplexer multiplexer = variableSystem.GetMultiplexer("TestMultiplexer");
        }

        /// <summary>
        /// Reads the paste side's full multiplexer list into a local without returning it.
        /// </summary>
        private void GetMultiplexers()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<Multiplexer> multiplexers = variableSystem.GetMultiplexers();
        }

        /// <summary>
        /// Replaces the multiplexer found under the old name TestMultiplexer with a new object, so
        /// the entry is renamed to TestMultiplexerUpdated and gets the new switch variable and
        /// comment. After a successful update the helpers that address TestMultiplexer by name no
        /// longer reach it. The boolean result stays in a local.
        /// </summary>
        private void UpdateMultiplexer()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Multiplexer multiplexer = new Multiplexer();
            multiplexer.Name = "TestMultiplexerUpdated";
            multiplexer.SwitchVariable = "TestVariableUpdated";
            multiplexer.Comment = "Comment TestMultiplexerUpdated";

            bool result = variableSystem.UpdateMultiplexer("TestMultiplexer", multiplexer);
        }

        /// <summary>
        /// Builds the list of old names in the same order the copy side's multiplexers are
        /// enumerated, then passes both to the paste side, so name n and multiplexer n line up;
        /// each multiplexer is looked up on the paste side by the name it has on the copy side. If
        /// GetMultiplexers returns a lazily evaluated sequence, the callee enumerates it again.
        /// </summary>
        private void UpdateMultiplexers()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            List<String> multiplexerNames = new List<string>();
            foreach (Multiplexer multiplexer in multiplexers)
                multiplexerNames.Add(multiplexer.Name);

            variableSystemPaste.UpdateMultiplexers(multiplexerNames, multiplexers);
        }

        /// <summary>
        /// Deletes the multiplexer under both its original and its renamed name, so the test entry
        /// is removed whether or not UpdateMultiplexer has run; one of the two calls has nothing to
        /// delete.
        /// </summary>
        private void DeleteMultiplexer()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            variableSystem.DeleteMultiplexer("TestMultiplexer");
            variableSystem.DeleteMultiplexer("TestMultiplexerUpdated");
        }

        /// <summary>
        /// Deletes from the paste side every multiplexer whose name exists on the copy side;
        /// multiplexers that exist only on the paste side stay.
        /// </summary>
        private void DeleteMultiplexers()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            List<String> multiplexerNames = new List<string>();
            foreach (Multiplexer multiplexer in multiplexers)
                multiplexerNames.Add(multiplexer.Name);

            variableSystemPaste.DeleteMultiplexers(multiplexerNames);
        }









        /// <summary>
        /// Adds the state TestMultiplexerState under the multiplexer named TestMultiplexer; the
        /// parent is found by name on the paste side.
        /// </summary>
        private void InsertMuxState()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            MultiplexerState multiplexerState = new MultiplexerState();
            multiplexerState.Name = "TestMultiplexerState";

            variableSystem.InsertMultiplexerState("TestMultiplexer", multiplexerState);
        }

        /// <summary>
        /// For each copy-side multiplexer, reads its states and inserts them under the paste-side
        /// multiplexer of the same name, one batch call per multiplexer. The multiplexers
        /// themselves are not copied here, so this relies on the paste side already having
        /// multiplexers with those names, for example from InsertMultiplexers.
        /// </summary>
        private void InsertMuxStates()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            foreach (Multiplexer multiplexer in multiplexers)
            {
                IEnumerable<MultiplexerState> multiplexerStates = variableSystemCopy.GetMultiplexerStates(multiplexer.Name);
                variableSystemPaste.InsertMultiplexerStates(multiplexer.Name, multiplexerStates);
            }
        }

        /// <summary>
        /// Reads one state by multiplexer name and state name into a local.
        /// </summary>
        private void GetMuxState()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            MultiplexerState multiplexerState = variableSystem.GetMultiplexerState("TestMultiplexer", "TestMultiplexerState");
        }

        /// <summary>
        /// Reads all states of TestMultiplexer into a local.
        /// </summary>
        private void GetMuxStates()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<MultiplexerState> multiplexerStates = variableSystem.GetMultiplexerStates("TestMultiplexer");
        }

        /// <summary>
        /// Replaces state TestMultiplexerState of TestMultiplexer with an object that carries only
        /// a new name, renaming it to TestMultiplexerStateUpdated.
        /// </summary>
        private void UpdateMuxState()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            MultiplexerState multiplexerState = new MultiplexerState();
            multiplexerState.Name = "TestMultiplexerStateUpdated";

            variableSystem.UpdateMultiplexerState("TestMultiplexer", "TestMultiplexerState", multiplexerState);
        }

        /// <summary>
        /// Per copy-side multiplexer, records each state's current name as the lookup key and then
        /// renames the state object by prefixing A_, so the paste side updates the state found
        /// under the old name and stores it under the new one. A copy-side state Idle is looked up
        /// as Idle on the paste side and saved as A_Idle. The renamed objects reach
        /// UpdateMultiplexerStates only if enumerating multiplexerStates again yields the same
        /// instances, as a materialized collection does.
        /// </summary>
        private void UpdateMuxStates()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            foreach (Multiplexer multiplexer in multiplexers)
            {
                IEnumerable<MultiplexerState> multiplexerStates = variableSystemCopy.GetMultiplexerStates(multiplexer.Name);
                List<String> stateNames = new List<string>();
                foreach (MultiplexerState multiplexerState in multiplexerStates)
                {
                    stateNames.Add(multiplexerState.Name);
                    // The rename has to come after the name is recorded; otherwise the key list
                    // would hold A_Idle, which the paste side does not know.
                    multiplexerState.Name = "A_" + multiplexerState.Name;
                }
                variableSystemPaste.UpdateMultiplexerStates(multiplexer.Name, stateNames, multiplexerStates);
            }
        }

        /// <summary>
        /// Deletes the test state under its original and its renamed name, so one of the two calls
        /// has nothing to delete.
        /// </summary>
        private void DeleteMuxState()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteMultiplexerState("TestMultiplexer", "TestMultiplexerState");
            variableSystem.DeleteMultiplexerState("TestMultiplexer", "TestMultiplexerStateUpdated");
        }

        /// <summary>
        /// For each copy-side multiplexer, collects the names of its copy-side states and deletes
        /// those names under the same multiplexer on the paste side, one batch call per
        /// multiplexer.
        /// </summary>
        private void DeleteMuxStates()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            foreach (Multiplexer multiplexer in multiplexers)
            {
                IEnumerable<MultiplexerState> multiplexerStates = variableSystemCopy.GetMultiplexerStates(multiplexer.Name);
                List<String> stateNames = new List<string>();
                foreach (MultiplexerState multiplexerState in multiplexerStates)
                    stateNames.Add(multiplexerState.Name);
                variableSystemPaste.DeleteMultiplexerStates(multiplexer.Name, stateNames);
            }
        }









        /// <summary>
        /// Builds one item whose state list mirrors the states currently defined on TestMultiplexer
        /// in the paste project: each state S gets the variable name Variable.S, so states Off and
        /// On give the pairs (Off, Variable.Off) and (On, Variable.On). When TestMultiplexer has no
        /// states the item is inserted with an empty list.
        /// </summary>
        private void InsertMuxItem()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            MultiplexerItem multiplexerItem = new MultiplexerItem();

            multiplexerItem.Name = "TestMultiplexerItem";
            List<MultiplexerItemState> multiplexerItemStates = new List<MultiplexerItemState>();
            // The list is attached before it is filled; the loop below adds to this same List
            // instance, so the item carries every entry added later.
            multiplexerItem.States = multiplexerItemStates;

            IEnumerable<MultiplexerState> multiplexerStates = variableSystem.GetMultiplexerStates("TestMultiplexer");


            foreach (MultiplexerState multiplexerState in multiplexerStates)
                multiplexerItemStates.Add(new MultiplexerItemState(multiplexerState.Name, "Variable." + multiplexerState.Name));


            variableSystem.InsertMultiplexerItem("TestMultiplexer", multiplexerItem);
        }

        /// <summary>
        /// For each copy-side multiplexer, copies its items into the paste-side multiplexer of the
        /// same name in one batch; each item travels with its own state list.
        /// </summary>
        private void InsertMuxItems()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            foreach (Multiplexer multiplexer in multiplexers)
            {
                IEnumerable<MultiplexerItem> multiplexerItems = variableSystemCopy.GetMultiplexerItems(multiplexer.Name);
                variableSystemPaste.InsertMultiplexerItems(multiplexer.Name, multiplexerItems);
            }
        }

        /// <summary>
        /// Reads item TestMultiplexerItem of TestMultiplexer into a local.
        /// </summary>
        private void GetMuxItem()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            MultiplexerItem multiplexerItem = variableSystem.GetMultiplexerItem("TestMultiplexer", "TestMultiplexerItem");
        }

        /// <summary>
        /// Reads the items of TestMultiplexer and then of Multiplexer1; the second result
        /// overwrites the first in the same local.
        /// </summary>
        private void GetMuxItems()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<MultiplexerItem> multiplexerItems = variableSystem.GetMultiplexerItems("TestMultiplexer");
            multiplexerItems = variableSystem.GetMultiplexerItems("Multiplexer1");
        }

        /// <summary>
        /// Reads the existing item first so the update keeps its states and other values and
        /// changes only the name to TestMultiplexerItemUpdated; when the lookup returns null,
        /// nothing is written.
        /// </summary>
        private void UpdateMuxItem()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            MultiplexerItem multiplexerItem = variableSystem.GetMultiplexerItem("TestMultiplexer", "TestMultiplexerItem");

            if (multiplexerItem != null)
            {
                multiplexerItem.Name = "TestMultiplexerItemUpdated";

                variableSystem.UpdateMultiplexerItem("TestMultiplexer", "TestMultiplexerItem", multiplexerItem);
            }
        }

        /// <summary>
        /// For each copy-side multiplexer, sends its items to the paste side keyed by their own
        /// names, so each paste-side item of the same name takes the copy side's values; name n in
        /// the list lines up with item n.
        /// </summary>
        private void UpdateMuxItems()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            foreach (Multiplexer multiplexer in multiplexers)
            {
                IEnumerable<MultiplexerItem> multiplexerItems = variableSystemCopy.GetMultiplexerItems(multiplexer.Name);
                List<string> nameOfMultiplexerItems = new List<string>();
                foreach (MultiplexerItem multiplexerItem in multiplexerItems)
                {
                    nameOfMultiplexerItems.Add(multiplexerItem.Name);
                    // Each VariableName is assigned to itself, so the values are unchanged and the
                    // items go to the paste side exactly as read.
                    foreach (MultiplexerItemState multiplexerItemState in multiplexerItem.States)
                        multiplexerItemState.VariableName = multiplexerItemState.VariableName;
                }
                variableSystemPaste.UpdateMultiplexerItems(multiplexer.Name, nameOfMultiplexerItems, multiplexerItems);
            }
        }

        /// <summary>
        /// Deletes the test item under its original and its renamed name; one of the two calls has
        /// nothing to delete.
        /// </summary>
        private void DeleteMuxItem()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteMultiplexerItem("TestMultiplexer", "TestMultiplexerItem");
            variableSystem.DeleteMultiplexerItem("TestMultiplexer", "TestMultiplexerItemUpdated");
        }

        /// <summary>
        /// Per copy-side multiplexer, deletes on the paste side every item whose name appears on
        /// the copy side under the same multiplexer.
        /// </summary>
        private void DeleteMuxItems()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Multiplexer> multiplexers = variableSystemCopy.GetMultiplexers();
            foreach (Multiplexer multiplexer in multiplexers)
            {
                IEnumerable<MultiplexerItem> multiplexerItems = variableSystemCopy.GetMultiplexerItems(multiplexer.Name);
                List<string> nameOfMultiplexerItems = new List<string>();
                foreach (MultiplexerItem multiplexerItem in multiplexerItems)
                    nameOfMultiplexerItems.Add(multiplexerItem.Name);
                variableSystemPaste.DeleteMultiplexerItems(multiplexer.Name, nameOfMultiplexerItems);
            }
        }








        /// <summary>
        /// Creates the structure LEM_LobgbookItem with OrderByOffset false. InsertStructureMember
        /// fills it, InsertLEMVariable declares a variable of this structure type, and
        /// DeleteFASTStructure removes it, all by this exact name; InitializeProjects deletes it
        /// first and inserts it again later in the same run.
        /// </summary>
        private void InsertStructure()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Structure structure = new Structure();
            structure.Name = "LEM_LobgbookItem";
            structure.OrderByOffset = false;
            structure.Comment = "Structure of an item of the LEM Lobgbook";

            variableSystem.InsertStructure(structure);
        }

        /// <summary>
        /// Copies every structure definition from the copy side into the paste side in one batch;
        /// members are copied separately by InsertStructureMembers.
        /// </summary>
        private void InsertStructures()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Structure> structures = variableSystemCopy.GetStructures();
            variableSystemPaste.InsertStructures(structures);
        }

        /// <summary>
        /// Returns the paste side's structure with the given name, as the variable system returns
        /// it.
        /// </summary>
        private Structure GetStructure(string StructureName)
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            return variableSystem.GetStructure(StructureName);
        }

        /// <summary>
        /// Reads the paste side's structure list into a local.
        /// </summary>
        private void GetStructures()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<Structure> structures = variableSystem.GetStructures();
        }

        /// <summary>
        /// Replaces structure TestStructure with a new object, renaming it to TestStructureUpdated
        /// and switching OrderByOffset on; the boolean result stays in a local.
        /// </summary>
        private void UpdateStructure()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Structure structure = new Structure();
            structure.Name = "TestStructureUpdated";
            structure.OrderByOffset = true;
            structure.Comment = "Comment TestStructureUpdated";

            bool result = variableSystem.UpdateStructure("TestStructure", structure);
        }

        /// <summary>
        /// Sends the copy side's structures to the paste side keyed by their own names; name n and
        /// structure n come from the same enumeration.
        /// </summary>
        private void UpdateStructures()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Structure> structures = variableSystemCopy.GetStructures();
            List<String> structureNames = new List<string>();
            foreach (Structure structure in structures)
                structureNames.Add(structure.Name);

            variableSystemPaste.UpdateStructures(structureNames, structures);
        }

        /// <summary>
        /// Public entry that deletes the structure LEM_LobgbookItem from the paste side;
        /// InitializeProjects calls it first so the later InsertStructure in the same run does not
        /// meet an existing entry of that name.
        /// </summary>
        public void DeleteFASTStructure()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteStructure("LEM_LobgbookItem");
        }

        /// <summary>
        /// Deletes from the paste side every structure whose name exists on the copy side.
        /// </summary>
        private void DeleteStructures()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Structure> structures = variableSystemCopy.GetStructures();
            List<string> structureNames = new List<string>();
            foreach (Structure structure in structures)
                structureNames.Add(structure.Name);

            variableSystemPaste.DeleteStructures(structureNames);
        }









        /// <summary>
        /// Appends six members to LEM_LobgbookItem in this order: InstanceID as DintItem, Layer as
        /// WordItem, EventID as DwordItem, Severity as WordItem, Time as DateAndTimeItem and Text
        /// as StringItem. A new StructureMember is created before each insert, so no object already
        /// handed to the API is changed afterwards. The structure is addressed by name, and
        /// InitializeProjects inserts and saves it before calling this.
        /// </summary>
        private void InsertStructureMember()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            StructureMember structureMember = new StructureMember();
            structureMember.Name = "InstanceID";
            structureMember.DataType = VariableDataType.DintItem;
            variableSystem.InsertStructureMember("LEM_LobgbookItem", structureMember);

            structureMember = new StructureMember();
            structureMember.Name = "Layer";
            structureMember.DataType = VariableDataType.WordItem;
            variableSystem.InsertStructureMember("LEM_LobgbookItem", structureMember);

            structureMember = new StructureMember();
            structureMember.Name = "EventID";
            structureMember.DataType = VariableDataType.DwordItem;
            variableSystem.InsertStructureMember("LEM_LobgbookItem", structureMember);

            structureMember = new StructureMember();
            structureMember.Name = "Severity";
            structureMember.DataType = VariableDataType.WordItem;
            variableSystem.InsertStructureMember("LEM_LobgbookItem", structureMember);

            structureMember = new StructureMember();
            structureMember.Name = "Time";
            structureMember.DataType = VariableDataType.DateAndTimeItem;
            variableSystem.InsertStructureMember("LEM_LobgbookItem", structureMember);

            structureMember = new StructureMember();
            structureMember.Name = "Text";
            structureMember.DataType = VariableDataType.StringItem;
            variableSystem.InsertStructureMember("LEM_LobgbookItem", structureMember);
        }

        /// <summary>
        /// For each copy-side structure, copies its members into the paste-side structure of the
        /// same name, one batch per structure; the structures themselves must already be on the
        /// paste side, for example from InsertStructures.
        /// </summary>
        private void InsertStructureMembers()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Structure> structures = variableSystemCopy.GetStructures();
            foreach (Structure structure in structures)
            {
                IEnumerable<StructureMember> structureMembers = variableSystemCopy.GetStructureMembers(structure.Name);
                variableSystemPaste.InsertStructureMembers(structure.Name, structureMembers);
            }
        }

        /// <summary>
        /// Reads two members of TestStructure; the second read overwrites the first in the same
        /// local.
        /// </summary>
        private void GetStructureMember()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            StructureMember structureMember = variableSystem.GetStructureMember("TestStructure", "TestStructureMember1");
            structureMember = variableSystem.GetStructureMember("TestStructure", "TestStructureMember2");
        }

        /// <summary>
        /// Reads all members of TestStructure into a local.
        /// </summary>
        private void GetStructureMembers()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<StructureMember> structureMembers = variableSystem.GetStructureMembers("TestStructure");
        }

        /// <summary>
        /// Replaces member TestStructureMember1 of TestStructure with a new object named
        /// TestStructureMember1Updated, with DataType ArrayMask, OrderNumber 777 and BitNumber 7.
        /// </summary>
        private void UpdateStructureMember()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            StructureMember structureMember = new StructureMember();
            structureMember.Name = "TestStructureMember1Updated";
            structureMember.DataType = VariableDataType.ArrayMask;
            structureMember.OrderNumber = 777;
            structureMember.BitNumber = 7;

            variableSystem.UpdateStructureMember("TestStructure", "TestStructureMember1", structureMember);
        }

        /// <summary>
        /// For each copy-side structure, sends its members to the paste-side structure of the same
        /// name keyed by their own names.
        /// </summary>
        private void UpdateStructureMembers()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Structure> structures = variableSystemCopy.GetStructures();
            foreach (Structure structure in structures)
            {
                IEnumerable<StructureMember> structureMembers = variableSystemCopy.GetStructureMembers(structure.Name);
                List<string> nameOfStructureMembers = new List<string>();
                foreach (StructureMember structureMember in structureMembers)
                    nameOfStructureMembers.Add(structureMember.Name);
                variableSystemPaste.UpdateStructureMembers(structure.Name, nameOfStructureMembers, structureMembers);
            }
        }

        /// <summary>
        /// Deletes two fixed members of TestStructure.
        /// </summary>
        private void DeleteStructureMember()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteStructureMember("TestStructure", "TestStructureMember1");
            variableSystem.DeleteStructureMember("TestStructure", "TestStructureMember2");
        }

        /// <summary>
        /// For each copy-side structure, deletes on the paste side every member name that the copy
        /// side has under that structure.
        /// </summary>
        private void DeleteStructureMembers()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Structure> structures = variableSystemCopy.GetStructures();
            foreach (Structure structure in structures)
            {
                IEnumerable<StructureMember> structureMembers = variableSystemCopy.GetStructureMembers(structure.Name);
                List<string> nameOfStructureMembers = new List<string>();
                foreach (StructureMember structureMember in structureMembers)
                    nameOfStructureMembers.Add(structureMember.Name);
                variableSystemPaste.DeleteStructureMembers(structure.Name, nameOfStructureMembers);
            }
        }








        /// <summary>
        /// Adds two unit classes: TestUnitClassLanguage, selected by language, with DefaultLanguage
        /// 1033, and TestUnitClassVariable, switched by the variable TestVariable. InsertUnit,
        /// GetUnit, UpdateUnit and DeleteUnit address units under these two names.
        /// </summary>
        private void InsertUnitClass()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            UnitClassLanguage unitClassLanguage = new UnitClassLanguage();
            unitClassLanguage.Name = "TestUnitClassLanguage";
            unitClassLanguage.DefaultLanguage = 1033;
            unitClassLanguage.Comment = "Comment TestUnitClassLanguage";
            variableSystem.InsertUnitClassLanguage(unitClassLanguage);

            UnitClassVariable unitClassVariable = new UnitClassVariable();
            unitClassVariable.Name = "TestUnitClassVariable";
            unitClassVariable.SwitchVariable = "TestVariable";
            unitClassVariable.Comment = "Comment TestUnitClassVariable";
            variableSystem.InsertUnitClassVariable(unitClassVariable);
        }

        /// <summary>
        /// Copies the language-based unit classes first and then the variable-based ones, each as
        /// one batch, from the copy side into the paste side.
        /// </summary>
        private void InsertUnitClasses()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<UnitClassLanguage> unitClassLanguage = variableSystemCopy.GetUnitClassLanguages();
            variableSystemPaste.InsertUnitClassLanguages(unitClassLanguage);

            IEnumerable<UnitClassVariable> unitclassVariable = variableSystemCopy.GetUnitClassVariables();
            variableSystemPaste.InsertUnitClassVariables(unitclassVariable);
        }

        /// <summary>
        /// Reads one unit class of each kind by name into locals.
        /// </summary>
        private void GetUnitClass()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            UnitClassLanguage unitClassLanguage = variableSystem.GetUnitClassLanguage("TestUnitClassLanguage");
            UnitClassVariable unitClassVariable = variableSystem.GetUnitClassVariable("TestUnitClassVariable");
        }

        /// <summary>
        /// Reads both unit class lists from the paste side into locals.
        /// </summary>
        private void GetUnitClasses()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<UnitClassLanguage> unitclassLanguages = variableSystem.GetUnitClassLanguages();
            IEnumerable<UnitClassVariable> unitclassVariables = variableSystem.GetUnitClassVariables();
        }

        /// <summary>
        /// Renames both test unit classes: the language class becomes TestUnitClassLanguageUpdated
        /// with DefaultLanguage 1031, the variable class becomes TestUnitClassVariableUpdated
        /// switched by TestVariableUpdated.
        /// </summary>
        private void UpdateUnitClass()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            UnitClassLanguage unitClassLanguage = new UnitClassLanguage();
            unitClassLanguage.Name = "TestUnitClassLanguageUpdated";
            unitClassLanguage.DefaultLanguage = 1031;
            unitClassLanguage.Comment = "Comment TestUnitClassLanguageUpdated";
            variableSystem.UpdateUnitClassLanguage("TestUnitClassLanguage", unitClassLanguage);

            UnitClassVariable unitClassVariable = new UnitClassVariable();
            unitClassVariable.Name = "TestUnitClassVariableUpdated";
            unitClassVariable.SwitchVariable = "TestVariableUpdated";
            unitClassVariable.Comment = "Commnet TestUnitClassVariableUpdated";
            variableSystem.UpdateUnitClassVariable("TestUnitClassVariable", unitClassVariable);
        }

        /// <summary>
        /// Two independent passes, one for language classes and one for variable classes; in each,
        /// the name list is built from the same sequence that is then passed, so name n lines up
        /// with class n.
        /// </summary>
        private void UpdateUnitClasses()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<UnitClassLanguage> unitClassLanguage = variableSystemCopy.GetUnitClassLanguages();
            List<string> names = new List<string>();
            foreach (UnitClassLanguage ucl in unitClassLanguage)
                names.Add(ucl.Name);
            variableSystemPaste.UpdateUnitClassLanguages(names, unitClassLanguage);


            IEnumerable<UnitClassVariable> unitclassVariable = variableSystemCopy.GetUnitClassVariables();
            List<string> names2 = new List<string>();
            foreach (UnitClassVariable ucv in unitclassVariable)
                names2.Add(ucv.Name);
            variableSystemPaste.UpdateUnitClassVariables(names2, unitclassVariable);
        }

        /// <summary>
        /// Deletes both test unit classes under their original and renamed names; two of the four
        /// calls have nothing to delete.
        /// </summary>
        private void DeleteUnitClass()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteUnitClassLanguage("TestUnitClassLanguage");
            variableSystem.DeleteUnitClassLanguage("TestUnitClassLanguageUpdated");
            variableSystem.DeleteUnitClassVariable("TestUnitClassVariable");
            variableSystem.DeleteUnitClassVariable("TestUnitClassVariableUpdated");
        }

        /// <summary>
        /// Deletes on the paste side the language classes and then the variable classes whose names
        /// exist on the copy side.
        /// </summary>
        private void DeleteUnitClasses()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<UnitClassLanguage> unitClassLanguage = variableSystemCopy.GetUnitClassLanguages();
            List<string> names = new List<string>();
            foreach (UnitClassLanguage ucl in unitClassLanguage)
                names.Add(ucl.Name);
            variableSystemPaste.DeleteUnitClassLanguages(names);

            IEnumerable<UnitClassVariable> unitclassVariable = variableSystemCopy.GetUnitClassVariables();
            List<string> names2 = new List<string>();
            foreach (UnitClassVariable ucv in unitclassVariable)
                names2.Add(ucv.Name);
            variableSystemPaste.DeleteUnitClassVariables(names2);
        }









        /// <summary>
        /// Adds one unit row to each test unit class: the row under the language class is keyed by
        /// LangaugeLCID 10433, the row under the variable class by VariableValue 10123. The X1, X2,
        /// Y1 and Y2 values are passed as strings, as the unit types declare them.
        /// </summary>
        private void InsertUnit()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            UnitLanguage unitLanguage = new UnitLanguage();
            unitLanguage.LangaugeLCID = 10433;
            unitLanguage.X1 = "1289.3333";
            unitLanguage.X2 = "77.7777";
            unitLanguage.Y1 = "3.99999";
            unitLanguage.Y2 = "99.99999";
            variableSystem.InsertUnitLanguage("TestUnitClassLanguage", unitLanguage);


            UnitVariable unitVariable = new UnitVariable();
            unitVariable.VariableValue = 10123;
            unitVariable.X1 = "1289.3333";
            unitVariable.X2 = "77.7777";
            unitVariable.Y1 = "3.99999";
            unitVariable.Y2 = "99.99999";
            variableSystem.InsertUnitVariable("TestUnitClassVariable", unitVariable);
        }

        /// <summary>
        /// Copies unit rows class by class: first for every variable-based class, then for every
        /// language-based class, each batch keyed by the class name. The class lists come from the
        /// copy side, so the paste side needs classes of those names.
        /// </summary>
        private void InsertUnits()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<UnitClassVariable> unitclassVariable = variableSystemCopy.GetUnitClassVariables();
            
            foreach (UnitClassVariable ucv in unitclassVariable)
            {
                variableSystemPaste.InsertUnitVariables(ucv.Name, variableSystemCopy.GetUnitVariables(ucv.Name));
            }


            IEnumerable<UnitClassLanguage> unitClassLanguage = variableSystemCopy.GetUnitClassLanguages();
            foreach (UnitClassLanguage ul in unitClassLanguage)
            {
                variableSystemPaste.InsertUnitLanguages(ul.Name, variableSystemCopy.GetUnitLanguages(ul.Name));
            }
        }

        /// <summary>
        /// Probes the language class for LCIDs 1031 and 1033 and the variable class for values
        /// 10123 and 431; each second read overwrites the first in its local.
        /// </summary>
        private void GetUnit()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            UnitLanguage unitLanguage = variableSystem.GetUnitLanguage("TestUnitClassLanguage", 1031);
            unitLanguage = variableSystem.GetUnitLanguage("TestUnitClassLanguage", 1033);
            
            UnitVariable unitVariable = variableSystem.GetUnitVariable("TestUnitClassVariable", 10123);
            unitVariable = variableSystem.GetUnitVariable("TestUnitClassVariable", 431);
        }

        /// <summary>
        /// Reads all unit rows of both test classes into locals.
        /// </summary>
        private void GetUnits()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<UnitLanguage>  unitLanguages = variableSystem.GetUnitLanguages("TestUnitClassLanguage");
            IEnumerable<UnitVariable> unitVariables = variableSystem.GetUnitVariables("TestUnitClassVariable");
        }

        private void UpdateUnit()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            UnitLanguage unitLanguage = new UnitLanguage();
            unitLanguage.LangaugeLCID = 1031;
            unitLanguage.X1 = "@Variable1";
            unitLanguage.X2 = "@Variable2";
            unitLanguage.Y1 = "3";
            unitLanguage.Y2 = "9";
            variableSystem.UpdateUnitLanguage("TestUnitClassLanguage", 1033, unitLanguage);


            UnitVariable unitVariable = new UnitVariable();
            unitVariable.VariableValue = 9999;
            unitVariable.X1 = "100";
            unitVariable.X2 = "2000";
            unitVariable.Y1 = "@Variable1";
            unitVariable.Y2 = "@Variable2";
            
            variableSystem.UpdateUnitVariable("TestUnitClassVariable", 10123, unitVariable);
        }

        /// <summary>
        /// Per class, collects the keys of the copy side's unit rows and sends them with the rows:
        /// LangaugeLCID for language-based units, VariableValue for variable-based ones. The local
        /// named languages in the second loop therefore holds variable values, not LCIDs.
        /// </summary>
        private void UpdateUnits()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<UnitClassLanguage> unitClassLanguage = variableSystemCopy.GetUnitClassLanguages();
            foreach (UnitClassLanguage ucl in unitClassLanguage)
            {
                IEnumerable<UnitLanguage> unitLanguages = variableSystemCopy.GetUnitLanguages(ucl.Name);
                List<int> languages = new List<int>();
                foreach (UnitLanguage ul in unitLanguages)
                    languages.Add(ul.LangaugeLCID);
                variableSystemPaste.UpdateUnitLanguages(ucl.Name, languages, unitLanguages);
            }


            IEnumerable<UnitClassVariable> unitclassVariable = variableSystemCopy.GetUnitClassVariables();
            foreach (UnitClassVariable ucv in unitclassVariable)
            {
                IEnumerable<UnitVariable> unitVariables = variableSystemCopy.GetUnitVariables(ucv.Name);
                List<int> languages = new List<int>();
                foreach (UnitVariable uv in unitVariables)
                    languages.Add(uv.VariableValue);
                variableSystemPaste.UpdateUnitVariables(ucv.Name, languages, unitVariables);
            }
        }

        /// <summary>
        /// Deletes language rows 1031 and 1033 and variable rows 10123 and 9999, the keys
        /// UpdateUnit reads and writes, so the calls cover the rows before and after that update.
        /// </summary>
        private void DeleteUnit()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteUnitLanguage("TestUnitClassLanguage", 1031);
            variableSystem.DeleteUnitLanguage("TestUnitClassLanguage", 1033);

            variableSystem.DeleteUnitVariable("TestUnitClassVariable", 10123);
            variableSystem.DeleteUnitVariable("TestUnitClassVariable", 9999);
        }

        /// <summary>
        /// Deletes variable-based unit rows first and then language-based ones, each time using the
        /// keys the copy side lists under the class of the same name.
        /// </summary>
        private void DeleteUnits()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<UnitClassVariable> unitClassVariables = variableSystemCopy.GetUnitClassVariables();
            foreach (UnitClassVariable ucv in unitClassVariables)
            {
                IEnumerable<UnitVariable> unitVariables = variableSystemCopy.GetUnitVariables(ucv.Name);
                List<int> unitValues = new List<int>();
                foreach (UnitVariable uv in unitVariables)
                    unitValues.Add(uv.VariableValue);
                variableSystemPaste.DeleteUnitVariables(ucv.Name, unitValues);
            }

            IEnumerable<UnitClassLanguage> unitClassLanguages = variableSystemCopy.GetUnitClassLanguages();
            foreach (UnitClassLanguage ucl in unitClassLanguages)
            {
                IEnumerable<UnitLanguage> unitLanguages = variableSystemCopy.GetUnitLanguages(ucl.Name);
                List<int> lcids = new List<int>();
                foreach (UnitLanguage ul in unitLanguages)
                    lcids.Add(ul.LangaugeLCID);
                variableSystemPaste.DeleteUnitLanguages(ucl.Name, lcids);
            }
        }









        /// <summary>
        /// Adds TestVariableGroup with UpdateRate 1000, asynchronous activation through the
        /// variable Ch1.Variable1, and asynchronous read and write switched on.
        /// </summary>
        private void InsertVariableGroup()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            VariableGroup variableGroup = new VariableGroup();
            variableGroup.Name = "TestVariableGroup";
            variableGroup.UpdateRate = 1000;
            variableGroup.ActivationMode = ActivationMode.Asynchronous;
            variableGroup.Activation = "Ch1.Variable1";
            variableGroup.AsyncRead = true;
            variableGroup.AsyncWrite = true;

            variableSystem.InsertVariableGroup(variableGroup);
        }

        /// <summary>
        /// Copies every variable group from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertVariableGroups()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<VariableGroup> variableGroups = variableSystemCopy.GetVariableGroups();
            variableSystemPaste.InsertVariableGroups(variableGroups);
        }

        /// <summary>
        /// Reads TestVariableGroup into a local.
        /// </summary>
        private void GetVariableGroup()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            VariableGroup variableGroup = variableSystem.GetVariableGroup("TestVariableGroup");
        }

        /// <summary>
        /// Reads the paste side's variable group list into a local.
        /// </summary>
        private void GetVariableGroups()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<VariableGroup> variableGroups = variableSystem.GetVariableGroups();
        }

        /// <summary>
        /// Replaces TestVariableGroup with TestVariableGroupUpdated: cyclic activation, UpdateRate
        /// 9999, no activation variable and both asynchronous flags off; the boolean result stays
        /// in a local.
        /// </summary>
        private void UpdateVariableGroup()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            VariableGroup variableGroup = new VariableGroup();
            variableGroup.Name = "TestVariableGroupUpdated";
            variableGroup.UpdateRate = 9999;
            variableGroup.Activation = "";
            variableGroup.ActivationMode = ActivationMode.Cyclic;
            variableGroup.AsyncRead = false;
            variableGroup.AsyncWrite = false;

            bool result = variableSystem.UpdateVariableGroup("TestVariableGroup", variableGroup);
        }

        /// <summary>
        /// Sends the copy side's variable groups to the paste side keyed by their own names.
        /// </summary>
        private void UpdateVariableGroups()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<VariableGroup> variableGroups = variableSystemCopy.GetVariableGroups();
            List<String> variableGroupNames = new List<string>();
            foreach (VariableGroup variableGroup in variableGroups)
                variableGroupNames.Add(variableGroup.Name);

            variableSystemPaste.UpdateVariableGroups(variableGroupNames, variableGroups);
        }

        /// <summary>
        /// Deletes the test group under its original and its renamed name.
        /// </summary>
        private void DeleteVariableGroup()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteVariableGroup("TestVariableGroup");
            variableSystem.DeleteVariableGroup("TestVariableGroupUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every variable group whose name exists on the copy side.
        /// </summary>
        private void DeleteVariableGroups()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<VariableGroup> variableGroups = variableSystemCopy.GetVariableGroups();
            List<String> variableGroupNames = new List<string>();
            foreach (VariableGroup variableGroup in variableGroups)
                variableGroupNames.Add(variableGroup.Name);

            variableSystemPaste.DeleteVariableGroups(variableGroupNames);
        }









        /// <summary>
        /// Creates TestChannel with device Demo on the variable system passed in. Its driver
        /// configuration is built by ChannelConfigBuilder from the file named by DevelopmentPath
        /// and added to ChannelConfigs before InsertChannel, so the configuration is part of the
        /// object that gets inserted.
        /// </summary>
        private void InsertChannel(IVariableSystem variableSystem)
        {
            Channel channel = new Channel();
            channel.ChannelType = ChannelType.RaldeRen;
            channel.Name = "TestChannel";
            channel.DeviceId = "Demo";
            channel.Comment = "MelveLor.Provider.Test";
            channel.DevelopmentPath = @"C:\Program Files\Common Files\TORREREL GmbH\Drivers\NET\Sample\RaldeRen.Sample.Dev.dll";


            RaldeRenDriverChannelConfig raldeRenDriverChannelConfig = ChannelConfigBuilder.BuildRaldeRenDriverChannelConfig(channel.DevelopmentPath);
            foreach (RaldeRenConfigParameter raldeRenConfigParameter in raldeRenDriverChannelConfig.RaldeRenConfigParameterCollection)
            {
            }
            channel.ChannelConfigs.Add(raldeRenDriverChannelConfig);
            variableSystem.InsertChannel(channel);
        }

        /// <summary>
        /// Copies every channel, with its configuration objects, from the copy side into the paste
        /// side in one batch.
        /// </summary>
        private void InsertChannels()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Channel> channels = variableSystemCopy.GetChannels();
            variableSystemPaste.InsertChannels(channels);
        }

        /// <summary>
        /// Reads TestChannel into a local.
        /// </summary>
        private void GetChannel()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Channel channel = variableSystem.GetChannel("TestChannel");
        }

        /// <summary>
        /// Reads the paste side's channel list into a local.
        /// </summary>
        private void GetChannels()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<Channel> channels = variableSystem.GetChannels();
        }

        /// <summary>
        /// Rebuilds the channel the same way InsertChannel does, with the name TestChannelUpdated
        /// and a changed comment, and writes it over TestChannel; a fresh driver configuration is
        /// built from the same DevelopmentPath.
        /// </summary>
        private void UpdateChannel()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Channel channel = new Channel();
            channel.ChannelType = ChannelType.RaldeRen;
            channel.Name = "TestChannelUpdated";
            channel.DeviceId = "Demo";
            channel.Comment = "MelveLor.Provider.Test (Updated)";
            channel.DevelopmentPath = @"C:\Program Files\Common Files\TORREREL GmbH\Drivers\NET\Sample\RaldeRen.Sample.Dev.dll";


            RaldeRenDriverChannelConfig raldeRenDriverChannelConfig = ChannelConfigBuilder.BuildRaldeRenDriverChannelConfig(channel.DevelopmentPath);

            channel.ChannelConfigs.Add(raldeRenDriverChannelConfig);
            variableSystem.UpdateChannel("TestChannel", channel);
        }

        /// <summary>
        /// Sends the copy side's channels to the paste side keyed by their own names.
        /// </summary>
        private void UpdateChannels()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Channel> channels = variableSystemCopy.GetChannels();
            List<String> channelNames = new List<string>();
            foreach (Channel channel in channels)
                channelNames.Add(channel.Name);

            variableSystemPaste.UpdateChannels(channelNames, channels);
        }

        /// <summary>
        /// Deletes the test channel under its original and its renamed name.
        /// </summary>
        private void DeleteChannel()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteChannel("TestChannel");
            variableSystem.DeleteChannel("TestChannelUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every channel whose name exists on the copy side.
        /// </summary>
        private void DeleteChannels()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();


            IEnumerable<Channel> channels = variableSystemCopy.GetChannels();
            List<String> channelNames = new List<string>();
            foreach (Channel channel in channels)
                channelNames.Add(channel.Name);

            variableSystemPaste.DeleteChannels(channelNames);
        }










        /// <summary>
        /// Adds two variables to the channel Intern on the given variable system:
        /// __FAST.LEM.LogbookSegments, a field of 50 elements of the structure LEM_LobgbookItem,
        /// which it refers to by name, and __FAST.LEM.NumberOfLogbookSegments, a read-only
        /// DwordItem. Both names start with __FAST, so DeleteFASTVariables picks them up.
        /// </summary>
        private void InsertLEMVariable(IVariableSystem variableSystem)
        {
            Variable variable = new Variable();
            variable.Name = "__FAST.LEM.LogbookSegments";
            variable.DataType = VariableDataType.StructureItem;
            variable.VariableStructureName = "LEM_LobgbookItem";
            // AccessRight is combined with a bitwise OR, so both the ReadOnly and the WriteOnly
            // bit are set.
            variable.AccessRight = VariableAccessRight.ReadOnly | VariableAccessRight.WriteOnly;
            variable.FieldSize = 50;
            variableSystem.InsertVariable("Intern", variable);

            variable = new Variable();
            variable.Name = "__FAST.LEM.NumberOfLogbookSegments";
            variable.DataType = VariableDataType.DwordItem;
            variable.AccessRight = VariableAccessRight.ReadOnly;
            variableSystem.InsertVariable("Intern", variable);
        }

        /// <summary>
        /// Adds the read-only string variable __FAST.LMH.DeviceTree to Intern; DeleteFASTVariable
        /// deletes it by this exact name.
        /// </summary>
        private void InsertLMHVariable(IVariableSystem variableSystem)
        {
            Variable variable = new Variable();
            variable.Name = "__FAST.LMH.DeviceTree";
            variable.DataType = VariableDataType.StringItem;
            variable.AccessRight = VariableAccessRight.ReadOnly;
            variableSystem.InsertVariable("Intern", variable);
        }

        /// <summary>
        /// Adds a WordItem variable to Intern that uses the caller's name for both Name and Text,
        /// with the ReadOnly and WriteOnly bits set. DeleteFASTVariables removes it later only if
        /// the name starts with __FAST.
        /// </summary>
        private void InsertLMHVariable(IVariableSystem variableSystem, String VariableName)
        {
            Variable variable = new Variable();
            variable.Name = VariableName;
            variable.Text = VariableName;
            variable.DataType = VariableDataType.WordItem;
            variable.AccessRight = VariableAccessRight.ReadOnly | VariableAccessRight.WriteOnly;
            variableSystem.InsertVariable("Intern", variable);
        }

        /// <summary>
        /// Copies the copy side's Intern variables, then each channel's variables under that
        /// channel's name. No __FAST filter is applied; the steps are the same as in
        /// InsertVariables.
        /// </summary>
        private void InsertFASTVariables()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Variable> variables = variableSystemCopy.GetVariables("Intern");
            variableSystemPaste.InsertVariables("Intern", variables);

            IEnumerable<Channel> channels = variableSystemCopy.GetChannels();
            foreach (Channel channel in channels)
            {
                IEnumerable<Variable> variables2 = variableSystemCopy.GetVariables(channel.Name);
                variableSystemPaste.InsertVariables(channel.Name, variables2);
            }
        }

        /// <summary>
        /// Adds an internal IntItem field of size 3 to Intern and an external one of the same shape
        /// to the channel Ch42, whose PLCAddress is passed as the given string.
        /// </summary>
        private void InsertVariable()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Variable variable = new Variable();
            variable.Name = "TestInternVariable1";
            variable.DataType = VariableDataType.IntItem;
            variable.AccessRight = VariableAccessRight.ReadOnly | VariableAccessRight.WriteOnly;
            variable.FieldSize = 3;
            variableSystem.InsertVariable("Intern", variable);


            Variable extVariable = new Variable();
            extVariable.Name = "TestExternVariable1";
            extVariable.PLCAddress = "DB:0012:12";
            extVariable.DataType = VariableDataType.IntItem;
            extVariable.AccessRight = VariableAccessRight.ReadOnly | VariableAccessRight.WriteOnly;
            extVariable.FieldSize = 3;
            variableSystem.InsertVariable("Ch42", extVariable);


        }

        /// <summary>
        /// Copies Intern's variables first, then, for each channel listed on the copy side, that
        /// channel's variables under the channel's own name, one batch per channel.
        /// </summary>
        private void InsertVariables()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Variable> variables = variableSystemCopy.GetVariables("Intern");
            variableSystemPaste.InsertVariables("Intern", variables);

            IEnumerable<Channel> channels = variableSystemCopy.GetChannels();
            foreach (Channel channel in channels)
            {
                IEnumerable<Variable> variables2 = variableSystemCopy.GetVariables(channel.Name);
                variableSystemPaste.InsertVariables(channel.Name, variables2);
            }
        }

        /// <summary>
        /// Reads the internal test variable and then the external one from channels Ch1, Ch2 and
        /// Ch3; each read overwrites variable2.
        /// </summary>
        private void GetVariable()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Variable variable = variableSystem.GetVariable("Intern", "TestInternVariable1");
            Variable variable2 = null;
            variable2 = variableSystem.GetVariable("Ch1", "TestExternVariable1");
            variable2 = variableSystem.GetVariable("Ch2", "TestExternVariable1");
            variable2 = variableSystem.GetVariable("Ch3", "TestExternVariable1");
        }

        /// <summary>
        /// Reads the variable lists of Intern and of Ch1, Ch2 and Ch3; each channel read overwrites
        /// variables2.
        /// </summary>
        private void GetVariables()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Variable> variables = variableSystem.GetVariables("Intern");
            IEnumerable<Variable> variables2 = null;
            variables2 = variableSystem.GetVariables("Ch1");
            variables2 = variableSystem.GetVariables("Ch2");
            variables2 = variableSystem.GetVariables("Ch3");
        }

        /// <summary>
        /// Renames by passing a new Variable with only Name set, so its other properties go in at
        /// the values a new Variable has. The same extVariable instance is passed for Ch1, Ch2 and
        /// Ch3.
        /// </summary>
        private void UpdateVariable()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            Variable variable = new Variable();
            variable.Name = "TestInternVariable1Updated";
            variableSystem.UpdateVariable("Intern", "TestInternVariable1", variable);

            Variable extVariable = new Variable();
            extVariable.Name = "TestExternVariable1Updated";
            variableSystem.UpdateVariable("Ch1", "TestExternVariable1", extVariable);
            variableSystem.UpdateVariable("Ch2", "TestExternVariable1", extVariable);
            variableSystem.UpdateVariable("Ch3", "TestExternVariable1", extVariable);
        }

        /// <summary>
        /// Updates Intern first and then each channel, keyed by the copy side's variable names.
        /// variableNames gets a new list per channel instead of being cleared, so a list already
        /// passed to UpdateVariables is not changed afterwards.
        /// </summary>
        private void UpdateVariables()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Variable> variables = variableSystemCopy.GetVariables("Intern");
            List<String> variableNames = new List<string>();
            foreach (Variable variable in variables)
                variableNames.Add(variable.Name);
            variableSystemPaste.UpdateVariables("Intern", variableNames, variables);

            IEnumerable<Channel> channels = variableSystemCopy.GetChannels();
            foreach (Channel channel in channels)
            {
                IEnumerable<Variable> variables2 = variableSystemCopy.GetVariables(channel.Name);
                variableNames = new List<string>();
                foreach (Variable variable in variables2)
                    variableNames.Add(variable.Name);
                variableSystemPaste.UpdateVariables(channel.Name, variableNames, variables2);
            }
        }

        /// <summary>
        /// Public entry that deletes three fixed Intern variables by name and then tries three name
        /// forms for the __FAST.LMH variable group: Internal.__FAST.LMH, Intern.__FAST.LMH and
        /// __FAST.LMH. DelVarGroupResult is overwritten on each call, so it ends up holding the
        /// result of the last form only.
        /// </summary>
        public void DeleteFASTVariable()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            variableSystem.DeleteVariable("Intern", "__FAST.LEM.NumberOfLogbookSegments");
            variableSystem.DeleteVariable("Intern", "__FAST.LEM.LogbookSegment");
            variableSystem.DeleteVariable("Intern", "__FAST.LMH.DeviceTree");

            bool DelVarGroupResult = variableSystem.DeleteVariableGroup("Internal.__FAST.LMH");
            DelVarGroupResult = variableSystem.DeleteVariableGroup("Intern.__FAST.LMH");
            DelVarGroupResult = variableSystem.DeleteVariableGroup("__FAST.LMH");
        }

        /// <summary>
        /// Public entry that deletes from the paste side's Intern channel every variable whose
        /// name, as listed on the copy side, starts with __FAST. StartsWith(string) compares
        /// case-sensitively under the current culture: __FAST.LMH.DeviceTree matches, while
        /// __fast.x and X__FAST do not.
        /// </summary>
        public void DeleteFASTVariables()
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Variable> variables = variableSystemCopy.GetVariables("Intern");
            List<String> variableNames = new List<string>();
            foreach (Variable variable in variables)
            {
                if (variable.Name.StartsWith("__FAST"))
                {
                    variableNames.Add(variable.Name);
                }
            }
            variableSystemPaste.DeleteVariables("Intern", variableNames);
        }

        /// <summary>
        /// Public entry that deletes from the paste side's Controller channel every variable whose
        /// copy-side name contains the group name enclosed in dots. For group Mix, Recipe.Mix.Speed
        /// matches, but Mix.Speed (no leading dot) and Recipe.Mixer.Speed do not.
        /// </summary>
        public void DeleteRecipeSystemVariables(string NameOfVariableGroup)
        {
            IVariableSystem variableSystemCopy = raldeRenProjectCopyProject.GetSystem<IVariableSystem>();
            IVariableSystem variableSystemPaste = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            IEnumerable<Variable> variables = variableSystemCopy.GetVariables("Controller");
            List<String> variableNames = new List<string>();
            foreach (Variable variable in variables)
            {
                if (variable.Name.Contains("." + NameOfVariableGroup + "."))
                {
                    variableNames.Add(variable.Name);
                }
            }
            variableSystemPaste.DeleteVariables("Controller", variableNames);
        }












        /// <summary>
        /// Reads the paste side's alarm configuration into a local; the API method names are
        /// spelled Configuartion.
        /// </summary>
        private void GetAlarmConfiguration()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmConfiguration alarmConfiguration = alarmSystem.GetAlarmConfiguartion();
        }

        /// <summary>
        /// Overwrites the paste side's alarm configuration with the object read from the copy side;
        /// the boolean result stays in a local.
        /// </summary>
        private void UpdateAlarmConfiguration()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();

            bool result = alarmSystemPaste.UpdateAlarmConfiguartion(alarmSystemCopy.GetAlarmConfiguartion());
        }









        /// <summary>
        /// Adds three free alarm parameters, one each of data type Int32, Double and Text; a new
        /// object is created for each insert.
        /// </summary>
        private void InsertFreeParameter()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmFreeParameter alarmFreeParameter = new AlarmFreeParameter();
            alarmFreeParameter.Name = "alarmFreeParameterInt32";
            alarmFreeParameter.DataType = AlarmFreeParameterDataType.Int32;
            alarmSystem.InsertAlarmFreeParameter(alarmFreeParameter);

            alarmFreeParameter = new AlarmFreeParameter();
            alarmFreeParameter.Name = "alarmFreeParameterDouble";
            alarmFreeParameter.DataType = AlarmFreeParameterDataType.Double;
            alarmSystem.InsertAlarmFreeParameter(alarmFreeParameter);

            alarmFreeParameter = new AlarmFreeParameter();
            alarmFreeParameter.Name = "alarmFreeParameterText";
            alarmFreeParameter.DataType = AlarmFreeParameterDataType.Text;
            alarmSystem.InsertAlarmFreeParameter(alarmFreeParameter);
        }

        /// <summary>
        /// Copies every free alarm parameter from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertFreeParameters()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmFreeParameter> alarmFreeParameters = alarmSystemCopy.GetAlarmFreeParameters();
            alarmSystemPaste.InsertAlarmFreeParameters(alarmFreeParameters);
        }

        /// <summary>
        /// Reads the three test parameters one after another into the same local.
        /// </summary>
        private void GetFreeParameter()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmFreeParameter alarmFreeParameter = alarmSystem.GetAlarmFreeParameter("alarmFreeParameterInt32");
            alarmFreeParameter = alarmSystem.GetAlarmFreeParameter("alarmFreeParameterDouble");
            alarmFreeParameter = alarmSystem.GetAlarmFreeParameter("alarmFreeParameterText");
        }

        /// <summary>
        /// Reads the paste side's free parameter list into a local.
        /// </summary>
        private void GetFreeParameters()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IEnumerable<AlarmFreeParameter> alarmFreeParameters = alarmSystem.GetAlarmFreeParameters();
        }

        /// <summary>
        /// Renames each of the three test parameters by appending Updated, passing a new object
        /// with only Name set.
        /// </summary>
        private void UpdateFreeParameter()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmFreeParameter alarmFreeParameter = new AlarmFreeParameter();
            alarmFreeParameter.Name = "alarmFreeParameterInt32Updated";
            alarmSystem.UpdateAlarmFreeParameter("alarmFreeParameterInt32", alarmFreeParameter);

            alarmFreeParameter = new AlarmFreeParameter();
            alarmFreeParameter.Name = "alarmFreeParameterDoubleUpdated";
            alarmSystem.UpdateAlarmFreeParameter("alarmFreeParameterDouble", alarmFreeParameter);

            alarmFreeParameter = new AlarmFreeParameter();
            alarmFreeParameter.Name = "alarmFreeParameterTextUpdated";
            alarmSystem.UpdateAlarmFreeParameter("alarmFreeParameterText", alarmFreeParameter);
        }

        /// <summary>
        /// Sends the copy side's free parameters to the paste side keyed by their own names.
        /// </summary>
        private void UpdateFreeParameters()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmFreeParameter> alarmFreeParameters = alarmSystemCopy.GetAlarmFreeParameters();
            List<String> nameOfalarmFreeParameters = new List<string>();
            foreach (AlarmFreeParameter alarmFreeParameter in alarmFreeParameters)
                nameOfalarmFreeParameters.Add(alarmFreeParameter.Name);
            alarmSystemPaste.UpdateAlarmFreeParameters(nameOfalarmFreeParameters, alarmFreeParameters);
        }

        /// <summary>
        /// Deletes the three test parameters under their original and their renamed names; three of
        /// the six calls have nothing to delete.
        /// </summary>
        private void DeleteFreeParameter()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteAlarmFreeParameter("alarmFreeParameterInt32");
            alarmSystem.DeleteAlarmFreeParameter("alarmFreeParameterDouble");
            alarmSystem.DeleteAlarmFreeParameter("alarmFreeParameterText");

            alarmSystem.DeleteAlarmFreeParameter("alarmFreeParameterInt32Updated");
            alarmSystem.DeleteAlarmFreeParameter("alarmFreeParameterDoubleUpdated");
            alarmSystem.DeleteAlarmFreeParameter("alarmFreeParameterTextUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every free parameter whose name exists on the copy side.
        /// </summary>
        private void DeleteFreeParameters()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmFreeParameter> alarmFreeParameters = alarmSystemCopy.GetAlarmFreeParameters();
            List<String> nameOfalarmFreeParameters = new List<string>();
            foreach (AlarmFreeParameter alarmFreeParameter in alarmFreeParameters)
                nameOfalarmFreeParameters.Add(alarmFreeParameter.Name);
            alarmSystemPaste.DeleteAlarmFreeParameters(nameOfalarmFreeParameters);
        }









        /// <summary>
        /// Adds the alarm classes ERROR_LEM, with central acknowledgment, and ALARM_LEM, with
        /// individual acknowledgment and blue text on an orange background when active, to the
        /// paste project. Both names contain LEM, the substring InsertNumericAlarm, InsertAlarm and
        /// DeleteAlarmClasses use to find these classes.
        /// </summary>
        private void InsertAlarmClass(IAlarmSystem alarmSystem)
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmClass alarmClass = new AlarmClass();
            alarmClass.Name = "ERROR_LEM";
            alarmClass.Text = "ERROR_LEM";
            alarmClass.AcknowledgeType = AcknowledgeType.Central;
            alarmSystemPaste.InsertAlarmClass(alarmClass);

            alarmClass = new AlarmClass();
            alarmClass.Name = "ALARM_LEM";
            alarmClass.Text = "ALARM_LEM";
            alarmClass.AcknowledgeType = AcknowledgeType.Individual;
            alarmClass.ForeColorActive = Color.Blue;
            alarmClass.BackColorActive = Color.Orange;
            alarmSystemPaste.InsertAlarmClass(alarmClass);
        }

        /// <summary>
        /// Copies every alarm class from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertAlarmClasses()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            IEnumerable<AlarmClass> alarmClasses = alarmSystemCopy.GetAlarmClasses();
            alarmSystemPaste.InsertAlarmClasses(alarmClasses);
        }

        /// <summary>
        /// Reads alarmClass and alarmClass2 one after another into the same local.
        /// </summary>
        private void GetAlarmClass()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmClass alarmClass = alarmSystem.GetAlarmClass("alarmClass");
            alarmClass = alarmSystem.GetAlarmClass("alarmClass2");
        }

        /// <summary>
        /// Reads the paste side's alarm class list into a local.
        /// </summary>
        private void GetAlarmClasses()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmClass> alarmClasses = alarmSystem.GetAlarmClasses();
        }

        /// <summary>
        /// Replaces alarmClass and alarmClass2 with renamed objects that carry new text, background
        /// color and acknowledgment type (Automatic and Central).
        /// </summary>
        private void UpdateAlarmClass()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmClass alarmClass = new AlarmClass();
            alarmClass.Name = "alarmClassUpdated";
            alarmClass.Text = "Text Test Alarmclass Updated";
            alarmClass.BackColorActive = Color.SaddleBrown;
            alarmClass.AcknowledgeType = AcknowledgeType.Automatic;
            alarmSystem.UpdateAlarmClass("alarmClass", alarmClass);

            alarmClass = new AlarmClass();
            alarmClass.Name = "alarmClass2Updated";
            alarmClass.Text = "Text Test Alarmclass2 Updated";
            alarmClass.BackColorActive = Color.Salmon;
            alarmClass.AcknowledgeType = AcknowledgeType.Central;
            alarmSystem.UpdateAlarmClass("alarmClass2", alarmClass);
        }

        /// <summary>
        /// Sends the copy side's alarm classes to the paste side keyed by their own names.
        /// </summary>
        private void UpdateAlarmClasses()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            IEnumerable<AlarmClass> alarmClasses = alarmSystemCopy.GetAlarmClasses();
            List<String> names = new List<string>();
            foreach (AlarmClass alarmClass in alarmClasses)
                names.Add(alarmClass.Name);

            alarmSystemPaste.UpdateAlarmClasses(names, alarmClasses);
        }

        /// <summary>
        /// Deletes both test alarm classes under their original and renamed names.
        /// </summary>
        private void DeleteAlarmClass()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteAlarmClass("alarmClass");
            alarmSystem.DeleteAlarmClass("alarmClassUpdated");
            alarmSystem.DeleteAlarmClass("alarmClass2");
            alarmSystem.DeleteAlarmClass("alarmClass2Updated");
        }

        /// <summary>
        /// Public entry that works on whichever alarm system the caller passes and deletes every
        /// class whose name contains LEM. string.Contains(string) is an ordinal, case-sensitive
        /// substring test, so ERROR_LEM and ALARM_LEM match, a name such as PROBLEM also matches,
        /// and Lem_Error does not.
        /// </summary>
        public void DeleteAlarmClasses(IAlarmSystem alarmSystem)
        {
            IEnumerable<AlarmClass> alarmClasses = alarmSystem.GetAlarmClasses();
            List<string> names = new List<string>();
            foreach (AlarmClass alarmClass in alarmClasses)
            {
                if (alarmClass.Name.Contains("LEM"))
                {
                    names.Add(alarmClass.Name);
                }
            }
            alarmSystem.DeleteAlarmClasses(names);
        }









        /// <summary>
        /// Adds the bit block alarm type bitBlockAlarmType whose acknowledge and state variables
        /// are configured per variable or field and whose priority comes from a field.
        /// </summary>
        private void InsertBitblockAlarmtype()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            BitBlockAlarmType bitblockAlarmtype = new BitBlockAlarmType();
            bitblockAlarmtype.Name = "bitBlockAlarmType";
            bitblockAlarmtype.Comment = "Hallo Tobias Papa.";
            bitblockAlarmtype.AcknowledgeVariableMode = AlarmTypeVariableMode.ConfigureVariableOrField;
            bitblockAlarmtype.StateVariableMode = AlarmTypeVariableMode.ConfigureVariableOrField;
            bitblockAlarmtype.PriorityMode = AlarmTypePriorityMode.UseField;
            alarmSystem.InsertBitBlockAlarmType(bitblockAlarmtype);
        }

        /// <summary>
        /// Copies every bit block alarm type from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertBitblockAlarmtypes()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();

            IEnumerable<BitBlockAlarmType> alarmTypeBase = alarmSystemCopy.GetBitBlockAlarmTypes();
            alarmSystemPaste.InsertBitBlockAlarmTypes(alarmTypeBase);
        }

        /// <summary>
        /// Reads bitBlockAlarmType into a local.
        /// </summary>
        private void GetBitblockAlarmtype()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            BitBlockAlarmType bitblockAlarmtype = alarmSystem.GetBitBlockAlarmType("bitBlockAlarmType");
        }

        /// <summary>
        /// Reads the paste side's bit block alarm types into a local.
        /// </summary>
        private void GetBitblockAlarmtypes()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IEnumerable<BitBlockAlarmType> bitblockAlarmtypes = alarmSystem.GetBitBlockAlarmTypes();
        }

        /// <summary>
        /// Replaces bitBlockAlarmType with bitBlockAlarmTypeUpdated, switching both variable modes
        /// to UseVariableFromAlarmType and the priority to the type's own priority.
        /// </summary>
        private void UpdateBitblockAlarmtype()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            BitBlockAlarmType bitblockAlarmtype = new BitBlockAlarmType();
            bitblockAlarmtype.Name = "bitBlockAlarmTypeUpdated";
            bitblockAlarmtype.Comment = "Hallo Tobias Papa. Updated";
            bitblockAlarmtype.AcknowledgeVariableMode = AlarmTypeVariableMode.UseVariableFromAlarmType;
            bitblockAlarmtype.StateVariableMode = AlarmTypeVariableMode.UseVariableFromAlarmType;
            bitblockAlarmtype.PriorityMode = AlarmTypePriorityMode.UseAlarmTypePriority;

            alarmSystem.UpdateBitBlockAlarmType("bitBlockAlarmType", bitblockAlarmtype);
        }

        /// <summary>
        /// Sends the copy side's bit block alarm types to the paste side keyed by their own names.
        /// </summary>
        private void UpdateBitblockAlarmtypes()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();

            List<String> nameOfalarmbitBlockAlarmTypes = new List<string>();
            IEnumerable<BitBlockAlarmType> alarmTypeBase = alarmSystemCopy.GetBitBlockAlarmTypes();
            foreach (BitBlockAlarmType alarmTypeBase1 in alarmTypeBase)
                nameOfalarmbitBlockAlarmTypes.Add(alarmTypeBase1.Name);

            alarmSystemPaste.UpdateBitBlockAlarmTypes(nameOfalarmbitBlockAlarmTypes, alarmTypeBase);
        }

        /// <summary>
        /// Deletes the test type under its original and its renamed name.
        /// </summary>
        private void DeleteBitblockAlarmtype()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteBitBlockAlarmType("bitBlockAlarmType");
            alarmSystem.DeleteBitBlockAlarmType("bitBlockAlarmTypeUpdated");
        }

        /// <summary>
        /// Takes the names from the paste side itself, not from the copy side, so every bit block
        /// alarm type currently on the paste side is deleted.
        /// </summary>
        private void DeleteBitblockAlarmtypes()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            List<String> nameOfalarmbitBlockAlarmTypes = new List<string>();
            IEnumerable<BitBlockAlarmType> alarmTypeBase = alarmSystemPaste.GetBitBlockAlarmTypes();
            foreach (BitBlockAlarmType alarmTypeBase1 in alarmTypeBase)
                nameOfalarmbitBlockAlarmTypes.Add(alarmTypeBase1.Name);

            alarmSystemPaste.DeleteBitBlockAlarmTypes(nameOfalarmbitBlockAlarmTypes);
        }









        /// <summary>
        /// Builds one BitBlockAlarm (bit 11, priority 100, class Alarm) and inserts the same object
        /// under both bitBlockAlarmType and bitBlockAlarmTypeUpdated, so each type that exists on
        /// the paste side receives one alarm named bitBlockAlarm.
        /// </summary>
        private void InsertBitAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            BitBlockAlarm bitAlarm = new BitBlockAlarm();
            bitAlarm.Name = "bitBlockAlarm";
            bitAlarm.BitNumber = 11;
            bitAlarm.Priority = 100;
            bitAlarm.ClassName = "Alarm";
            bitAlarm.Priority = 100;
            bitAlarm.Text = "Text Test Alarm";
            alarmSystem.InsertBitBlockAlarm("bitBlockAlarmType", bitAlarm);
            alarmSystem.InsertBitBlockAlarm("bitBlockAlarmTypeUpdated", bitAlarm);
        }

        /// <summary>
        /// For each copy-side bit block alarm type, copies its alarms into the paste-side type of
        /// the same name, one batch per type.
        /// </summary>
        private void InsertBitAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<BitBlockAlarmType> alarmTypeBase = alarmSystemCopy.GetBitBlockAlarmTypes();
            foreach (BitBlockAlarmType alarmTypeBase1 in alarmTypeBase)
                alarmSystemPaste.InsertBitBlockAlarms(alarmTypeBase1.Name, alarmSystemCopy.GetBitBlockAlarms(alarmTypeBase1.Name));
        }

        /// <summary>
        /// Reads the four combinations of original and renamed type with original and renamed
        /// alarm; each read overwrites the same local.
        /// </summary>
        private void GetBitAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            BitBlockAlarm bitAlarmGroup = alarmSystem.GetBitBlockAlarm("bitBlockAlarmType", "bitBlockAlarm");
            bitAlarmGroup = alarmSystem.GetBitBlockAlarm("bitBlockAlarmType", "bitBlockAlarmUpdated");
            bitAlarmGroup = alarmSystem.GetBitBlockAlarm("bitBlockAlarmTypeUpdated", "bitBlockAlarm");
            bitAlarmGroup = alarmSystem.GetBitBlockAlarm("bitBlockAlarmTypeUpdated", "bitBlockAlarmUpdated");
        }

        /// <summary>
        /// Takes the type names from the copy side but reads the alarms from the paste side, one
        /// local per type that is overwritten each iteration.
        /// </summary>
        private void GetBitAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<BitBlockAlarmType> alarmTypeBase1 = alarmSystemCopy.GetBitBlockAlarmTypes();
            foreach (BitBlockAlarmType alarmTypeBase in alarmTypeBase1)
            {
                IEnumerable<BitBlockAlarm> alarms = alarmSystemPaste.GetBitBlockAlarms(alarmTypeBase.Name);
            }
        }

        /// <summary>
        /// Replaces bitBlockAlarm in both test types with bitBlockAlarmUpdated, bit 31 and class
        /// Hint; the same object is passed to both calls.
        /// </summary>
        private void UpdateBitAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            BitBlockAlarm bitAlarm = new BitBlockAlarm();
            bitAlarm.Name = "bitBlockAlarmUpdated";
            bitAlarm.BitNumber = 31;
            bitAlarm.Priority = 100;
            bitAlarm.ClassName = "Hint";
            bitAlarm.Priority = 100;
            bitAlarm.Text = "Text Test Alarm Updated";
            alarmSystem.UpdateBitBlockAlarm("bitBlockAlarmType", "bitBlockAlarm", bitAlarm);
            alarmSystem.UpdateBitBlockAlarm("bitBlockAlarmTypeUpdated", "bitBlockAlarm", bitAlarm);
        }

        /// <summary>
        /// For each copy-side type, sends its alarms to the paste-side type of the same name keyed
        /// by their own names.
        /// </summary>
        private void UpdateBitAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<BitBlockAlarmType> alarmTypeBase = alarmSystemCopy.GetBitBlockAlarmTypes();
            foreach (BitBlockAlarmType alarmTypeBase1 in alarmTypeBase)
            {
                IEnumerable<BitBlockAlarm> alarms = alarmSystemCopy.GetBitBlockAlarms(alarmTypeBase1.Name);
                List<String> nameOfAlarms = new List<string>();
                foreach (BitBlockAlarm alarm in alarms)
                    nameOfAlarms.Add(alarm.Name);
                alarmSystemPaste.UpdateBitBlockAlarms(alarmTypeBase1.Name, nameOfAlarms, alarms);
            }
        }

        /// <summary>
        /// Deletes bitBlockAlarm under the original type and bitBlockAlarmUpdated under the renamed
        /// type.
        /// </summary>
        private void DeleteBitAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteBitBlockAlarm("bitBlockAlarmType", "bitBlockAlarm");
            alarmSystem.DeleteBitBlockAlarm("bitBlockAlarmTypeUpdated", "bitBlockAlarmUpdated");
        }

        /// <summary>
        /// For each copy-side type, deletes on the paste side the alarm names the copy side lists
        /// under it.
        /// </summary>
        private void DeleteBitAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<BitBlockAlarmType> alarmTypeBase = alarmSystemCopy.GetBitBlockAlarmTypes();
            foreach (BitBlockAlarmType alarmTypeBase1 in alarmTypeBase)
            {
                IEnumerable<BitBlockAlarm> alarms = alarmSystemCopy.GetBitBlockAlarms(alarmTypeBase1.Name);
                List<String> nameOfAlarms = new List<string>();
                foreach (BitBlockAlarm alarm in alarms)
                    nameOfAlarms.Add(alarm.Name);
                alarmSystemPaste.DeleteBitBlockAlarms(alarmTypeBase1.Name, nameOfAlarms);
            }
        }









        /// <summary>
        /// Builds a one-element batch holding the numerical alarm type Err_11264, with automatic
        /// reset, variables configured per variable or field and priority taken from a field, and
        /// inserts it with InsertNumericalAlarmTypes. The list is created empty just before the
        /// guard, so the guard passes and the type is added. The Err_ prefix puts it in
        /// DeleteFASTNumericAlarmTypes' filter, which InitializeProjects runs before this.
        /// </summary>
        private void InsertNumericAlarmType()
        {
            List<NumericalAlarmType> numericalAlarmTypes = null;
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            numericalAlarmTypes = new List<NumericalAlarmType>();
            NumericalAlarmType numericalAlarmType = new NumericalAlarmType();
            String numericalAlarmTypeName = "Err_11264";
            // Substring test rather than equality: an entry already in the list named Err_1 would
            // also block Err_11264, because Err_11264 contains Err_1.
            if (!numericalAlarmTypes.Any(s => numericalAlarmTypeName.Contains(s.Name)))
            {
                numericalAlarmType.Name = numericalAlarmTypeName;
                numericalAlarmType.ResetMode = AlarmTypeResetMode.Automatic;
                numericalAlarmType.Comment = "";
                numericalAlarmType.AcknowledgeVariableMode = AlarmTypeVariableMode.ConfigureVariableOrField;
                numericalAlarmType.StateVariableMode = AlarmTypeVariableMode.ConfigureVariableOrField;
                numericalAlarmType.PriorityMode = AlarmTypePriorityMode.UseField;
                numericalAlarmTypes.Add(numericalAlarmType);
            }
            bool result = alarmSystemPaste.InsertNumericalAlarmTypes(numericalAlarmTypes);
        }

        /// <summary>
        /// Copies every numerical alarm type from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertNumericAlarmTypes()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();

            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemCopy.GetNumericalAlarmTypes();
            alarmSystemPaste.InsertNumericalAlarmTypes(numericalAlarmTypes);
        }

        /// <summary>
        /// Reads numericalAlarmType into a local.
        /// </summary>
        private void GetNumericAlarmType()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            NumericalAlarmType numericalAlarmType = alarmSystem.GetNumericalAlarmType("numericalAlarmType");
        }

        /// <summary>
        /// Reads the paste side's numerical alarm types into a local.
        /// </summary>
        private void GetNumericAlarmTypes()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystem.GetNumericalAlarmTypes();
        }

        /// <summary>
        /// Replaces numericalAlarmType with numericalAlarmTypeUpdated, whose reset mode is
        /// ByAcknowledge.
        /// </summary>
        private void UpdateNumericAlarmType()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            NumericalAlarmType numericalAlarmType = new NumericalAlarmType();
            numericalAlarmType.Name = "numericalAlarmTypeUpdated";
            numericalAlarmType.ResetMode = AlarmTypeResetMode.ByAcknowledge;
            numericalAlarmType.Comment = "Hallo Tobias Papa. Updated";
            numericalAlarmType.AcknowledgeVariableMode = AlarmTypeVariableMode.ConfigureVariableOrField;
            numericalAlarmType.StateVariableMode = AlarmTypeVariableMode.ConfigureVariableOrField;
            numericalAlarmType.PriorityMode = AlarmTypePriorityMode.UseField;
            
            alarmSystem.UpdateNumericalAlarmType("numericalAlarmType", numericalAlarmType);
        }

        /// <summary>
        /// Sends the copy side's numerical alarm types to the paste side keyed by their own names.
        /// </summary>
        private void UpdateNumericAlarmTypes()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();

            List<String> nameOfalaNumerialarmTypes = new List<string>();
            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemCopy.GetNumericalAlarmTypes();
            foreach (NumericalAlarmType numericalAlarmType in numericalAlarmTypes)
                nameOfalaNumerialarmTypes.Add(numericalAlarmType.Name);

            alarmSystemPaste.UpdateNumericalAlarmTypes(nameOfalaNumerialarmTypes, numericalAlarmTypes);
        }

        /// <summary>
        /// Deletes the test type under its original and its renamed name.
        /// </summary>
        private void DeleteNumericAlarmType()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteNumericalAlarmType("numericalAlarmType");
            alarmSystem.DeleteNumericalAlarmType("numericalAlarmTypeUpdated");
        }

        /// <summary>
        /// Public entry that deletes every numerical alarm type on the paste side whose name starts
        /// with Err_, taking the names from the paste side itself. StartsWith(string) is
        /// case-sensitive, so Err_11264 is removed and ERR_5 stays.
        /// </summary>
        public void DeleteFASTNumericAlarmTypes()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            List<String> nameOfalaNumerialarmTypes = new List<string>();
            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemPaste.GetNumericalAlarmTypes();
            foreach (NumericalAlarmType numericalAlarmType in numericalAlarmTypes)
            {
                if (numericalAlarmType.Name.StartsWith("Err_"))
                {
                    nameOfalaNumerialarmTypes.Add(numericalAlarmType.Name);
                }
            }
            alarmSystemPaste.DeleteNumericalAlarmTypes(nameOfalaNumerialarmTypes);
        }









        /// <summary>
        /// Creates one numerical alarm for the type Err_11264 on the paste side, using the first
        /// alarm class whose name contains LEM, and inserts it through InsertNumericalAlarms.
        /// InitializeProjects calls it right after InsertNumericAlarmType and a save, so the type
        /// exists by then.
        /// </summary>
        private void InsertNumericAlarm()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            List<string> classNames = new List<string>();
            IEnumerable<AlarmClass> alarmClasses = alarmSystemPaste.GetAlarmClasses();
            String groupNameOfNumericAlarmType = "Err_11264";
            List<Tuple<String, NumericalAlarm>> keyNumericAlarmTuples = new List<Tuple<String, NumericalAlarm>>();
            foreach (AlarmClass alarmClass in alarmClasses)
            {
                if (alarmClass.Name.Contains("LEM"))
                {
                    classNames.Add(alarmClass.Name);
                }
            }
            NumericalAlarm numericAlarmTuplePropertyValue = new NumericalAlarm();
            // classNames[0] throws ArgumentOutOfRangeException when no class name contains LEM, so
            // classes such as those InsertAlarmClass creates must already be on the paste side.
            numericAlarmTuplePropertyValue.ClassName = classNames[0];
            numericAlarmTuplePropertyValue.Comment = "";
            numericAlarmTuplePropertyValue.Enabled = true;
            numericAlarmTuplePropertyValue.Parameter1 = "";
            numericAlarmTuplePropertyValue.Parameter2 = 0;
            numericAlarmTuplePropertyValue.Priority = 0;
            numericAlarmTuplePropertyValue.Name = "";
            numericAlarmTuplePropertyValue.Value = 42;
            numericAlarmTuplePropertyValue.Text = "";
            // Each tuple pairs an alarm type name with an alarm. The key here is the type created by
            // InsertNumericAlarmType.
            keyNumericAlarmTuples.Add(Tuple.Create(groupNameOfNumericAlarmType, numericAlarmTuplePropertyValue));


            // Deferred query that selects every tuple after the first within each type-name group,
            // that is the duplicates; being lazy, it does no work unless something enumerates it.
            var not = keyNumericAlarmTuples.GroupBy(item => item.Item1).SelectMany(item => item.Skip(1));
            // Groups the tuples by type name and makes one InsertNumericalAlarms call per distinct
            // name with that group's alarms. With the single tuple above that is one call, for
            // Err_11264 with one alarm; two tuples for the same type would share one call, two
            // different types would make two calls.
            keyNumericAlarmTuples.ToLookup(item => item.Item1, item => item)
                .ToList()
                .ForEach(s => {
                    bool result = alarmSystemPaste.InsertNumericalAlarms(s.Key, s.ToList().ConvertAll<NumericalAlarm>(t=>t.Item2));

                });

        }

        /// <summary>
        /// For each copy-side numerical alarm type, copies its alarms into the paste-side type of
        /// the same name, one batch per type.
        /// </summary>
        private void InsertNumericAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemCopy.GetNumericalAlarmTypes();
            foreach (NumericalAlarmType numericalAlarmType in numericalAlarmTypes)
            {
                alarmSystemPaste.InsertNumericalAlarms(numericalAlarmType.Name, alarmSystemCopy.GetNumericalAlarms(numericalAlarmType.Name));
            }
        }

        /// <summary>
        /// Reads the four combinations of original and renamed type with original and renamed
        /// alarm; each read overwrites the same local.
        /// </summary>
        private void GetNumericAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            NumericalAlarm numericalAlarm = alarmSystem.GetNumericalAlarm("numericalAlarmType", "numericalAlarm");
            numericalAlarm = alarmSystem.GetNumericalAlarm("numericalAlarmType", "numericalAlarmUpdated");
            numericalAlarm = alarmSystem.GetNumericalAlarm("numericalAlarmTypeUpdated", "numericalAlarm");
            numericalAlarm = alarmSystem.GetNumericalAlarm("numericalAlarmTypeUpdated", "numericalAlarmUpdated");
        }

        /// <summary>
        /// Takes the type names from the copy side but reads the alarms from the paste side into a
        /// local that each iteration overwrites.
        /// </summary>
        private void GetNumericAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemCopy.GetNumericalAlarmTypes();
            foreach (NumericalAlarmType numericalAlarmType in numericalAlarmTypes)
            {
                IEnumerable<NumericalAlarm> alarms = alarmSystemPaste.GetNumericalAlarms(numericalAlarmType.Name);
            }
        }

        /// <summary>
        /// Replaces numericalAlarm in both test types with numericalAlarmUpdated, Value 1293 and
        /// class Hint; the same object is passed to both calls.
        /// </summary>
        private void UpdateNumericAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            NumericalAlarm numericalAlarm = new NumericalAlarm();
            numericalAlarm.Name = "numericalAlarmUpdated";
            numericalAlarm.Value = 1293;
            numericalAlarm.Priority = 100;
            numericalAlarm.ClassName = "Hint";
            numericalAlarm.Priority = 100;
            numericalAlarm.Text = "Text Test Alarm Updated";
            alarmSystem.UpdateNumericalAlarm("numericalAlarmType", "numericalAlarm", numericalAlarm);
            alarmSystem.UpdateNumericalAlarm("numericalAlarmTypeUpdated", "numericalAlarm", numericalAlarm);
        }

        /// <summary>
        /// For each copy-side numerical alarm type, sends its alarms to the paste-side type of the
        /// same name keyed by their own names.
        /// </summary>
        private void UpdateNumericAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemCopy.GetNumericalAlarmTypes();
            foreach (NumericalAlarmType numericalAlarmType in numericalAlarmTypes)
            {
                IEnumerable<NumericalAlarm> alarms = alarmSystemCopy.GetNumericalAlarms(numericalAlarmType.Name);
                List<String> nameOfAlarms = new List<string>();
                foreach (NumericalAlarm alarm in alarms)
                    nameOfAlarms.Add(alarm.Name);
                alarmSystemPaste.UpdateNumericalAlarms(numericalAlarmType.Name, nameOfAlarms, alarms);
            }
        }

        private void DeleteNumericAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteBitBlockAlarm("numericalAlarmType", "numericalAlarm");
            alarmSystem.DeleteBitBlockAlarm("numericalAlarmTypeUpdated", "numericalAlarmUpdated");
        }

        /// <summary>
        /// For each copy-side numerical alarm type, deletes on the paste side the alarm names the
        /// copy side lists under it.
        /// </summary>
        private void DeleteNumericAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<NumericalAlarmType> numericalAlarmTypes = alarmSystemCopy.GetNumericalAlarmTypes();
            foreach (NumericalAlarmType numericalAlarmType in numericalAlarmTypes)
            {
                IEnumerable<NumericalAlarm> alarms = alarmSystemCopy.GetNumericalAlarms(numericalAlarmType.Name);
                List<String> nameOfAlarms = new List<string>();
                foreach (NumericalAlarm alarm in alarms)
                    nameOfAlarms.Add(alarm.Name);
                alarmSystemPaste.DeleteNumericalAlarms(numericalAlarmType.Name, nameOfAlarms);
            }
        }





        /// <summary>
        /// Creates a group named AlarmGroupPrefix plus root with root as its text and
        /// VariableStateFullName set to the group name, inserts it with an empty parent argument,
        /// and returns the composed name so callers can address the group. Root Press gives
        /// LMH_AlarmGroupPress. Groups inserted this way are listed by the same empty parent
        /// argument that DeleteFASTAlarmGroups uses, so that method can find them by the prefix.
        /// </summary>
        private string InsertRootAlarmGroup(string root)
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmGroup alarmGroup = new AlarmGroup();
            alarmGroup.Name = AlarmGroupPrefix + root;
            alarmGroup.Text = root;
            alarmGroup.VariableStateFullName = alarmGroup.Name ?? "";
            bool result = alarmSystemPaste.InsertAlarmGroup("", alarmGroup);

            return AlarmGroupPrefix + root;
        }

        /// <summary>
        /// Inserts a group named exactly AlarmGroupPrefix under RootAlarmGroup, saves, then adds
        /// one alarm under RootAlarmGroup.LMH_AlarmGroup for each numerical alarm type the paste
        /// side held when the method started, and saves again. The type list is materialized with
        /// ToList before any insert, so alarms added here do not change what the loop walks.
        /// </summary>
        private void InsertAlarmGroup()
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();
            List<NumericalAlarmType> numericalAlarmTypes = alarmSystemPaste.GetNumericalAlarmTypes().ToList();


            IEnumerable<AlarmGroup> alarmGroups = alarmSystemPaste.GetAlarmGroups("RootAlarmGroup");
            AlarmGroup alarmGroup = new AlarmGroup();
            alarmGroup.Name = AlarmGroupPrefix;
            alarmGroup.VariableStateFullName = alarmGroup.Name;
            bool result = alarmSystemPaste.InsertAlarmGroup("RootAlarmGroup", alarmGroup); 
            // Saving here stores the group even if a later InsertAlarm throws, for example when no
            // alarm class contains LEM.
            raldeRenProjectPasteProject.Save();


            foreach (NumericalAlarmType numerialAlarmType in numericalAlarmTypes)
            {
                // Each alarm is named after its numerical alarm type; with only Err_11264 present,
                // this makes one alarm Err_11264 with the text Name : @J@ in the group
                // RootAlarmGroup.LMH_AlarmGroup.
                InsertAlarm("RootAlarmGroup." + alarmGroup.Name, "Name", numerialAlarmType.Name);
            }
            raldeRenProjectPasteProject.Save();

        }

        /// <summary>
        /// Reads the groups the copy side lists for the empty parent argument and inserts each one
        /// into the paste side under that same argument, one call per group.
        /// </summary>
        private void InsertAlarmGroups()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            IEnumerable<AlarmGroup> alarmGroups = alarmSystemCopy.GetAlarmGroups("");
            foreach (AlarmGroup alarmGroup in alarmGroups)
                alarmSystemPaste.InsertAlarmGroup("", alarmGroup);
        }

        /// <summary>
        /// Reads TestAlarmGroup once with an empty parent path and once under the parent
        /// TestAlarmGroup.
        /// </summary>
        private void GetAlarmGroup()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmGroup alarmGroup = alarmSystem.GetAlarmGroup("", "TestAlarmGroup");
            AlarmGroup alarmGroup2 = alarmSystem.GetAlarmGroup("TestAlarmGroup", "TestAlarmGroup");
        }

        /// <summary>
        /// Reads the groups listed for the empty parent argument and those under
        /// AlarmGroup_BasicMotion into two locals.
        /// </summary>
        private void GetAlarmGroups()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmGroup> alarmGroups = alarmSystem.GetAlarmGroups("");
            IEnumerable<AlarmGroup> alarmGroups2 = alarmSystem.GetAlarmGroups("AlarmGroup_BasicMotion");
        }

        /// <summary>
        /// Replaces TestAlarmGroup with TestAlarmGroupUpdated, both under the empty parent argument
        /// and under the parent TestAlarmGroup; the same object is passed to both calls.
        /// </summary>
        private void UpdateAlarmGroup()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            AlarmGroup alarmGroup = new AlarmGroup();
            alarmGroup.Name = "TestAlarmGroupUpdated";
            alarmGroup.Text = "Text TestAlarmGroup";
            alarmGroup.VariableAcknowledgeFullName = "TestVariableUpdtaed";
            alarmGroup.VariableDeactivationBitNumber = 15;
            alarmSystem.UpdateAlarmGroup("", "TestAlarmGroup", alarmGroup);
            alarmSystem.UpdateAlarmGroup("TestAlarmGroup", "TestAlarmGroup", alarmGroup);
        }

        /// <summary>
        /// Sends the copy side's groups for the empty parent argument to the paste side keyed by
        /// their own names.
        /// </summary>
        private void UpdateAlarmGroups()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            IEnumerable<AlarmGroup> alarmGroups = alarmSystemCopy.GetAlarmGroups("");
            List<String> groupNames = new List<string>();
            foreach (AlarmGroup alarmGroup in alarmGroups)
                groupNames.Add(alarmGroup.Name);

            alarmSystemPaste.UpdateAlarmGroups("", groupNames, alarmGroups);
        }

        /// <summary>
        /// Deletes the test group under the nested and the empty parent arguments, for both its
        /// original and its renamed name.
        /// </summary>
        private void DeleteAlarmGroup()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteAlarmGroup("TestAlarmGroup", "TestAlarmGroup");
            alarmSystem.DeleteAlarmGroup("TestAlarmGroupUpdated", "TestAlarmGroupUpdated");

            alarmSystem.DeleteAlarmGroup("", "TestAlarmGroup");
            alarmSystem.DeleteAlarmGroup("", "TestAlarmGroupUpdated");
        }

        /// <summary>
        /// Public entry that deletes from the paste side every group, as listed by the copy side
        /// for the empty parent argument, whose name starts with AlarmGroupPrefix:
        /// LMH_AlarmGroupPress matches, AlarmGroup_BasicMotion does not. The test is case-sensitive
        /// and culture-sensitive.
        /// </summary>
        public void DeleteFASTAlarmGroups()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            IEnumerable<AlarmGroup> alarmGroups = alarmSystemCopy.GetAlarmGroups("");
            List<string> stringNames = new List<string>();
            foreach (AlarmGroup alarmGroup in alarmGroups)
            {
                if (alarmGroup.Name.StartsWith(AlarmGroupPrefix))
                {
                    stringNames.Add(alarmGroup.Name);
                }
            }
            alarmSystemPaste.DeleteAlarmGroups("", stringNames);
        }








        private void InsertAlarm(string AlarmGroupName, String AlarmName, String AlarmComment)
        {
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            List<NumericalAlarmType> numericalAlarmTypes = alarmSystemPaste.GetNumericalAlarmTypes().ToList();
            List<string> classNames = new List<string>();
            IEnumerable<AlarmClass> alarmClasses = alarmSystemPaste.GetAlarmClasses();
            foreach (AlarmClass alarmClass in alarmClasses)
            {
                if (alarmClass.Name.Contains("LEM"))
                {
                    classNames.Add(alarmClass.Name);
                }
            }

            Alarm alarm = new Alarm();
            alarm.Name = AlarmComment;
            alarm.Comment = AlarmGroupName;
            alarm.VariableEventBitNumber = 0;
            alarm.Priority = 0;
            alarm.ClassName = classNames[0];
            // ByAlarmType together with AlarmTypeName equal to the alarm's own name binds the
            // alarm to the numerical alarm type of the same name, which is how InsertAlarmGroup
            // calls it.
            alarm.AlarmType = AlarmType.ByAlarmType;
            alarm.AlarmTypeName = alarm.Name;
            alarm.Text = AlarmName + " : @J@";
            bool result = alarmSystemPaste.InsertAlarm(AlarmGroupName, alarm);
        }

        /// <summary>
        /// For each group the copy side lists for the empty parent argument, copies that group's
        /// alarms into the paste-side group of the same name; the boolean result of each batch
        /// stays in a local.
        /// </summary>
        private void InsertAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmGroup> alarmGroups = alarmSystemCopy.GetAlarmGroups("");
            foreach (AlarmGroup alarmGroup in alarmGroups)
            {
                bool result = alarmSystemPaste.InsertAlarms(alarmGroup.Name, alarmSystemCopy.GetAlarms(alarmGroup.Name));
            }
        }

        /// <summary>
        /// Reads TestAlarm from the nested group path TestAlarmGroup.TestAlarmGroup and then from
        /// TestAlarmGroup; group paths are dot-separated.
        /// </summary>
        private void GetAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            Alarm alarm = alarmSystem.GetAlarm("TestAlarmGroup.TestAlarmGroup", "TestAlarm");
            alarm = alarmSystem.GetAlarm("TestAlarmGroup", "TestAlarm");
        }

        /// <summary>
        /// Reads the alarms of the group Alarm group1 into a local.
        /// </summary>
        private void GetAlarms()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<Alarm> alarms = alarmSystem.GetAlarms("Alarm group1");
        }

        /// <summary>
        /// Replaces TestAlarm with TestAlarmUpdated, event variable TestVariable Updated at bit 11
        /// and class Hint, in both the plain and the nested group path; the same object is passed
        /// to both calls.
        /// </summary>
        private void UpdateAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            Alarm alarm = new Alarm();
            alarm.Name = "TestAlarmUpdated";
            alarm.VariableEventFullName = "TestVariable Updated";
            alarm.VariableEventBitNumber = 11;
            alarm.Priority = 100;
            alarm.ClassName = "Hint";
            alarm.Priority = 100;
            alarm.Text = "Text Test Alarm Updated";
            alarmSystem.UpdateAlarm("TestAlarmGroup", "TestAlarm", alarm);
            alarmSystem.UpdateAlarm("TestAlarmGroup.TestAlarmGroup", "TestAlarm", alarm);
        }

        /// <summary>
        /// For each copy-side group, sends its alarms to the paste-side group of the same name
        /// keyed by their own names.
        /// </summary>
        private void UpdateAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();


            IEnumerable<AlarmGroup> alarmGroups = alarmSystemCopy.GetAlarmGroups("");
            foreach (AlarmGroup alarmGroup in alarmGroups)
            {
                IEnumerable<Alarm> alarms = alarmSystemCopy.GetAlarms(alarmGroup.Name);
                List<String> nameOfAlarms = new List<string>();
                foreach (Alarm alarm in alarms)
                    nameOfAlarms.Add(alarm.Name);
                alarmSystemPaste.UpdateAlarms(alarmGroup.Name, nameOfAlarms, alarms);
            }

        }

        /// <summary>
        /// Deletes TestAlarm from the plain and from the nested group path.
        /// </summary>
        private void DeleteAlarm()
        {
            IAlarmSystem alarmSystem = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            alarmSystem.DeleteAlarm("TestAlarmGroup", "TestAlarm");
            alarmSystem.DeleteAlarm("TestAlarmGroup.TestAlarmGroup", "TestAlarm");
        }

        /// <summary>
        /// For each copy-side group, deletes on the paste side the alarm names the copy side lists
        /// under it.
        /// </summary>
        private void DeleteAlarms()
        {
            IAlarmSystem alarmSystemCopy = raldeRenProjectCopyProject.GetSystem<IAlarmSystem>();
            IAlarmSystem alarmSystemPaste = raldeRenProjectPasteProject.GetSystem<IAlarmSystem>();

            IEnumerable<AlarmGroup> alarmGroups = alarmSystemCopy.GetAlarmGroups("");
            foreach (AlarmGroup alarmGroup in alarmGroups)
            {
                IEnumerable<Alarm> alarms = alarmSystemCopy.GetAlarms(alarmGroup.Name);
                List<String> nameOfAlarms = new List<string>();
                foreach (Alarm alarm in alarms)
                    nameOfAlarms.Add(alarm.Name);
                alarmSystemPaste.DeleteAlarms(alarmGroup.Name, nameOfAlarms);
            }
        }








        /// <summary>
        /// Adds the long-term archive TestArchive to the paste project's trend system; the trend
        /// helpers address it by this name.
        /// </summary>
        private void InsertArchive()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            Archive archive = new Archive();
            archive.Name = "TestArchive";
            archive.ArchiveType = ArchiveType.LongTerm;

            trendSystem.InsertArchive(archive);
        }

        /// <summary>
        /// Copies every archive from the copy side into the paste side in one batch; trends are
        /// copied separately by InsertTrends.
        /// </summary>
        private void InsertArchives()
        {
            ITrendSystem trendSystemCopy = raldeRenProjectCopyProject.GetSystem<ITrendSystem>();
            ITrendSystem trendSystemPaste = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();


            IEnumerable<Archive> archives = trendSystemCopy.GetArchives();
            trendSystemPaste.InsertArchives(archives);
        }

        /// <summary>
        /// Reads TestArchive into a local.
        /// </summary>
        private void GetArchive()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            Archive archive = trendSystem.GetArchive("TestArchive");
        }

        /// <summary>
        /// Reads the paste side's archive list into a local.
        /// </summary>
        private void GetArchives()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();
            IEnumerable<Archive> archives = trendSystem.GetArchives();
        }

        /// <summary>
        /// Replaces TestArchive with TestArchiveUpdated, comment Updated, still long-term.
        /// </summary>
        private void UpdateArchive()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            Archive archive = new Archive();
            archive.Name = "TestArchiveUpdated";
            archive.Comment = "Updated";
            archive.ArchiveType = ArchiveType.LongTerm;

            trendSystem.UpdateArchive("TestArchive", archive);
        }

        /// <summary>
        /// Sends the copy side's archives to the paste side keyed by their own names.
        /// </summary>
        private void UpdateArchives()
        {
            ITrendSystem trendSystemCopy = raldeRenProjectCopyProject.GetSystem<ITrendSystem>();
            ITrendSystem trendSystemPaste = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();


            IEnumerable<Archive> archives = trendSystemCopy.GetArchives();
            List<String> archiveNames = new List<string>();
            foreach (Archive archive in archives)
                archiveNames.Add(archive.Name);

            trendSystemPaste.UpdateArchives(archiveNames, archives);
        }

        /// <summary>
        /// Deletes the test archive under its original and its renamed name.
        /// </summary>
        private void DeleteArchive()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            trendSystem.DeleteArchive("TestArchive");
            trendSystem.DeleteArchive("TestArchiveUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every archive whose name exists on the copy side.
        /// </summary>
        private void DeleteArchives()
        {
            ITrendSystem trendSystemCopy = raldeRenProjectCopyProject.GetSystem<ITrendSystem>();
            ITrendSystem trendSystemPaste = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();


            IEnumerable<Archive> archives = trendSystemCopy.GetArchives();
            List<String> archiveNames = new List<string>();
            foreach (Archive archive in archives)
                archiveNames.Add(archive.Name);

            trendSystemPaste.DeleteArchives(archiveNames);
        }







        /// <summary>
        /// Adds TestTrend, with text and comment, to the archive TestArchive.
        /// </summary>
        private void InsertTrend()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            Trend trend = new Trend();
            trend.Name = "TestTrend";
            trend.Text = "Text TestTrend";
            trend.Comment = "Comment TestTrend";

            trendSystem.InsertTrend("TestArchive", trend);
        }

        /// <summary>
        /// For each copy-side archive, copies its trends into the paste-side archive of the same
        /// name, one batch per archive.
        /// </summary>
        private void InsertTrends()
        {
            ITrendSystem trendSystemCopy = raldeRenProjectCopyProject.GetSystem<ITrendSystem>();
            ITrendSystem trendSystemPaste = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();


            IEnumerable<Archive> archives = trendSystemCopy.GetArchives();
            foreach (Archive archive in archives)
            {
                IEnumerable<Trend> trends = trendSystemCopy.GetTrends(archive.Name);
                trendSystemPaste.InsertTrends(archive.Name, trends);
            }
        }

        /// <summary>
        /// Reads TestTrend from TestArchive into a local.
        /// </summary>
        private void GetTrend()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            Trend trend = trendSystem.GetTrend("TestArchive", "TestTrend");
        }

        /// <summary>
        /// Reads the trends of TestArchive into a local.
        /// </summary>
        private void GetTrends()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();
            IEnumerable<Trend> trends = trendSystem.GetTrends("TestArchive");
        }

        /// <summary>
        /// Replaces TestTrend in TestArchive with TestTrendUpdated with new text and comment.
        /// </summary>
        private void UpdateTrend()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            Trend trend = new Trend();
            trend.Name = "TestTrendUpdated";
            trend.Text = "Text TestTrend Updated";
            trend.Comment = "Comment TestTrend Updated";
            trendSystem.UpdateTrend("TestArchive", "TestTrend", trend);
        }

        /// <summary>
        /// For each copy-side archive, sends its trends to the paste-side archive of the same name
        /// keyed by their own names.
        /// </summary>
        private void UpdateTrends()
        {
            ITrendSystem trendSystemCopy = raldeRenProjectCopyProject.GetSystem<ITrendSystem>();
            ITrendSystem trendSystemPaste = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();


            IEnumerable<Archive> archives = trendSystemCopy.GetArchives();
            foreach (Archive archive in archives)
            {
                IEnumerable<Trend> trends = trendSystemCopy.GetTrends(archive.Name);
                List<String> trendNames = new List<string>();
                foreach (Trend trend in trends)
                    trendNames.Add(trend.Name);

                trendSystemPaste.UpdateTrends(archive.Name, trendNames, trends);
            }

        }

        /// <summary>
        /// Deletes the test trend under its original and its renamed name.
        /// </summary>
        private void DeleteTrend()
        {
            ITrendSystem trendSystem = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();

            trendSystem.DeleteTrend("TestArchive", "TestTrend");
            trendSystem.DeleteTrend("TestArchive", "TestTrendUpdated");
        }

        /// <summary>
        /// For each copy-side archive, deletes on the paste side the trend names the copy side
        /// lists under it.
        /// </summary>
        private void DeleteTrends()
        {
            ITrendSystem trendSystemCopy = raldeRenProjectCopyProject.GetSystem<ITrendSystem>();
            ITrendSystem trendSystemPaste = raldeRenProjectPasteProject.GetSystem<ITrendSystem>();


            IEnumerable<Archive> archives = trendSystemCopy.GetArchives();
            foreach (Archive archive in archives)
            {
                IEnumerable<Trend> trends = trendSystemCopy.GetTrends(archive.Name);
                List<String> trendNames = new List<string>();
                foreach (Trend trend in trends)
                    trendNames.Add(trend.Name);

                trendSystemPaste.DeleteTrends(archive.Name, trendNames);
            }
        }








        /// <summary>
        /// Creates a user group with the given name. The rights are copied into a new list, so
        /// later changes to the caller's list do not reach the group object; null rights leave
        /// Rights null, while an empty list gives an empty one. The boolean result stays in a
        /// local.
        /// </summary>
        private void InsertUserGroup(string userGroupName, List<String> rights)
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            UserGroup userGroup = new UserGroup();
            userGroup.Name = userGroupName;
            List<String> groupRights = null;
            if (rights != null)
            {
                groupRights = new List<string>();
                foreach (String right in rights)
                {
                    groupRights.Add(right);
                }
            }
            userGroup.Rights = groupRights;

            bool result = userManagerSystem.InsertUserGroup(userGroup);
        }

        /// <summary>
        /// Copies every user group from the copy side into the paste side in one batch; users are
        /// copied separately by InsertUsers.
        /// </summary>
        private void InsertUserGroups()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            IEnumerable<UserGroup> userGroups = userManagerSystemCopy.GetUserGroups();
            userManagerSystemPaste.InsertUserGroups(userGroups);
        }

        /// <summary>
        /// Reads TestUserGroup and then TestUserGroupUpdated into the same local.
        /// </summary>
        private void GetUserGroup()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            UserGroup userGroup = userManagerSystem.GetUserGroup("TestUserGroup");
            userGroup = userManagerSystem.GetUserGroup("TestUserGroupUpdated");
        }

        /// <summary>
        /// Public entry that returns the paste side's user groups exactly as the user manager
        /// returns them.
        /// </summary>
        public IEnumerable<UserGroup> GetUserGroups()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            IEnumerable<UserGroup> userGroups = userManagerSystem.GetUserGroups();

            return userGroups;
        }

        /// <summary>
        /// Replaces TestUserGroup with TestUserGroupUpdated holding four rights, each addressed by
        /// its name string.
        /// </summary>
        private void UpdateUserGroup()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            UserGroup userGroup = new UserGroup();
            userGroup.Name = "TestUserGroupUpdated";
            List<String> rights = new List<string>();
            rights.Add("Recht1");
            rights.Add("Recht3");
            rights.Add("Recht5");
            rights.Add("Recht7");
            userGroup.Rights = rights;
            userManagerSystem.UpdateUserGroup("TestUserGroup", userGroup);
        }

        /// <summary>
        /// Sends the copy side's user groups to the paste side keyed by their own names.
        /// </summary>
        private void UpdateUserGroups()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();


            IEnumerable<UserGroup> userGroups = userManagerSystemCopy.GetUserGroups();
            List<String> userGroupNames = new List<string>();
            foreach (UserGroup userGroup in userGroups)
                userGroupNames.Add(userGroup.Name);

            userManagerSystemPaste.UpdateUserGroups(userGroupNames, userGroups);
        }

        /// <summary>
        /// Deletes the test group under its original and its renamed name.
        /// </summary>
        private void DeleteUserGroup()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            userManagerSystem.DeleteUserGroup("TestUserGroup");
            userManagerSystem.DeleteUserGroup("TestUserGroupUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every user group whose name exists on the copy side.
        /// </summary>
        private void DeleteUserGroups()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();


            IEnumerable<UserGroup> userGroups = userManagerSystemCopy.GetUserGroups();
            List<String> userGroupNames = new List<string>();
            foreach (UserGroup userGroup in userGroups)
                userGroupNames.Add(userGroup.Name);

            userManagerSystemPaste.DeleteUserGroups(userGroupNames);
        }




        /// <summary>
        /// Creates an inactive user whose full name equals the login name. The plain password is
        /// passed through the project database's password crypt (CryptString), and only the result is stored.
        /// </summary>
        private void InsertUser(string nameOfUserGroup, string nameOfUser, String passwordOfUser)
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();
            
            User user = new User();
            user.Name = nameOfUser;
            user.FullName = nameOfUser;
            user.EncryptedPassword = passwordOfUser.CryptString().ToString();
            user.State = UserState.Inactive;
            user.Comment = "automatic generated user including password";

            // The user is added to the group named by nameOfUserGroup on the paste side.
            userManagerSystem.InsertUser(nameOfUserGroup, user);
        }

        /// <summary>
        /// For each copy-side user group, copies its users into the paste-side group of the same
        /// name, one batch per group.
        /// </summary>
        private void InsertUsers()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            IEnumerable<UserGroup> userGroups = userManagerSystemCopy.GetUserGroups();
            List<String> userNames = new List<string>();
            foreach (UserGroup userGroup in userGroups)
            {
                IEnumerable<User> users = userManagerSystemCopy.GetUsers(userGroup.Name);
                userManagerSystemPaste.InsertUsers(userGroup.Name, users);
            }
        }

        /// <summary>
        /// Reads TestUser and then TestUserUpdated from TestUserGroup into the same local.
        /// </summary>
        private void GetUser()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            User user = userManagerSystem.GetUser("TestUserGroup", "TestUser");
            user = userManagerSystem.GetUser("TestUserGroup", "TestUserUpdated");
        }

        /// <summary>
        /// Reads the users of TestUserGroup into a local.
        /// </summary>
        private void GetUsers()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            IEnumerable<User> users = userManagerSystem.GetUsers("TestUserGroup");
        }

        /// <summary>
        /// Public entry that returns the users of the named group on the paste side exactly as the
        /// user manager returns them.
        /// </summary>
        public IEnumerable<User> GetUsers(String userGroupName)
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            IEnumerable<User> users = userManagerSystem.GetUsers(userGroupName);

            return users;
        }

        

        /// <summary>
        /// Replaces TestUser in TestUserGroup with TestUserUpdated, inactive, whose password field
        /// holds only the CryptString result of a fixed literal.
        /// </summary>
        private void UpdateUser()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            User user = new User();
            user.Name = "TestUserUpdated";
            user.FullName = "TestUserUpdated TestUserUpdated";
            user.EncryptedPassword = "4321".CryptString().ToString();
            user.State = UserState.Inactive;
            user.Comment = "Comment TestUser Updated";
            userManagerSystem.UpdateUser("TestUserGroup", "TestUser", user);
        }

        /// <summary>
        /// For each copy-side group, sends its users to the paste-side group of the same name keyed
        /// by their own names.
        /// </summary>
        private void UpdateUsers()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();


            IEnumerable<UserGroup> userGroups = userManagerSystemCopy.GetUserGroups();
            List<String> userNames = new List<string>();
            foreach (UserGroup userGroup in userGroups)
            {
                IEnumerable<User> users = userManagerSystemCopy.GetUsers(userGroup.Name);
                List<String> names = new List<string>();
                foreach (User user in users)
                    names.Add(user.Name);
                userManagerSystemPaste.UpdateUsers(userGroup.Name, names, users);
            }
        }

        /// <summary>
        /// Deletes the test user under its original and its renamed name from TestUserGroup.
        /// </summary>
        private void DeleteUser()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            userManagerSystem.DeleteUser("TestUserGroup", "TestUser");
            userManagerSystem.DeleteUser("TestUserGroup", "TestUserUpdated");
        }

        /// <summary>
        /// For each copy-side group, deletes on the paste side the user names the copy side lists
        /// under it.
        /// </summary>
        private void DeleteUsers()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();


            IEnumerable<UserGroup> userGroups = userManagerSystemCopy.GetUserGroups();
            List<String> userNames = new List<string>();
            foreach (UserGroup userGroup in userGroups)
            {
                IEnumerable<User> users = userManagerSystemCopy.GetUsers(userGroup.Name);
                List<String> names = new List<string>();
                foreach (User user in users)
                    names.Add(user.Name);
                userManagerSystemPaste.DeleteUsers(userGroup.Name, names);
            }
        }







        /// <summary>
        /// Adds the right TestRight with text and comment; the boolean result stays in a local.
        /// </summary>
        private void InsertRight()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            Right right = new Right();
            right.Name = "TestRight";
            right.Text = "TestRightText";
            right.Comment = "TestRightComment";

            bool result = userManagerSystem.InsertRight(right);
        }

        /// <summary>
        /// Copies every right from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertRights()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            userManagerSystemPaste.InsertRights(userManagerSystemCopy.GetRights());
        }

        /// <summary>
        /// Reads the right Recht1 into a local.
        /// </summary>
        private void GetRight()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            Right right = userManagerSystem.GetRight("Recht1");
        }

        /// <summary>
        /// Reads the paste side's rights into a local.
        /// </summary>
        private void GetRights()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            IEnumerable<Right> rights = userManagerSystem.GetRights();
        }

        /// <summary>
        /// Replaces TestRight with TestRightUpdated with new text and comment.
        /// </summary>
        private void UpdateRight()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            Right right = new Right();
            right.Name = "TestRightUpdated";
            right.Text = "TestRightTextUpdated" ;
            right.Comment = "TestRightCommentUpdated";

            bool result = userManagerSystem.UpdateRight("TestRight", right);
        }

        /// <summary>
        /// Sends the copy side's rights to the paste side keyed by their own names.
        /// </summary>
        private void UpdateRights()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();


            IEnumerable<Right> rights = userManagerSystemCopy.GetRights();
            List<String> rightNames = new List<string>();
            foreach (Right right in rights)
                rightNames.Add(right.Name);

            userManagerSystemPaste.UpdateRights(rightNames, rights);
        }

        /// <summary>
        /// Deletes the test right under its original and its renamed name.
        /// </summary>
        private void DeleteRight()
        {
            IUserManagerSystem userManagerSystem = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();

            userManagerSystem.DeleteRight("TestRight");
            userManagerSystem.DeleteRight("TestRightUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every right whose name exists on the copy side.
        /// </summary>
        private void DeleteRights()
        {
            IUserManagerSystem userManagerSystemCopy = raldeRenProjectCopyProject.GetSystem<IUserManagerSystem>();
            IUserManagerSystem userManagerSystemPaste = raldeRenProjectPasteProject.GetSystem<IUserManagerSystem>();


            IEnumerable<Right> rights = userManagerSystemCopy.GetRights();
            List<String> rightNames = new List<string>();
            foreach (Right right in rights)
                rightNames.Add(right.Name);

            userManagerSystemPaste.DeleteRights(rightNames);
        }







        private void InitializeProject()
        {
            InitializeProjects();
            GetGlobalConfiguration();
        }


        /// <summary>
        /// Adds a language with LCID 1055 named Test; UpdateLanguage later addresses it by that
        /// LCID.
        /// </summary>
        private void InsertLanguage()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Language language = new Language();
            language.LCID = 1055;
            language.Name = "Test";

            bool result = languageSystem.InsertLanguage(language);
        }

        /// <summary>
        /// Copies every language from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertLanguages()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            languageSystemPaste.InsertLanguages(languageSystemCopy.GetLanguages());
        }

        /// <summary>
        /// Reads the language with LCID 1031 into a local.
        /// </summary>
        private void GetLanguage()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Language language = languageSystem.GetLanguage(1031);
        }

        /// <summary>
        /// Public entry that returns the paste side's languages exactly as the language system
        /// returns them.
        /// </summary>
        public IEnumerable<Language> GetLanguages()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            IEnumerable<Language> languages = languageSystem.GetLanguages();

            return languages;
        }

        /// <summary>
        /// Replaces the language with LCID 1055 by one with LCID 1031 named Test, so the key itself
        /// changes.
        /// </summary>
        private void UpdateLanguage()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Language language = new Language();
            language.LCID = 1031;
            language.Name = "Test";

            bool result = languageSystem.UpdateLanguage(1055, language);
        }

        /// <summary>
        /// Reads the languages from the paste side and writes them back to the paste side keyed by
        /// their own LCIDs; the copy handle is not used.
        /// </summary>
        private void UpdateLanguages()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            IEnumerable<Language> languages = languageSystemPaste.GetLanguages();
            List<int> lcids = new List<int>();
            foreach (Language language in languages)
                lcids.Add(language.LCID);

            bool result = languageSystemPaste.UpdateLanguages(lcids, languages);
        }

        /// <summary>
        /// Public entry that deletes one language from the paste side. The LCID arrives as text and
        /// is parsed with Convert.ToInt32: 1033 gives 1033, null gives 0, and text that is not an
        /// integer throws FormatException before anything is deleted.
        /// </summary>
        public bool DeleteLanguage(string LCID)
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            bool result = languageSystem.DeleteLanguage(Convert.ToInt32(LCID));

            return result;
        }

        /// <summary>
        /// Deletes on the paste side the LCIDs of the languages the caller passes and returns the
        /// language system's result.
        /// </summary>
        private bool DeleteLanguages(IEnumerable<Language> languages)
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            List<int> lcids = new List<int>();
            foreach (Language language in languages)
                lcids.Add(language.LCID);

            bool result = languageSystemPaste.DeleteLanguages(lcids);

            return result;
        }









        /// <summary>
        /// Adds the font type TestFontType: Tahoma at size 9.75 with italic, strikeout, underline
        /// and bold all on.
        /// </summary>
        private void InsertFont()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            FontType fontType = new FontType();
            fontType.Name = "TestFontType";
            fontType.FontFamilyName = "Tahoma";
            fontType.Size = 9.75;
            fontType.Italic = true;
            fontType.Strikeout = true;
            fontType.Underline = true;
            fontType.Bold = true;

            languageSystem.InsertFont(fontType);
        }

        /// <summary>
        /// Copies every font type from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertFonts()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            languageSystemPaste.InsertFonts(languageSystemCopy.GetFonts());
        }

        /// <summary>
        /// Reads the font named Tahaoma8 into a local.
        /// </summary>
        private void GetFont()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            FontType fontType = languageSystem.GetFont("Tahaoma8");
        }

        /// <summary>
        /// Reads the paste side's font types into a local.
        /// </summary>
        private void GetFonts()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            IEnumerable<FontType> fonts = languageSystem.GetFonts();
        }

        /// <summary>
        /// Replaces TestFontType with TestFontTypeUpdated: Tahoma at size 12, italic and strikeout
        /// off, underline and bold on.
        /// </summary>
        private void UpdateFont()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            FontType fontType = new FontType();
            fontType.Name = "TestFontTypeUpdated";
            fontType.FontFamilyName = "Tahoma";
            fontType.Size = 12;
            fontType.Italic = false;
            fontType.Strikeout = false;
            fontType.Underline = true;
            fontType.Bold = true;

            languageSystem.UpdateFont("TestFontType", fontType);
        }

        /// <summary>
        /// Sends the copy side's font types to the paste side keyed by their own names.
        /// </summary>
        private void UpdateFonts()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            List<string> names = new List<string>();
            IEnumerable<FontType> fonts = languageSystemCopy.GetFonts();
            foreach (FontType fontType in fonts)
                names.Add(fontType.Name);
            languageSystemPaste.UpdateFonts(names, fonts);
        }

        /// <summary>
        /// Deletes the test font type under its original and its renamed name.
        /// </summary>
        private void DeleteFont()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            languageSystem.DeleteFont("TestFontType");
            languageSystem.DeleteFont("TestFontTypeUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every font type whose name exists on the copy side.
        /// </summary>
        private void DeleteFonts()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            List<string> names = new List<string>();
            IEnumerable<FontType> fonts = languageSystemCopy.GetFonts();
            foreach (FontType fontType in fonts)
                names.Add(fontType.Name);
            languageSystemPaste.DeleteFonts(names);
        }









        /// <summary>
        /// Adds the font class TestFontClass, whose FontClassInfo entries pair an LCID with a font
        /// name: 1031 with Tahoma8Bold1 and 1033 with Tahoma16.
        /// </summary>
        private void InsertFontclass()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            FontClass fontClass = new FontClass();
            fontClass.Name = "TestFontClass";

            List<FontClassInfo> fontClassInfoList = new List<FontClassInfo>();
            fontClassInfoList.Add(new FontClassInfo(1031, "Tahoma8Bold1"));
            fontClassInfoList.Add(new FontClassInfo(1033, "Tahoma16"));
            fontClass.FontClassInfos = fontClassInfoList;


            bool result = languageSystem.InsertFontClass(fontClass);
        }

        /// <summary>
        /// Copies every font class from the copy side into the paste side in one batch.
        /// </summary>
        private void InsertFontclasses()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            languageSystemPaste.InsertFontClasses(languageSystemCopy.GetFontClasses());
        }

        /// <summary>
        /// Reads the font class Captions from the paste side into a local.
        /// </summary>
        private void GetFontclass()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            FontClass fontClass = languageSystemPaste.GetFontClass("Captions");
        }

        /// <summary>
        /// Reads the paste side's font classes into a local.
        /// </summary>
        private void GetFontclasses()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            IEnumerable<FontClass> fontClasses = languageSystem.GetFontClasses();
        }

        /// <summary>
        /// Replaces TestFontClass with TestFontClassUpdated whose entries map 1031 to Tahoma10Bold
        /// and 1033 to Tahoma10.
        /// </summary>
        private void UpdateFontclass()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            FontClass fontClass = new FontClass();
            fontClass.Name = "TestFontClassUpdated";

            List<FontClassInfo> fontClassInfoList = new List<FontClassInfo>();
            fontClassInfoList.Add(new FontClassInfo(1031, "Tahoma10Bold"));
            fontClassInfoList.Add(new FontClassInfo(1033, "Tahoma10"));
            fontClass.FontClassInfos = fontClassInfoList;

            languageSystem.UpdateFontClass("TestFontClass", fontClass);
        }

        /// <summary>
        /// Sends the copy side's font classes to the paste side keyed by their own names.
        /// </summary>
        private void UpdateFontclasses()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            List<string> names = new List<string>();
            IEnumerable<FontClass> fontClasses = languageSystemCopy.GetFontClasses();
            foreach (FontClass fontClass in fontClasses)
                names.Add(fontClass.Name);
            languageSystemPaste.UpdateFontClasses(names, fontClasses);
        }

        /// <summary>
        /// Deletes the test font class under its original and its renamed name.
        /// </summary>
        private void DeleteFontclass()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            languageSystem.DeleteFontClass("TestFontClass");
            languageSystem.DeleteFontClass("TestFontClassUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every font class whose name exists on the copy side.
        /// </summary>
        private void DeleteFontclasses()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();



            List<string> names = new List<string>();
            IEnumerable<FontClass> fontClasses = languageSystemCopy.GetFontClasses();
            foreach (FontClass fontClass in fontClasses)
                names.Add(fontClass.Name);
            languageSystemPaste.DeleteFontClasses(names);
        }








        /// <summary>
        /// Builds a two-level text group tree: TestTextGroup1, 2 and 3 under Application, then
        /// three sub-groups under Application.TestTextGroup1. Parents are addressed by
        /// dot-separated paths, so TestTextGroup1 is inserted before the groups that name it as
        /// their parent.
        /// </summary>
        private void InsertTextgroup()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            TextGroup textGroup = new TextGroup();
            textGroup.Name = "TestTextGroup1";
            languageSystem.InsertTextGroup("Application", textGroup);

            textGroup = new TextGroup();
            textGroup.Name = "TestTextGroup2";
            languageSystem.InsertTextGroup("Application", textGroup);

            textGroup = new TextGroup();
            textGroup.Name = "TestTextGroup3";
            languageSystem.InsertTextGroup("Application", textGroup);

            textGroup = new TextGroup();
            textGroup.Name = "TestTextGroupUnderGroup1";
            languageSystem.InsertTextGroup("Application.TestTextGroup1", textGroup);

            textGroup = new TextGroup();
            textGroup.Name = "TestTextGroupUnderGroup2";
            languageSystem.InsertTextGroup("Application.TestTextGroup1", textGroup);

            textGroup = new TextGroup();
            textGroup.Name = "TestTextGroupUnderGroup3";
            languageSystem.InsertTextGroup("Application.TestTextGroup1", textGroup);
        }

        /// <summary>
        /// Copies only the groups directly under Application from the copy side, one insert per
        /// group; deeper groups are not walked.
        /// </summary>
        private void InsertTextgroups()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            IEnumerable<TextGroup> textGroups = languageSystemCopy.GetTextGroups("Application");

            foreach (TextGroup textGroup in textGroups)
                languageSystemPaste.InsertTextGroup("Application", textGroup);
        }

        /// <summary>
        /// Reads TestTextGroup under Application and under the parent TestTextGroup into two
        /// locals.
        /// </summary>
        private void GetTextgroup()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            TextGroup textGroup = languageSystem.GetTextGroup("Application", "TestTextGroup");
            TextGroup textGroup2 = languageSystem.GetTextGroup("TestTextGroup", "TestTextGroup");
        }

        /// <summary>
        /// Returns the groups under the dot-separated path TextGroup on the paste side, for example
        /// Application or Application.TestTextGroup1.
        /// </summary>
        private IEnumerable<TextGroup> GetTextgroups(String TextGroup)
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            return languageSystem.GetTextGroups(TextGroup);
        }

        /// <summary>
        /// Replaces TestTextGroup under Application with TestTextGroupUpdated.
        /// </summary>
        private void UpdateTextgroup()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            TextGroup textGroup = new TextGroup();
            textGroup.Name = "TestTextGroupUpdated";

            languageSystem.UpdateTextGroup("Application", "TestTextGroup", textGroup);
        }

        private void UpdateTextgroups()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();
        }

        /// <summary>
        /// Deletes TestTextGroup and TestTextGroupUpdated from Application.
        /// </summary>
        private void DeleteTextgroup()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            languageSystem.DeleteTextGroup("Application", "TestTextGroup");
            languageSystem.DeleteTextGroup("Application", "TestTextGroupUpdated");
        }

        /// <summary>
        /// Both handles are taken from the paste project, so this deletes every group the paste
        /// side itself lists directly under Application.
        /// </summary>
        private void DeleteTextgroups()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            IEnumerable<TextGroup> textGroups = languageSystemCopy.GetTextGroups("Application");
            List<String> textGroupNames = new List<string>();
            foreach (TextGroup textGroup in textGroups)
                textGroupNames.Add(textGroup.Name);

            languageSystemPaste.DeleteTextGroups("Application", textGroupNames);
        }







        /// <summary>
        /// Adds TestText1 to Application and to Application.TestTextGroup1, and TestText2 to
        /// Application and to Application.TestTextGroup2; each Text object is passed to two
        /// inserts. TextInfo pairs an LCID with the string for that language.
        /// </summary>
        private void InsertText()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Text text = new Text();
            text.Name = "TestText1";
            List<TextInfo> textInfos = new List<TextInfo>();
            textInfos.Add(new TextInfo(1031, "text Anton1 (ger)"));
            textInfos.Add(new TextInfo(1033, "text Anton1 (eng)"));
            text.TextInfos = textInfos;

            languageSystem.InsertText("Application", text);
            languageSystem.InsertText("Application.TestTextGroup1", text);

            text = new Text();
            text.Name = "TestText2";
            textInfos = new List<TextInfo>();
            textInfos.Add(new TextInfo(1031, "text Anton2 (ger)"));
            textInfos.Add(new TextInfo(1033, "text Anton2 (eng)"));
            text.TextInfos = textInfos;

            languageSystem.InsertText("Application", text);
            languageSystem.InsertText("Application.TestTextGroup2", text);
        }

        /// <summary>
        /// For each group directly under Application on the copy side, copies its texts into the
        /// paste-side group at Application. plus the group name; group Header gives the path
        /// Application.Header. Texts directly under Application and texts in deeper groups are not
        /// copied.
        /// </summary>
        private void InsertTexts()
        {
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();

            IEnumerable<TextGroup> textGroups = languageSystemCopy.GetTextGroups("Application");
            foreach (TextGroup textGroup in textGroups)
            {
                IEnumerable<Text> texts = languageSystemCopy.GetTexts("Application." + textGroup.Name);
                languageSystemPaste.InsertTexts("Application." + textGroup.Name, texts);
            }
        }

        /// <summary>
        /// Makes two fixed probe reads, TestText under Application and under
        /// Application.TestTextGroup, into locals, then returns the text TextName from the group
        /// path TextGroup on the paste side.
        /// </summary>
        private Text GetText(String TextGroup, String TextName)
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Text text = languageSystem.GetText("Application", "TestText");
            Text text2 = languageSystem.GetText("Application.TestTextGroup", "TestText");

            return languageSystem.GetText(TextGroup, TextName);
        }

        /// <summary>
        /// Makes three fixed probe reads into locals, then returns the texts under the group path
        /// TextGroup on the paste side.
        /// </summary>
        private IEnumerable<Text> GetTexts(String TextGroup)
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Text text = languageSystem.GetText("AlarmSystem.AlarmGroup_Application.AlarmGroup_MachineControl.AlarmGroup_BasicMotion.Err_11264", "Err_11264_21304");
            text = languageSystem.GetText("Application.Header", "Title");
            IEnumerable<Text> texts = languageSystem.GetTexts("Application");

            return languageSystem.GetTexts(TextGroup);
        }

        /// <summary>
        /// Replaces TestText with TestTextUpdated and two new language entries, under Application
        /// and under Application.TestTextGroup; the same object is passed to both calls.
        /// </summary>
        private void UpdateText()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            Text text = new Text();
            text.Name = "TestTextUpdated";
            List<TextInfo> textInfos = new List<TextInfo>();
            textInfos.Add(new TextInfo(1031, "Hallo Tobias Updated"));
            textInfos.Add(new TextInfo(1033, "Hello Tobias Updated"));
            text.TextInfos = textInfos;

            languageSystem.UpdateText("Application", "TestText", text);
            languageSystem.UpdateText("Application.TestTextGroup", "TestText", text);
        }

        /// <summary>
        /// For each group directly under Application on the copy side, sends its texts to the
        /// paste-side group at the same path keyed by their own names.
        /// </summary>
        private void UpdateTexts()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            IEnumerable<TextGroup> textGroups = languageSystemCopy.GetTextGroups("Application");

            foreach (TextGroup textGroup in textGroups)
            {
                IEnumerable<Text> texts = languageSystemCopy.GetTexts("Application." + textGroup.Name);
                List<String> textNames = new List<string>();
                foreach (Text text in texts)
                    textNames.Add(text.Name);

                languageSystemPaste.UpdateTexts("Application." + textGroup.Name, textNames, texts);
            }
        }

        /// <summary>
        /// Deletes TestText from Application and from Application.TestTextGroup.
        /// </summary>
        private void DeleteText()
        {
            ILanguageSystem languageSystem = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();

            languageSystem.DeleteText("Application", "TestText");
            languageSystem.DeleteText("Application.TestTextGroup", "TestText");
        }

        /// <summary>
        /// Public entry that, when a group directly under Application on the copy side has exactly
        /// the given name, deletes on the paste side the texts the copy side lists in
        /// Application.textGroupName and then the group itself. The texts go first, so the group is
        /// empty when it is removed. The name test is an ordinal, case-sensitive equality; no match
        /// means nothing is deleted.
        /// </summary>
        public void DeleteRecipeSystemTexts(string textGroupName)
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            var textGroups = languageSystemCopy.GetTextGroups("Application");
            foreach (TextGroup textGroup in textGroups)
            {
                if (textGroup.Name == textGroupName)
                {
                    var texts = languageSystemCopy.GetTexts("Application." + textGroupName);
                    List<string> names = new List<string>();
                    foreach (Text text in texts)
                    {
                        names.Add(text.Name);
                    }
                    languageSystemPaste.DeleteTexts("Application." + textGroupName, names);
                    languageSystemPaste.DeleteTextGroup("Application", textGroupName);
                }
            }
        }

        /// <summary>
        /// Public entry that deletes from Application.FAST on the paste side the text names the
        /// copy side lists there. The call sits inside a loop over the groups directly under
        /// Application but uses the same fixed path every time, so with five groups the same delete
        /// runs five times, and with no groups it does not run at all.
        /// </summary>
        public void DeleteFASTTexts()
        {
            ILanguageSystem languageSystemCopy = raldeRenProjectCopyProject.GetSystem<ILanguageSystem>();
            ILanguageSystem languageSystemPaste = raldeRenProjectPasteProject.GetSystem<ILanguageSystem>();


            IEnumerable<TextGroup> textGroups = languageSystemCopy.GetTextGroups("Application");

            foreach (TextGroup textGroup in textGroups)
            {
                IEnumerable<Text> texts = languageSystemCopy.GetTexts("Application.FAST");
                List<String> textNames = new List<string>();
                foreach (Text text in texts)
                    textNames.Add(text.Name);

                languageSystemPaste.DeleteTexts("Application.FAST", textNames);
            }
        }







        /// <summary>
        /// Reads the paste side's recipe configuration into a local.
        /// </summary>
        private void GetRecipeConfiguration()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            RecipeConfiguration recipeConfiguration = recipeSystem.GetRecipeConfiguration();
        }

        /// <summary>
        /// Overwrites the paste side's recipe configuration with the object read from the copy
        /// side; the boolean result stays in a local.
        /// </summary>
        private void UpdateRecipeConfiguration()
        {
            IRecipeSystem recipeSystemPaste = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();
            IRecipeSystem recipeSystemCopy = raldeRenProjectCopyProject.GetSystem<IRecipeSystem>();

            bool result = recipeSystemPaste.UpdateRecipeConfiguration(recipeSystemCopy.GetRecipeConfiguration());
        }

        /// <summary>
        /// Adds the recipe TestRecipe; the recipe variable and sub-recipe helpers address it by
        /// this name.
        /// </summary>
        private void InsertRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            Recipe recipe = new Recipe();
            recipe.Name = "TestRecipe";

            recipeSystem.InsertRecipe(recipe);
        }

        /// <summary>
        /// Copies every recipe from the copy side into the paste side in one batch; recipe
        /// variables are copied separately by InsertRecipeVariables.
        /// </summary>
        private void InsertRecipes()
        {
            IRecipeSystem recipeSystemCopy = raldeRenProjectCopyProject.GetSystem<IRecipeSystem>();
            IRecipeSystem recipeSystemPaste = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();


            recipeSystemPaste.InsertRecipes(recipeSystemCopy.GetRecipes());
        }

        /// <summary>
        /// Reads the recipe Rezeptklasse1 into a local.
        /// </summary>
        private void GetRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            Recipe recipe = recipeSystem.GetRecipe("Rezeptklasse1");
        }

        /// <summary>
        /// Reads the paste side's recipes into a local.
        /// </summary>
        private void GetRecipes()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();
            IEnumerable<Recipe> recipes = recipeSystem.GetRecipes();
        }

        /// <summary>
        /// Replaces TestRecipe with TestRecipeUpdated, which loads the last recipe file on startup.
        /// </summary>
        private void UpdateRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            Recipe recipe = new Recipe();
            recipe.Name = "TestRecipeUpdated";
            recipe.LoadLastRecipeFileOnStartup = true;

            recipeSystem.UpdateRecipe("TestRecipe", recipe);
        }

        /// <summary>
        /// Calls GetRecipes on the copy side twice, once for the names and once for the objects, so
        /// name n lines up with recipe n only if both calls return the recipes in the same order.
        /// </summary>
        private void UpdateRecipes()
        {
            IRecipeSystem recipeSystemCopy = raldeRenProjectCopyProject.GetSystem<IRecipeSystem>();
            IRecipeSystem recipeSystemPaste = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            List<string> names = new List<string>();
            foreach (Recipe recipe in recipeSystemCopy.GetRecipes())
                names.Add(recipe.Name);
            recipeSystemPaste.UpdateRecipes(names, recipeSystemCopy.GetRecipes());
        }

        /// <summary>
        /// Deletes the test recipe under its original and its renamed name.
        /// </summary>
        private void DeleteRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            recipeSystem.DeleteRecipe("TestRecipe");
            recipeSystem.DeleteRecipe("TestRecipeUpdated");
        }

        /// <summary>
        /// Deletes on the paste side every recipe whose name exists on the copy side.
        /// </summary>
        private void DeleteRecipes()
        {
            IRecipeSystem recipeSystemCopy = raldeRenProjectCopyProject.GetSystem<IRecipeSystem>();
            IRecipeSystem recipeSystemPaste = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();


            List<string> names = new List<string>();
            foreach (Recipe recipe in recipeSystemCopy.GetRecipes())
                names.Add(recipe.Name);
            recipeSystemPaste.DeleteRecipes(names);
        }








        /// <summary>
        /// Adds the variable TestRecipeVariable to the recipe TestRecipe.
        /// </summary>
        private void InserRecipeVariable()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            RecipeVariable recipeVariable = new RecipeVariable();
            recipeVariable.Name = "TestRecipeVariable";

            recipeSystem.InsertRecipeVariable("TestRecipe", recipeVariable);
        }

        /// <summary>
        /// For each copy-side recipe, copies its variables into the paste-side recipe of the same
        /// name, one batch per recipe.
        /// </summary>
        private void InsertRecipeVariables()
        {
            IRecipeSystem recipeSystemCopy = raldeRenProjectCopyProject.GetSystem<IRecipeSystem>();
            IRecipeSystem recipeSystemPaste = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();


            IEnumerable<Recipe> recipes = recipeSystemCopy.GetRecipes();
            foreach (Recipe recipe in recipes)
                recipeSystemPaste.InsertRecipeVariables(recipe.Name, recipeSystemCopy.GetRecipeVariables(recipe.Name));
        }

        /// <summary>
        /// Reads TestRecipeVariable of TestRecipe into a local.
        /// </summary>
        private void GetRecipeVariable()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            RecipeVariable recipeVariable = recipeSystem.GetRecipeVariable("TestRecipe", "TestRecipeVariable");
        }

        /// <summary>
        /// Reads the variables of the recipe TestRezeptklasse into a local.
        /// </summary>
        private void GetRecipeVariables()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            IEnumerable<RecipeVariable> recipeVariables = recipeSystem.GetRecipeVariables("TestRezeptklasse");
        }

        /// <summary>
        /// Renames TestRecipeVariable to TestRecipeVariableUpdated under both the original and the
        /// renamed recipe; the same object is passed to both calls.
        /// </summary>
        private void UpdateRecipeVariable()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            RecipeVariable recipeVariable = new RecipeVariable();
            recipeVariable.Name = "TestRecipeVariableUpdated";

            recipeSystem.UpdateRecipeVariable("TestRecipe", "TestRecipeVariable", recipeVariable);
            recipeSystem.UpdateRecipeVariable("TestRecipeUpdated", "TestRecipeVariable", recipeVariable);
        }

        /// <summary>
        /// Renames every variable of TestRecipe on the paste side by appending Renamed: a variable
        /// Temp is looked up as Temp and saved as TempRenamed. The replacement objects are new and
        /// carry only the name, so other properties go in at the values a new RecipeVariable has.
        /// </summary>
        private void UpdateRecipeVariables()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            IEnumerable<RecipeVariable> recipeVariables = recipeSystem.GetRecipeVariables("TestRecipe");

            List<String> names = new List<string>();
            List<RecipeVariable> recipeVariables1 = new List<RecipeVariable>();
            foreach (RecipeVariable recipeVariable in recipeVariables)
            {
                names.Add(recipeVariable.Name);
                recipeVariables1.Add(new RecipeVariable { Name = recipeVariable.Name + "Renamed" });
            }

            recipeSystem.UpdateRecipeVariables("TestRecipe", names, recipeVariables1);


        }

        /// <summary>
        /// Deletes the test variable under its original and its renamed name from TestRecipe.
        /// </summary>
        private void DeleteRecipeVariable()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            recipeSystem.DeleteRecipeVariable("TestRecipe", "TestRecipeVariable");
            recipeSystem.DeleteRecipeVariable("TestRecipe", "TestRecipeVariableUpdated");
        }

        /// <summary>
        /// For each copy-side recipe, deletes on the paste side the variable names the copy side
        /// lists under it.
        /// </summary>
        private void DeleteRecipeVariables()
        {
            IRecipeSystem recipeSystemCopy = raldeRenProjectCopyProject.GetSystem<IRecipeSystem>();
            IRecipeSystem recipeSystemPaste = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            IEnumerable<Recipe> recipes = recipeSystemCopy.GetRecipes();
            foreach (Recipe recipe in recipes)
            {
                IEnumerable<RecipeVariable> recipeVariables = recipeSystemCopy.GetRecipeVariables(recipe.Name);
                List<String> names = new List<string>();
                foreach (RecipeVariable recipeVariable in recipeVariables)
                    names.Add(recipeVariable.Name);
                recipeSystemPaste.DeleteRecipeVariables(recipe.Name, names);
            }
        }








        /// <summary>
        /// Adds to TestRecipe a sub-recipe entry that refers to the recipe Rezeptklasse2 with the
        /// variable file name Rezeptklasse2VariableFileName.
        /// </summary>
        private void InsertSubRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            SubRecipe subRecipe = new SubRecipe();
            subRecipe.RecipeName = "Rezeptklasse2";
            subRecipe.VariableFileName= "Rezeptklasse2VariableFileName";

            recipeSystem.InsertSubRecipe("TestRecipe", subRecipe);
        }

        /// <summary>
        /// Adds five sub-recipe entries to TestRecipe in one batch: Rezeptklasse2 to Rezeptklasse5,
        /// each with its own variable file name, and one entry that refers to TestRecipe itself.
        /// </summary>
        private void InsertSubRecipes()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            List<SubRecipe> subRecipes = new List<SubRecipe>();

            SubRecipe subRecipe = new SubRecipe();
            subRecipe.RecipeName = "Rezeptklasse2";
            subRecipe.VariableFileName = "VariableFileName2";
            subRecipes.Add(subRecipe);

            subRecipe = new SubRecipe();
            subRecipe.RecipeName = "Rezeptklasse3";
            subRecipe.VariableFileName = "VariableFileName3";
            subRecipes.Add(subRecipe);

            subRecipe = new SubRecipe();
            subRecipe.RecipeName = "Rezeptklasse4";
            subRecipe.VariableFileName = "VariableFileName4";
            subRecipes.Add(subRecipe);

            subRecipe = new SubRecipe();
            subRecipe.RecipeName = "Rezeptklasse5";
            subRecipe.VariableFileName = "VariableFileName5";
            subRecipes.Add(subRecipe);

            subRecipe = new SubRecipe();
            subRecipe.RecipeName = "TestRecipe";
            subRecipe.VariableFileName = "TestRecipeVariableFileName";
            subRecipes.Add(subRecipe);

            recipeSystem.InsertSubRecipes("TestRecipe", subRecipes);
        }

        /// <summary>
        /// Reads the sub-recipe Rezeptklasse2 of Rezeptklasse1 into a local.
        /// </summary>
        private void GetSubRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            SubRecipe subRecipe = recipeSystem.GetSubRecipe("Rezeptklasse1", "Rezeptklasse2");
        }

        /// <summary>
        /// Reads the sub-recipes of Rezeptklasse1 into a local.
        /// </summary>
        private void GetSubRecipes()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();
            IEnumerable<SubRecipe> subRecipes = recipeSystem.GetSubRecipes ("Rezeptklasse1");
        }

        /// <summary>
        /// Replaces the sub-recipe Rezeptklasse7 of Rezeptklasse1 with an entry of the same name
        /// and a new variable file name.
        /// </summary>
        private void UpdateSubRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            recipeSystem.UpdateSubRecipe("Rezeptklasse1", "Rezeptklasse7", new SubRecipe { RecipeName = "Rezeptklasse7", VariableFileName = "VariableFileName7XXX" });
        }

        /// <summary>
        /// Pairs names and replacements by position within Rezeptklasse1: the entry Rezeptklasse2
        /// becomes Rezeptklasse6 and Rezeptklasse3 becomes Rezeptklasse7, each with its own
        /// variable file name.
        /// </summary>
        private void UpdateSubRecipes()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();


            List<String> names = new List<string>();
            List<SubRecipe> subRecipes = new List<SubRecipe>();
            names.Add("Rezeptklasse2");
            subRecipes.Add(new SubRecipe { RecipeName = "Rezeptklasse6", VariableFileName = "VariableFileName6" });

            names.Add("Rezeptklasse3");
            subRecipes.Add(new SubRecipe { RecipeName = "Rezeptklasse7", VariableFileName = "VariableFileName7" });

            recipeSystem.UpdateSubRecipes("Rezeptklasse1", names, subRecipes);
        }

        /// <summary>
        /// Deletes the sub-recipes Rezeptklasse2 to Rezeptklasse5 from Rezeptklasse1, one call
        /// each.
        /// </summary>
        private void DeleteSubRecipe()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            recipeSystem.DeleteSubRecipe("Rezeptklasse1", "Rezeptklasse2");
            recipeSystem.DeleteSubRecipe("Rezeptklasse1", "Rezeptklasse3");
            recipeSystem.DeleteSubRecipe("Rezeptklasse1", "Rezeptklasse4");
            recipeSystem.DeleteSubRecipe("Rezeptklasse1", "Rezeptklasse5");
        }

        /// <summary>
        /// Deletes the same four sub-recipes as DeleteSubRecipe, in one batch call.
        /// </summary>
        private void DeleteSubRecipes()
        {
            IRecipeSystem recipeSystem = raldeRenProjectPasteProject.GetSystem<IRecipeSystem>();

            List<String> names = new List<string>();
            names.Add("Rezeptklasse2");
            names.Add("Rezeptklasse3");
            names.Add("Rezeptklasse4");
            names.Add("Rezeptklasse5");

            recipeSystem.DeleteSubRecipes("Rezeptklasse1", names);
        }








        /// <summary>
        /// Reads the paste side's global configuration; InitializeProjects calls it right after
        /// opening the handles.
        /// </summary>
        private void GetGlobalConfiguration()
        {
            IProjectSystem projectSystem = raldeRenProjectPasteProject.GetSystem<IProjectSystem>();

            GlobalConfiguration config = projectSystem.GetGlobalConfiguration();
            if (config != null)
            {
            }
        }

        private void UpdateGlobalConfiguration()
        {
            IProjectSystem projectSystem = raldeRenProjectPasteProject.GetSystem<IProjectSystem>();


        }









        /// <summary>
        /// Returns the paste side's logging categories exactly as the logging system returns them.
        /// </summary>
        private IEnumerable<Category> GetLoggingCategories()
        {
            ILoggingSystem loggingSystem = raldeRenProjectPasteProject.GetSystem<ILoggingSystem>();
            IEnumerable<Category> categories = loggingSystem.GetCategories();
            return categories;
        }

        /// <summary>
        /// Builds a map from each logging category to its event list, materialized by
        /// GetLoggingEvents. The map is local to the method, so its contents end with the call.
        /// </summary>
        private void GetLoggingEventsOfCategories()
        {
            Dictionary<Category, List<Event>> categoryEvents = new Dictionary<Category, List<Event>>();

            ILoggingSystem loggingSystem = raldeRenProjectPasteProject.GetSystem<ILoggingSystem>();
            if (loggingSystem != null)
            {
                foreach (Category category in GetLoggingCategories())
                {
                    // The TryGetValue guard adds each category once, so a category that appears
                    // twice in the list is loaded only the first time, by Category equality.
                    if (!categoryEvents.TryGetValue(category, out List<Event> loggingEvents))
                    {
                        loggingEvents = new List<Event>();
                        categoryEvents.Add(category, GetLoggingEvents(category));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the events of the category, found by its name, as a List, so the sequence is
        /// enumerated once here and later reads do not query the logging system again.
        /// </summary>
        private List<Event> GetLoggingEvents(Category category)
        {
            ILoggingSystem loggingSystem = raldeRenProjectPasteProject.GetSystem<ILoggingSystem>();

            return loggingSystem.GetEvents(category.Name).ToList<Event>();
        }

        /// <summary>
        /// Returns the paste side's logging configuration; the API method name is spelled
        /// Configuartion.
        /// </summary>
        private LoggingConfiguration GetLoggingConfiguartion()
        {
            ILoggingSystem loggingSystem = raldeRenProjectPasteProject.GetSystem<ILoggingSystem>();

            return loggingSystem.GetLoggingConfiguartion();
        }

        /// <summary>
        /// Runs GetLoggingEventsOfCategories.
        /// </summary>
        private void GetLogging()
        {
            GetLoggingEventsOfCategories();
        }










        /// <summary>
        /// Returns the paste side's variable adaptors exactly as the variable system returns them.
        /// </summary>
        private IEnumerable<VariableAdaptor> GetVariableAdaptors()
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();
            IEnumerable<VariableAdaptor> variableAdaptors = variableSystem.GetVariableAdaptors();
            return variableAdaptors;
        }

        /// <summary>
        /// Returns the items of one adaptor, found by its name, materialized as a List.
        /// </summary>
        private List<VariableAdaptorItem> GetVariableAdaptorItems(VariableAdaptor variableAdaptor)
        {
            IVariableSystem variableSystem = raldeRenProjectPasteProject.GetSystem<IVariableSystem>();

            return variableSystem.GetVariableAdaptorItems(variableAdaptor.Name).ToList<VariableAdaptorItem>();
        }

        /// <summary>
        /// Materializes the adaptor list, then reads the items of each adaptor into a local
        /// overwritten each iteration.
        /// </summary>
        private void GetVariableAdaptor()
        {
            List<VariableAdaptor> variableAdaptors = GetVariableAdaptors().ToList<VariableAdaptor>();

            foreach (VariableAdaptor variableAdapter in variableAdaptors)
            {
                List<VariableAdaptorItem> variableAdapterItem = GetVariableAdaptorItems(variableAdapter);
            }
        }

        /// <summary>
        /// Public entry that opens the given project file as both the copy and the paste handle.
        /// CloseProjects runs first and nulls both fields, so the null checks below are true on
        /// every call and both handles are new. When the file does not exist, both fields stay null
        /// and the helpers that use them throw NullReferenceException until a later call succeeds.
        /// </summary>
        public void InitProvider(string projectname)
        {
            CloseProjects();


            // CheckProjectFile only shows a warning for a demo-mode or read-only project; the
            // handle is kept and used either way.
            if (File.Exists(projectname))
            {
                if (raldeRenProjectCopyProject == null)
                {
                    raldeRenProjectCopyProject = ProjectFactory.CreateProject(projectname);
                    CheckProjectFile(raldeRenProjectCopyProject);
                }
                if (raldeRenProjectPasteProject == null)
                {
                    raldeRenProjectPasteProject = ProjectFactory.CreateProject(projectname);
                    CheckProjectFile(raldeRenProjectPasteProject);
                }
            }
        }

        /// <summary>
        /// Public entry that disposes both handles and clears the fields; unsaved paste-side
        /// changes are not saved here, so SaveProject must run first to keep them.
        /// </summary>
        public void CloseProvider()
        {
            CloseProjects();
        }

        /// <summary>
        /// Public entry that saves the paste handle only; throws NullReferenceException when no
        /// project is open.
        /// </summary>
        public void SaveProject()
        {
            raldeRenProjectPasteProject.Save();
        }

        /// <summary>
        /// Locates a project file from the running assembly's location, opens it as both handles,
        /// and runs the fixed rebuild: delete earlier generated structure, variables, alarm groups,
        /// Err_ numerical alarm types and Application.FAST texts, then insert the numerical alarm
        /// type, its alarm, the alarm group with one alarm per type, and the structure with its
        /// members. A save follows each insert step, so each step is stored before the next one
        /// reads the project. Both handles are closed at the end.
        /// </summary>
        private void InitializeProjects()
        {
            CloseProjects();


            // Directory of the running assembly, for example C:\Work\ToolClient\bin\Debug.
            string projectDirectory = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName;
            // Removes every \bin\Debug occurrence: C:\Work\ToolClient\bin\Debug becomes
            // C:\Work\ToolClient; a Release build directory is left unchanged.
            projectDirectory = projectDirectory.Replace("\\bin\\Debug", "");
            // Replaces every Client, case-sensitively, so C:\Work\ToolClient becomes
            // C:\Work\ToolServer, and a path such as C:\Client\ToolClient would become
            // C:\Server\ToolServer.
            projectDirectory = projectDirectory.Replace("Client", "Server");
            // Appends the module file name with every exe turned into vw7 and every Client into
            // Server: ToolClient.exe gives C:\Work\ToolServer\ToolServer.vw7. The replace also
            // hits exe inside the name, so Flexer.exe gives Flvw7r.vw7, and ToolClient.dll keeps
            // its .dll ending.
            projectDirectory = projectDirectory + "\\" + Assembly.GetExecutingAssembly().ManifestModule.Name.Replace("exe", "vw7").Replace("Client", "Server");

            if (File.Exists(projectDirectory))
            {
                if (raldeRenProjectCopyProject == null)
                {
                    raldeRenProjectCopyProject = ProjectFactory.CreateProject(projectDirectory);
                    CheckProjectFile(raldeRenProjectCopyProject);
                }
                if (raldeRenProjectPasteProject == null)
                {
                    raldeRenProjectPasteProject = ProjectFactory.CreateProject(projectDirectory);
                    CheckProjectFile(raldeRenProjectPasteProject);
                }
            }
            // From here on the paste field is dereferenced without a check, so the rest of the
            // method needs the file found above to exist.
            GetGlobalConfiguration();


            // The deletes run before the inserts, so entries from an earlier run are removed
            // before entries of the same names are created again.
            DeleteFASTStructure();
            DeleteFASTVariable();
            DeleteFASTVariables();
            DeleteFASTAlarmGroups();
            DeleteFASTNumericAlarmTypes();
            DeleteFASTTexts();
            raldeRenProjectPasteProject.Save();
            raldeRenProjectPasteProject.Save();



            // InsertNumericAlarm needs the type Err_11264 created here, and the save stores it
            // before the alarm is added.
            InsertNumericAlarmType();
            raldeRenProjectPasteProject.Save();
            // Needs an alarm class whose name contains LEM already in the project; otherwise the
            // index access inside throws.
            InsertNumericAlarm();
            raldeRenProjectPasteProject.Save();
            GetAlarmGroups();
            // Adds one alarm per numerical alarm type on the paste side, including Err_11264
            // inserted above.
            InsertAlarmGroup();
            raldeRenProjectPasteProject.Save();

            // The structure is saved before its members are added, and InsertStructureMember
            // addresses it by name.
            InsertStructure();
            raldeRenProjectPasteProject.Save();
            InsertStructureMember();
            raldeRenProjectPasteProject.Save();


            raldeRenProjectPasteProject.Save();
            // Disposes both handles and nulls the fields, so after this method no project is open
            // and InitProvider must open one again.
            CloseProjects();
        }

        /// <summary>
        /// Warns the user with a blocking WPF message box, showing the file path, when the project
        /// runs in demo mode or is write-protected. Demo mode is tested first, so a project that is
        /// both shows only the demo warning. Neither case closes the project or throws.
        /// </summary>
        private void CheckProjectFile(IProject project)
        {
            if (project.IsDemoMode)
            {
                MessageBox.Show(
                    string.Format("Attention!\n\nThe development environment is not licensed. The project can NOT be edited!\n\n'{0}'", project.FilePath), "EASY.UI.ProjectService");
            }
            else if (project.IsReadOnly)
            {
                MessageBox.Show(
                    string.Format("Attention!\n\n The project file is write protected. The project can NOT be edited!\n\n'{0}'", project.FilePath), "EASY.UI.ProjectService");
            }
        }

        /// <summary>
        /// Disposes each handle that is open and then sets its field to null, so a second call
        /// finds both fields null and does nothing.
        /// </summary>
        private void CloseProjects()
        {
            if (raldeRenProjectCopyProject != null) raldeRenProjectCopyProject.Dispose();
            raldeRenProjectCopyProject = null;
            if (raldeRenProjectPasteProject != null) raldeRenProjectPasteProject.Dispose();
            raldeRenProjectPasteProject = null;
        }
    }
}
