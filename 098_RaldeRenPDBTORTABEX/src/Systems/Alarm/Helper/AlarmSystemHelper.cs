/*
 * Connects the alarm part of the project file to the editor's alarm view tree and to the
 * text-group tree of the language system. The constructor gets the project-file alarm and language
 * systems through the editor alarm system's DBConnect and creates one sub-helper per kind of alarm
 * data, each given this object. Initialize builds the alarm section nodes and hands them to their
 * sub-helpers. After that, the interface methods look at the NodeType of the view node and pass
 * the call to the matching sub-helper, returning null or false, or doing nothing, for types they
 * do not handle. InsertTextGroupViewNodes separately builds the alarm classes, alarm types and the
 * group hierarchy under the language system root and stores the section nodes in fields, so it
 * must run before the Add*TextNode methods, which use those fields as parents. GetTextDefinitions
 * then collects the localizable texts behind a selected text-group node.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MelveLor.Development.Services;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Alarm;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmClass;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmGroup;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Configuration;
using RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using System.Linq;
using System.Security.Policy;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper
{
    /// <summary>
    /// Single entry point the editor uses for alarm data: every node, parameter, sub-group and item
    /// request is routed here and handed to one of the sub-helpers below according to the view
    /// node's NodeType.
    /// </summary>
    class AlarmSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        #region fields

        /// <summary>
        /// Project-file alarm system, fetched once in the constructor; the text-group building,
        /// GetTextDefinitions and SetMessageClasses read classes, types and groups from it.
        /// </summary>
        ProjectFileModel.AlarmSystem newPdbAlarmSystem = null;
        /// <summary>
        /// Editor-side alarm system whose SystemRoot holds the alarm view tree and whose DBConnect
        /// gives access to the project file and to the other systems' helpers.
        /// </summary>
        AlarmSystem alarmSystem = null;
        ProjectFileModel.LanguageSystem newPdbLanguageSystem = null;
        ResourceHelper resTexts = null;
        /// <summary>
        /// Sub-helpers, each created in the constructor with this object; the interface methods
        /// below pass their calls to them by node type.
        /// </summary>
        AlarmGroupHelper alarmGroupHelper = null;
        AlarmClassHelper alarmClassHelper = null;
        AlarmConfigurationHelper alarmConfigurationHelper = null;
        AlarmHelper alarmHelper = null;
        BitBlockAlarmTypeHelper bitBlockAlarmTypeHelper = null;
        BitBlockAlarmHelper bitBlockAlarmHelper = null;
        ValueAlarmTypeHelper valueAlarmTypeHelper = null;
        ValueAlarmHelper valueAlarmHelper = null;

        /// <summary>
        /// Section nodes of the language text-group tree, assigned only by InsertTextGroupViewNodes
        /// and null until it has run; the bit-block, value and group sections are later used as
        /// parent nodes when single items are added.
        /// </summary>
        Node viewNodeTextGroupAlarmGroups = null;
        Node viewNodeTextGroupAlarmClasses = null;
        Node viewNodeTextGroupAlarmTypes = null;
        Node viewNodeTextGroupBitBlockAlarmTypes = null;
        Node viewNodeTextGroupValueAlarmTypes = null;
        #endregion fields

        #region constructors

        /// <summary>
        /// Constructs a new alarm system helper.
        /// </summary>
        /// <param name="alarmSystem">Alarm system.</param>
        /// <param name="resTexts">Resources texts.</param>
        internal AlarmSystemHelper(AlarmSystem alarmSystem, ResourceHelper resTexts)
        {
            // Stored before the sub-helpers are created, so the AlarmSystem and ResTexts
            // properties they are given access to already hold values.
            this.alarmSystem = alarmSystem;
            this.resTexts = resTexts;
            // Connect to main language system.
            newPdbAlarmSystem = this.alarmSystem.DBConnect.ProjectFile.GetSystem<ProjectFileModel.AlarmSystem>();
            newPdbLanguageSystem = this.alarmSystem.DBConnect.ProjectFile.GetSystem<ProjectFileModel.LanguageSystem>();
            

            // Init subhelper classes.
            alarmConfigurationHelper = new AlarmConfigurationHelper(this);
            alarmClassHelper = new AlarmClassHelper(this);
            alarmGroupHelper = new AlarmGroupHelper(this);
            alarmHelper = new AlarmHelper(this);
            bitBlockAlarmTypeHelper = new BitBlockAlarmTypeHelper(this);
            bitBlockAlarmHelper = new BitBlockAlarmHelper(this);
            valueAlarmTypeHelper = new ValueAlarmTypeHelper(this);
            valueAlarmHelper = new ValueAlarmHelper(this);
        }

        #endregion constructors

        #region internals

        /// <summary>
        /// Language system from ProjectFile.
        /// </summary>
        internal ProjectFileModel.LanguageSystem NewPdbLanguageSystem
        {
            get { return newPdbLanguageSystem; }
        }

        /// <summary>
        /// Read from the project system helper on every access rather than cached, so the language
        /// used by GetTextDefinitions follows the current developer-language setting.
        /// </summary>
        internal ProjectFileModel.Language DeveloperLanguage
        {
            get
            {

                return alarmSystem.DBConnect.GetProjectSystemHelper().DeveloperLanguage;
            }
        }

        /// <summary>
        /// Alarm system.
        /// </summary>
        internal ProjectFileModel.AlarmSystem NewPdAlarmSystem
        {
            get { return newPdbAlarmSystem; }
        }

        /// <summary>
        /// Alarm system.
        /// </summary>
        internal AlarmSystem AlarmSystem
        {
            get { return alarmSystem; }
        }   
        /// <summary>
        /// Resources texts.
        /// </summary>
        internal ResourceHelper ResTexts
        {
            get { return resTexts; }
        }

        /// <summary>
        /// Default value for parameter 1 in alarm root node
        /// </summary>
        internal string Parameter1DeafaultValue { get; private set; } = "";

        /// <summary>
        /// Default value for parameter 2 in alarm root node
        /// </summary>
        internal int Parameter2DeafaultValue { get; private set; } = 0;

        /// <summary>
        /// Converts string to alarm type.
        /// </summary>
        /// <param name="alarmTypeName">Alarm type name.</param>
        /// <returns>Alarm type.</returns>
        internal ProjectFileModel.AlarmType GetAlarmType(string alarmTypeName)
        {
            // Maps the stored type name to the model enum using case-sensitive matching; any other
            // name, including a null string, falls to the default branch and yields Binary.
            ProjectFileModel.AlarmType returnValue;

            switch (alarmTypeName)
            {
                // For example "Numeric" gives Numeric, while "numeric" or "Analog" match no case
                // and give Binary.
                case "Bit":
                    returnValue = ProjectFileModel.AlarmType.Binary;
                    break;
                case "BitBlock":
                    returnValue = ProjectFileModel.AlarmType.BitBlock;
                    break;
                case "Numeric":
                    returnValue = ProjectFileModel.AlarmType.Numeric;
                    break;
                default:
                    returnValue = ProjectFileModel.AlarmType.Binary;
                    break;
            }

            return returnValue;
        }


        /// <summary>
        /// Converts alarm type to string.
        /// </summary>
        /// <param name="alarmType">Alarm type.</param>
        /// <returns>Alarm type name.</returns>
        internal string GetAlarmType(ProjectFileModel.AlarmType alarmType)
        {
            // Reverse of the string overload: Binary gives "Bit", BitBlock gives "BitBlock" and
            // Numeric gives "Numeric"; any other enum value gives "Bit". A round trip of
            // "BitBlock" returns "BitBlock", but "xyz" comes back as "Bit".
            string returnValue;

            switch (alarmType)
            {
                case ProjectFileModel.AlarmType.Binary:
                    returnValue = "Bit";
                    break;
                case ProjectFileModel.AlarmType.BitBlock:
                    returnValue = "BitBlock";
                    break;
                case ProjectFileModel.AlarmType.Numeric:
                    returnValue = "Numeric";
                    break;
                default:
                    returnValue = "Bit";
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the alarm classes.
        /// </summary>
        /// <param name="configurationEntry">The configuration entry.</param>
        internal void SetMessageClasses(ConfigurationEntry configurationEntry)
        {
            

            // If the project-file alarm system, its class collection or the entry is null, the
            // entry's enumeration values are left unchanged.
            if (NewPdAlarmSystem != null && NewPdAlarmSystem.AlarmClasses != null && configurationEntry != null)
            {
                // First pass puts the class named Alarm, compared ignoring case, at the head of
                // the list; the break stops after the first match.
                foreach (ProjectFileModel.AlarmClass alarmClass in NewPdAlarmSystem!.AlarmClasses!)
                {
                    if (String.Equals(alarmClass.Name, "Alarm", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each class name is used both as the stored value and as the displayed
                        // text of the enumeration entry.
                        configurationEntry.EnumerationValues.Add(new EnumerationValue(alarmClass.Name, alarmClass.Name));
                        break;
                    }
                }
                // Second pass appends all other classes sorted by Name. Every class whose name
                // equals Alarm ignoring case is skipped here, so at most one such entry appears in
                // the list. Example: classes Warning, alarm and Info give the order alarm, Info,
                // Warning.
                foreach (ProjectFileModel.AlarmClass alarmClass in NewPdAlarmSystem!.AlarmClasses!.OrderBy(x => x.Name))
                {
                    if (!String.Equals(alarmClass.Name, "Alarm", StringComparison.InvariantCultureIgnoreCase))
                        configurationEntry.EnumerationValues.Add(new EnumerationValue(alarmClass.Name, alarmClass.Name));
                }

            }






        }
        /// <summary>
        /// Inserts the text group view node. If one root node doesnt exists the root node and all sub nodes will be added.
        /// </summary>
        internal Node InsertTextGroupViewNodes()
        {
            // Stays null and is returned as null when no language system helper is available, in
            // which case no text nodes are built.
            Node viewNodeTextGroupAlarms = null;
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();

            if (textGroupHelpler != null)
            {
                // Root node of the alarm part of the text-group tree, placed under the node keyed
                // "MainLanguage" and keyed by the alarm system's hierarchical item key; its Key
                // becomes the parent of the class, type and group sections below.
                viewNodeTextGroupAlarms = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.GroupDefinition,
                    "MainLanguage",
                    newPdbAlarmSystem.GetHierarchicalItemKey(),
                    newPdbAlarmSystem.GetHierarchicalItemKey(),
                    textGroupHelpler.ResTexts.GetText("MainGroup.AlarmSystem"),
                    EditFunctions.None,
                    400,
                    "LanguageAlarmSystem",
                    "LanguageAlarmSystem");
                // Creating a node and inserting it are separate steps: each node built here is
                // added to the language system root with AddSubNode, and its place in the tree
                // comes from the parent key given when it was created.
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupAlarms);

                // Alarm classes section; single classes get no child nodes here, because
                // GetTextDefinitions answers this node type by listing the texts of all classes at
                // once.
                viewNodeTextGroupAlarmClasses = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.AlarmSystemAlarmClasses,
                    viewNodeTextGroupAlarms.Key,
                    newPdbAlarmSystem.AlarmClasses.ToString(),
                    newPdbAlarmSystem.AlarmClasses.ToString(),
                    resTexts.GetText("DefinitionNode.AlarmClasses"),
                    EditFunctions.None,
                    -200,
                    "LanguageAlarmClass",
                    "LanguageAlarmClass");
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupAlarmClasses);


                // Intermediate node with the literal key "AlarmTypes"; the bit-block and value
                // sections use its Key as their parent.
                viewNodeTextGroupAlarmTypes = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.AlarmTypes,                 
                    viewNodeTextGroupAlarms.Key,
                    "AlarmTypes",
                    "AlarmTypes",
                    resTexts.GetText("DefinitionNode.AlarmTypes"),
                    EditFunctions.None,
                    -100,
                    "LanguageAlarmClass",
                    "LanguageAlarmClass");
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupAlarmTypes);


                // Stored in the field before the loop below, because AddBitBlockAlarmTextNode
                // takes this field's Key as the parent of each type node.
                viewNodeTextGroupBitBlockAlarmTypes = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                   NodeTypes.AlarmTypesBitBlock,
                   viewNodeTextGroupAlarmTypes.Key,
                   newPdbAlarmSystem.BitBlockAlarmTypes.ToString(),
                   newPdbAlarmSystem.BitBlockAlarmTypes.ToString(),
                   resTexts.GetText("DefinitionNode.BitBlockAlarmTypes"),
                   EditFunctions.None,
                   -100,
                   "LanguageAlarmClass",
                   "LanguageAlarmClass");
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupBitBlockAlarmTypes);

                // One child per bit-block alarm type, added without the node-added event.
                foreach (BitBlockAlarmType bitBlockAlarmType in newPdbAlarmSystem.BitBlockAlarmTypes)
                {
                    AddBitBlockAlarmTextNode(bitBlockAlarmType);
                }

                // Stored before its loop for the same reason: AddValueAlarmTextNode uses this
                // field's Key as the parent.
                viewNodeTextGroupValueAlarmTypes = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                   NodeTypes.AlarmTypesValue,
                   viewNodeTextGroupAlarmTypes.Key,
                   newPdbAlarmSystem.ValueAlarmTypes.ToString(),
                   newPdbAlarmSystem.ValueAlarmTypes.ToString(),
                   resTexts.GetText("DefinitionNode.ValueAlarmTypes"),
                   EditFunctions.None,
                   0,
                   "LanguageAlarmClass",
                   "LanguageAlarmClass");
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupValueAlarmTypes);

                foreach (ValueAlarmType valueAlarmType in newPdbAlarmSystem.ValueAlarmTypes)
                {
                    AddValueAlarmTextNode(valueAlarmType);
                }


                // Groups section; it must be stored before the recursion below, which uses it as
                // the parent of top-level groups and as the search root for the parents of nested
                // groups.
                viewNodeTextGroupAlarmGroups = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.AlarmGroups,
                    viewNodeTextGroupAlarms.Key,
                    newPdbAlarmSystem.AlarmGroups.ToString(),
                    newPdbAlarmSystem.AlarmGroups.ToString(),
                    resTexts.GetText("DefinitionNode.AlarmGroups"),
                    EditFunctions.None,
                    0,
                    "LanguageAlarmGroup",
                    "LanguageAlarmGroup");
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupAlarmGroups);

                // A null parent marks the collection as top-level groups, so they are placed
                // directly under the groups section.
                AddAlarmGroupTextNodes(null, newPdbAlarmSystem.AlarmGroups);

            }

            // Returns the alarm root text node, or null when the language system helper was
            // missing.
            return viewNodeTextGroupAlarms; 
        }



        /// <summary>
        /// Gets the texts defined in the alarm system.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        internal List<LocalizedSystemTextInfo> GetTextDefinitions(Node viewNode)
        {
            // Stays empty and is returned as is for node types not handled below, or when the
            // stored key does not resolve to an item of the expected type.
            List<LocalizedSystemTextInfo> listOfTextDefinitions = new List<LocalizedSystemTextInfo>();


            // The node type is read from the view node's "NodeType" DB parameter, so only
            // text-group nodes that carry this parameter can be resolved.
            NodeTypes nodeType = (NodeTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "NodeType");
            if (nodeType == NodeTypes.AlarmGroup)
            {
                string hierarchicalItemKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");
                // The project item is looked up by the hierarchical key stored on the node; the
                // as-cast gives null for an item of another type, and then nothing is added.
                ProjectFileModel.AlarmGroup alarmGroup = newPdbAlarmSystem.Parent.GetHierarchicalItem(hierarchicalItemKey) as ProjectFileModel.AlarmGroup;
                if (alarmGroup != null)
                {
                    // The group's name comes first, then the name and the text of each alarm in
                    // collection order; a group with two alarms gives five entries.
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmGroup.LocalizableName, true), alarmGroup.AttachedParameters)); 
                    foreach (ProjectFileModel.Alarm alarm in alarmGroup.Alarms)
                    {
                        listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarm.LocalizableName, true), alarm.AttachedParameters));
                        listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarm.LocalizableText, true), alarm.AttachedParameters));
                    }
                }
            }
            else if (nodeType==NodeTypes.AlarmTypesBitBlockItem)
            {
                string hierarchicalItemKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");
                BitBlockAlarmType bitBlockAlarmType = newPdbAlarmSystem.Parent.GetHierarchicalItem(hierarchicalItemKey) as BitBlockAlarmType;
                if (bitBlockAlarmType != null)
                {
                    // Bit-block types contribute only the text of each bit, one entry per bit,
                    // with that bit's attached parameters.
                    foreach (BitBlockAlarm bitBlockAlarm in bitBlockAlarmType.Bits)
                    {
                        listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, bitBlockAlarm.LocalizableText, true), bitBlockAlarm.AttachedParameters));
                    }
                }
            }
            else if (nodeType == NodeTypes.AlarmTypesValueItem)
            {
                string hierarchicalItemKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");
                ValueAlarmType valueAlarmType = newPdbAlarmSystem.Parent.GetHierarchicalItem(hierarchicalItemKey) as ValueAlarmType;
                if (valueAlarmType != null)
                {
                    // Value alarm types likewise contribute one text entry per value.
                    foreach (ValueAlarm valueAlarm in valueAlarmType.Values)
                    {
                        listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, valueAlarm.LocalizableText, true), valueAlarm.AttachedParameters));
                    }
                }
            }
            else if (nodeType == NodeTypes.AlarmSystemAlarmClasses)
            {

                // Each class gives six entries: its name with the attached parameters, then five
                // state texts that carry no parameters. Three classes give eighteen entries.
                foreach (ProjectFileModel.AlarmClass alarmClass in NewPdAlarmSystem!.AlarmClasses!)
                {
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmClass.LocalizableName, true), alarmClass.AttachedParameters));
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmClass.LocalizableTextAcknowledgedInactive, true), null));
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmClass.LocalizableTextActive, true), null));
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmClass.LocalizableTextActiveAcknowledged, true), null));
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmClass.LocalizableTextCleared, true), null));
                    listOfTextDefinitions.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(DeveloperLanguage, alarmClass.LocalizableTextInactive, true), null));

                }
            }

            return listOfTextDefinitions;
        }

        /// <summary>
        /// Adds the alarm group text node.
        /// </summary>
        /// <param name="alarmGroupParent">The alarm group parent.</param>
        /// <param name="alarmGroup">The alarm group.</param>
        /// <param name="withEvent">if set to <c>true</c> a textgroup addd event will be send to model. (e.g. if alarm groups will be added from import)</param>
        internal Node AddAlarmGroupTextNode(ProjectFileModel.AlarmGroup alarmGroupParent, ProjectFileModel.AlarmGroup alarmGroup, bool withEvent = false)
        {
            // Returns null without adding anything when no language system helper is available.
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();
            Node viewNodeTextGroupAlarm = null;

            if (textGroupHelpler != null)
            {
                // Top-level groups are placed under the groups section unless a parent group is
                // passed; the sort value passed to CreateSystemNewViewNode starts at 0.
                int nodeSort = 0;
                Node parentViewNodeTextGroupAlarmGroups = viewNodeTextGroupAlarmGroups;

                // Both sides are lowered with invariant rules, so "systemalarm" and "SYSTEMALARM"
                // also get -100, while a group named "Motors" keeps 0.
                if (alarmGroup.Name.ToLowerInvariant() == "SystemAlarm".ToLowerInvariant())
                {
                    nodeSort = -100;
                }

                // For a nested group, the parent's text node is searched for beneath the groups
                // section by the parent's hierarchical key, so the parent's node must already
                // exist; AddAlarmGroupTextNodes keeps this order.
                if (alarmGroupParent != null)
                {
                    parentViewNodeTextGroupAlarmGroups = GlobalFunctions.FindViewNodeByHierarchicalItemKey(viewNodeTextGroupAlarmGroups, alarmGroupParent.GetHierarchicalItemKey());
                }

                // The node is keyed by the group's hierarchical item key, which is the same key
                // RemoveAlarmGroupTextNode passes when the node is removed.
                viewNodeTextGroupAlarm = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.AlarmGroup,                    
                    parentViewNodeTextGroupAlarmGroups.Key,
                    alarmGroup.GetHierarchicalItemKey(),
                    alarmGroup.Name,
                    alarmGroup.Name,
                    EditFunctions.None,
                    nodeSort,
                    "LanguageAlarmGroup",
                    "LanguageAlarmGroup");

                // Add new textgroup node
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupAlarm);

                // The node-added event is raised only on request, for example after an import; the
                // bulk build in InsertTextGroupViewNodes adds nodes without events.
                if (withEvent)
                {
                    // The event names the language system as its source and carries the new text
                    // node's key.
                    textGroupHelpler.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSystem, viewNodeTextGroupAlarm.Key));
                }
            }

            return viewNodeTextGroupAlarm;
        }

        /// <summary>
        /// Adds the bit block alarm text node.
        /// </summary>
        /// <param name="bitBlockAlarmType">Type of the bit block alarm.</param>
        /// <param name="withEvent">if set to <c>true</c> a textgroup addd event will be send to model. (e.g. if alarm groups will be added from import)</param>
        internal Node AddBitBlockAlarmTextNode(BitBlockAlarmType bitBlockAlarmType, bool withEvent = false)
        {
            // Needs InsertTextGroupViewNodes to have run first, because the parent comes from the
            // bit-block section field.
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();
            Node viewNodeTextGroupAlarm = null;

            if (textGroupHelpler != null)
            {
                // Uses the node type that GetTextDefinitions matches to list the bit texts, and is
                // keyed by the type's hierarchical key, which RemoveBitBlockAlarmTypeTextNode uses
                // for removal.
                Node viewNodeTextGroupBitBlockAlarm = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.AlarmTypesBitBlockItem,
                    viewNodeTextGroupBitBlockAlarmTypes.Key,
                    bitBlockAlarmType.GetHierarchicalItemKey(),
                    bitBlockAlarmType.Name,
                    bitBlockAlarmType.Name,
                    EditFunctions.None,
                    0,
                    "LanguageAlarmClass",
                    "LanguageAlarmClass");


                // Add new textgroup node
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupBitBlockAlarm);

                if (withEvent)
                {
                    // Raised only when withEvent is true, with the language system as source and
                    // the key of the node just added.
                    textGroupHelpler.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSystem, viewNodeTextGroupBitBlockAlarm.Key));
                }
            }

            return viewNodeTextGroupAlarm;
        }

        /// <summary>
        /// Adds the value alarm text node.
        /// </summary>
        /// <param name="valueAlarmType">Type of the value alarm.</param>
        /// <param name="withEvent">if set to <c>true</c> a textgroup addd event will be send to model. (e.g. if alarm groups will be added from import)</param>
        internal Node AddValueAlarmTextNode(ValueAlarmType valueAlarmType, bool withEvent = false)
        {
            // Needs InsertTextGroupViewNodes to have run first, because the parent comes from the
            // value section field.
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();
            Node viewNodeTextGroupAlarm = null;

            if (textGroupHelpler != null)
            {
                // Its node type is the one GetTextDefinitions answers with the value texts, and
                // its key is the type's hierarchical key, which RemoveValueAlarmTypeTextNode uses
                // for removal.
                Node viewNodeTextGroupValueAlarmItem = textGroupHelpler.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.Alarm,
                    NodeTypes.AlarmTypesValueItem,
                    viewNodeTextGroupValueAlarmTypes.Key,
                    valueAlarmType.GetHierarchicalItemKey(),
                    valueAlarmType.Name,
                    valueAlarmType.Name,
                    EditFunctions.None,
                    0,
                    "LanguageAlarmClass",
                    "LanguageAlarmClass");


                // Add new textgroup node
                textGroupHelpler.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupValueAlarmItem);

                if (withEvent)
                {
                    // Raised only on request, with the key of the new value-type node.
                    textGroupHelpler.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSystem, viewNodeTextGroupValueAlarmItem.Key));
                }
            }

            return viewNodeTextGroupAlarm;
        }

        /// <summary>
        /// Removes the alarm group text node.
        /// </summary>
        /// <param name="alarmGroup">The alarm group.</param>
        internal void RemoveAlarmGroupTextNode(ProjectFileModel.AlarmGroup alarmGroup)
        {
            // Removal works by hierarchical item key alone, the same key used when the node was
            // created; nothing happens if the language system helper is missing.
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();

            if (textGroupHelpler != null)
            {
                // Remove textgroup node
                textGroupHelpler.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(alarmGroup.GetHierarchicalItemKey());
            }
        }

        /// <summary>
        /// Removes the bit block alarm type text node.
        /// </summary>
        /// <param name="bitBlockAlarmType">Type of the bit block alarm.</param>
        internal void RemoveBitBlockAlarmTypeTextNode(BitBlockAlarmType bitBlockAlarmType)
        {
            // Removes the bit-block type's text node by the hierarchical key it was created with;
            // nothing happens without a language system helper.
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();

            if (textGroupHelpler != null)
            {
                // Remove textgroup node
                textGroupHelpler.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(bitBlockAlarmType.GetHierarchicalItemKey());
            }
        }

        /// <summary>
        /// Removes the value alarm type text node.
        /// </summary>
        /// <param name="valueAlarmType">Type of the value alarm.</param>
        internal void RemoveValueAlarmTypeTextNode(ValueAlarmType valueAlarmType)
        {
            // Removes the value type's text node by its hierarchical key; nothing happens without
            // a language system helper.
            LanguageSystemHelper textGroupHelpler = AlarmSystem.DBConnect.GetLanguageSystemHelper();

            if (textGroupHelpler != null)
            {
                // Remove textgroup node
                textGroupHelpler.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(valueAlarmType.GetHierarchicalItemKey());
            }
        }
        #endregion internals

        #region privates
        /// <summary>
        /// Adds the alarm group text nodes.
        /// </summary>
        /// <param name="alarmGroupParent">The parent alarm group.</param>
        /// <param name="alarmGroups">The alarm groups.</param>
        private void AddAlarmGroupTextNodes(ProjectFileModel.AlarmGroup alarmGroupParent, AlarmGroupCollection alarmGroups)
        {

            // Walks the groups depth first and adds each group before its subgroups, so the parent
            // lookup in AddAlarmGroupTextNode finds the parent. For A containing B containing C,
            // the order is A with no parent, then B under A, then C under B.
            foreach (ProjectFileModel.AlarmGroup alarmGroup in alarmGroups)
            {
                // Add current textgroup alarm node
                AddAlarmGroupTextNode(alarmGroupParent, alarmGroup);

                // Recursion goes only into groups whose subgroup collection is non-null and not
                // empty.
                if (alarmGroup.AlarmGroups != null && alarmGroup.AlarmGroups.Count > 0)
                {
                    AddAlarmGroupTextNodes(alarmGroup, alarmGroup.AlarmGroups);
                }
            }
        }
        #endregion privates
        #region IDataConnectNode members
        /// <summary>
        /// Initialize the helper. Add all required root nodes if needed.
        /// </summary>
        public void Initialize()
        {
            // Init helper
            alarmConfigurationHelper.Initialize(alarmSystem.SystemRoot);

            // Add root nodes if required
            Node viewNodeAlarmClasses = new Node(alarmSystem.SystemType, NodeTypes.AlarmSystemAlarmClasses, ResTexts.GetText("DefinitionNode.AlarmClasses"), "AlarmClasses", "MainAlarm");
            // The classes section sits under the node keyed "MainAlarm" and gets no NewObject
            // function, so AddNode creates nothing beneath it.
            viewNodeAlarmClasses.Symbol = "AlarmClasses closed";
            viewNodeAlarmClasses.SymbolSelected = "AlarmClasses open";           
            alarmSystem.SystemRoot.AddSubNode(viewNodeAlarmClasses);

            // Holds no data of its own; its Key is used as the parent of the value and bit-block
            // type sections created next.
            Node viewNodeAlarmTypes = new Node(alarmSystem.SystemType, NodeTypes.AlarmTypes, ResTexts.GetText("DefinitionNode.AlarmTypes"), "AlarmTypes", "MainAlarm");
            viewNodeAlarmTypes.Symbol = "AlarmTypes closed";
            viewNodeAlarmTypes.SymbolSelected = "AlarmTypes open";
            alarmSystem.SystemRoot.AddSubNode(viewNodeAlarmTypes);

            Node viewNodeValueAlarmTypes = new Node(alarmSystem.SystemType, NodeTypes.AlarmTypesValue, ResTexts.GetText("DefinitionNode.ValueAlarmTypes"), "ValueAlarmTypes", viewNodeAlarmTypes.Key);
            // NewObject is set on exactly the section types AddNode handles (value types,
            // bit-block types and groups), so the editor can create items there.
            viewNodeValueAlarmTypes.Functions = EditFunctions.NewObject;
            viewNodeValueAlarmTypes.Symbol = "AlarmTypesValue closed";
            viewNodeValueAlarmTypes.SymbolSelected = "AlarmTypesValue open";
            alarmSystem.SystemRoot.AddSubNode(viewNodeValueAlarmTypes);
            // Each type helper is given its section node only after the node has been added to the
            // root.
            valueAlarmTypeHelper.Initialize(viewNodeValueAlarmTypes);

            Node viewNodeBitBlockAlarmTypes = new Node(alarmSystem.SystemType, NodeTypes.AlarmTypesBitBlock, ResTexts.GetText("DefinitionNode.BitBlockAlarmTypes"), "BitBlockAlarmTypes", viewNodeAlarmTypes.Key);
            viewNodeBitBlockAlarmTypes.Functions = EditFunctions.NewObject;
            viewNodeBitBlockAlarmTypes.Symbol = "AlarmTypesBitBlock closed";
            viewNodeBitBlockAlarmTypes.SymbolSelected = "AlarmTypesBitBlock open";
            alarmSystem.SystemRoot.AddSubNode(viewNodeBitBlockAlarmTypes);
            bitBlockAlarmTypeHelper.Initialize(viewNodeBitBlockAlarmTypes);

            // Groups section directly under "MainAlarm"; the group helper receives it to build the
            // group tree beneath it.
            Node viewNodeAlarmGroups = new Node(alarmSystem.SystemType, NodeTypes.AlarmGroups, ResTexts.GetText("DefinitionNode.AlarmGroups"), "AlarmGroups", "MainAlarm");
            viewNodeAlarmGroups.Symbol = "AlarmGroups closed";
            viewNodeAlarmGroups.SymbolSelected = "AlarmGroups open";
            viewNodeAlarmGroups.Functions = EditFunctions.NewObject;
            alarmSystem.SystemRoot.AddSubNode(viewNodeAlarmGroups);
            alarmGroupHelper.Initialize(viewNodeAlarmGroups);

        }


        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="viewNodeParentkey">With this you can get the parent node.</param>
        /// <returns>
        /// Returns the new ViewTreeNode!
        /// Returns NULL if there was an problem or if the user has canceled the action.
        /// </returns>
        public Node AddNode(string viewNodeParentkey)
        {
            // The parent is looked up by key in the flat node index of the alarm view tree.
            Node viewNodeParent = alarmSystem.SystemRoot.FlatNodes[viewNodeParentkey];
            // New groups can be created under the groups section or under an existing group, new
            // types only under their own section; every other parent type returns null, the same
            // result as a cancelled action.
            switch (viewNodeParent.NodeType)
            {                   
                case NodeTypes.AlarmGroups:
                case NodeTypes.AlarmGroup:
                    return alarmGroupHelper.CreateNewViewNode(viewNodeParent);
                case NodeTypes.AlarmTypesBitBlock:
                    return bitBlockAlarmTypeHelper.CreateNewViewNode(viewNodeParent);
                case NodeTypes.AlarmTypesValue:
                    return valueAlarmTypeHelper.CreateNewViewNode(viewNodeParent);
            }
            return null;
        }

        /// <summary>
        /// Removes the node.
        /// </summary>
        /// <param name="viewNodeKey">Key of the view node.</param>
        /// <returns>
        /// Given ViewTreeNode is deleted
        /// Returns false if node could not deleted
        /// </returns>
        public bool RemoveNode(String viewNodeKey)
        {
            // Only item nodes can be removed here: groups, bit-block types and value types.
            Node viewNode = alarmSystem.SystemRoot.FlatNodes[viewNodeKey];
            switch (viewNode.NodeType)
            {
                case NodeTypes.AlarmGroup: return alarmGroupHelper.RemoveViewNode(viewNode);
                case NodeTypes.AlarmTypesBitBlockItem: return bitBlockAlarmTypeHelper.RemoveViewNode(viewNode);
                case NodeTypes.AlarmTypesValueItem: return valueAlarmTypeHelper.RemoveViewNode(viewNode);
                // Sections and every other node type are logged as an error together with the node
                // type, and false is returned.
                default:
                    string errorMsg = String.Format("AlarmSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
                    ErrLog.Log(MethodInfo.GetCurrentMethod(), errorMsg, ErrorType.Error);
                    return false;
            }
        }

        #endregion IDataConnectNode members
        #region IDataConnectParameter members
        /// <summary>
        /// Fills the specified EditorTabel with content from the ProjectFileModel.
        /// </summary>
        /// <param name="viewNode">Associated view node.</param>
        /// <returns>
        /// Returns ...
        /// ...new EditorTabel object or...
        /// ... a existing one!!!
        /// ...or NULL if no parameter is available!
        /// </returns>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            // Returns null for a null node and for any node type without parameters, such as the
            // section nodes.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    // The configuration node is handled only by the parameter methods; it has no
                    // sub-groups or items.
                    case NodeTypes.AlarmConfiguration:
                        return alarmConfigurationHelper.GetParameterForView(viewNode);
                    case NodeTypes.AlarmGroup:
                        return alarmGroupHelper.GetParameterForView(viewNode);
                    case NodeTypes.AlarmTypesBitBlockItem:
                        return bitBlockAlarmTypeHelper.GetParameterForView(viewNode);
                    case NodeTypes.AlarmTypesValueItem:
                        return valueAlarmTypeHelper.GetParameterForView(viewNode);
                    default:
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Saves the user-changes of specified EditorTable to the ProjectFileModel.
        /// </summary>
        /// <param name="viewNode">Associated view node.</param>
        /// <param name="editorTable">Data table to save.</param>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // A null node or a node type not listed below is ignored, and nothing is written back
            // to the project file.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmConfiguration:
                        alarmConfigurationHelper.SetParameterFromView(viewNode, editorTable); break;
                    case NodeTypes.AlarmGroup:
                        alarmGroupHelper.SetParameterFromView(viewNode, editorTable); break;
                    case NodeTypes.AlarmTypesBitBlockItem:
                        bitBlockAlarmTypeHelper.SetParameterFromView(viewNode, editorTable); break;
                    case NodeTypes.AlarmTypesValueItem:
                        valueAlarmTypeHelper.SetParameterFromView(viewNode, editorTable); break;
                    default:
                        break;
                }
            }
        }

        #endregion IDataConnectParameter members
        #region IDataConnectSubGroup members
        /// <summary>
        /// Fills the specified EditorTabel with content from the ProjectFileModel.
        /// </summary>
        /// <param name="viewNode">Associated view node.</param>
        /// <returns>
        /// Returns ...
        /// ...new EditorTabel object or...
        /// ... a existing one!!!
        /// ...or NULL if no group is availible!
        /// </returns>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            // Sub-group tables exist for sections and for groups; a single group and the groups
            // section both go to the group helper, so nested groups can be listed under a group as
            // well.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {              
                    case NodeTypes.AlarmGroup:
                    case NodeTypes.AlarmGroups:
                        return alarmGroupHelper.GetGroupsForView(viewNode);
                    case NodeTypes.AlarmTypesBitBlock:
                        return bitBlockAlarmTypeHelper.GetGroupsForView(viewNode);
                    case NodeTypes.AlarmTypesValue:
                        return valueAlarmTypeHelper.GetGroupsForView(viewNode);
                }
            }

            return null;
        }

        /// <summary>
        /// Saves the user-changes of specified EditorTable to the ProjectFileModel.
        /// </summary>
        /// <param name="viewNode">Associated view node.</param>
        /// <param name="editorTable">Data table to save.</param>
        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Mirrors the getter above: the same node types are written back by the same
            // sub-helpers, and any other type is ignored.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {                   
                    case NodeTypes.AlarmGroup:
                    case NodeTypes.AlarmGroups:
                        alarmGroupHelper.SetGroupsFromView(viewNode, editorTable); break;
                    case NodeTypes.AlarmTypesBitBlock:
                        bitBlockAlarmTypeHelper.SetGroupsFromView(viewNode, editorTable); break;
                    case NodeTypes.AlarmTypesValue:
                        valueAlarmTypeHelper.SetGroupsFromView(viewNode, editorTable); break;

                    default:
                        break;
                }
            }
        }

        #endregion IDataConnectSubGroup members
        #region IDataConnectItem members
        /// <summary>
        /// Fills the specified EditorTabel with content from the ProjectFileModel.
        /// </summary>
        /// <param name="viewNode">Associated view node.</param>
        /// <returns>
        /// Returns ...
        /// ...new EditorTabel object or...
        /// ... a existing one!!!
        /// ...or NULL if no item are available!
        /// </returns>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {

            // Item tables hold the alarms of a group, the bits of a bit-block type, the values of
            // a value type, or all alarm classes for the classes section; any other type gives
            // null.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.AlarmGroup:
                        return alarmHelper.GetItemsForView(viewNode);
                    case NodeTypes.AlarmTypesBitBlockItem:
                        return bitBlockAlarmHelper.GetItemsForView(viewNode);
                    case NodeTypes.AlarmTypesValueItem:
                        return valueAlarmHelper.GetItemsForView(viewNode);
                    case NodeTypes.AlarmSystemAlarmClasses:
                        return alarmClassHelper.GetItemsForView(viewNode);
                }
            }
            return null;
        }

        /// <summary>
        /// Saves the user-changes of specified EditorTable to the ProjectFileModel.
        /// </summary>
        /// <param name="viewNode">Associated view node.</param>
        /// <param name="editorTable">Data table to save.</param>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Writes item changes back through the same sub-helper that built the table in the
            // getter above; other node types and a null node are ignored.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {      
                    case NodeTypes.AlarmGroup:
                        alarmHelper.SetItemsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.AlarmTypesBitBlockItem:
                        bitBlockAlarmHelper.SetItemsFromView(viewNode, editorTable);
                        break;
                    case NodeTypes.AlarmTypesValueItem:
                        valueAlarmHelper.SetItemsFromView(viewNode, editorTable); 
                        break;
                    case NodeTypes.AlarmSystemAlarmClasses:
                        alarmClassHelper.SetItemsFromView(viewNode, editorTable);
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion IDataConnectItem members
    }
}
