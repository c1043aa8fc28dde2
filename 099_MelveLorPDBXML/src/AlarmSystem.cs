/*
 * Keeps the alarm branch of a project tree in step with an XML project document and with
 * per-language XML text documents. The constructor creates only the root node. InitializeGroups
 * then reads the settings, the value and bit-block alarm types and the nested alarm groups into
 * tree nodes, once; AddNode, RemoveNode and SetParameter call it first if it has not yet run. The
 * editing methods change the project XML and the matching text-system entries, mostly inside
 * transactions that are ended with false when an exception is caught. They then update the tree,
 * mirror names into the Language system's tree when that system is initialized, and raise node
 * events.
 */
#region Using Directives
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using MelveLor.Development.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
#endregion

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// The fields used here but not declared in this class, such as _resTexts, _systemRoot and
    /// _initialized, and the OnAfterNodeAdded, OnAfterNodeUpdated and OnBeforeNodeDeleted raisers,
    /// are inherited from SystemBase. Every node of this system, at any depth, is registered
    /// through _systemRoot. Its place in the hierarchy comes from the parent key passed to the Node
    /// constructor, and FlatNodes looks nodes up by key.
    /// </summary>
    internal class AlarmSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node. The configuration, classes, types and groups container nodes all
        /// pass it as their parent key, so they form the first level under the root.
        /// </summary>
        private const string ROOTNODE_KEY = "MainAlarm";
        /// <summary>
        /// Maps alarm group parameter names to the CLR types that ReadParameters should convert
        /// them to: On to bool, the three bit-number columns to int and Icon to an image.
        /// GetAlarmGroupsRekursiv fills it and AddNode reuses it. It stays null until
        /// InitializeGroups has loaded the groups.
        /// </summary>
        private Hashtable _specialAlarmGroupTypes;
        private DBConnectXML _dbConnect;
        /// <summary>
        /// Next number for alarm group keys. Loading and AddNode both advance it, so keys run
        /// AlarmGroup0, AlarmGroup1 and so on for the life of this object. It is never decremented,
        /// so the key of a removed group is not handed out again.
        /// </summary>
        private int _alarmGroupID = 0;
        /// <summary>
        /// Counter behind ValueAlarmType keys, shared by GetValueAlarmTypes and AddNode. Three
        /// types loaded from XML take keys ValueAlarmType0 to ValueAlarmType2, and the next added
        /// type gets ValueAlarmType3.
        /// </summary>
        private int _valueAlarmTypeID = 0;
        /// <summary>
        /// Counter behind BitBlockAlarmType keys, handled the same way as the value type counter
        /// but independent of it, so both kinds can have number 0.
        /// </summary>
        private int _bitBlockAlarmTypeID = 0;

        /// <summary>
        /// Only the root node is built here. No child nodes exist until InitializeGroups runs,
        /// which the editing methods trigger themselves.
        /// </summary>
        public AlarmSystem(DBConnectXML dbConnect)
            : base()
        {
            _dbConnect = dbConnect;

            // Resource texts are looked up with the project's LCID, so every caption, new-item
            // name and enumeration text below is in the project language.
            _resTexts = new ResourceHelper("Resources.Alarm", _dbConnect.ProjectInfo.LCID);
            // The root shows the localized "MainNode" text and carries ROOTNODE_KEY, which child
            // nodes reference as their parent.
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            // Symbol and SymbolSelected hold the icon names for the collapsed and expanded states,
            // a pattern repeated for every container node below.
            _systemRoot.Symbol = "AlarmSystem closed";
            _systemRoot.SymbolSelected = "AlarmSystem open";
        }

        #region ISystem Members
        // Property
        public override SystemTypes SystemType
        {
            // Tags every node and event created by this class, so consumers can tell alarm nodes
            // from those of other systems such as Language.
            get { return SystemTypes.Alarm; }
        }

        /// <summary>
        /// Builds the whole alarm tree from the project XML in a fixed order: configuration,
        /// classes, types with their value and bit-block children, then groups. The loaded groups
        /// are attached after the type nodes have been added.
        /// </summary>
        public override void InitializeGroups()
        {
            // The guard makes repeated calls harmless. Running the body twice would add a second
            // set of container nodes and advance the key counters again.
            if (_initialized)
            {
                return;
            }

            // Add configuration node
            Node nodeConfig = new Node(SystemType, NodeTypes.AlarmConfig, _resTexts.GetText("DefinitionNode.Configuration"), "AlarmSystemConfiguration", ROOTNODE_KEY);
            // The configuration node allows only Write, so it can be edited but not deleted and
            // gets no subgroups.
            nodeConfig.Symbol = "AlarmConfiguration";
            nodeConfig.Functions = EditFunctions.Write;
            // Settings is read with the namespace manager, because the project elements live in
            // the document's namespace.
            XPathNavigator loadNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::AlarmSystem/child::Settings", _dbConnect.NamespaceManager);
            // Only SaveStates and ResetAck get explicit types here. Other Settings attributes keep
            // whatever type ReadParameters assigns by default. GetParameter uses a longer type
            // list when it builds the editing table for this same element.
            Hashtable specialParameterTypes = new Hashtable();
            specialParameterTypes.Add("SaveStates", typeof(int));
            specialParameterTypes.Add("ResetAck", typeof(bool));
            XMLHelper.ReadParameters(nodeConfig.DBParameters, loadNavigator, specialParameterTypes);
            // The configuration node has no subnodes of its own; its values live in DBParameters,
            // filled from the Settings attributes just above.
            _systemRoot.AddSubNode(nodeConfig);

            // Add alarm classes group node
            Node nodeAlarmClasses = new Node(SystemType, NodeTypes.AlarmClasses, _resTexts.GetText("DefinitionNode.AlarmClasses"), "AlarmClasses", ROOTNODE_KEY);
            nodeAlarmClasses.Symbol = "AlarmClasses closed";
            nodeAlarmClasses.SymbolSelected = "AlarmClasses open";
            _systemRoot.AddSubNode(nodeAlarmClasses);

            // Add alarm types group node
            Node nodeAlarmTypes = new Node(SystemType, NodeTypes.AlarmTypes, _resTexts.GetText("DefinitionNode.AlarmTypes"), "AlarmTypes", ROOTNODE_KEY);
            nodeAlarmTypes.Symbol = "AlarmTypes closed";
            nodeAlarmTypes.SymbolSelected = "AlarmTypes open";
            _systemRoot.AddSubNode(nodeAlarmTypes);

            // Add value alarm types group node
            Node nodeValueAlarmTypes = new Node(SystemType, NodeTypes.ValueAlarmTypes, _resTexts.GetText("DefinitionNode.ValueAlarmTypes"), "ValueAlarmTypes", nodeAlarmTypes.Key);
            // AddSubGroup is what lets AddNode be called with this node's key to create a new
            // value alarm type.
            nodeValueAlarmTypes.Functions = EditFunctions.AddSubGroup;
            nodeValueAlarmTypes.Symbol = "AlarmTypesValue closed";
            nodeValueAlarmTypes.SymbolSelected = "AlarmTypesValue open";
            _systemRoot.AddSubNode(nodeValueAlarmTypes);
            // The type nodes created in GetValueAlarmTypes name "ValueAlarmTypes" as their parent
            // key, which is the key of the node added just above.
            GetValueAlarmTypes();

            // Add bit block types group node
            Node nodeBitBlockAlarmTypes = new Node(SystemType, NodeTypes.BitBlockAlarmTypes, _resTexts.GetText("DefinitionNode.BitBlockAlarmTypes"), "BitBlockAlarmTypes", nodeAlarmTypes.Key);
            nodeBitBlockAlarmTypes.Functions = EditFunctions.AddSubGroup;
            nodeBitBlockAlarmTypes.Symbol = "AlarmTypesBitBlock closed";
            nodeBitBlockAlarmTypes.SymbolSelected = "AlarmTypesBitBlock open";
            _systemRoot.AddSubNode(nodeBitBlockAlarmTypes);
            // Fills the bit-block container with one node for each Type element stored under
            // BitBlockAlarms.
            GetBitBlockAlarmTypes();

            // Add alarm groups group node
            Node nodeAlarmGroups = new Node(SystemType, NodeTypes.AlarmGroups, _resTexts.GetText("DefinitionNode.AlarmGroups"), "AlarmGroups", ROOTNODE_KEY);
            nodeAlarmGroups.Symbol = "AlarmGroups closed";
            nodeAlarmGroups.SymbolSelected = "AlarmGroups open";
            nodeAlarmGroups.Functions = EditFunctions.AddSubGroup;
            _systemRoot.AddSubNode(nodeAlarmGroups);

            // Add alarm groups
            XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::AlarmSystem/child::Groups", _dbConnect.NamespaceManager);
            // The recursion also uses "AlarmGroups" as its parent key to recognise the top-level
            // SystemAlarms group, which gets reduced edit functions.
            GetAlarmGroupsRekursiv(navigator, "AlarmGroups");

            // The flag is set only after every part has loaded, so an exception while loading
            // leaves it false.
            _initialized = true;
        }

        /// <summary>
        /// Adds one tree node per Type element under Types/ValueAlarms, in document order. Each
        /// node's parameters are the attributes of its Type element.
        /// </summary>
        private void GetValueAlarmTypes()
        {
            // get alarm group data
            XPathNodeIterator navigator = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type");
            while (navigator.MoveNext())
            {
                // GetAttribute returns an empty string when the element has no Name attribute, so
                // such a type still gets a node, shown with empty text.
                string name = navigator.Current.GetAttribute("Name", "");
                // The key is built before the counter is advanced. With the counter at 0, the
                // first Type becomes ValueAlarmType0 and the counter moves to 1.
                string nodeKey = "ValueAlarmType" + _valueAlarmTypeID.ToString();
                _valueAlarmTypeID++;

                Node nodeValueAlarmType = new Node(SystemType, NodeTypes.ValueAlarmType, name, nodeKey, "ValueAlarmTypes");
                // Delete is the only edit function of a type node, so it can be removed but is
                // edited only through its parameter and element tables.
                nodeValueAlarmType.Functions = EditFunctions.Delete;
                nodeValueAlarmType.Symbol = "AlarmTypeValue";
                // Passing null for the special types means no attribute of the Type element gets
                // an explicit conversion.
                XMLHelper.ReadParameters(nodeValueAlarmType.DBParameters, navigator.Current, null);
                _systemRoot.AddSubNode(nodeValueAlarmType);

            }
        }

        /// <summary>
        /// Same procedure as GetValueAlarmTypes, but for Types/BitBlockAlarms/Type elements, with
        /// the BitBlockAlarmType key series and symbol.
        /// </summary>
        private void GetBitBlockAlarmTypes()
        {
            // get alarm group data
            XPathNodeIterator navigator = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type");
            while (navigator.MoveNext())
            {
                string name = navigator.Current.GetAttribute("Name", "");
                // Uses its own counter, so ValueAlarmType0 and BitBlockAlarmType0 can exist side
                // by side with distinct keys.
                string nodeKey = "BitBlockAlarmType" + _bitBlockAlarmTypeID.ToString();
                _bitBlockAlarmTypeID++;

                Node nodeBitBlockAlarmType = new Node(SystemType, NodeTypes.BitBlockAlarmType, name, nodeKey, "BitBlockAlarmTypes");
                nodeBitBlockAlarmType.Functions = EditFunctions.Delete;
                nodeBitBlockAlarmType.Symbol = "AlarmTypeBitBlock";
                XMLHelper.ReadParameters(nodeBitBlockAlarmType.DBParameters, navigator.Current, null);
                _systemRoot.AddSubNode(nodeBitBlockAlarmType);
            }
        }

        /// <summary>
        /// Depth-first walk over nested alarm groups. The navigator is positioned on a Groups
        /// element. Each Group child becomes a node under parentKey, and when that Group has its
        /// own Groups child, the method recurses with the new node's key as parent. Sibling order
        /// in the XML is kept, except that groups named SystemAlarms are moved to the front.
        /// </summary>
        private void GetAlarmGroupsRekursiv(XPathNavigator navigator, string parentKey)
        {
            // The type table is rebuilt on every call, recursive ones included. The instance left
            // in the field after loading is the one AddNode passes to ReadParameters for new
            // groups.
            _specialAlarmGroupTypes = new Hashtable();
            _specialAlarmGroupTypes.Add("On", typeof(bool));
            _specialAlarmGroupTypes.Add("ItmOffB", typeof(int));
            _specialAlarmGroupTypes.Add("ItmStB", typeof(int));
            _specialAlarmGroupTypes.Add("ItmAckB", typeof(int));
            _specialAlarmGroupTypes.Add("Icon", typeof(System.Drawing.Image));

            // get alarm group data
            XPathNodeIterator childIter = navigator.SelectChildren("Group", _dbConnect.NameSpace);
            while (childIter.MoveNext())
            {
                string name = childIter.Current.GetAttribute("Name", "");
                string nodeKey = "AlarmGroup" + _alarmGroupID.ToString();
                _alarmGroupID++;
                // A normal group may get subgroups, refresh them, be written and be deleted.
                EditFunctions functions = EditFunctions.AddSubGroup | EditFunctions.RefreshSubGroups | EditFunctions.Write | EditFunctions.Delete;
                // Only a group named SystemAlarms directly under the groups container is
                // restricted, and the comparison ignores case. For example, "systemalarms" under
                // AlarmGroups loses AddSubGroup and Delete, while a SystemAlarms group nested
                // under AlarmGroup3 keeps all four functions.
                if(name.ToLower() == "SystemAlarms".ToLower() && parentKey.ToLower() == "AlarmGroups".ToLower() )
                {
                    functions = EditFunctions.RefreshSubGroups | EditFunctions.Write;
                }

                Node nodeAlarmGroup = new Node(SystemType, NodeTypes.AlarmGroup, name, nodeKey, parentKey);
                nodeAlarmGroup.Symbol = "AlarmGroup";
                nodeAlarmGroup.Functions = functions;
                // TranslationBaseName sets the resource prefix under which the group's parameter
                // names are translated.
                nodeAlarmGroup.DBParameters.TranslationBaseName = "MessageGroup.Parameter";
                XMLHelper.ReadParameters(nodeAlarmGroup.DBParameters, childIter.Current, _specialAlarmGroupTypes);
                // Unlike the check above, this one does not look at the parent, so a group named
                // SystemAlarms at any depth is inserted at position 0 of the root's list rather
                // than appended.
                if (name.ToLower() == "SystemAlarms".ToLower())
                {
                    _systemRoot.InsertSubNode(0, nodeAlarmGroup);
                }
                else
                {
                    _systemRoot.AddSubNode(nodeAlarmGroup);
                }

                // The text group path mirrors the group's nesting inside the text system; see
                // GetTextGroupXPath.
                string xpath = GetTextGroupXPath(nodeAlarmGroup);
                string defaultName;
                string defaultParamNames;
                // GetDefaultText returns both the default-language text and the parameter names
                // for the group through the two out arguments.
                _dbConnect.GetDefaultText(xpath, out defaultName, out defaultParamNames);
                // LanguageText and ParamNames are added after ReadParameters, so they come from
                // the text system, not from attributes of the project Group element.
                nodeAlarmGroup.DBParameters.Add("LanguageText", new DBParameter(defaultName));

                nodeAlarmGroup.DBParameters.Add("ParamNames", new DBParameter(defaultParamNames));

                // Find next subgroups
                if (childIter.Current.MoveToChild("Groups", _dbConnect.NameSpace))
                {
                    GetAlarmGroupsRekursiv(childIter.Current, nodeKey);
                    childIter.Current.MoveToParent();
                }

            }
        }

        /// <summary>
        /// Creates a new alarm group or alarm type under the node keyed parentkey. It writes a
        /// project element, a matching text group in the project document and in every language
        /// document, then a tree node and, when the Language system is initialized, a Language tree
        /// node. It returns the new node, or null when the parent type is not handled or any step
        /// throws.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            if (!_initialized)
            {
                // Loading first ensures the parent can be found in FlatNodes and that
                // _specialAlarmGroupTypes has been filled.
                InitializeGroups();
            }

            Node newNode = null;

            // The parent key decides everything that follows. Nodes of types other than the four
            // container and group types handled below fall through, and null is returned.
            Node parentNode = _systemRoot.FlatNodes[parentkey];
            string xpath = null;
            string textXPath = null;
            switch (parentNode.NodeType)
            {
                case NodeTypes.AlarmGroups:
                case NodeTypes.AlarmGroup:
                    //Generate xpath
                    if (parentNode.NodeType == NodeTypes.AlarmGroups)
                    {
                        // For the top-level container, the new group goes under
                        // AlarmSystem/Groups. Its text counterpart goes under the text system's
                        // 'Groups' group below the 'AlarmSystem' group.
                        xpath = "/child::MelveLorProjectFile/child::AlarmSystem";
                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Groups']";
                    }
                    else
                    {
                        // For a nested group, the parent group's own element and text group are
                        // used, and the new group is placed in their Groups children.
                        xpath = GetXPath(parentNode);
                        textXPath = GetTextGroupXPath(parentNode);
                    }

                    // Both subtrees are covered by their own transaction. Each exit path below
                    // ends both, with true on success and false after an exception.
                    _dbConnect.BeginTransaction(xpath);
                    _dbConnect.BeginTransaction(textXPath);
                    try
                    {
                        // GgfCreateNode is given the parent path and "Groups" before the new
                        // element is appended under xpath + "/child::Groups", which has to select
                        // a node at that point.
                        _dbConnect.GgfCreateNode(xpath, "Groups");
                        // The generated name is checked against the existing children of the
                        // Groups element. The same name is then used for the project element, the
                        // text groups and the tree node, so all of them can be found again by
                        // name.
                        string name = _dbConnect.CreateNewGroupName(_resTexts.GetText("MessageGroup.New"), xpath + "/child::Groups");
                        // The element is created in the project namespace, so that later
                        // namespace-aware XPath queries find it.
                        XmlElement valueItem = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                        valueItem.SetAttribute("Name", name);
                        _dbConnect.ProjectDB.SelectSingleNode(xpath + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(valueItem);

                        _dbConnect.GgfCreateNode(textXPath, "Groups");
                        // A second element of the same name is created in the project document's
                        // text system. Its Name must match the project group's, because
                        // GetTextGroupXPath locates text groups by the same name path.
                        XmlElement valueItemLanguageSwitching = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                        valueItemLanguageSwitching.SetAttribute("Name", name);
                        _dbConnect.ProjectDB.SelectSingleNode(textXPath + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(valueItemLanguageSwitching);

                        // add to all langaguages
                        foreach (XmlDocument languageDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                        {
                            languageDB.SelectSingleNode(textXPath + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(languageDB.ImportNode(valueItemLanguageSwitching, true));
                        }

                        // Called after both the project and the text elements exist, with both
                        // paths, so both subtrees are covered.
                        _dbConnect.XmlDBManger.ValidateSubNode(xpath, textXPath);
                        // Called with the new group's own text path, the path of its container,
                        // the generated name and an empty string.
                        _dbConnect.SetDefaultText(textXPath + "/child::Groups/child::Group[@Name='" + name + "']", textXPath + "/child::Groups", name, "");

                        string nodeName = name;
                        // The key counter is advanced only after every XML step has succeeded, so
                        // a failed attempt before this point uses up no key number.
                        string nodeKey = "AlarmGroup" + _alarmGroupID.ToString();
                        _alarmGroupID++;
                        EditFunctions functions = EditFunctions.AddSubGroup | EditFunctions.RefreshSubGroups | EditFunctions.Write | EditFunctions.Delete;
                        newNode = new Node(SystemType, NodeTypes.AlarmGroup, nodeName, nodeKey, parentkey);
                        newNode.Symbol = "AlarmGroup";
                        newNode.Functions = functions;
                        newNode.DBParameters.TranslationBaseName = "MessageGroup.Parameter";
                        // Parameters are read back from the freshly created element, which carries
                        // only the Name attribute so far. The columns that SetSubGroups later
                        // copies in are written by SetParameter.
                        XMLHelper.ReadParameters(newNode.DBParameters, valueItem.CreateNavigator(), _specialAlarmGroupTypes);
                        // Icon is given an explicit null parameter.
                        newNode.DBParameters["Icon"] = new DBParameter(null);
                        _systemRoot.AddSubNode(newNode);

                        // The text path is built from the new node, so it is computed after the
                        // node has been added to the tree.
                        string xpath1 = GetTextGroupXPath(newNode);
                        // The default-language document must already contain the new text group
                        // with a Text attribute. A missing node or attribute throws here, and the
                        // catch below rolls everything back.
                        string defaultText = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(xpath1, _dbConnect.NamespaceManager).Attributes["Text"].Value;
                        newNode.DBParameters.Add("LanguageText", new DBParameter(defaultText));

                        // Verify notifynode
                        LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                        if (languageSystem != null)
                        {
                            if (languageSystem.IsInitialized)
                            {
                                string text = name;
                                string languageItemKey = languageSystem.GetTextGroupKey();
                                // The parent of the Language node is the existing text group node
                                // found through the container path, so the new entry appears under
                                // the matching branch of the Language tree.
                                string languageParentKey = languageSystem.GetTextGroupNodeFromXPath(textXPath).Key;
                                Node newLanguageSwitchingNode = new Node(SystemTypes.Language, NodeTypes.TextGroup, text, languageItemKey, languageParentKey);
                                newLanguageSwitchingNode.Symbol = "LanguageAlarmGroup";
                                newLanguageSwitchingNode.Functions = EditFunctions.Delete;
                                newLanguageSwitchingNode.DBParameters.Add("Name", new DBParameter(text));
                                languageSystem.SystemRoot.AddSubNode(newLanguageSwitchingNode);
                                // The event is raised with the Language system type and the
                                // Language node's key, so listeners refresh that tree too.
                                OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, languageItemKey));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction(xpath, false);
                        _dbConnect.EndTransaction(textXPath, false);
                        return null;
                    }

                    _dbConnect.EndTransaction(xpath, true);
                    _dbConnect.EndTransaction(textXPath, true);
                    break;
                case NodeTypes.ValueAlarmTypes:
                case NodeTypes.BitBlockAlarmTypes:
                    //Generate xpath
                    if (parentNode.NodeType == NodeTypes.ValueAlarmTypes)
                    {
                        // Value alarm types live under Types/ValueAlarms, and their text groups
                        // under the 'ValueAlarms' group of the text system's 'Types' group.
                        xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms";
                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='ValueAlarms']";
                    }
                    else if (parentNode.NodeType == NodeTypes.BitBlockAlarmTypes)
                    {
                        // The bit-block paths follow the same layout, with BitBlockAlarms in place
                        // of ValueAlarms.
                        xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms";
                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='BitBlockAlarms']";
                    }

                    _dbConnect.BeginTransaction(xpath);
                    _dbConnect.BeginTransaction(textXPath);
                    try
                    {
                        // The localized base for new names depends on which kind of container the
                        // type is added to.
                        string defaultText = (parentNode.NodeType == NodeTypes.ValueAlarmTypes) ? _resTexts.GetText("ValueAlarmType.New") : _resTexts.GetText("BitBlockAlarmType.New");
                        // Unlike for groups, the uniqueness check runs directly on the type
                        // container, because Type elements are its immediate children.
                        string name = _dbConnect.CreateNewGroupName(defaultText, xpath);
                        // No GgfCreateNode call is made on the project side, so the ValueAlarms or
                        // BitBlockAlarms element has to exist already; otherwise SelectSingleNode
                        // returns null, the append throws, and the catch rolls back.
                        XmlElement valueItem = _dbConnect.ProjectDB.CreateElement("Type", _dbConnect.NameSpace);
                        valueItem.SetAttribute("Name", name);
                        _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager).AppendChild(valueItem);

                        // Only the text side ensures a Groups child before the new text group is
                        // appended to it.
                        _dbConnect.GgfCreateNode(textXPath, "Groups");

                        XmlElement valueItemLanguageSwitching = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                        valueItemLanguageSwitching.SetAttribute("Name", name);
                        _dbConnect.ProjectDB.SelectSingleNode(textXPath + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(valueItemLanguageSwitching);

                        // add to all Languages
                        foreach (XmlDocument languageDB in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                        {
                            languageDB.SelectSingleNode(textXPath + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(languageDB.ImportNode(valueItemLanguageSwitching, true));
                        }
                        _dbConnect.XmlDBManger.ValidateSubNode(xpath, textXPath);


                        // The default text is set on the new type's text group with the generated
                        // name and an empty string, as for groups.
                        _dbConnect.SetDefaultText(textXPath + "/child::Groups/child::Group[@Name='" + name + "']", textXPath + "/child::Groups", name, "");

                        string nodeName = name;
                        string nodeKey;
                        // Only the counter of the matching kind advances. Adding a bit-block type
                        // after two value types still yields BitBlockAlarmType0 if none existed.
                        if (parentNode.NodeType == NodeTypes.ValueAlarmTypes)
                        {
                            nodeKey = "ValueAlarmType" + _valueAlarmTypeID.ToString();
                            _valueAlarmTypeID++;
                        }
                        else
                        {
                            nodeKey = "BitBlockAlarmType" + _bitBlockAlarmTypeID.ToString();
                            _bitBlockAlarmTypeID++;
                        }

                        // New types allow only Delete, the same as types loaded by
                        // GetValueAlarmTypes and GetBitBlockAlarmTypes.
                        EditFunctions functions = EditFunctions.Delete;
                        NodeTypes alarmTypNodeType = (parentNode.NodeType == NodeTypes.ValueAlarmTypes) ? NodeTypes.ValueAlarmType : NodeTypes.BitBlockAlarmType;
                        newNode = new Node(SystemType, alarmTypNodeType, nodeName, nodeKey, parentkey);
                        newNode.Symbol = (parentNode.NodeType == NodeTypes.ValueAlarmTypes) ? "AlarmTypeValue" : "AlarmTypeBitBlock";
                        newNode.Functions = functions;
                        // As when types are loaded, no special conversion types are used.
                        XMLHelper.ReadParameters(newNode.DBParameters, valueItem.CreateNavigator(), null);
                        _systemRoot.AddSubNode(newNode);


                        // The Name parameter read back from the element equals the generated name,
                        // so this path points at the text group appended above.
                        string xpath1 = textXPath + "/child::Groups/child::Group[@Name='" + newNode.DBParameters["Name"].Value + "']";
                        // Reads the default-language Text attribute of that group; a missing node
                        // or attribute throws into the catch below.
                        string defaultText1 = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(xpath1, _dbConnect.NamespaceManager).Attributes["Text"].Value;
                        newNode.DBParameters.Add("LanguageText", new DBParameter(defaultText1));

                        // Verify notifynode
                        LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                        if (languageSystem != null)
                        {
                            if (languageSystem.IsInitialized)
                            {
                                string text = name;
                                string languageItemKey = languageSystem.GetTextGroupKey();
                                string languageParentKey = languageSystem.GetTextGroupNodeFromXPath(textXPath).Key;
                                Node newLanguageSwitchingNode = new Node(SystemTypes.Language, NodeTypes.TextGroup, text, languageItemKey, languageParentKey);
                                newLanguageSwitchingNode.Symbol = "LanguageAlarmGroup";
                                newLanguageSwitchingNode.Functions = EditFunctions.Delete;
                                newLanguageSwitchingNode.DBParameters.Add("Name", new DBParameter(text));
                                languageSystem.SystemRoot.AddSubNode(newLanguageSwitchingNode);
                                OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, languageItemKey));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // On any exception both transactions are ended with false and null is
                        // returned.
                        _dbConnect.EndTransaction(xpath, false);
                        _dbConnect.EndTransaction(textXPath, false);
                        return null;
                    }

                    _dbConnect.EndTransaction(xpath, true);
                    _dbConnect.EndTransaction(textXPath, true);
                    break;
            }

            // newNode is still null when parentkey named a node of a type the switch does not
            // handle.
            return newNode;
        }

        /// <summary>
        /// Deletes the alarm group or alarm type with the given key. withEvent is false, so no
        /// before-deleted event is raised for this system's node, although one is still raised for
        /// the Language node. Other node types, the containers among them, return false without any
        /// change.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            if (!_initialized)
            {
                InitializeGroups();
            }

            // The loaded tree is the lookup source, which is why InitializeGroups runs first.
            Node treeNode = _systemRoot.FlatNodes[key];
            switch (treeNode.NodeType)
            {
                case NodeTypes.AlarmGroup:
                    return RemoveAlarmGroup(treeNode, false);
                case NodeTypes.ValueAlarmType:
                case NodeTypes.BitBlockAlarmType:
                    return RemoveAlarmType(treeNode, false);

            }

            return false;
        }

        // Helper Function
        private bool RemoveAlarmGroup(Node alarmGrpNode, bool withEvent)
        {
            if (alarmGrpNode != null)
            {
                // The same case-insensitive rule as in GetAlarmGroupsRekursiv: only SystemAlarms
                // directly under AlarmGroups is refused. The Name value must be a string, because
                // it is cast before ToLower.
                if(((string)alarmGrpNode.DBParameters["Name"].Value).ToLower() == "SystemAlarms".ToLower() && alarmGrpNode.ParentKey.ToLower() == "AlarmGroups".ToLower())
                {
                    return false;
                }

                // Both paths are computed from the node's place in the tree before anything is
                // deleted, so they still resolve.
                string xpath = GetXPath(alarmGrpNode);
                string texttXPath = GetTextGroupXPath(alarmGrpNode);

                // The transactions span the whole AlarmSystem element and the whole text system,
                // wider than the group-level paths used in AddNode.
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::AlarmSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");
                try
                {
                    // Each DeleteSelf removes the element together with its nested subgroups and
                    // alarms. An element that cannot be found is skipped without error.
                    XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        navigator.DeleteSelf();
                    }

                    navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(texttXPath, _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        navigator.DeleteSelf();
                    }

                    // Delete all language data
                    foreach (XmlDocument languageData in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        navigator = languageData.CreateNavigator().SelectSingleNode(texttXPath, _dbConnect.NamespaceManager);
                        if (navigator != null)
                        {
                            navigator.DeleteSelf();
                        }
                    }

                    // Validation runs once, after all documents have been changed.
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::AlarmSystem", "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                    // SetSubGroups passes true, so listeners are told before the tree node
                    // disappears and can still look it up by key.
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, alarmGrpNode.Key));
                    }

                    // The tree node is removed only after the XML work has succeeded. An exception
                    // before this point leaves the tree unchanged.
                    _systemRoot.RemoveSubNode(alarmGrpNode.Key);

                    LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                    if (languageSystem != null)
                    {
                        if (languageSystem.IsInitialized)
                        {
                            // The Language node is found through the text path computed before the
                            // deletion, and the event is raised before it is removed.
                            Node node = languageSystem.GetTextGroupNodeFromXPath(texttXPath);
                            OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, node.Key));
                            languageSystem.SystemRoot.RemoveSubNode(node);
                        }
                    }
                }
                catch (Exception)
                {
                    // Rollback ends both transactions with false and calls RejectChanges on the
                    // node.
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    alarmGrpNode.RejectChanges();

                    return false;
                }

                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
            }

            return true;
        }

        // Helper Function
        private bool RemoveAlarmType(Node alarmTypeNode, bool withEvent)
        {
            if (alarmTypeNode != null)
            {
                string xpath = null;
                string texttXPath = null;

                // Create value xpath strings
                if (alarmTypeNode.NodeType == NodeTypes.ValueAlarmType)
                {
                    xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type[@Name='" + alarmTypeNode.DBParameters["Name"].Value + "']";
                    texttXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='ValueAlarms']/child::Groups/child::Group[@Name='" + alarmTypeNode.DBParameters["Name"].Value + "']";
                }
                else if (alarmTypeNode.NodeType == NodeTypes.BitBlockAlarmType)
                {
                    xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type[@Name='" + alarmTypeNode.DBParameters["Name"].Value + "']";
                    texttXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='BitBlockAlarms']/child::Groups/child::Group[@Name='" + alarmTypeNode.DBParameters["Name"].Value + "']";
                }

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::AlarmSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");
                try
                {
                    XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        navigator.DeleteSelf();
                    }

                    navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(texttXPath, _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        navigator.DeleteSelf();
                    }

                    // Delete all language data
                    foreach (XmlDocument languageData in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        navigator = languageData.CreateNavigator().SelectSingleNode(texttXPath, _dbConnect.NamespaceManager);
                        if (navigator != null)
                        {
                            navigator.DeleteSelf();
                        }
                    }

                    // Finds every Alarm, at any depth below AlarmSystem/Groups, whose TypeName is
                    // the name of the deleted type.
                    string alarmXPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Groups/descendant::Alarm[@TypeName='" + alarmTypeNode.DBParameters["Name"].Value + "']";

                    XPathNodeIterator alarmIter = _dbConnect.ProjectDB.CreateNavigator().Select(alarmXPath, _dbConnect.NamespaceManager);
                    while (alarmIter.MoveNext())
                    {
                        // MoveToAttribute moves Current onto the attribute. DeleteSelf removes it
                        // and leaves the navigator on the owning element, so the second
                        // MoveToAttribute starts from the Alarm again. An alarm that used type
                        // "Tank" keeps its other attributes but loses both AType and TypeName.
                        if (alarmIter.Current.MoveToAttribute("AType", ""))
                        {
                            alarmIter.Current.DeleteSelf();
                        }
                        if (alarmIter.Current.MoveToAttribute("TypeName", ""))
                        {
                            alarmIter.Current.DeleteSelf();
                        }
                    }

                    // Only the project subtree is validated here; the text path argument is null.
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::AlarmSystem", null);


                    // As for groups, the before-deleted event is raised only on calls that come
                    // from SetSubGroups.
                    if (withEvent)
                    {
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, alarmTypeNode.Key));
                    }

                    _systemRoot.RemoveSubNode(alarmTypeNode.Key);

                    // The Language node for the type's text group is removed with its own event
                    // when that tree is loaded.
                    LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                    if (languageSystem != null)
                    {
                        if (languageSystem.IsInitialized)
                        {
                            Node node = languageSystem.GetTextGroupNodeFromXPath(texttXPath);
                            OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, node.Key));
                            languageSystem.SystemRoot.RemoveSubNode(node);
                        }
                    }
                }
                catch (Exception)
                {
                    // Rollback ends both transactions with false, calls RejectChanges on the node
                    // and reports false.
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    alarmTypeNode.RejectChanges();

                    return false;
                }

                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
            }

            return true;
        }
        #endregion

        #region Groups SubFunctions
        //---------------------------
        private EditorTable GetAlarms(Node alarmNode)
        {
            if (alarmNode.NodeType == NodeTypes.AlarmGroup)
            {
                Hashtable specialParameterTypes = new Hashtable();
                // On and LowAct are read as bool, so the grid can show them as check boxes.
                specialParameterTypes.Add("On", typeof(bool));
                specialParameterTypes.Add("LowAct", typeof(bool));

                string xpath = GetXPath(alarmNode) + "/child::Alarms/child::Alarm";
                string textXPath = GetTextGroupXPath(alarmNode) + "/child::Texts/child::Text";

                // An AlarmEditorTable is passed in as the table to fill, which gives GetAlarmType
                // and the Type column defaults their meaning.
                EditorTable table = _dbConnect.GetFilledEditorTableFromXPath("Alarm", xpath, specialParameterTypes, new AlarmEditorTable(), textXPath);
                // Names must be unique within one group; edits that would duplicate a Name are
                // rejected by the DataTable.
                table.Columns["Name"].Unique = true;

                // Rows added in the grid start with the Type text that GetATypeParenthesis
                // produces for "Bit".
                DataColumn column = table.Columns.Add("Type", typeof(string));
                column.DefaultValue = AlarmEditorTable.GetATypeParenthesis("Bit");
                // Change Default value to Bit value if sub group is existent
                column = table.Columns["AType"];
                if (column != null)
                {
                    column.DefaultValue = "Bit";
                }
                // Fill data row values
                foreach (DataRow row in table.Rows)
                {
                    row["Type"] = AlarmEditorTable.GetAlarmType(row);
                }
                // AcceptChanges marks the computed Type values as unchanged, so GetChanges later
                // reports only what the user edited.
                table.AcceptChanges();

                return table;
            }
            else
            {
                return null;
            }
        }

        //---------------------------
        private EditorTable GetValueAlarms(Node node)
        {
            if (node.NodeType == NodeTypes.ValueAlarmType)
            {
                Hashtable specialParameterTypes = new Hashtable();
                specialParameterTypes.Add("On", typeof(bool));

                // The type is addressed by its Name parameter, so the table belongs to the type's
                // current name in the XML.
                string xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']/child::Values/child::Value";
                string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='ValueAlarms']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value + "']/child::Texts/child::Text";

                EditorTable table = _dbConnect.GetFilledEditorTableFromXPath("ValueAlarm", xpath, specialParameterTypes, null, textXPath);
                // Value names must be unique within the type.
                table.Columns["Name"].Unique = true;

                return table;
            }
            else
            {
                return null;
            }
        }

        //---------------------------
        private EditorTable GetBitBlockAlarms(Node node)
        {
            if (node.NodeType == NodeTypes.BitBlockAlarmType)
            {
                Hashtable specialParameterTypes = new Hashtable();
                // LowAct is typed as bool here as well, so the bit rows show it as a check box.
                specialParameterTypes.Add("On", typeof(bool));
                specialParameterTypes.Add("LowAct", typeof(bool));

                string xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']/child::Bits/child::Bit";
                string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='BitBlockAlarms']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value + "']/child::Texts/child::Text";

                EditorTable table = _dbConnect.GetFilledEditorTableFromXPath("BitAlarm", xpath, specialParameterTypes, null, textXPath);
                table.Columns["Name"].Unique = true;

                return table;
            }
            else
            {
                return null;
            }
        }

        //---------------------------
        private EditorTable GetAlarmClasses()
        {
            Hashtable specialParameterTypes = new Hashtable();
            specialParameterTypes.Add("SngAck", typeof(bool));
            specialParameterTypes.Add("Save", typeof(bool));

            string xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Classes/child::Class";
            string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group";

            EditorTable table = _dbConnect.GetFilledEditorTableFromXPath("AlarmClass", xpath, specialParameterTypes, null, textXPath);
            table.Columns["Name"].Unique = true;
            // The four Sign columns start empty and are filled below from the class's Texts.
            table.Columns.Add("Sign1", typeof(string)).DefaultValue = "";
            table.Columns.Add("Sign2", typeof(string)).DefaultValue = "";
            table.Columns.Add("Sign3", typeof(string)).DefaultValue = "";
            table.Columns.Add("Sign4", typeof(string)).DefaultValue = "";
            // Fill data row values
            foreach (DataRow row in table.Rows)
            {
                // The class name is appended as a predicate to the class text path. Class "Alarm"
                // reads Texts under Group[@Name='Alarm'].
                string childTextXPath = textXPath + "[@Name='" + (string)row["Name"] + "']/child::Texts/child::Text";
                XPathNodeIterator navigator = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].CreateNavigator().Select(childTextXPath, _dbConnect.NamespaceManager);
                while (navigator.MoveNext())
                {
                    string name = navigator.Current.GetAttribute("Name", "");
                    string text = navigator.Current.GetAttribute("Text", "");
                    // Text names map to columns: Active to Sign1, ActiveAck to Sign2, Inactive to
                    // Sign3 and InactiveAck to Sign4. Texts with other names are ignored, and a
                    // missing one leaves its column empty.
                    if (name == "Active")
                    {
                        row["Sign1"] = text;
                    }
                    else if (name == "ActiveAck")
                    {
                        row["Sign2"] = text;
                    }
                    else if (name == "Inactive")
                    {
                        row["Sign3"] = text;
                    }
                    else if (name == "InactiveAck")
                    {
                        row["Sign4"] = text;
                    }
                }
            }
            // The filled Sign values are accepted, so they are not reported as user changes.
            table.AcceptChanges();

            return table;
        }

        #region Path Functions
        // Helper Function
        private string GetXPath(Node node)
        {
            string nodefullname = _dbConnect.GetFullName(this, node);
            string xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Groups";
            string[] names = nodefullname.Split('.');
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                xpath += "/child::Group[@Name='" + name + "']";
                // "/child::Groups" is inserted only between names, so the path ends on the Group
                // element itself.
                if (i < (names.Length - 1))
                {
                    xpath += "/child::Groups";
                }
            }

            return xpath;
        }

        /// <summary>
        /// Same construction as GetXPath, starting from the 'Groups' text group inside the text
        /// system's 'AlarmSystem' group, so a group's text entry nests exactly like its project
        /// element.
        /// </summary>
        private string GetTextGroupXPath(Node node)
        {
            string nodefullname = _dbConnect.GetFullName(this, node);
            string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Groups']/child::Groups";
            string[] names = nodefullname.Split('.');
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                textXPath += "/child::Group[@Name='" + name + "']";
                if (i < (names.Length - 1))
                {
                    textXPath += "/child::Groups";
                }
            }

            return textXPath;
        }
        #endregion
        #endregion

        #region ISystem Groups Member
        // Get Node Content and Elements
        protected override EditorTable GetParameter(Node node)
        {
            EditorTable editorTable = null;
            if (node != null)
            {
                // The configuration is computed for every non-null node, containers included,
                // although the containers do not use it.
                ConfigurationDictionary config = GetGroupsConfiguration(node);
                switch (node.NodeType)
                {
                    // These node types have no property table of their own.
                    case NodeTypes.SystemNode:
                    case NodeTypes.ValueAlarmTypes:
                    case NodeTypes.BitBlockAlarmTypes:
                    case NodeTypes.AlarmGroups:
                    case NodeTypes.AlarmClasses:
                        break;
                    case NodeTypes.AlarmConfig:
                        editorTable = new EditorTable();
                        string xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Settings";
                        XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                        // More Settings attributes are typed here than when the configuration node
                        // is loaded, so the editor gets ints and bools for the select boxes and
                        // check boxes.
                        Hashtable specialParameterTypes = new Hashtable();
                        specialParameterTypes.Add("SaveStates", typeof(int));
                        specialParameterTypes.Add("Format", typeof(int));
                        specialParameterTypes.Add("Mode", typeof(int));
                        specialParameterTypes.Add("PageEvent", typeof(int));
                        specialParameterTypes.Add("ResetAck", typeof(bool));
                        specialParameterTypes.Add("SaveToLogbook", typeof(bool));
                        XMLHelper.ReadParameters(editorTable, navigator, specialParameterTypes);
                        editorTable.Configuration = config;
                        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmSystemConfigurationNode";
                        editorTable.Symbol = "AlarmConfiguration";
                        editorTable.CaptionItems = _resTexts.GetText("ConfigurationNode.Caption");

                        editorTable.Columns.Add("SaveAlarmStateActive", typeof(bool));
                        editorTable.Columns.Add("SaveAlarmStateActiveAcknowledged", typeof(bool));
                        editorTable.Columns.Add("SaveAlarmStateInactive", typeof(bool));
                        editorTable.Columns.Add("SaveAlarmStateInactiveAcknowledged", typeof(bool));
                        // ReadParameters is expected to produce exactly one row for the Settings
                        // element. The int cast needs SaveStates to have been read as int, which
                        // the special type entry ensures.
                        DataRow row = editorTable.Rows[0];
                        int saveState = (int)row["SaveStates"];
                        // Positions 0 to 3 of SaveStates become four bool columns. SetParameter
                        // writes the same positions back, so the four columns round-trip through
                        // SaveStates.
                        row["SaveAlarmStateActive"] = BlobModeHelper.GetBlobModeBit(saveState, 0);
                        row["SaveAlarmStateActiveAcknowledged"] = BlobModeHelper.GetBlobModeBit(saveState, 1);
                        row["SaveAlarmStateInactive"] = BlobModeHelper.GetBlobModeBit(saveState, 2);
                        row["SaveAlarmStateInactiveAcknowledged"] = BlobModeHelper.GetBlobModeBit(saveState, 3);

                        break;
                    case NodeTypes.AlarmGroup:
                        editorTable = new EditorTable();
                        xpath = GetXPath(node);
                        // Alarm group properties come from the group's own element, found through
                        // its full name in the tree.
                        navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                        specialParameterTypes = new Hashtable();
                        specialParameterTypes.Add("On", typeof(bool));
                        specialParameterTypes.Add("ItmOffB", typeof(int));
                        specialParameterTypes.Add("ItmStB", typeof(int));
                        specialParameterTypes.Add("ItmAckB", typeof(int));
                        XMLHelper.ReadParameters(editorTable, navigator, specialParameterTypes);
                        string xpath1 = GetTextGroupXPath(node);
                        string defaultName;
                        string defaultParamNames;
                        _dbConnect.GetDefaultText(xpath1, out defaultName, out defaultParamNames);
                        // Text and ParamNames are added as extra columns after reading, because
                        // they come from the text system and not from the project element.
                        // SetParameter relies on both.
                        editorTable.Columns.Add("Text");
                        editorTable.Columns.Add("ParamNames");
                        editorTable.Rows[0]["Text"] = defaultName;
                        editorTable.Rows[0]["ParamNames"] = defaultParamNames;
                        editorTable.Configuration = config;
                        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmGroupNode";
                        editorTable.Symbol = "AlarmGroup";
                        editorTable.Caption = _resTexts.GetText("MessageGroups.Caption");
                        editorTable.CaptionItems = _resTexts.GetText("MessageGroup.Caption");
                        break;
                    case NodeTypes.ValueAlarmType:
                    case NodeTypes.BitBlockAlarmType:
                        editorTable = new EditorTable();
                        // Types are found by their Name parameter. A node of another kind would
                        // leave the path null, but the case labels restrict this block to the two
                        // type kinds.
                        string xpath2 = null;
                        if (node.NodeType == NodeTypes.ValueAlarmType)
                        {
                            xpath2 = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']";
                        }
                        else if (node.NodeType == NodeTypes.BitBlockAlarmType)
                        {
                            xpath2 = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']";
                        }

                        XPathNavigator navigator2 = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath2, _dbConnect.NamespaceManager);
                        XMLHelper.ReadParameters(editorTable, navigator2, null);
                        editorTable.Configuration = config;
                        // Each setting below depends only on whether the node is a value or a
                        // bit-block type.
                        editorTable.PropertyObjectTypeName = (node.NodeType == NodeTypes.ValueAlarmType) ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmTypeNode" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode";
                        editorTable.Symbol = (node.NodeType == NodeTypes.ValueAlarmType) ? "AlarmTypeValue" : "AlarmTypeBitBlock";
                        editorTable.Caption = (node.NodeType == NodeTypes.ValueAlarmType) ? _resTexts.GetText("ValueAlarmTypes.Caption") : _resTexts.GetText("BitBlockAlarmTypes.Caption");
                        editorTable.CaptionItems = (node.NodeType == NodeTypes.ValueAlarmType) ? _resTexts.GetText("ValueAlarmType.Caption") : _resTexts.GetText("BitBlockAlarmType.Caption");
                        break;
                }
            }

            if (editorTable != null)
            {
                // ParentNode lets the table's consumer know which node it was built for.
                editorTable.ParentNode = node;
            }
            return editorTable;
        }

        /// <summary>
        /// Writes one node's single-row property table back into the project XML and the text
        /// documents and updates the tree. Settings, alarm groups and alarm types are handled;
        /// other node types fall through without writes.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            if (!_initialized)
            {
                InitializeGroups();
            }
            Node treeNode = node;
            // Pending changes on a node without Write are rejected first. The switch below still
            // runs for that node.
            if ((node.Functions & EditFunctions.Write) == EditFunctions.None)
            {
                treeNode.RejectChanges();
            }
            switch (node.NodeType)
            {
                case NodeTypes.AlarmConfig:
                    _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::AlarmSystem");
                    try
                    {
                        // The variable is a row despite its name. Only row 0 is read.
                        DataRow table = parameter.Rows[0];

                        // Set blob values in normal table data string
                        if (table.RowState == DataRowState.Modified)
                        {
                            table["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)table["SaveStates"], 0, (bool)table["SaveAlarmStateActive"]);
                            table["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)table["SaveStates"], 1, (bool)table["SaveAlarmStateActiveAcknowledged"]);
                            table["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)table["SaveStates"], 2, (bool)table["SaveAlarmStateInactive"]);
                            table["SaveStates"] = BlobModeHelper.SetBlobModeBit((int)table["SaveStates"], 3, (bool)table["SaveAlarmStateInactiveAcknowledged"]);
                        }

                        string xpath1 = "/child::MelveLorProjectFile/child::AlarmSystem/child::Settings";

                        XmlNode node1 = _dbConnect.ProjectDB.SelectSingleNode(xpath1, _dbConnect.NamespaceManager);
                        // WriteParameters copies the row's values onto the Settings element.
                        XMLHelper.WriteParameters(parameter, node1);
                        // Only the project subtree is validated; no text path applies to the
                        // settings.
                        _dbConnect.XmlDBManger.ValidateSubNode(xpath1, null);
                        treeNode.ApplyChanges();
                    }
                    catch
                    {
                        _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", false);
                        treeNode.RejectChanges();
                        return;
                    }
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", true);
                    break;
                case NodeTypes.AlarmGroup:
                    {
                        // Both paths are built from the node's current place and old name before
                        // any rename, so they still find the existing elements.
                        string xpath = GetXPath(treeNode);
                        string textXPath = GetTextGroupXPath(treeNode);

                        // The transactions cover the whole Groups subtree and its text
                        // counterpart, because a rename changes a Name attribute in both.
                        string parent = "/child::MelveLorProjectFile/child::AlarmSystem/child::Groups";
                        string parentText = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Groups']";
                        _dbConnect.BeginTransaction(parent);
                        _dbConnect.BeginTransaction(parentText);
                        try
                        {
                            DataRow table = parameter.Rows[0];
                            // The original version of Name is what the element is currently called
                            // in the XML.
                            string oldname = (string)table["Name", DataRowVersion.Original];
                            // The top-level SystemAlarms group cannot be renamed: its Name is put
                            // back, while its other columns are still written. Renaming it to
                            // "Sys" leaves it "SystemAlarms".
                            if (oldname.ToLower() == "SystemAlarms".ToLower() && node.ParentKey.ToLower() == "AlarmGroups".ToLower())
                            {
                                table["Name"] = oldname;
                            }

                            XmlNode xmlNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);

                            // Set new val values
                            treeNode.DBParameters["Name"].Value = table["Name"];

                            // Check name before change
                            if (treeNode.DBParameters["Name"].IsChanged)
                            {
                                string pname = treeNode.DBParameters["Name"].Value.ToString();
                                // Any sibling element whose Name equals the new name blocks the
                                // rename. The exception ends in the catch, which rolls back both
                                // transactions.
                                if (xmlNode.ParentNode.SelectSingleNode("child::*[@Name='" + pname + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }
                            }

                            // Writes the row's columns onto the group element before the Name
                            // attribute is updated below.
                            XMLHelper.WriteParameters(parameter, xmlNode);

                            // ParamNames go to the Params attribute of the text group in the
                            // project document, and Text goes to the Text attribute of the same
                            // group in the default-language document. Both columns come from
                            // GetParameter.
                            _dbConnect.ProjectDB.SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Params"].Value = (string)table["ParamNames"];
                            _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Text"].Value = (string)table["Text"];

                            // Update Name attributes
                            if (treeNode.DBParameters["Name"].IsChanged)
                            {
                                xmlNode.Attributes["Name"].Value = treeNode.DBParameters["Name"].Value.ToString();
                                _dbConnect.ProjectDB.SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = treeNode.DBParameters["Name"].Value.ToString();
                                foreach (XmlDocument languageXmlData in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                                {
                                    languageXmlData.SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = treeNode.DBParameters["Name"].Value.ToString();
                                }
                            }

                            // Validate namespaces
                            _dbConnect.XmlDBManger.ValidateSubNode(parent, parentText);

                            // Node changes are accepted only after every XML change has succeeded.
                            treeNode.ApplyChanges();

                            // Check if text changed and update node text
                            string text = (string)table["Name"];
                            // The tree text follows the Name, and the update event is raised only
                            // when the text actually changed.
                            if (node.Text != text)
                            {
                                node.Text = text;
                                OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                            }

                            // Verify notifynode
                            LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                            if (languageSystem != null)
                            {
                                if (languageSystem.IsInitialized)
                                {
                                    // The Language node is found through the old text path,
                                    // renamed, and both its Text and its Name parameter are
                                    // accepted before its own update event is raised.
                                    Node languageSwitchingNode = languageSystem.GetTextGroupNodeFromXPath(textXPath);
                                    languageSwitchingNode.Text = treeNode.DBParameters["Name"].Value.ToString();
                                    languageSwitchingNode.ApplyChanges();
                                    languageSwitchingNode.DBParameters["Name"].Value = languageSwitchingNode.Text;
                                    languageSwitchingNode.DBParameters["Name"].ApplyChanges();
                                    OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, languageSwitchingNode.Key));
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Rollback ends both transactions with false and rejects the node's
                            // changes; no event is raised.
                            _dbConnect.EndTransaction(parent, false);
                            _dbConnect.EndTransaction(parentText, false);
                            treeNode.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(parent, true);
                        _dbConnect.EndTransaction(parentText, true);
                        break;
                    }

                 case NodeTypes.ValueAlarmType:
                 case NodeTypes.BitBlockAlarmType:
                    {
                        string xpath = null;
                        string textXPath = null;
                        if (node.NodeType == NodeTypes.ValueAlarmType)
                        {
                            // The paths use the node's Name parameter before the assignment below,
                            // so they point at the current element and text group.
                            xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']";
                            textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='ValueAlarms']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value + "']";
                        }
                        else if (node.NodeType == NodeTypes.BitBlockAlarmType)
                        {
                            xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']";
                            textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='BitBlockAlarms']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value + "']";
                        }

                        // The transactions span the whole Types element and the 'Types' text
                        // group, which cover both kinds of alarm type.
                        string parent = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types";
                        string parentText = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']";
                        _dbConnect.BeginTransaction(parent);
                        _dbConnect.BeginTransaction(parentText);
                        try
                        {
                            DataRow table = parameter.Rows[0];

                            XmlNode xmlNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);

                            // Set new val values
                            treeNode.DBParameters["Name"].Value = table["Name"];

                            if (treeNode.DBParameters["Name"].IsChanged)
                            {
                                string pname = treeNode.DBParameters["Name"].Value.ToString();
                                // A sibling Type with the new name blocks the rename by throwing
                                // into the catch.
                                if (xmlNode.ParentNode.SelectSingleNode("child::*[@Name='" + pname + "']") != null)
                                {
                                    throw new Exception("Definition already exists");
                                }


                                // Alarms refer to a type by name, so every Alarm under Groups
                                // whose TypeName equals the old name is pointed at the new one.
                                // Renaming "Tank" to "Level" changes TypeName='Tank' to 'Level' on
                                // each such alarm.
                                string alarmXPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Groups/descendant::Alarm[@TypeName='" + treeNode.DBParameters["Name"].OriginalValue + "']";
                                XPathNodeIterator alarmIter = _dbConnect.ProjectDB.CreateNavigator().Select(alarmXPath, _dbConnect.NamespaceManager);
                                while (alarmIter.MoveNext())
                                {
                                    // SetValue changes the attribute in place, and MoveToParent
                                    // returns the navigator to the Alarm element.
                                    if (alarmIter.Current.MoveToAttribute("TypeName", ""))
                                    {
                                        alarmIter.Current.SetValue(pname);
                                        alarmIter.Current.MoveToParent();
                                    }
                                }
                            }

                            // Set new parameter values
                            XMLHelper.WriteParameters(parameter, xmlNode);

                            // Update Name attributes
                            if (treeNode.DBParameters["Name"].IsChanged)
                            {
                                xmlNode.Attributes["Name"].Value = treeNode.DBParameters["Name"].Value.ToString();
                                _dbConnect.ProjectDB.SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = treeNode.DBParameters["Name"].Value.ToString();
                                foreach (XmlDocument languageXmlData in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                                {
                                    languageXmlData.SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = treeNode.DBParameters["Name"].Value.ToString();
                                }
                            }

                            // Validate namespaces
                            _dbConnect.XmlDBManger.ValidateSubNode(parent, parentText);

                            // Changes are accepted only after all XML writes have succeeded.
                            treeNode.ApplyChanges();

                            // Check if text changed and update node text
                            string text = (string)table["Name"];
                            // The tree text follows the new Name; the update event is raised only
                            // on a real change.
                            if (node.Text != text)
                            {
                                node.Text = text;
                                OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                            }

                            // Verify notifynode
                            LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                            if (languageSystem != null)
                            {
                                if (languageSystem.IsInitialized)
                                {
                                    // The Language node of the type's text group is renamed,
                                    // accepted and announced the same way as for alarm groups.
                                    Node languageSwitchingNode = languageSystem.GetTextGroupNodeFromXPath(textXPath);
                                    languageSwitchingNode.Text = treeNode.DBParameters["Name"].Value.ToString();
                                    languageSwitchingNode.ApplyChanges();
                                    languageSwitchingNode.DBParameters["Name"].Value = languageSwitchingNode.Text;
                                    languageSwitchingNode.DBParameters["Name"].ApplyChanges();
                                    OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, languageSwitchingNode.Key));
                                }
                            }
                            
                        }
                        catch (Exception)
                        {
                            // Any exception rolls back both transactions and rejects the node's
                            // changes, so the type keeps its old name everywhere.
                            _dbConnect.EndTransaction(parent, false);
                            _dbConnect.EndTransaction(parentText, false);
                            treeNode.RejectChanges();

                            return;
                        }


                        _dbConnect.EndTransaction(parent, true);
                        _dbConnect.EndTransaction(parentText, true);
                        break;
                    }
              }

        }

        /// <summary>
        /// Describes the columns of the property and subgroup tables: which are shown, their field
        /// types, their localized captions and, for select boxes, their enumeration values. The
        /// node type picks the set, and types without a case get an empty dictionary.
        /// </summary>
        private ConfigurationDictionary GetGroupsConfiguration(Node node)
        {
            ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
            ConfigurationEntry entry;

            switch (node.NodeType)
            {
                case NodeTypes.AlarmGroups:
                case NodeTypes.AlarmGroup:
                    // UniqueDataRow is the first entry and is hidden.
                    entry = config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    entry = config.AddInvisibleConfigurationEntry("ParamNames", "MessageGroup.Parameter.ParamNames");
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.String, "MessageGroup.Parameter.Name");
                    // FrozenColumnIndex is set to 1 on the Name entry.
                    entry.FrozenColumnIndex = 1;
                    // The input check for group and type names is built with false as its fourth
                    // argument, while GetElementsConfiguration passes true for element names.
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ForwardSlash, node.SystemType, node.NodeType, false, entry.ClipboardName, -1);
                    // all other columns
                    config.AddVisibleConfigurationEntry("Cmt", FieldType.String, "MessageGroup.Parameter.Comment");
                    config.AddVisibleConfigurationEntry("On", FieldType.Boolean, "MessageGroup.Parameter.Enabled");
                    config.AddInvisibleConfigurationEntry("Icon");
                    config.AddVisibleConfigurationEntry("Text", FieldType.TextGroup, "MessageGroup.Parameter.TextID");
                    // Each Variable column names its bit-number column through BitNumberColumn,
                    // pairing ItmAck with ItmAckB, ItmOff with ItmOffB and ItmSt with ItmStB;
                    // these three bit columns are the ones read as int.
                    entry = config.AddVisibleConfigurationEntry("ItmAck", FieldType.Variable, "MessageGroup.Parameter.VarAck");
                    entry.BitNumberColumn = "ItmAckB";
                    config.AddVisibleConfigurationEntry("ItmAckB", FieldType.Integer, "MessageGroup.Parameter.VarAckBitNo");
                    entry = config.AddVisibleConfigurationEntry("ItmOff", FieldType.Variable, "MessageGroup.Parameter.VarDisabled");
                    entry.BitNumberColumn = "ItmOffB";
                    config.AddVisibleConfigurationEntry("ItmOffB", FieldType.Integer, "MessageGroup.Parameter.VarDisabledBitNo");
                    config.AddVisibleConfigurationEntry("ItmPrio", FieldType.Variable, "MessageGroup.Parameter.VarPriority");
                    entry = config.AddVisibleConfigurationEntry("ItmSt", FieldType.Variable, "MessageGroup.Parameter.VarState");
                    entry.BitNumberColumn = "ItmStB";
                    config.AddVisibleConfigurationEntry("ItmStB", FieldType.Integer, "MessageGroup.Parameter.VarStateBitNo");
                    break;
                case NodeTypes.AlarmConfig:
                    // PageEvent offers six values, 0 to 5, each captioned by the resource key
                    // suffixed with its number.
                    entry = config.AddVisibleConfigurationEntry("PageEvent", FieldType.SelectBox, "ConfigurationNode.Parameter.FileChangeEvent");
                    for (int i = 0; i < 6; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.FileChangeEvent.EnumValue." + i.ToString())));
                    }

                    // SaveStates stays hidden. The four SaveAlarmState entries registered below
                    // cover its bits, although they are registered as invisible too.
                    config.AddInvisibleConfigurationEntry("SaveStates");
                    config.AddInvisibleConfigurationEntry("AlarmPath", "ConfigurationNode.Parameter.FilePath");
                    config.AddInvisibleConfigurationEntry("FlushMaxAlarms", "ConfigurationNode.Parameter.FlushMaxAlarms");
                    config.AddInvisibleConfigurationEntry("FlushTime", "ConfigurationNode.Parameter.FlushTime");
                    config.AddInvisibleConfigurationEntry("MaxFiles", "ConfigurationNode.Parameter.MaxFilesCount");
                    config.AddInvisibleConfigurationEntry("MaxSizeKb", "ConfigurationNode.Parameter.MaxFilesSize");
                    config.AddInvisibleConfigurationEntry("FileName", "ConfigurationNode.Parameter.FileName");
                    // NewFileTrigger is created as a Variable field and then hidden, so it keeps
                    // its field type without being shown.
                    entry = config.AddVisibleConfigurationEntry("NewFileTrigger", FieldType.Variable, "ConfigurationNode.Parameter.TriggerVariable");
                    entry.Visible = false;
                    config.AddInvisibleConfigurationEntry("ResetAck", "ConfigurationNode.Parameter.ResetAcknowledgementVariable");
                    config.AddInvisibleConfigurationEntry("SystemAlarmPriority");

                    config.AddInvisibleConfigurationEntry("ParamNames", "ConfigurationNode.Parameter.FileNameParameters");

                    config.AddInvisibleConfigurationEntry("SaveAlarmStateActive", "ConfigurationNode.Parameter.SaveAlarmStateActive");
                    config.AddInvisibleConfigurationEntry("SaveAlarmStateActiveAcknowledged", "ConfigurationNode.Parameter.SaveAlarmStateActiveAcknowledged");
                    config.AddInvisibleConfigurationEntry("SaveAlarmStateInactive", "ConfigurationNode.Parameter.SaveAlarmStateInactive");
                    config.AddInvisibleConfigurationEntry("SaveAlarmStateInactiveAcknowledged", "ConfigurationNode.Parameter.SaveAlarmStateInactiveAcknowledged");
                    config.AddInvisibleConfigurationEntry("SaveToLogbook", "ConfigurationNode.Parameter.SaveToLogbook");

                    // Format offers two values, 0 and 1.
                    entry = config.AddVisibleConfigurationEntry("Format", FieldType.SelectBox, "ConfigurationNode.Parameter.Format");
                    for (int i = 0; i < 2; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.Format.EnumValue." + i.ToString())));
                    }

                    // Mode offers three values, 0 to 2.
                    entry = config.AddVisibleConfigurationEntry("Mode", FieldType.SelectBox, "ConfigurationNode.Parameter.ArchiveMode");
                    for (int i = 0; i < 3; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ConfigurationNode.Parameter.ArchiveMode.EnumValue." + i.ToString())));
                    }

                    // BufferSize is a select box, but no enumeration values are added to it here.
                    entry = config.AddVisibleConfigurationEntry("BufferSize", FieldType.SelectBox, "ConfigurationNode.Parameter.BufferSize");

                    break;
                // The classes container needs no property configuration, because GetParameter
                // returns no table for it.
                case NodeTypes.AlarmClasses:
                    break;

                case NodeTypes.ValueAlarmType:
                case NodeTypes.ValueAlarmTypes:
                case NodeTypes.BitBlockAlarmType:
                case NodeTypes.BitBlockAlarmTypes:
                    // The same set serves a single type and its container, since the container's
                    // subgroup table lists types with the same columns.
                    entry = config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.String, "ValueAlarmType.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ForwardSlash, node.SystemType, node.NodeType, false, entry.ClipboardName, -1);

                    // all other columns
                    config.AddVisibleConfigurationEntry("Cmt", FieldType.String, "ValueAlarmType.Parameter.Comment");
                    // PrioMode offers three values.
                    entry = config.AddVisibleConfigurationEntry("PrioMode", FieldType.SelectBox, "ValueAlarmType.Parameter.PriorityMode");
                    for (int i = 0; i < 3; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.PriorityMode.EnumValue." + i.ToString())));
                    }

                    // P1Mode has two values and takes its captions from the TextMode enumeration
                    // keys.
                    entry = config.AddVisibleConfigurationEntry("P1Mode", FieldType.SelectBox, "ValueAlarmType.Parameter.Parameter1Mode");
                    for (int i = 0; i < 2; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + i.ToString())));
                    }
                    entry = config.AddVisibleConfigurationEntry("TxtMode", FieldType.SelectBox, "ValueAlarmType.Parameter.TextMode");
                    for (int i = 0; i < 2; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + i.ToString())));
                    }

                    // ItmStMode and ItmAckMode share the two ItemMode captions.
                    entry = config.AddVisibleConfigurationEntry("ItmStMode", FieldType.SelectBox, "ValueAlarmType.Parameter.StateItemMode");
                    for (int i = 0; i < 2; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + i.ToString())));
                    }
                    entry = config.AddVisibleConfigurationEntry("ItmAckMode", FieldType.SelectBox, "ValueAlarmType.Parameter.AcknowledgeItemMode");
                    for (int i = 0; i < 2; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + i.ToString())));
                    }
                    // P2Mode offers three values.
                    entry = config.AddVisibleConfigurationEntry("P2Mode", FieldType.SelectBox, "ValueAlarmType.Parameter.Parameter2Mode");
                    for (int i = 0; i < 3; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.Parameter2Mode.EnumValue." + i.ToString())));
                    }
                    
                    // ResetMode exists only for value alarm types and their container; bit-block
                    // types do not get it.
                    if ((node.NodeType == NodeTypes.ValueAlarmType) || (node.NodeType == NodeTypes.ValueAlarmTypes))
                    {
                        entry = config.AddVisibleConfigurationEntry("ResetMode", FieldType.SelectBox, "ValueAlarmType.Parameter.ResetMode");
                        for (int i = 0; i < 3; i++)
                        {
                            entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ValueAlarmType.Parameter.ResetMode.EnumValue." + i.ToString())));
                        }
                    }

                    break;
            }

            return config;
        }

        // Get subgroups as EditortTable
        protected override EditorTable GetSubGroups(Node node)
        {
            EditorTable editorTable = null;

            switch (node.NodeType)
            {
                case NodeTypes.AlarmGroups:
                case NodeTypes.AlarmGroup:
                    // The same types as for group properties, minus Icon, so that rows compare
                    // column for column with GetParameter tables in SetSubGroups.
                    Hashtable specialParameterTypes = new Hashtable();
                    specialParameterTypes.Add("On", typeof(bool));
                    specialParameterTypes.Add("ItmOffB", typeof(int));
                    specialParameterTypes.Add("ItmStB", typeof(int));
                    specialParameterTypes.Add("ItmAckB", typeof(int));

                    string xPath = null;
                    string textXPath = null;
                    if (node.NodeType != NodeTypes.AlarmGroups)
                    {
                        // Below a group, its direct child groups are listed, with their text
                        // groups read from the matching nested text path.
                        xPath = GetXPath(node) + "/child::Groups/child::Group";
                        textXPath = GetTextGroupXPath(node) + "/child::Groups/child::Group";
                    }
                    else
                    {
                        // For the container, the top-level groups and their text groups are read.
                        xPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Groups/child::Group";
                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Groups']/child::Groups/child::Group";
                    }

                    editorTable = _dbConnect.GetFilledEditorTableFromXPath("AlarmGroup", xPath, specialParameterTypes, null, textXPath);
                    // Names must be unique among siblings in the grid, matching the sibling check
                    // SetParameter makes before a rename.
                    editorTable.Columns["Name"].Unique = true;
                    editorTable.Configuration = GetGroupsConfiguration(node);
                    editorTable.Functions = EditFunctions.AddSubGroup | EditFunctions.RefreshSubGroups | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmGroupNode";
                    editorTable.Symbol = "AlarmGroup";
                    editorTable.Caption = _resTexts.GetText("MessageGroups.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("MessageGroup.Caption");
                    // The add-row service proposes the localized "new group" text for the Name
                    // column of each new row.
                    editorTable.CreateAddRowService(_resTexts.GetText("MessageGroup.New"), "Name");
                    break;
                 case NodeTypes.ValueAlarmTypes:
                    xPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type";
                    // Types are read without special types and without a text path, so no text
                    // columns are loaded for this list.
                    editorTable = _dbConnect.GetFilledEditorTableFromXPath("ValueAlarmType", xPath);
                    editorTable.Columns["Name"].Unique = true;
                    editorTable.Configuration = GetGroupsConfiguration(node);
                    editorTable.Functions = EditFunctions.AddSubGroup | EditFunctions.RefreshSubGroups | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmTypeNode";
                    editorTable.Symbol = "AlarmTypeValue";
                    editorTable.Caption = _resTexts.GetText("ValueAlarmTypes.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("ValueAlarmType.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("ValueAlarmType.New"), "Name");
                    break;
                 case NodeTypes.BitBlockAlarmTypes:
                    xPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type";
                    editorTable = _dbConnect.GetFilledEditorTableFromXPath("BitBlockAlarmType", xPath);
                    editorTable.Columns["Name"].Unique = true;
                    editorTable.Configuration = GetGroupsConfiguration(node);
                    editorTable.Functions = EditFunctions.AddSubGroup | EditFunctions.RefreshSubGroups | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode";
                    editorTable.Symbol = "AlarmTypeBitBlock";
                    editorTable.Caption = _resTexts.GetText("BitBlockAlarmTypes.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("BitBlockAlarmType.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("BitBlockAlarmType.New"), "Name");
                    break;

            }

            if (editorTable != null)
            {
                editorTable.ParentNode = node;
            }
            return editorTable;
        }

        /// <summary>
        /// Chooses which delete routine matches the node's children and passes it on with the
        /// table. For node types not listed, it returns without applying or accepting anything.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if (groups != null)
            {
                RemoveNodeDelegate Call;

                switch (node.NodeType)
                {
                    case NodeTypes.AlarmGroups:
                    case NodeTypes.AlarmGroup:
                        Call = new RemoveNodeDelegate(RemoveAlarmGroup);
                        break;
                    case NodeTypes.ValueAlarmTypes:
                    case NodeTypes.BitBlockAlarmTypes:
                        Call = new RemoveNodeDelegate(RemoveAlarmType);
                        break;
                    default:
                        return;
                }

                SetSubGroups(node, groups, Call);
            }
        }

        /// <summary>
        /// Applies the changed rows of a child list. A deleted row removes the child, with its
        /// event. A modified row copies its columns into the child's property table and saves that
        /// table through SetParameter. An added row first creates a child through AddNode under a
        /// generated name, then copies the row in, so SetParameter renames the child to the entered
        /// name. All changes in the table are accepted at the end, whatever happened to each row.
        /// </summary>
        private void SetSubGroups(Node node, EditorTable groups, RemoveNodeDelegate remNodeDele)
        {
            if (groups != null)
            {
                // ermittle die geaenderten Zeilen
                DataTable modifiedGroups = groups.GetChanges();
                // loeschen, aendern, einfuegen der Gruppen

                if (modifiedGroups != null)
                {
                    foreach (DataRow row in modifiedGroups.Rows)
                    {
                        switch (row.RowState)
                        {
                            case DataRowState.Deleted:
                                // Only the original version of a deleted row can be read, so the
                                // child is found by its original name.
                                Node nodeToDelete = _dbConnect.FindChildNodeByName(node, (string)row["Name", DataRowVersion.Original]);

                                // true asks the delete routine to raise the before-deleted event.
                                // A false result, such as for the protected SystemAlarms group, is
                                // not checked.
                                remNodeDele(nodeToDelete, true);
                                break;
                            case DataRowState.Modified:
                                // Modified rows are matched by their original name, because the
                                // Name column may hold the new one.
                                Node editNode = _dbConnect.FindChildNodeByName(node, (string)row["Name", DataRowVersion.Original]);
                                EditorTable tabItem = GetParameter(editNode);
                                DataRow dataRow = tabItem.Rows[0];
                                // Columns with no configuration entry are copied. Invisible ones
                                // are skipped unless they are ParamNames or have a ClipboardName,
                                // so hidden columns such as SaveStates keep the values loaded by
                                // GetParameter.
                                foreach (DataColumn col in modifiedGroups.Columns)
                                {
                                    string colName = col.ColumnName;
                                    ConfigurationEntry entry = tabItem.Configuration[colName];
                                    if (entry != null)
                                    {
                                        if (!entry.Visible && colName != "ParamNames" && entry.ClipboardName == null)
                                        {
                                            continue;
                                        }
                                    }
                                    dataRow[colName] = row[col];
                                }

                                // SetParameter performs the XML writes, the duplicate-name check
                                // and the rename propagation; the update event is raised
                                // afterwards whatever its outcome.
                                SetParameter(editNode, tabItem);
                                OnAfterNodeUpdated(new NodeEventArgs(SystemType, editNode.Key));
                                break;
                            case DataRowState.Added:
                                // AddNode returns null when creation fails, and such a row is then
                                // left out without further action.
                                Node newNodeItem = AddNode(node.Key);
                                if (newNodeItem != null)
                                {
                                    tabItem = GetParameter(newNodeItem);
                                    dataRow = tabItem.Rows[0];

                                    foreach (DataColumn col in modifiedGroups.Columns)
                                    {
                                        string colName = col.ColumnName;
                                        ConfigurationEntry entry = tabItem.Configuration[colName];
                                        if (entry != null)
                                        {
                                            if (!entry.Visible && colName != "ParamNames" && entry.ClipboardName == null)
                                            {
                                                continue;
                                            }
                                        }
                                        // The same column rule as for modified rows. Copying Name
                                        // here is what makes SetParameter rename the generated
                                        // name to the one entered, for example from the localized
                                        // "new group" name to "Pumps".
                                        dataRow[colName] = row[col];
                                    }
                                    SetParameter(newNodeItem, tabItem);
                                    OnAfterNodeAdded((new NodeEventArgs(SystemType, newNodeItem.Key)));
                                }
                                break;

                        }
                    }
                }

                // Accepting the table clears its row states, so the same edits are not applied
                // twice.
                groups.AcceptChanges();
            }
        }
        #endregion

        #region ISystem Elements Member

        // Helper Function
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
            ConfigurationEntry entry;

            switch (node.NodeType)
            {
                case NodeTypes.AlarmGroup:
                    // Set all Datatableelement up configuration as invisible column
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.String, "Message.Column.Name");
                    entry.FrozenColumnIndex = 1;
                    // Element names use true as the fourth argument of the input check, unlike the
                    // false used for groups and types.
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ForwardSlash, node.SystemType, node.NodeType, true, entry.ClipboardName, -1);
                    config.AddVisibleConfigurationEntry("Comment", FieldType.String, "Message.Column.Comment");
                    entry = config.AddVisibleConfigurationEntry("ClassID", FieldType.SelectBox, "Message.Column.ClassID");
                    // The ClassID choices are the names of the classes in the project at the time
                    // of the call, each used as both value and caption.
                    XmlNodeList classNodes = _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::AlarmSystem/child::Classes/child::Class", _dbConnect.NamespaceManager);
                    foreach (XmlNode classNode in classNodes)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(classNode.Attributes["Name"].Value, classNode.Attributes["Name"].Value));
                    }
                    config.AddVisibleConfigurationEntry("Priority", FieldType.Integer, "Message.Column.Priority");
                    config.AddVisibleConfigurationEntry("LowActive", FieldType.Boolean, "Message.Column.LowActive");
                    entry = config.AddVisibleConfigurationEntry("VarEvent", FieldType.Variable, "Message.Column.VarEvent");
                    // Each Variable column is paired with its bit-number column by exact name,
                    // including the spelling VarAckBitno.
                    entry.BitNumberColumn = "VarEventBitNo";
                    config.AddVisibleConfigurationEntry("VarEventBitNo", FieldType.Integer, "Message.Column.VarEventBitNo");
                    entry = config.AddVisibleConfigurationEntry("VarState", FieldType.Variable, "Message.Column.VarState");
                    entry.BitNumberColumn = "VarStateBitNo";
                    config.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "Message.Column.VarStateBitNo");
                    entry = config.AddVisibleConfigurationEntry("VarAck", FieldType.Variable, "Message.Column.VarAck");
                    entry.BitNumberColumn = "VarAckBitno";
                    config.AddVisibleConfigurationEntry("VarAckBitno", FieldType.Integer, "Message.Column.VarAckBitno");


                    config.AddVisibleConfigurationEntry("Parameter1", FieldType.TextString, "Message.Column.Parameter1");
                    config.AddVisibleConfigurationEntry("Parameter2", FieldType.Integer, "Message.Column.Parameter2");

                    config.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Message.Column.Enabled");

                    // Text and ParamNames needed for textgroup, is not visible when Languageswitching column is set to visible
                    config.AddVisibleConfigurationEntry("Text", FieldType.TextGroup, "Message.Column.TextID");
                    config.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.ParamNames");

                    // Alarm_Text names Alarm_ParamNames as its parameter-name column through
                    // ParamNames.
                    entry = config.AddVisibleConfigurationEntry("Alarm_Text", FieldType.String, "Message.Column.AlarmTextID");
                    entry.ParamNames = "Alarm_ParamNames";
                    config.AddInvisibleConfigurationEntry("Alarm_ParamNames", "Message.Column.AlarmParamNames");

                    // AType and TypeName stay hidden; the visible Type column added by GetAlarms
                    // stands in for them.
                    config.AddInvisibleConfigurationEntry("AType");
                    config.AddInvisibleConfigurationEntry("TypeName");

                    config.AddVisibleConfigurationEntry("Type", FieldType.ComboBox, "Message.Column.Type");

                    // Hidden entries whose enumeration values list the names of the existing
                    // bit-block and value types, each name used as both value and caption.
                    entry = config.AddInvisibleConfigurationEntry("BitBlockTypeNames");
                    XmlNodeList bitBlockNodes = _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::AlarmSystem/child::Types/BitBlockAlarms/child::Type", _dbConnect.NamespaceManager);
                    foreach (XmlNode bitBlockNode in bitBlockNodes)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(bitBlockNode.Attributes["Name"].Value, bitBlockNode.Attributes["Name"].Value));
                    }

                    entry = config.AddInvisibleConfigurationEntry("ValueTypeNames");
                    XmlNodeList valueNodes = _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::AlarmSystem/child::Types/ValueAlarms/child::Type", _dbConnect.NamespaceManager);
                    foreach (XmlNode valueNode in valueNodes)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(valueNode.Attributes["Name"].Value, valueNode.Attributes["Name"].Value));
                    }
                    break;

                case NodeTypes.AlarmClasses:
                    // Set all Datatableelement up configuration as invisible column
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    config.AddInvisibleConfigurationEntry("ParamNames", "MessageClass.Column.ParamNames");

                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.String, "MessageClass.Column.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ForwardSlash, node.SystemType, node.NodeType, true, entry.ClipboardName, -1);
                    config.AddVisibleConfigurationEntry("Comment", FieldType.String, "MessageClass.Column.Comment");

                    entry = config.AddVisibleConfigurationEntry("Acknowledge", FieldType.SelectBox, "MessageClass.Column.Acknowledge");
                    // The bound is inclusive, so Acknowledge offers four values, 0 to 3.
                    for (int i = 0; i <= 3; i++)
                    {
                        entry.EnumerationValues.Add(i, _resTexts.GetText("MessageClass.Column.Acknowledge.EnumValue."+i.ToString()));
                    }

                    config.AddVisibleConfigurationEntry("Save", FieldType.Boolean, "MessageClass.Column.Save");
                    config.AddVisibleConfigurationEntry("SingleQuit", FieldType.Boolean, "MessageClass.Column.SingleQuit");

                    // Text and ParamNames needed for textgroup, is not visible when Languageswitching column is set to visible
                    config.AddVisibleConfigurationEntry("Text", FieldType.TextGroup, "MessageClass.Column.TextID");

                    config.AddVisibleConfigurationEntry("ForeColor1", FieldType.Color, "MessageClass.Column.ForeColor1");
                    config.AddVisibleConfigurationEntry("ForeColor2", FieldType.Color, "MessageClass.Column.ForeColor2");
                    config.AddVisibleConfigurationEntry("ForeColor3", FieldType.Color, "MessageClass.Column.ForeColor3");
                    config.AddVisibleConfigurationEntry("ForeColor4", FieldType.Color, "MessageClass.Column.ForeColor4");
                    config.AddVisibleConfigurationEntry("BackColor1", FieldType.Color, "MessageClass.Column.BackColor1");
                    config.AddVisibleConfigurationEntry("BackColor2", FieldType.Color, "MessageClass.Column.BackColor2");
                    config.AddVisibleConfigurationEntry("BackColor3", FieldType.Color, "MessageClass.Column.BackColor3");
                    config.AddVisibleConfigurationEntry("BackColor4", FieldType.Color, "MessageClass.Column.BackColor4");

                    config.AddInvisibleConfigurationEntry("Icon1");
                    config.AddInvisibleConfigurationEntry("Icon2");
                    config.AddInvisibleConfigurationEntry("Icon3");
                    config.AddInvisibleConfigurationEntry("Icon4");

                    // The four Sign columns match those GetAlarmClasses fills from the Active,
                    // ActiveAck, Inactive and InactiveAck texts.
                    config.AddVisibleConfigurationEntry("Sign1", FieldType.String, "MessageClass.Column.Sign1");
                    config.AddVisibleConfigurationEntry("Sign2", FieldType.String, "MessageClass.Column.Sign2");
                    config.AddVisibleConfigurationEntry("Sign3", FieldType.String, "MessageClass.Column.Sign3");
                    config.AddVisibleConfigurationEntry("Sign4", FieldType.String, "MessageClass.Column.Sign4");

                    break;
                 case NodeTypes.ValueAlarmType:
                 case NodeTypes.BitBlockAlarmType:
                    // Set all Datatableelement up configuration as invisible column
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    // Text and ParamNames needed for textgroup, is not visible when Languageswitching column is set to visible
                    config.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.ParamNames");

                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.String, "Message.Column.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ForwardSlash, node.SystemType, node.NodeType, true, entry.ClipboardName, -1);


                    // Cls offers the current class names, the same list as ClassID for group
                    // alarms.
                    entry = config.AddVisibleConfigurationEntry("Cls", FieldType.SelectBox, "Message.Column.ClassID");
                    valueNodes = _dbConnect.ProjectDB.SelectNodes("/child::MelveLorProjectFile/child::AlarmSystem/child::Classes/child::Class", _dbConnect.NamespaceManager);
                    foreach (XmlNode valueNode in valueNodes)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(valueNode.Attributes["Name"].Value, valueNode.Attributes["Name"].Value));
                    }
                    entry = config.AddVisibleConfigurationEntry("Prio", FieldType.Integer, "Message.Column.Priority");
                    entry = config.AddVisibleConfigurationEntry("Cmt", FieldType.String, "Message.Column.Comment");
                    entry = config.AddVisibleConfigurationEntry("ItmSt", FieldType.Variable, "Message.Column.VarState");
                    entry.BitNumberColumn = "ItmStB";
                    entry = config.AddVisibleConfigurationEntry("ItmStB", FieldType.Integer, "Message.Column.VarStateBitNo");
                    entry = config.AddVisibleConfigurationEntry("ItmAck", FieldType.Variable, "Message.Column.VarAck");
                    entry.BitNumberColumn = "ItmAckB";
                    entry = config.AddVisibleConfigurationEntry("ItmAckB", FieldType.Integer, "Message.Column.VarAckBitno");
                    entry = config.AddVisibleConfigurationEntry("P1", FieldType.TextString, "Message.Column.Parameter1");
                    entry = config.AddVisibleConfigurationEntry("P2", FieldType.Integer, "Message.Column.Parameter2");
                    entry = config.AddVisibleConfigurationEntry("On", FieldType.Boolean, "Message.Column.Enabled");

                    // Value types add a Value column. Bit-block types add BitNo and LowAct,
                    // matching LowAct being read as bool in GetBitBlockAlarms.
                    if (node.NodeType == NodeTypes.ValueAlarmType)
                    {
                        entry = config.AddVisibleConfigurationEntry("Value", FieldType.String, "ValueAlarm.Column.Value");
                    }
                    else if (node.NodeType == NodeTypes.BitBlockAlarmType)
                    {
                        entry = config.AddVisibleConfigurationEntry("BitNo", FieldType.Integer, "BitBlockAlarm.Column.BitNo");
                        entry = config.AddVisibleConfigurationEntry("LowAct", FieldType.Boolean, "Message.Column.LowActive");
                    }
                    config.AddVisibleConfigurationEntry("Text", FieldType.TextGroup, "Message.Column.TextID");
                    break;
            }

            return config;
        }

        // Get elements as EditortTable
        protected override EditorTable GetElements(Node node)
        {
            EditorTable editorTable = null;
            switch (node.NodeType)
            {
                case NodeTypes.AlarmGroup:
                    // GetAlarms returns null only for non-group nodes, and this case is reached
                    // only for AlarmGroup nodes.
                    editorTable = GetAlarms(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmDataRowObject";
                    editorTable.Symbol = "AlarmGroup";
                    editorTable.Caption = _resTexts.GetText("Messages.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("Message.Caption");
                    editorTable.TranslationBaseName = "Message.Column";
                    // Columns are renamed between their stored and visible names; only group
                    // alarms and alarm classes do this.
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Visible, DatabaseTypes.Invisible);
                    editorTable.CreateAddRowService(_resTexts.GetText("Message.New"), "Name");
                    break;
                 case NodeTypes.AlarmClasses:
                    editorTable = GetAlarmClasses();
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmClassesDataRowObject";
                    editorTable.Symbol = "AlarmClass";
                    editorTable.Caption = _resTexts.GetText("MessageClasses.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("MessageClass.Caption");
                    editorTable.TranslationBaseName = "MessageClass.Column";
                    XMLHelper.RenameColumns(editorTable, DatabaseTypes.Visible, DatabaseTypes.Invisible);
                    editorTable.CreateAddRowService(_resTexts.GetText("MessageClass.New"), "Name");
                    break;
                 case NodeTypes.ValueAlarmType:
                    editorTable = GetValueAlarms(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmDataRowObject";
                    // The symbol string holds two names, the type icon and the value icon.
                    editorTable.Symbol = "AlarmTypeValue Value";
                    editorTable.Caption = _resTexts.GetText("ValueAlarms.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("ValueAlarm.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("ValueAlarm.New"), "Name");
                    break;
                 case NodeTypes.BitBlockAlarmType:
                    editorTable = GetBitBlockAlarms(node);
                    editorTable.Configuration = GetElementsConfiguration(node);
                    editorTable.Functions = EditFunctions.Add | EditFunctions.Write | EditFunctions.Delete;
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmDataRowObject";
                    editorTable.Symbol = "AlarmTypeBitBlock Bit";
                    editorTable.Caption = _resTexts.GetText("BitBlockAlarms.Caption");
                    editorTable.CaptionItems = _resTexts.GetText("BitBlockAlarm.Caption");
                    editorTable.CreateAddRowService(_resTexts.GetText("BitBlockAlarm.New"), "Name");
                    break;
            }
            if (editorTable != null)
            {
                editorTable.ParentNode = node;
            }
            return editorTable;
        }

        // Set an EditorTable to a Node
        protected override void SetElements(Node node, EditorTable elements)
        {
            if (elements != null)
            {
                // GetChanges returns a copy of the changed rows taken before anything is written.
                // That copy's row states drive the text updates after SetDataTable, even if the
                // table's own states change in between.
                DataTable modifiedData = elements.GetChanges();

                string xpath;
                string textXPath;
                switch (node.NodeType)
                {
                    case NodeTypes.SystemNode:
                        return;
                    case NodeTypes.AlarmGroup:
                        xpath = GetXPath(node) + "/child::Alarms/child::Alarm";
                        textXPath = GetTextGroupXPath(node) + "/child::Texts/child::Text";
                        // For group alarms, SetDataTable writes both the alarm elements and their
                        // texts.
                        _dbConnect.SetDataTable(elements, xpath, textXPath);
                        break;
                    case NodeTypes.AlarmClasses:
                        try
                        {
                            _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::AlarmSystem");
                            _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");
                            xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Classes/child::Class";
                            textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group";
                            foreach (DataRow row in elements.Rows)
                            {
                                if (row.RowState == DataRowState.Deleted)
                                {
                                    string name = (string)row["Name", DataRowVersion.Original];
                                    // The classes named Alarm and SystemAlarm, compared without
                                    // case, cannot be deleted. RejectChanges brings the row back,
                                    // while the GetChanges copy still lists it as deleted.
                                    if (name.ToLower() == "Alarm".ToLower() || name.ToLower() == "SystemAlarm".ToLower())
                                    {
                                        row.RejectChanges();
                                    }
                                    else
                                    {
                                        // Every element below AlarmSystem that refers to the
                                        // deleted class through Cls gets the schema default value.
                                        // This needs schema information on the attribute, so the
                                        // document must have been validated.
                                        string alarmXPath = "/child::MelveLorProjectFile/child::AlarmSystem/descendant::*[@Cls='" + name + "']";
                                        foreach (object o in _dbConnect.ProjectDB.SelectNodes(alarmXPath))
                                        {
                                            XmlAttribute xmlAtt = ((XmlNode)o).Attributes["Cls"];
                                            xmlAtt.Value = xmlAtt.SchemaInfo.SchemaAttribute.DefaultValue;
                                        }

                                        // Verify notifynode
                                        LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                                        if (languageSystem != null)
                                        {
                                            if (languageSystem.IsInitialized)
                                            {
                                                string classTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + name + "']";
                                                // The Language node of the class text group is
                                                // removed, with its event, only if it exists.
                                                Node languageSwitchingNode = languageSystem.GetTextGroupNodeFromXPath(classTextXPath);
                                                if (languageSwitchingNode != null)
                                                {
                                                    OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Language, languageSwitchingNode.Key));
                                                    languageSystem.SystemRoot.RemoveSubNode(languageSwitchingNode);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (row.RowState == DataRowState.Modified)
                                {
                                    string oldName = (string)row["Name", DataRowVersion.Original];
                                    // The built-in classes keep their names; a rename attempt is
                                    // reverted in the row, while the row's other edits remain.
                                    if (oldName.ToLower() == "Alarm".ToLower() || oldName.ToLower() == "SystemAlarm".ToLower())
                                    {
                                        row["Name"] = oldName;
                                    }
                                    else
                                    {
                                        string newName = (string)row["Name"];
                                        if (newName != oldName)
                                        {
                                            // A rename is passed on by rewriting every Cls
                                            // attribute that held the old name, so alarms and
                                            // alarm-type entries keep pointing at the class.
                                            string alarmXPath = "/child::MelveLorProjectFile/child::AlarmSystem/descendant::*[@Cls='" + oldName + "']";
                                            foreach (XmlNode clsNode in _dbConnect.ProjectDB.SelectNodes(alarmXPath))
                                            {
                                                clsNode.Attributes["Cls"].Value = newName;
                                            }

                                            // Verify notifynode
                                            LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                                            if (languageSystem != null)
                                            {
                                                if (languageSystem.IsInitialized)
                                                {
                                                    string classTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + oldName + "']";
                                                    // The Language node is found through the old class
                                                    // name and gets the new name as its text and Name
                                                    // parameter.
                                                    Node languageSwitchingNode = languageSystem.GetTextGroupNodeFromXPath(classTextXPath);
                                                    if (languageSwitchingNode != null)
                                                    {
                                                        languageSwitchingNode.Text = newName;
                                                        languageSwitchingNode.DBParameters["Name"].Value = newName;
                                                        languageSwitchingNode.ApplyChanges();
                                                        OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Language, languageSwitchingNode.Key));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // SetDataTable is called with the class element name, null and false
                            // as its last three arguments, after the protected rows have been
                            // restored.
                            _dbConnect.SetDataTable(elements, xpath, textXPath, "AlarmClass", null, false);

                            // Add text system functionality
                            if (modifiedData != null)
                            {
                                // The copy's rows are visited from last to first.
                                for (int i = modifiedData.Rows.Count - 1; i >= 0; i--)
                                {
                                    DataRow mRow = modifiedData.Rows[i];
                                    if (mRow.RowState == DataRowState.Modified)
                                    {
                                        // The row's current Name builds the text path, and Sign1
                                        // to Sign4 are written as the Active, ActiveAck, Inactive
                                        // and InactiveAck texts.
                                        string name = (string)mRow["Name"];
                                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + name + "']";
                                        string text = textXPath + "/child::Texts/child::Text[@Name='Active']";
                                        string value = mRow["Sign1"].ToString();
                                        _dbConnect.SetDefaultText(text, textXPath, value, "");

                                        text = textXPath + "/child::Texts/child::Text[@Name='ActiveAck']";
                                        value = mRow["Sign2"].ToString();
                                        _dbConnect.SetDefaultText(text, textXPath, value, "");


                                        text = textXPath + "/child::Texts/child::Text[@Name='Inactive']";
                                        value = mRow["Sign3"].ToString();
                                        _dbConnect.SetDefaultText(text, textXPath, value, "");


                                        text = textXPath + "/child::Texts/child::Text[@Name='InactiveAck']";
                                        value = mRow["Sign4"].ToString();
                                        _dbConnect.SetDefaultText(text, textXPath, value, "");
                                    }
                                    else if (mRow.RowState == DataRowState.Added)
                                    {
                                        string subTextXPath = null;
                                        // A new class gets its four state texts added under its
                                        // text group. The path is rebuilt before each call, with
                                        // the same value each time.
                                        subTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + mRow["Name"].ToString() + "']";
                                        _dbConnect.AddTextSystemNode(subTextXPath, "Texts", "Text", "Active", mRow["Sign1"].ToString());
                                        subTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + mRow["Name"].ToString() + "']";
                                        _dbConnect.AddTextSystemNode(subTextXPath, "Texts", "Text", "ActiveAck", mRow["Sign2"].ToString());
                                        subTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + mRow["Name"].ToString() + "']";
                                        _dbConnect.AddTextSystemNode(subTextXPath, "Texts", "Text", "Inactive", mRow["Sign3"].ToString());
                                        subTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']/child::Groups/child::Group[@Name='" + mRow["Name"].ToString() + "']";
                                        _dbConnect.AddTextSystemNode(subTextXPath, "Texts", "Text", "InactiveAck", mRow["Sign4"].ToString());


                                        // Verify notifynode
                                        LanguageSystem languageSystem = _dbConnect.Systems[SystemTypes.Language] as LanguageSystem;
                                        if (languageSystem != null)
                                        {
                                            if (languageSystem.IsInitialized)
                                            {
                                                // A new Language node is placed under the Classes
                                                // text group node, and validation then covers the
                                                // class elements and that text group.
                                                string classTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Classes']";
                                                Node languageSwitchingNode = languageSystem.GetTextGroupNodeFromXPath(classTextXPath);
                                                if (languageSwitchingNode != null)
                                                {
                                                    Node newLanguageSwitchingNode = new Node(SystemTypes.Language, NodeTypes.TextGroup, (string)mRow["Name"], languageSystem.GetTextGroupKey(), languageSwitchingNode.Key);
                                                    newLanguageSwitchingNode.Symbol = "LanguageAlarmGroup";
                                                    newLanguageSwitchingNode.Functions = EditFunctions.Delete;
                                                    newLanguageSwitchingNode.DBParameters.Add("Name", new DBParameter((string)mRow["Name"]));
                                                    languageSystem.SystemRoot.AddSubNode(newLanguageSwitchingNode);
                                                    newLanguageSwitchingNode.ApplyChanges();
                                                    OnAfterNodeAdded(new NodeEventArgs(SystemTypes.Language, newLanguageSwitchingNode.Key));
                                                    _dbConnect.XmlDBManger.ValidateSubNode(xpath, classTextXPath);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Final validation of the class elements against the current value of
                            // textXPath, before the transactions are committed.
                            _dbConnect.XmlDBManger.ValidateSubNode(xpath, textXPath);
                        }
                        catch
                        {
                            _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", false);
                            _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                            return;
                        }
                        _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::AlarmSystem", true);
                        _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
                        break;
                     case NodeTypes.ValueAlarmType:
                        // Value alarms are addressed through their type's Name parameter and saved
                        // by SetDataTable with "ValueAlarm" as the element name.
                        xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::ValueAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']/child::Values/child::Value";
                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='ValueAlarms']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value + "']/child::Texts/child::Text";
                        _dbConnect.SetDataTable(elements, xpath, textXPath, "ValueAlarm");
                        break;
                     case NodeTypes.BitBlockAlarmType:
                        // Bit alarms are addressed the same way and saved with "BitAlarm" as the
                        // element name.
                        xpath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Types/child::BitBlockAlarms/child::Type[@Name='" + node.DBParameters["Name"].Value + "']/child::Bits/child::Bit";
                        textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']/child::Groups/child::Group[@Name='Types']/child::Groups/child::Group[@Name='BitBlockAlarms']/child::Groups/child::Group[@Name='" + node.DBParameters["Name"].Value + "']/child::Texts/child::Text";
                        _dbConnect.SetDataTable(elements, xpath, textXPath, "BitAlarm");
                        break;
                }

            }
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Shared signature of RemoveAlarmGroup and RemoveAlarmType, so SetSubGroups can run one
        /// delete loop for groups and for types. withEvent controls whether the before-deleted
        /// event is raised for this system's node.
        /// </summary>
        private delegate bool RemoveNodeDelegate(Node node, bool withEvent);
        #endregion

    }
}
