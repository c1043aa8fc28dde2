/*
 * Presents a project's language settings as an explorer tree and as editable tables backed by XML.
 * The project document holds the languages, fonts, font classes and the text-group hierarchy with
 * each text's name, parameters and description. One XML document per language in
 * _dbConnect.XmlDBManger.LanguageDataBases holds a parallel copy of the group tree with the
 * translated Text attributes. InitializeGroups builds the tree once, and the Add, Remove, Get and
 * Set overrides build or write back tables chosen by node type. Each write opens a transaction on
 * an XPath through _dbConnect, edits the project document and every language document in step,
 * validates the sub node, and then commits or rolls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using MelveLor.Development.Services;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using static MelveLor.Development.Services.Settings;

namespace MelveLor.PDB.XML
{
    internal class LanguageSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node; the configuration node and every top-level text group use it as
        /// their parent key.
        /// </summary>
        private const string ROOTNODE_KEY = "MainLanguage";
        /// <summary>
        /// Connection that owns the project XML document, the per-language documents, the namespace
        /// manager and the transactions that every write goes through.
        /// </summary>
        private DBConnectXML _dbConnect;
        /// <summary>
        /// Read once in the constructor from the "SystemTextsEditable" setting, defaulting to
        /// false. When true, every text group, subgroup and text gets the full set of edit
        /// functions instead of only those under Application.
        /// </summary>
        private bool _quadatoFlag = false;

        /// <summary>
        /// Counter behind every "TextGroup" + n node key. CreateTextGroupNodeRekursiv, AddNode and
        /// GetTextGroupKey all post-increment it and nothing resets it, so keys stay unique for the
        /// life of this instance. For example, the first three groups read get TextGroup0,
        /// TextGroup1 and TextGroup2.
        /// </summary>
        private int _textGroupID;

        public LanguageSystem(DBConnectXML dbConnect)
        {
            _dbConnect = dbConnect;
            // Resource texts are loaded for the project's LCID, so the root caption and all later
            // captions and built-in group names come from that language. Only the root node is
            // created here; its children wait for InitializeGroups.
            _resTexts = new ResourceHelper("Resources.Language", _dbConnect.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);

            this._systemRoot.Symbol = "LanguageSystem closed";
            this._systemRoot.SymbolSelected = "LanguageSystem open";
            _quadatoFlag = GlobalSettings.GetValue("Development/LanguageSystem", "SystemTextsEditable", false);
        }

        /// <summary>
        /// Passed to every node and NodeEventArgs this class creates, which ties those nodes and
        /// events to this system.
        /// </summary>
        public override SystemTypes SystemType
        {
            get
            {
                return SystemTypes.PDBLanguage;
            }
        }

        /// <summary>
        /// Builds the tree only once, guarded by _initialized. AddNode, RemoveNode and SetParameter
        /// call it first because they look up nodes in _systemRoot.FlatNodes, which holds nothing
        /// but the root until then.
        /// </summary>
        public override void InitializeGroups()
        {
            if (!this._initialized)
            {
                // The configuration node hangs off the root. The three nodes below are added
                // through the root but name "LanguageConfiguration" as their parent key, so they
                // appear under this node.
                Node nodeConfig = new Node(SystemType, NodeTypes.ConfigurationNode, _resTexts.GetText("DefinitionNode.Configuration"), "LanguageConfiguration", ROOTNODE_KEY);
                nodeConfig.Symbol = "LanguageConfiguration";
                this._systemRoot.AddSubNode(nodeConfig);

                Node nodeLangs = new Node(SystemType, NodeTypes.LanguagesNode, _resTexts.GetText("DefinitionNode.Languages"), "Languages", "LanguageConfiguration");
                nodeLangs.Symbol = "LanguageLanguages closed";
                nodeLangs.SymbolSelected = "LanguageLanguages open";
                this._systemRoot.AddSubNode(nodeLangs);

                Node nodeFonts = new Node(SystemType, NodeTypes.FontsNode, _resTexts.GetText("DefinitionNode.Fonts"), "Fonts", "LanguageConfiguration");
                nodeFonts.Symbol = "LanguageFonts closed";
                nodeFonts.SymbolSelected = "LanguageFonts open";
                this._systemRoot.AddSubNode(nodeFonts);

                Node nodeFontClasses = new Node(SystemType, NodeTypes.FontClassesNode, _resTexts.GetText("DefinitionNode.FontClasses"), "FontClasses", "LanguageConfiguration");
                nodeFontClasses.Symbol = "LanguageFontClasses closed";
                nodeFontClasses.SymbolSelected = "LanguageFontClasses open";
                this._systemRoot.AddSubNode(nodeFontClasses);

                // Text groups are read from the project XML after the fixed nodes; the top-level
                // groups become further children of the root key.
                this.CreateTextGroupNodes();
                this._initialized = true;
            }
        }

        /// <summary>
        /// Walks the top-level Group elements under TextSystem and starts a recursive build for
        /// each one, choosing its symbol and edit functions by its raw XML name. If the TextSystem
        /// element is absent, no text groups are created at all.
        /// </summary>
        private void CreateTextGroupNodes()
        {
            XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator();
            XPathNavigator node = navigator.SelectSingleNode("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", _dbConnect.NamespaceManager);
            if (node != null)
            {
                XPathNodeIterator iterator = node.SelectChildren("Group", _dbConnect.NameSpace);
                while (iterator.MoveNext())
                {
                    string groupName = iterator.Current.GetAttribute("Name", "");
                    // The symbol chosen for a top-level group is passed down unchanged, so every
                    // subgroup shows its top-level ancestor's symbol.
                    string symbol = GetSymbolNameFromGroupName(groupName);
                    EditFunctions functions = EditFunctions.None;
                    // When _quadatoFlag is set, every group can be edited. Otherwise only the
                    // top-level Application group gets Copy, and all other top-level groups get no
                    // edit functions.
                    if (this._quadatoFlag)
                    {
                        functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    }
                    else if (groupName == "Application")
                    {
                        functions = EditFunctions.Copy;
                    }
                    // An empty fullName marks a top-level call, and the root key makes the group a
                    // direct child of the root.
                    this.CreateTextGroupNodeRekursiv("", ROOTNODE_KEY, iterator, symbol, functions);
                }
            }
        }

        /// <summary>
        /// Creates one TextGroup node for the Group element at iter.Current, then recurses into its
        /// Groups child so the explorer mirrors the XML nesting. fullName carries the dot-joined
        /// raw names of the ancestors, and parentKey carries the parent's node key. functions is
        /// the edit set for this node and, possibly widened, for its descendants.
        /// </summary>
        private void CreateTextGroupNodeRekursiv(string fullName, string parentKey, XPathNodeIterator iter, string symbol, EditFunctions functions)
        {
            string groupName = iter.Current.GetAttribute("Name", "");
            string currentPath;
            // Example: with fullName "AlarmSystem" and a group named "Types", currentPath becomes
            // "AlarmSystem.Types".
            if (fullName == "")
                currentPath = groupName;
            else
                currentPath = fullName + "." + groupName;

            int orderNum = 0;
            // For built-in paths this replaces groupName with a translated caption and sets a sort
            // position. Other groups keep their XML name and order 0.
            TranslateGroupNameFromDBToExplorer(currentPath, ref groupName, out orderNum);

            string newKey = "TextGroup" + _textGroupID++;
            Node newNode = new Node(SystemType, NodeTypes.TextGroup, groupName, newKey, parentKey);

            newNode.Symbol = symbol;
            newNode.Functions = functions;
            // The raw XML name is stored in DBParameters apart from the possibly translated
            // display text. IsUserTextGroup and IsGroupDefinitionTextAllowed test this stored
            // name, not the caption.
            newNode.DBParameters.Add("Name", new DBParameter(iter.Current.GetAttribute("Name", "")));
            newNode.DBParameters.Add("Params", new DBParameter(iter.Current.GetAttribute("Params", "")));
            newNode.DBParameters.Add("Descr", new DBParameter(iter.Current.GetAttribute("Descr", "")));
            newNode.OrderNum = orderNum;

            _systemRoot.AddSubNode(newNode);

            // create subgroups
            if (iter.Current.MoveToChild("Groups", _dbConnect.NameSpace))
            {
                // Subgroups of Application get full edit functions, although the top-level
                // Application group itself gets only Copy. Children of other groups inherit the
                // parent's functions unchanged. StartsWith tests a prefix of the dotted path, so
                // every descendant of Application qualifies.
                if (this._quadatoFlag || currentPath.StartsWith("Application"))
                {
                    functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                }
                XPathNodeIterator childIter = iter.Current.SelectChildren("Group", _dbConnect.NameSpace);
                while (childIter.MoveNext())
                {
                    CreateTextGroupNodeRekursiv(currentPath, newKey, childIter, symbol, functions);
                }
                // Returns the navigator to the Group element, so the caller's iterator continues
                // from this group with its next MoveNext.
                iter.Current.MoveToParent();
            }
        }

        /// <summary>
        /// Creates a new empty child group under a TextGroup node, in the project XML and in every
        /// language document, and returns its node. For any other parent type nothing changes and
        /// null is returned. On any exception the error is logged, the transaction is rolled back
        /// and null is returned.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            if (!this._initialized)
            {
                this.InitializeGroups();
            }

            // FlatNodes is indexed by key, so parentkey must belong to a node already in the tree.
            Node parentNode = _systemRoot.FlatNodes[parentkey];
            Node newNode = null;
            if (parentNode.NodeType == NodeTypes.TextGroup)
            {
                string XPathParent = GetTextGroupXPath(parentNode);

                // The transaction covers the parent group's element, which is where the new Groups
                // and Group elements are added.
                _dbConnect.BeginTransaction(XPathParent);

                try
                {
                    // Makes sure the parent has a Groups container before a name is picked and a
                    // child is appended to it.
                    _dbConnect.GgfCreateNode(XPathParent, "Groups");
                    // The new name starts from the localized "TextGroup.New" text, and _dbConnect
                    // makes it unique among the existing children of that Groups container.
                    string newGroupName = _dbConnect.CreateNewGroupName(_resTexts.GetText("TextGroup.New"), XPathParent + "/child::Groups");
                    XmlElement xmlGroup = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                    xmlGroup.SetAttribute("Name", newGroupName);
                    _dbConnect.ProjectDB.SelectSingleNode(XPathParent + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(xmlGroup);

                    foreach (XmlDocument xmlDocText in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        // Each language document gets a deep imported copy of the same Group
                        // element, so all group trees keep the same shape. The parent's Groups
                        // element must exist in that document as well; otherwise SelectSingleNode
                        // returns null and the call throws into the rollback path.
                        xmlDocText.SelectSingleNode(XPathParent + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(xmlDocText.ImportNode(xmlGroup, true));
                    }

                    // Validation runs inside the transaction, so a failure rolls back the project
                    // change and the language changes together.
                    _dbConnect.XmlDBManger.ValidateSubNode(XPathParent, null);

                    // The node gets a fresh key from the shared counter and inherits the parent's
                    // symbol. It always gets full edit functions, whatever functions the parent
                    // has.
                    newNode = new Node(SystemType, NodeTypes.TextGroup, newGroupName, "TextGroup" + _textGroupID++, parentkey);
                    newNode.Symbol = parentNode.Symbol;
                    newNode.Functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    newNode.DBParameters.Add("Name", new DBParameter(newGroupName));
                    // The tree node is added only after the XML changes and validation have
                    // succeeded.
                    _systemRoot.AddSubNode(newNode);
                }
                catch (Exception e)
                {
                    ErrLog.Log(MethodBase.GetCurrentMethod(), "", e, ErrorType.Error);
                    _dbConnect.EndTransaction(XPathParent, false);
                    return null;
                }
                _dbConnect.EndTransaction(XPathParent, true);
            }
            return newNode;
        }

        /// <summary>
        /// Only TextGroup nodes can be removed; other node types return false untouched. This path
        /// raises no deletion event.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            if (!this._initialized)
            {
                InitializeGroups();
            }

            Node node = _systemRoot.FlatNodes[key];
            return node.NodeType == NodeTypes.TextGroup && RemoveTextGroup(node, false);
        }

        /// <summary>
        /// Deletes a group element, with all of its subgroups and texts, from the project document
        /// and from each language document where it exists, then removes the node from the tree. It
        /// returns false for a null node, or when any step throws, after rolling back. withEvent
        /// controls whether OnBeforeNodeDeleted fires before the node is removed.
        /// </summary>
        private bool RemoveTextGroup(Node textGroupNode, bool withEvent)
        {
            if (textGroupNode != null)
            {
                // The transaction is opened on the parent group's XPath, because the deleted
                // element itself no longer exists afterwards. GetTextGroupXPath returns null when
                // the parent is not a TextGroup, as for a top-level group under the root.
                string XPathParent = GetTextGroupXPath(_systemRoot.FlatNodes[textGroupNode.ParentKey]);

                _dbConnect.BeginTransaction(XPathParent);

                try
                {
                    // delete TextGroup with all subGroups
                    string XPathCurrent = GetTextGroupXPath(textGroupNode);

                    XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(XPathCurrent, _dbConnect.NamespaceManager);
                    if (navigator != null)
                    {
                        // DeleteSelf removes the whole element, so all nested Groups and Texts go
                        // with it.
                        navigator.DeleteSelf();
                    }
                    foreach (XmlDocument doc in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        navigator = doc.CreateNavigator().SelectSingleNode(XPathCurrent, _dbConnect.NamespaceManager);
                        if (navigator != null)
                        {
                            navigator.DeleteSelf();
                        }
                    }

                    // Validation runs at the parent level, since that is the nearest element that
                    // still exists.
                    _dbConnect.XmlDBManger.ValidateSubNode(XPathParent, null);

                    if (withEvent)
                    {
                        // The event fires after the XML has changed but before the node leaves the
                        // tree, so handlers can still find the node by its key.
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, textGroupNode.Key));
                    }
                    _systemRoot.RemoveSubNode(textGroupNode.Key);
                }
                catch (Exception e)
                {
                    _dbConnect.EndTransaction(XPathParent, false);
                    return false;
                }
                _dbConnect.EndTransaction(XPathParent, true);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a built-in group's dotted full path to a localized display name from the
        /// "MainGroup." resources and to a sort position among its siblings. Any other path leaves
        /// GroupName unchanged and orderNum at 0. Example: "AlarmSystem.Types.ValueAlarms" gives
        /// orderNum 100 and the text of "MainGroup.AlarmSystem.Types.ValueAlarms", so it sorts
        /// after BitBlockAlarms, which has 0.
        /// </summary>
        private void TranslateGroupNameFromDBToExplorer(string FullName, ref string GroupName, out int orderNum)
        {
            orderNum = 0;

            switch (FullName)
            {
                case "Application":
                case "ArchiveSystem":
                case "UserSystem":
                case "UserSystem.UserGroups":
                case "UserSystem.Rights":
                case "Dialogs":
                case "Components":
                case "AlarmSystem":
                case "AlarmSystem.Types":
                case "AlarmSystem.Types.ValueAlarms":
                case "AlarmSystem.Types.BitBlockAlarms":
                case "AlarmSystem.Groups":
                case "AlarmSystem.Classes":
                case "LoggingSystem":
                case "ItemSystem":
                case "ItemSystem.Structures":
                    // The inner switch places the top-level groups at 0 to 700 in steps of 100.
                    // Subgroups are numbered separately within their own parent, e.g.
                    // UserSystem.UserGroups 0 and UserSystem.Rights 100.
                    switch (FullName)
                    {
                        case "Application":
                            orderNum = 0;
                            break;
                        case "Components":
                            orderNum = 100;
                            break;
                        case "Dialogs":
                            orderNum = 200;
                            break;
                        case "ItemSystem":
                            orderNum = 300;
                            break;
                        case "ItemSystem.Structures":
                            orderNum = 0;
                            break;
                        case "AlarmSystem":
                            orderNum = 400;
                            break;
                        case "AlarmSystem.Classes":
                            orderNum = 0;
                            break;
                        case "AlarmSystem.Types":
                            orderNum = 100;
                            break;
                        case "AlarmSystem.Types.BitBlockAlarms":
                            orderNum = 0;
                            break;
                        case "AlarmSystem.Types.ValueAlarms":
                            orderNum = 100;
                            break;
                        case "AlarmSystem.Groups":
                            orderNum = 200;
                            break;
                        case "ArchiveSystem":
                            orderNum = 500;
                            break;
                        case "UserSystem":
                            orderNum = 600;
                            break;
                        case "UserSystem.UserGroups":
                            orderNum = 0;
                            break;
                        case "UserSystem.Rights":
                            orderNum = 100;
                            break;
                        case "LoggingSystem":
                            orderNum = 700;
                            break;
                    }
                    // Renaming happens for every matched path, including subgroups such as
                    // "ItemSystem.Structures", so built-in names appear in the project's language.
                    GroupName = _resTexts.GetText("MainGroup." + FullName);
                    break;
            }
        }

        /// <summary>
        /// Picks the tree icon for a top-level group by its raw name. Any other name, including
        /// every user group, gets "LanguageTextGroup", and Components and Dialogs share one symbol.
        /// </summary>
        private string GetSymbolNameFromGroupName(string groupName)
        {
            string symbol = "LanguageTextGroup";
            if (groupName == "Application")
            {
                symbol = "LanguageApplication";
            }
            else if (groupName == "Components" || groupName == "Dialogs")
            {
                symbol = "LanguageComponents";
            }
            else if (groupName == "AlarmSystem")
            {
                symbol = "LanguageAlarmSystem";
            }
            else if (groupName == "ItemSystem")
            {
                symbol = "LanguageItems";
            }
            else if (groupName == "UserSystem")
            {
                symbol = "LanguageUser";
            }
            else if (groupName == "ArchiveSystem")
            {
                symbol = "LanguageTrend";
            }
            else if (groupName == "LoggingSystem")
            {
                symbol = "LanguageLogging";
            }
            return symbol;
        }

        private string GetTextGroupXPath(Node node)
        {
            if (node.NodeType == NodeTypes.TextGroup)
            {
                string fullName = this._dbConnect.GetFullName(this, node);
                string path = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem";
                string[] namePaths = fullName.Split('.');
                for (int i = 0; i < namePaths.Length; i++)
                {
                    string name = namePaths[i];
                    path = path + "/child::Group[@Name='" + name + "']";
                    // "/child::Groups" is inserted between levels but not after the last name, so
                    // the path ends on the Group element itself.
                    if (i < namePaths.Length - 1)
                        path += "/child::Groups";
                }
                return path;
            }
            return null;
        }

        /// <summary>
        /// Builds the texts table for one group. There is a row for each Text element under the
        /// project document's Texts, with one "L"+LCID column per language filled from that
        /// language's document. A leading "GroupText" row for the group's own text is added when
        /// the group lies under AlarmSystem, ArchiveSystem or LoggingSystem. All rows are accepted,
        /// so a later GetChanges reports only user edits.
        /// </summary>
        private EditorTable GetLanguageTexts(Node grpNode)
        {
            EditorTable editorDatapage = _dbConnect.CreateEditorTableFromGlobalComplexType("TextGroup");
            // Name must be unique within the table, so two texts with the same name cannot be
            // entered.
            editorDatapage.Columns["Name"].Unique = true;

            foreach (string strLCID in _dbConnect.LCIDs)
            {
                // One column per language, named "L" plus the LCID string; SetElements and
                // GetElementsConfiguration use the same names.
                editorDatapage.Columns.Add("L" + strLCID).DefaultValue = "";
            }
            // TextType marks each row as "Text" or "GroupText", and SetElements uses it to pick
            // the XML node that a row writes to.
            editorDatapage.Columns.Add("TextType").DefaultValue = "Text";

            string strTextType = "Text";

            string XPathParent = GetTextGroupXPath(grpNode);

            XPathNavigator navigatorGroup = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(XPathParent, _dbConnect.NamespaceManager);

            // Language texts are gathered first into one lookup per language, keyed "L"+LCID and
            // then by text Name. Each row then needs a table lookup instead of an XPath query per
            // language. Hashtable.Add throws if a language document holds two texts with the same
            // name.
            Dictionary<string, Hashtable> htLCIDs = new Dictionary<string, Hashtable>();
            foreach (KeyValuePair<string, XmlDocument> doc in _dbConnect.XmlDBManger.LanguageDataBases)
            {
                XPathNodeIterator iterLCID = doc.Value.CreateNavigator().Select(XPathParent + "/child::Texts/child::" + strTextType, _dbConnect.NamespaceManager);
                Hashtable htNameText = new Hashtable();
                while (iterLCID.MoveNext())
                {
                    htNameText.Add(iterLCID.Current.GetAttribute("Name", ""), iterLCID.Current.GetAttribute("Text", ""));
                }
                htLCIDs.Add("L" + doc.Key, htNameText);
            }

            DataRow row = null;
            if (navigatorGroup != null)
            {
                // The group-text row goes first and takes its per-language value from the Text
                // attribute on the Group element itself in each language document, not from a
                // Texts child.
                if (IsGroupDefinitionTextAllowed(grpNode))
                {
                    row = editorDatapage.NewRow();
                    row["Name"] = navigatorGroup.GetAttribute("Name", "");
                    row["Descr"] = navigatorGroup.GetAttribute("Descr", "");
                    row["Params"] = navigatorGroup.GetAttribute("Params", "");
                    foreach (KeyValuePair<string, XmlDocument> doc in _dbConnect.XmlDBManger.LanguageDataBases)
                    {
                        row["L" + doc.Key] = doc.Value.CreateNavigator().SelectSingleNode(XPathParent, _dbConnect.NamespaceManager).GetAttribute("Text", "");
                    }
                    row["TextType"] = "GroupText";
                    editorDatapage.Rows.Add(row);
                }

                // MoveToChild moves navigatorGroup itself onto the Texts element; the group
                // element is not read again afterwards.
                if (navigatorGroup.MoveToChild("Texts", _dbConnect.NameSpace))
                {
                    XPathNodeIterator navigatorText = navigatorGroup.SelectChildren(strTextType, _dbConnect.NameSpace);
                    while (navigatorText.MoveNext())
                    {
                        row = editorDatapage.NewRow();
                        row["Name"] = navigatorText.Current.GetAttribute("Name", "");
                        row["Descr"] = navigatorText.Current.GetAttribute("Descr", "");
                        row["Params"] = navigatorText.Current.GetAttribute("Params", "");
                        foreach (KeyValuePair<string, XmlDocument> doc in _dbConnect.XmlDBManger.LanguageDataBases)
                        {
                            Hashtable texts = htLCIDs["L" + doc.Key];                            
                            // A text that a language document lacks gives null from the Hashtable
                            // indexer instead of an exception.
                            row["L" + doc.Key] = texts[navigatorText.Current.GetAttribute("Name", "")];
                        }
                        row["TextType"] = "Text";
                        editorDatapage.Rows.Add(row);
                    }
                }
            }
            // The column is renamed only after the rows are filled, so the table exposes
            // "ParamNames" while the XML attribute stays "Params"; SetElements writes
            // row["ParamNames"] back to Params.
            editorDatapage.Columns["Params"].ColumnName = "ParamNames";
            // Accepting turns the freshly filled rows into Unchanged rows, so only edits made
            // afterwards show up as changes.
            editorDatapage.AcceptChanges();
            return editorDatapage;
        }

        /// <summary>
        /// Reads all Font elements into a table through _dbConnect, with the four style attributes
        /// typed as bool instead of text. Name must be unique.
        /// </summary>
        private EditorTable GetFonts()
        {
            Hashtable fieldTypes = new Hashtable();
            fieldTypes.Add("Bold", typeof(bool));
            fieldTypes.Add("Strikeout", typeof(bool));
            fieldTypes.Add("Underline", typeof(bool));
            fieldTypes.Add("Italic", typeof(bool));
            EditorTable editorDatapage = _dbConnect.GetFilledEditorTableFromXPath("Font", "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::Fonts/child::Font", fieldTypes);
            editorDatapage.Columns["Name"].Unique = true;
            return editorDatapage;
        }

        /// <summary>
        /// Builds the font-class table: Name, an integer Def, and one "L"+LCID column per language
        /// that holds a font name. Each FontClass element must carry Name, Def and an L attribute
        /// for every language. A missing attribute makes the Attributes lookup null, and a
        /// non-numeric Def makes int.Parse throw.
        /// </summary>
        private EditorTable GetFontClasses()
        {
            // Create columns of the datatable
            EditorTable editorDatapage = _dbConnect.CreateEditorTableFromGlobalComplexType("FontClass");
            editorDatapage.Columns["Name"].Unique = true;
            editorDatapage.Columns["Def"].DefaultValue = 1031;
            foreach (string strLCID in _dbConnect.LCIDs)
            {
                editorDatapage.Columns.Add("L" + strLCID).DefaultValue = "";
            }
            // rows
            string xPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass";
            foreach (XmlNode xmlFontClass in _dbConnect.ProjectDB.SelectNodes(xPath, _dbConnect.NamespaceManager))
            {
                DataRow row = editorDatapage.NewRow();
                row["Name"] = xmlFontClass.Attributes["Name"].Value;
                // Def is text in the XML and is parsed to an int here; SetElements writes it back
                // with ToString.
                row["Def"] = int.Parse(xmlFontClass.Attributes["Def"].Value);
                foreach (string strLCID in _dbConnect.LCIDs)
                {
                    row["L" + strLCID] = xmlFontClass.Attributes["L" + strLCID].Value;
                }
                editorDatapage.Rows.Add(row);
            }
            editorDatapage.AcceptChanges();
            return editorDatapage;
        }

        /// <summary>
        /// Reads all Language elements into a table. LCID must be unique, so each language can be
        /// listed only once.
        /// </summary>
        private EditorTable GetLanguages()
        {
            EditorTable editorDatapage = _dbConnect.GetFilledEditorTableFromXPath("Language", "/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages/child::Language");
            editorDatapage.Columns["LCID"].Unique = true;
            return editorDatapage;
        }

        /// <summary>
        /// Hands out a key from the same counter the tree uses, so nodes created elsewhere cannot
        /// collide with keys made here.
        /// </summary>
        internal string GetTextGroupKey()
        {
            return "TextGroup" + _textGroupID++;
        }

        internal Node GetTextGroupNodeFromXPath(string xpath)
        {
            foreach (Node node in _systemRoot.FlatNodes)
            {
                if (node.NodeType == NodeTypes.TextGroup)
                {
                    if (xpath == GetTextGroupXPath(node))
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only TextGroup nodes have a parameter page: one row of the group element's attributes,
        /// read by XMLHelper.ReadParameters and configured with only Name visible. Every other node
        /// type returns null. The page carries the node's edit functions, so SetParameter and the
        /// editor see the same rights.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            EditorTable editorDatapage = null;
            if (node != null)
            {
                switch (node.NodeType)
                {
                    case NodeTypes.ConfigurationNode:
                    case NodeTypes.FontClassesNode:
                    case NodeTypes.FontsNode:
                    case NodeTypes.LanguagesNode:
                    case NodeTypes.TextGroupsNode:
                    case NodeTypes.RootNode:
                        break;
                    case NodeTypes.TextGroup:
                        editorDatapage = new EditorTable();
                        // The path points into the project document, so the row holds Name, Params
                        // and Descr but no language text.
                        string path = this.GetTextGroupXPath(node);
                        XPathNavigator nav = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(path, _dbConnect.NamespaceManager);
                        XMLHelper.ReadParameters(editorDatapage, nav, null);
                        editorDatapage.Configuration = GetGroupsConfiguration(node.NodeType);
                        editorDatapage.Functions = node.Functions;
                        editorDatapage.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode";
                        editorDatapage.Symbol = node.Symbol;
                        editorDatapage.Caption = _resTexts.GetText("TextGroups.Caption");
                        editorDatapage.CaptionItems = _resTexts.GetText("TextGroup.Caption");
                        break;
                    default:
                        break;
                }
                if (editorDatapage != null)
                {
                    editorDatapage.ParentNode = node;
                }
            }
            return editorDatapage;
        }

        /// <summary>
        /// Writes a renamed group back. The Name from parameter.Rows[0] is set on the group element
        /// in the project document and in every language document, after checking that no sibling
        /// already has that name. Without the Update function the node's pending changes are
        /// discarded instead. On failure the transaction is rolled back and the node's DBParameters
        /// reverted. On success they are applied and OnAfterNodeUpdated fires if the shown text
        /// changed.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            if (!this._initialized)
            {
                InitializeGroups();
            }
            Node n = node;

            if ((node.Functions & EditFunctions.Update) == EditFunctions.None)
            {
                n.RejectChanges();
                return;
            }

            if (node.NodeType == NodeTypes.TextGroup)
            {
                // The XPath is built from the current, old name before anything changes, so it
                // still finds the element.
                string xPath = GetTextGroupXPath(n);

                // The transaction covers the whole TextSystem element rather than the group's
                // XPath, because that XPath no longer matches once the Name attribute changes.
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");
                DataRow row = parameter.Rows[0];

                try
                {
                    XmlNode xmlCurrent = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);

                    // check if new name already exists in the parent
                    n.DBParameters["Name"].Value = row["Name"];
                    // Assigning row["Name"] to the DBParameter lets IsChanged tell a rename from a
                    // save with the same name. Only a real rename is checked against siblings,
                    // since an unchanged name would find the element itself.
                    if (n.DBParameters["Name"].IsChanged)
                    {
                        string newName = n.DBParameters["Name"].Value.ToString();
                        // The query looks at every element child of the parent Groups element. A
                        // sibling that already has the new Name, say a second group called Alarms,
                        // blocks the rename with an exception that leads to the rollback.
                        if (xmlCurrent.ParentNode.SelectSingleNode("child::*[@Name='" + newName + "']") != null)
                        {
                            throw new Exception("Definition already exists");
                        }
                    }

                    xmlCurrent.Attributes["Name"].Value = (string)row["Name"];

                    foreach (XmlDocument xmlDocument in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        // The same path, still holding the old name, finds the matching element in
                        // each language document, so all copies are renamed together.
                        xmlCurrent = xmlDocument.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
                        xmlCurrent.Attributes["Name"].Value = (string)row["Name"];
                    }

                    _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
                }
                catch (Exception e)
                {
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    n.RejectChanges();
                    return;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
                // ApplyChanges runs only after the commit, so DBParameters never keeps a name that
                // the XML did not accept.
                n.ApplyChanges();

                string newNodeText = (string)row["Name"];
                // node.Text is set to the raw name, and the event fires only when the shown text
                // actually differs from it.
                if (node.Text != newNodeText)
                {
                    node.Text = newNodeText;
                    OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                }
            }
        }

        /// <summary>
        /// Column setup for the subgroup and parameter tables of a TextGroup. UniqueDataRow, Params
        /// and Descr are hidden, and only Name is shown, frozen and checked against the invalid
        /// inputs for this system and node type. Other node types get an empty configuration.
        /// </summary>
        private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
        {
            ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
            if (nodeType == NodeTypes.TextGroup)
            {
                config.AddInvisibleConfigurationEntry("UniqueDataRow");
                config.AddInvisibleConfigurationEntry("Params");
                config.AddInvisibleConfigurationEntry("Descr");
                ConfigurationEntry entry = config.AddVisibleConfigurationEntry("Name", FieldType.SingleLineText, "Text.Column.Name");
                entry.FrozenColumnIndex = 1;
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DBSystem, SystemTypes.PDBLanguage, nodeType, false, entry.ClipboardName);

            }
            return config;
        }

        /// <summary>
        /// For a TextGroup node, returns a table of its direct child groups read from its Groups
        /// element. Editing is fully allowed only when _quadatoFlag is set or the group lies under
        /// Application; otherwise the table gets no edit functions. Every other node type returns
        /// null.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            EditorTable subGroups = null;
            switch (node.NodeType)
            {
                case NodeTypes.TextGroup:
                    EditFunctions functions = EditFunctions.None;
                    if (this._quadatoFlag || this.IsUserTextGroup(node))
                    {
                        functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    }
                    string xPath = GetTextGroupXPath(node) + "/child::Groups/child::Group";
                    subGroups = _dbConnect.GetFilledEditorTableFromXPath("TextGroup", xPath);
                    subGroups.Columns["Name"].Unique = true;
                    subGroups.Configuration = GetGroupsConfiguration(node.NodeType);
                    subGroups.Functions = functions;
                    subGroups.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode";
                    subGroups.Symbol = node.Symbol;
                    subGroups.Caption = _resTexts.GetText("TextGroups.Caption");
                    subGroups.CaptionItems = _resTexts.GetText("TextGroup.Caption");
                    // The add-row service is set up with the localized "TextGroup.New" text and
                    // the Name column.
                    subGroups.CreateAddRowService(_resTexts.GetText("TextGroup.New"), "Name");
                    break;
                case NodeTypes.ConfigurationNode:
                case NodeTypes.FontClassesNode:
                case NodeTypes.FontsNode:
                case NodeTypes.LanguagesNode:
                case NodeTypes.RootNode:
                    break;
            }
            if (subGroups != null)
            {
                subGroups.ParentNode = node;
            }
            return subGroups;
        }

        /// <summary>
        /// Ist die Textgruppe eine Benutzertextgruppe?
        /// </summary>
        private bool IsUserTextGroup(Node node)
        {
            if (node.NodeType != NodeTypes.TextGroup)
            {
                return false;
            }
            // Walks from the node up through its TextGroup ancestors and returns true as soon as
            // one has the raw name "Application". The walk stops at the first parent that is not a
            // TextGroup, such as the root. Example: a group "Labels" under "Application" fails its
            // own test, moves up to "Application" and returns true.
            while (node != null && node.ParentKey != null && node.ParentKey != "")
            {
                if ((string)node.DBParameters["Name"].Value == "Application")
                {
                    return true;
                }
                Node testNode = _systemRoot.FlatNodes[node.ParentKey];
                if (testNode != null && testNode.NodeType == NodeTypes.TextGroup)
                    node = testNode;
                else
                    node = null;
            }
            return false;
        }

        /// <summary>
        /// Uses the same upward walk as IsUserTextGroup, but matches AlarmSystem, ArchiveSystem or
        /// LoggingSystem at any level. A true result makes GetLanguageTexts add the group's own
        /// text row. The test uses the raw stored name, so translated captions do not affect it.
        /// </summary>
        private bool IsGroupDefinitionTextAllowed(Node node)
        {
            if (node.NodeType != NodeTypes.TextGroup)
            {
                return false;
            }
            while (node != null && node.ParentKey != null && node.ParentKey != "")
            {
                if ((string)node.DBParameters["Name"].Value == "AlarmSystem"
                    || (string)node.DBParameters["Name"].Value == "ArchiveSystem"
                    || (string)node.DBParameters["Name"].Value == "LoggingSystem")
                {
                    return true;
                }
                Node testNode = _systemRoot.FlatNodes[node.ParentKey];
                if (testNode != null && testNode.NodeType == NodeTypes.TextGroup)
                    node = testNode;
                else
                    node = null;
            }
            return false;
        }


        /// <summary>
        /// Applies edits from the subgroup table. Deleted rows remove the group, modified rows
        /// rename it through its parameter page, and added rows create a group and then name it.
        /// Rows are matched to child nodes by their Original Name, because a modified row's current
        /// Name may already be the new one. The table is accepted at the end, whatever happened to
        /// each row.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if (groups != null)
            {
                if (node.NodeType == NodeTypes.TextGroup)
                {
                    DataTable changes = groups.GetChanges();
                    if (changes != null)
                    {
                        foreach (DataRow modRow in changes.Rows)
                        {
                            switch (modRow.RowState)
                            {
                                case DataRowState.Deleted:
                                    // Deleted rows only expose Original values, so the name is
                                    // read from that version. RemoveTextGroup returns false
                                    // without any change when no child has that name.
                                    Node nodeText = _dbConnect.FindChildNodeByName(node, (string)modRow["Name", DataRowVersion.Original]);
                                    RemoveTextGroup(nodeText, true);
                                    break;
                                case DataRowState.Modified:
                                    nodeText = _dbConnect.FindChildNodeByName(node, (string)modRow["Name", DataRowVersion.Original]);
                                    // The group's parameter page is loaded, filled from the
                                    // changed row and written through SetParameter. A rename here
                                    // therefore gets the same duplicate check and rollback as
                                    // editing a single group.
                                    EditorTable dataPage = GetParameter(nodeText);
                                    DataRow row = dataPage.Rows[0];
                                    foreach (DataColumn column in changes.Columns)
                                    {
                                        string columnName = column.ColumnName;
                                        ConfigurationEntry configEntry = dataPage.Configuration[columnName];
                                        // Only columns that have no configuration entry, are
                                        // visible, are ParamNames or have a clipboard name are
                                        // copied; the other hidden columns keep the values read
                                        // from XML.
                                        if (configEntry == null || configEntry.Visible || string.Compare(columnName, "ParamNames") == 0 || configEntry.ClipboardName != null)
                                            row[columnName] = modRow[column];
                                    }
                                    SetParameter(nodeText, dataPage);
                                    // This event is raised for every modified row, in addition to
                                    // the one SetParameter raises when the shown text changes.
                                    OnAfterNodeUpdated(new NodeEventArgs(SystemType, nodeText.Key));
                                    break;
                                case DataRowState.Added:
                                    // AddNode creates the group under a generated unique name with
                                    // full edit functions. SetParameter then renames it to the
                                    // row's Name, which passes the Update check because of those
                                    // functions. If AddNode returns null, the row is skipped.
                                    Node newNode = AddNode(node.Key);
                                    if (newNode == null)
                                        break;

                                    dataPage = GetParameter(newNode);
                                    row = dataPage.Rows[0];
                                    foreach (DataColumn column in changes.Columns)
                                    {
                                        string columnName = column.ColumnName;
                                        ConfigurationEntry configEntry = dataPage.Configuration[columnName];
                                        if (configEntry == null || configEntry.Visible || string.Compare(columnName, "ParamNames") == 0 || configEntry.ClipboardName != null)
                                            row[columnName] = modRow[column];
                                    }
                                    SetParameter(newNode, dataPage);
                                    OnAfterNodeAdded(new NodeEventArgs(SystemType, newNode.Key));
                                    break;
                            }
                        }
                    }
                    // Accepting clears the row states, so the same edits are not applied again on
                    // the next save.
                    groups.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Builds the column configuration of the elements table for each node type: which columns
        /// are hidden, shown, frozen or locked, and which choices enum columns offer. Node types
        /// without a case get an empty configuration.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationEntry entry;
            ConfigurationDictionary config = new ConfigurationDictionary(this._resTexts);
            switch (node.NodeType)
            {
                case NodeTypes.TextGroup:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    config.AddInvisibleConfigurationEntry("ParamNames", "Text.Column.ParamNames");
                    config.AddInvisibleConfigurationEntry("TextType");
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.SingleLineText, "Text.Column.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DBSystem, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    // Name is locked only when the node has no edit functions at all.
                    entry.Locked = node.Functions == EditFunctions.None;
                    config.AddVisibleConfigurationEntry("Descr", FieldType.SingleLineText,"Text.Column.Description");
                    foreach (string strLCID in this._dbConnect.LCIDs)
                    {
                        // Each language column gets a language entry keyed "L"+LCID, matching the
                        // columns that GetLanguageTexts adds.
                        entry = config.AddLanguageConfigurationEntry("L" + strLCID);
                    }
                    break;
                case NodeTypes.FontClassesNode:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.SingleLineText, "FontClass.Column.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DBSystem, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    entry = config.AddVisibleConfigurationEntry("Def", FieldType.Enum, "FontClass.Column.Default");
                    // The choices for Def come from the project languages of the global
                    // configuration page, which the project system holds.
                    ISystem languagesSystem = _dbConnect.Systems[SystemTypes.Global];
                    // When the global system is present, its Languages enumeration is copied value
                    // by value onto the Def entry; otherwise Def offers no choices.
                    if (languagesSystem != null)
                    {
                        foreach (MelveLor.PDB.Collections.EnumerationValue value in languagesSystem.GetDataPage("GlobalConfiguration", EditorTableTypes.Properties).Parameter.Configuration["Languages"].EnumerationValues)
                            entry.EnumerationValues.Add(value);
                    }
                    // One collection of all font names defined in the project is shared by every
                    // language column, so each language of a font class can only pick a font
                    // listed under Fonts.
                    EnumerationValueCollection enumCol = new EnumerationValueCollection();
                    string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::Fonts/child::Font";
                    foreach (XmlNode fontNode in _dbConnect.ProjectDB.SelectNodes(xpath, _dbConnect.NamespaceManager))
                    {
                        enumCol.Add(new MelveLor.PDB.Collections.EnumerationValue(fontNode.Attributes["Name"].Value, fontNode.Attributes["Name"].Value));
                    }
                    foreach (string strLCID in this._dbConnect.LCIDs)
                    {
                        entry = config.AddLanguageConfigurationEntry("L" + strLCID);
                        entry.FieldType = FieldType.Enum;
                        entry.EnumerationValues = enumCol;
                    }
                    break;
                case NodeTypes.FontsNode:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.SingleLineText, "Font.Column.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DBSystem, node.SystemType, node.NodeType, true, entry.ClipboardName);
                    entry = config.AddVisibleConfigurationEntry("FontName", FieldType.Enum, "Font.Column.FontName");
                    // The choices are the font families installed on the machine that runs the
                    // editor, read through InstalledFontCollection, which is disposed after use.
                    using (InstalledFontCollection fonts = new InstalledFontCollection())
                    {
                        foreach (FontFamily font in fonts.Families)
                        {
                            entry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(font.Name, font.Name));
                        }
                    }
                    config.AddVisibleConfigurationEntry("Size", FieldType.FloatingPoint, "Font.Column.Size");
                    config.AddVisibleConfigurationEntry("Bold", FieldType.Logical, "Font.Column.Bold");
                    config.AddVisibleConfigurationEntry("Italic", FieldType.Logical, "Font.Column.Italic");
                    config.AddVisibleConfigurationEntry("Underline", FieldType.Logical, "Font.Column.Underline");
                    config.AddVisibleConfigurationEntry("Strikethrough", FieldType.Logical, "Font.Column.Strikethrough");
                    break;
                case NodeTypes.LanguagesNode:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    entry = config.AddVisibleConfigurationEntry("LCID", FieldType.Enum, "Language.Column.LCID");
                    // LCID choices come from LanguageHelper; InsertCustomerLanguages adds, per
                    // table, any LCIDs that are missing from it.
                    entry.EnumerationValues = LanguageHelper.GetLocalesEnumeration();
                    entry.FrozenColumnIndex = 1;
                    entry = config.AddVisibleConfigurationEntry("Name", FieldType.SingleLineText, "Language.Column.Name");
                    break;
            }
            return config;
        }

        /// <summary>
        /// Builds the elements table shown for a node: texts for a TextGroup, or the fonts, font
        /// classes or languages list for their nodes, each with its configuration, edit functions,
        /// caption and symbol. Other node types return null, and ParentNode is set on any table
        /// that is returned.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            EditorTable Elements = null;
            switch (node.NodeType)
            {
                case NodeTypes.TextGroup:
                    Elements = GetLanguageTexts(node);
                    Elements.Configuration = GetElementsConfiguration(node);
                    EditFunctions functions = EditFunctions.None;
                    // Texts are editable only for Application and its subgroups, or for any group
                    // when _quadatoFlag is set.
                    if (this._dbConnect.GetFullName(this, node).StartsWith("Application") || this._quadatoFlag)
                    {
                        functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    }
                    Elements.Functions = functions;
                    Elements.Caption = _resTexts.GetText("Texts.Caption");
                    Elements.Symbol = node.Symbol;
                    Elements.CreateAddRowService(_resTexts.GetText("Text.New"), "Name");
                    Elements.UseNameForDefaultTextOnNewRow = false;
                    break;
                case NodeTypes.FontsNode:
                    Elements = GetFonts();
                    Elements.Configuration = GetElementsConfiguration(node);
                    Elements.Functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    Elements.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.FontDataRowObject";
                    Elements.Symbol = "LanguageFont";
                    Elements.Caption = _resTexts.GetText("Fonts.Caption");
                    Elements.CaptionItems = _resTexts.GetText("Font.Caption");

                    Elements.TranslationBaseName = "Font.Column";
                    // XMLHelper.RenameColumns converts the column names of the filled table from
                    // the XML naming to the Global naming.
                    XMLHelper.RenameColumns(Elements, DatabaseTypes.XML, DatabaseTypes.Global);
                    Elements.CreateAddRowService(_resTexts.GetText("Font.New"), "Name");
                    break;
                case NodeTypes.FontClassesNode:
                    Elements = GetFontClasses();
                    Elements.Configuration = GetElementsConfiguration(node);
                    Elements.Functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    Elements.Caption = _resTexts.GetText("FontClasses.Caption");
                    Elements.Symbol = "LanguageFontClass";
                    Elements.CreateAddRowService(_resTexts.GetText("FontClass.New"), "Name");
                    break;
                case NodeTypes.LanguagesNode:
                    Elements = GetLanguages();
                    Elements.Configuration = GetElementsConfiguration(node);

                    // Runs after Configuration is assigned, because it reads and extends the
                    // choices of the LCID entry.
                    this.InsertCustomerLanguages(Elements);

                    Elements.Functions = EditFunctions.Add | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete | EditFunctions.Update;
                    Elements.Caption = _resTexts.GetText("Languages.Caption");
                    Elements.Symbol = "LanguageLanguage";
                    Elements.CreateAddRowService("", "LCID");
                    break;
                case NodeTypes.ConfigurationNode:
                case NodeTypes.TextGroupsNode:
                case NodeTypes.RootNode:
                    break;
            }
            if (Elements != null)
            {
                Elements.ParentNode = node;
            }
            return Elements;
        }

        /// <summary>
        /// Makes sure every LCID stored in the table is also among the LCID choices, adding each
        /// missing one with the number as both value and text. Example: a row with LCID 5000 that
        /// the list lacks gets an entry (5000, 5000). Both row["LCID"] and each value.Value must be
        /// boxed ints for the casts to succeed.
        /// </summary>
        private void InsertCustomerLanguages(EditorTable editorTable)
        {
            //fill with existing languages
            if (editorTable.Configuration["LCID"].EnumerationValues != null)
            {
                foreach (DataRow row in editorTable.Rows)
                {
                    bool found = false;
                    foreach (MelveLor.PDB.Collections.EnumerationValue value in editorTable.Configuration["LCID"].EnumerationValues)
                    {
                        if (((int)row["LCID"]) == ((int)value.Value))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        editorTable.Configuration["LCID"].EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(row["LCID"], row["LCID"]));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the edits of an elements table back to the XML, by node type. TextGroup,
        /// FontClasses and Languages do nothing when GetChanges is null, and they roll back and
        /// reject all edits when any step throws. Fonts runs whether or not there are changes. The
        /// table is accepted at the end in every case.
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
            if (elements != null)
            {
                DataTable changes = elements.GetChanges();
                DataRowTextModifiedInfo modInfo;
                List<DataRowTextModifiedInfo> lModInfos = new List<DataRowTextModifiedInfo>();

                switch (node.NodeType)
                {
                    case NodeTypes.TextGroup:
                        if (changes != null)
                        {
                            // All text changes of one group share a single transaction on the
                            // group's element.
                            string xPath = GetTextGroupXPath(node);
                            _dbConnect.BeginTransaction(xPath);
                            try
                            {
                                // Makes sure the group has a Texts element before any row is
                                // appended to it.
                                _dbConnect.GgfCreateNode(xPath, "Texts");
                                // Loops by index over all rows, not just the changes, and branches
                                // on RowState; Unchanged rows fall through every branch.
                                for (int i = 0; i < elements.Rows.Count; i++)
                                {
                                    DataRow row = elements.Rows[i];
                                    if (row.RowState == DataRowState.Deleted)
                                    {
                                        // GroupText rows are never deleted from the XML, and texts
                                        // are deleted only when the table allows Delete. Otherwise
                                        // the deleted row simply disappears at the final
                                        // AcceptChanges.
                                        if ((string)row["TextType", DataRowVersion.Original] != "GroupText"
                                            && (elements.Functions & EditFunctions.Delete) != EditFunctions.None)
                                        {
                                            // The element is found by its Original name, since a
                                            // deleted row has no current values. The project
                                            // element is removed first, then the copy in each
                                            // language document where one exists.
                                            string xpath = xPath + "/child::Texts/child::Text[@Name='" + row["Name", DataRowVersion.Original]?.ToString() + "']";
                                            _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager).DeleteSelf();
                                            foreach (KeyValuePair<string, XmlDocument> doc in _dbConnect.XmlDBManger.LanguageDataBases)
                                            {
                                                XPathNavigator navigator = doc.Value.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                                                if (navigator != null)
                                                {
                                                    navigator.DeleteSelf();
                                                }
                                            }
                                        }
                                    }
                                    else if (row.RowState == DataRowState.Modified)
                                    {
                                        string xpath = null;
                                        // A GroupText row writes to the group element itself. A
                                        // normal text writes to its Text element, found by
                                        // Original name so that renamed rows still locate it.
                                        if ((string)row["TextType"] == "GroupText")
                                        {
                                            xpath = xPath;
                                        }
                                        else
                                        {
                                            xpath = xPath + "/child::Texts/child::Text[@Name='" + row["Name", DataRowVersion.Original]?.ToString() + "']";
                                        }
                                        XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                                        // The navigator and the row are kept, so the Name can be
                                        // set after all rows have been processed.
                                        modInfo = new DataRowTextModifiedInfo(navigator, row);
                                        lModInfos.Add(modInfo);
                                        // Params and Descr are updated only where the attribute
                                        // already exists; MoveToParent returns to the element
                                        // before the next attribute is looked up.
                                        if (navigator.MoveToAttribute("Params", ""))
                                        {
                                            navigator.SetValue(row["ParamNames"].ToString());
                                            navigator.MoveToParent();
                                        }
                                        if (navigator.MoveToAttribute("Descr", ""))
                                        {
                                            navigator.SetValue(row["Descr"].ToString());
                                            navigator.MoveToParent();
                                        }
                                        foreach (KeyValuePair<string, XmlDocument> doc in _dbConnect.XmlDBManger.LanguageDataBases)
                                        {
                                            navigator = doc.Value.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                                            if (navigator != null)
                                            {
                                                // Each language navigator is kept for the deferred
                                                // rename, and its Text attribute gets the row's
                                                // "L"+LCID column.
                                                modInfo.DefinitionLanguageNavigators.Add(navigator);
                                                if (navigator.MoveToAttribute("Text", ""))
                                                {
                                                    navigator.SetValue(row["L" + doc.Key].ToString());
                                                    navigator.MoveToParent();
                                                }
                                            }
                                            else
                                            {
                                                // When a language document lacks this text, a new
                                                // Text element carrying the row's current Name and
                                                // that language's text is appended to its Texts
                                                // element.
                                                _dbConnect.GgfCreateNode(xPath, "Texts");
                                                XmlNode xmlNode = doc.Value.SelectSingleNode(xPath + "/child::Texts", _dbConnect.NamespaceManager);
                                                XmlElement xmlText = doc.Value.CreateElement("Text", _dbConnect.NameSpace);
                                                xmlText.SetAttribute("Name", row["Name"].ToString());
                                                xmlText.SetAttribute("Text", row["L" + doc.Key].ToString());
                                                xmlNode.AppendChild(xmlText);
                                            }
                                        }
                                    }
                                    else if (row.RowState == DataRowState.Added)
                                    {
                                        // GroupText rows are never added as texts.
                                        if ((string)row["TextType"] == "GroupText")
                                            continue;
                                        try
                                        {
                                            // Accepting the single row applies the table's
                                            // constraints. A row that raises ConstraintException
                                            // here is rejected and not written.
                                            row.AcceptChanges();
                                        }
                                        catch (ConstraintException)
                                        {
                                            row.RejectChanges();
                                            continue;
                                        }
                                        string languageXPath = xPath + "/child::Texts";
                                        XmlNode xmlLanguage = _dbConnect.ProjectDB.SelectSingleNode(languageXPath, _dbConnect.NamespaceManager);
                                        XmlElement xmlText = _dbConnect.ProjectDB.CreateElement("Text", _dbConnect.NameSpace);
                                        // The project document gets Name, Params and Descr but no
                                        // text; each language document gets Name and its own Text.
                                        xmlText.SetAttribute("Name", row["Name"].ToString());
                                        // Change the sequence of the attributes to reproduce the sequence of the columns
                                        xmlText.SetAttribute("Params", row["ParamNames"].ToString());
                                        xmlText.SetAttribute("Descr", row["Descr"].ToString());
                                        xmlLanguage.AppendChild(xmlText);

                                        // create new Node(s) in other databases
                                        foreach (KeyValuePair<string, XmlDocument> doc in _dbConnect.XmlDBManger.LanguageDataBases)
                                        {
                                            // Each language document creates its own element,
                                            // carrying Name and the row's "L"+LCID text.
                                            XmlNode xmlLCID = doc.Value.SelectSingleNode(languageXPath, _dbConnect.NamespaceManager);
                                            xmlText = doc.Value.CreateElement("Text", _dbConnect.NameSpace);
                                            xmlText.SetAttribute("Name", row["Name"].ToString());
                                            xmlText.SetAttribute("Text", row["L" + doc.Key].ToString());
                                            xmlLCID.AppendChild(xmlText);
                                        }
                                    }
                                }
                                // Names are written only after every row has been located by its
                                // Original name. This way, a row renamed to a name another row had
                                // cannot make that other row's lookup find the wrong element.
                                // Example: when A and B swap names, both elements are first found
                                // as A and B and only then renamed.
                                if (lModInfos != null && lModInfos.Count > 0)
                                {
                                    foreach (DataRowTextModifiedInfo dataModInfo in lModInfos)
                                    {
                                        if (dataModInfo.DefinitionTextNavigator.MoveToAttribute("Name", ""))
                                        {
                                            dataModInfo.DefinitionTextNavigator.SetValue(dataModInfo.DefinitionRow["Name"].ToString());
                                            dataModInfo.DefinitionTextNavigator.MoveToParent();
                                        }
                                        foreach (XPathNavigator navTextOfLanguage in dataModInfo.DefinitionLanguageNavigators)
                                        {
                                            if (navTextOfLanguage != null && navTextOfLanguage.MoveToAttribute("Name", ""))
                                            {
                                                navTextOfLanguage.SetValue(dataModInfo.DefinitionRow["Name"].ToString());
                                                navTextOfLanguage.MoveToParent();
                                            }
                                        }
                                    }
                                }
                                // Validation covers the whole group element after all rows, so one
                                // invalid row rolls back every change of this save.
                                _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
                            }
                            catch (Exception e)
                            {
                                _dbConnect.EndTransaction(xPath, false);
                                // RejectChanges restores all rows, and the AcceptChanges at the
                                // end then leaves the table in its original state.
                                elements.RejectChanges();
                                break;
                            }
                            _dbConnect.EndTransaction(xPath, true);
                        }
                        break;
                    case NodeTypes.FontsNode:
                        string strNewFont;
                        string strXPath;
                        try
                        {
                            // Font edits first update the font classes that refer to a font by
                            // name. The Fonts list itself is written afterwards by SetDataTable.
                            _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses");
                            foreach (DataRow row in elements.Rows)
                            {
                                if (row.RowState == DataRowState.Deleted)
                                {
                                    string strFontname = (string)row["Name", DataRowVersion.Original];
                                    // Selects font classes whose Name and Def differ from the font
                                    // name but where some attribute equals it, then clears only
                                    // the attributes whose names start with "L". Example: deleting
                                    // font "Big" turns an L attribute holding "Big" into an empty
                                    // string.
                                    string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses" + string.Format("/child::FontClass[@Name!= '{0}' and @Def !='{0}' and @*='{0}']", strFontname);
                                    foreach (XmlNode xmlFontclass in _dbConnect.ProjectDB.SelectNodes(xpath))
                                    {
                                        foreach (XmlAttribute attrFontName in xmlFontclass.Attributes)
                                        {
                                            if (attrFontName.Name.StartsWith("L") && attrFontName.Value == strFontname)
                                            {
                                                attrFontName.Value = "";
                                            }
                                        }
                                    }
                                }
                                else if (row.RowState == DataRowState.Modified)
                                {
                                    strNewFont = (string)row["Name"];
                                    string strOldFont = (string)row["Name", DataRowVersion.Original];
                                    // Only a real rename is passed on: every L attribute holding
                                    // the old name gets the new name.
                                    if (strNewFont != strOldFont)
                                    {
                                        string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses" + string.Format("/child::FontClass[@Name!= '{0}' and @Def !='{0}' and @*='{0}']", strOldFont);
                                        foreach (XmlNode xmlFontclass in _dbConnect.ProjectDB.SelectNodes(xpath))
                                        {
                                            foreach (XmlAttribute attrFontName in xmlFontclass.Attributes)
                                            {
                                                if (attrFontName.Name.StartsWith("L") && attrFontName.Value == strOldFont)
                                                {
                                                    attrFontName.Value = strNewFont;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // On failure the error is logged, the font-class changes are rolled
                            // back and the Fonts list is not written. Unlike the other cases, the
                            // table's edits are not rejected here.
                            ErrLog.Log(MethodBase.GetCurrentMethod(), "", e, ErrorType.Error);
                            _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses", false);
                            break;
                        }
                        _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses", true);

                        strXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::Fonts/child::Font";
                        // SetDataTable writes the Fonts rows to their XPath after the transaction
                        // has been committed, outside of it.
                        _dbConnect.SetDataTable(elements, strXPath);
                        break;
                    case NodeTypes.FontClassesNode:
                        if (changes != null)
                        {
                            // One transaction covers all font-class edits, and the FontClasses
                            // element is validated once after every row.
                            _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses");
                            try
                            {
                                for (int i = 0; i < elements.Rows.Count; i++)
                                {
                                    DataRow row = elements.Rows[i];
                                    if (row.RowState == DataRowState.Deleted)
                                    {
                                        // Deleted and modified classes are found by their Original
                                        // Name.
                                        string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass[@Name='" + row["Name", DataRowVersion.Original]?.ToString() + "']";
                                        _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager).DeleteSelf();
                                    }
                                    else if (row.RowState == DataRowState.Modified)
                                    {
                                        string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass[@Name='" + row["Name", DataRowVersion.Original]?.ToString() + "']";
                                        XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                                        if (navigator.MoveToAttribute("Name", ""))
                                        {
                                            navigator.SetValue(row["Name"].ToString());
                                            navigator.MoveToParent();
                                        }
                                        if (navigator.MoveToAttribute("Def", ""))
                                        {
                                            navigator.SetValue(row["Def"].ToString());
                                            navigator.MoveToParent();
                                        }
                                        // Only L attributes that already exist are updated; a
                                        // language with no attribute on this class does not get
                                        // one here.
                                        foreach (string strLCID in _dbConnect.LCIDs)
                                        {
                                            if (navigator.MoveToAttribute("L" + strLCID, ""))
                                            {
                                                navigator.SetValue(row["L" + strLCID].ToString());
                                                navigator.MoveToParent();
                                            }
                                        }
                                    }
                                    else if (row.RowState == DataRowState.Added)
                                    {
                                        string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses";
                                        XmlNode xmlNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);

                                        XmlElement xmlClass = _dbConnect.ProjectDB.CreateElement("FontClass", _dbConnect.NameSpace);
                                        xmlClass.SetAttribute("Name", row["Name"].ToString());
                                        xmlClass.SetAttribute("Def", row["Def"].ToString());
                                        // A new class gets an L attribute for every current
                                        // language, empty when the row has no font for it.
                                        foreach (string strLCID in _dbConnect.LCIDs)
                                        {
                                            xmlClass.SetAttribute("L" + strLCID, row["L" + strLCID].ToString());
                                        }
                                        xmlNode.AppendChild(xmlClass);
                                    }
                                }
                                _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses", null);
                            }
                            catch (Exception e)
                            {
                                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses", false);
                                elements.RejectChanges();
                                break;
                            }
                            _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses", true);
                        }
                        break;
                    case NodeTypes.LanguagesNode:
                        if (changes != null)
                        {
                            _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages");
                            try
                            {
                                for (int i = 0; i < elements.Rows.Count; i++)
                                {
                                    DataRow row = elements.Rows[i];
                                    if (row.RowState == DataRowState.Deleted)
                                    {
                                        string strLCIDToDelete = row["LCID", DataRowVersion.Original].ToString();
                                        // The default language cannot be deleted; its row is
                                        // restored with RejectChanges and the XML stays unchanged.
                                        if (strLCIDToDelete == _dbConnect.DefaultLanguageLCID)
                                        {
                                            row.RejectChanges();
                                        }
                                        else
                                        {
                                            string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages/child::Language[@LCID='" + strLCIDToDelete + "']";
                                            _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager).DeleteSelf();
                                            // Deleting a language also removes its L attribute
                                            // from every font class and drops its document from
                                            // LanguageDataBases.
                                            XPathNodeIterator iterAttribute = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass", _dbConnect.NamespaceManager);
                                            while (iterAttribute.MoveNext())
                                            {
                                                if (iterAttribute.Current.MoveToAttribute("L" + row["LCID", DataRowVersion.Original].ToString(), ""))
                                                {
                                                    // DeleteSelf on an attribute leaves the navigator on
                                                    // its owner element, so the iterator continues with
                                                    // the next FontClass.
                                                    iterAttribute.Current.DeleteSelf();
                                                }
                                            }
                                            _dbConnect.XmlDBManger.LanguageDataBases.Remove(row["LCID", DataRowVersion.Original].ToString());
                                        }
                                    }
                                    else if (row.RowState == DataRowState.Modified)
                                    {
                                        // The Language element is found by its Original LCID,
                                        // since the LCID itself may have changed.
                                        string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages/child::Language[@LCID='" + row["LCID", DataRowVersion.Original]?.ToString() + "']";
                                        XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                                        if (navigator.MoveToAttribute("LCID", ""))
                                        {
                                            navigator.SetValue(row["LCID"].ToString());
                                            navigator.MoveToParent();
                                        }
                                        if (navigator.MoveToAttribute("Name", ""))
                                        {
                                            navigator.SetValue(row["Name"].ToString());
                                            navigator.MoveToParent();
                                        }
                                        // Each font class moves its value from the old L attribute
                                        // to one for the new LCID; when there is no old attribute,
                                        // the new one starts empty. Example: changing LCID 7 to 9
                                        // turns L7="X" into L9="X". After DeleteSelf the navigator
                                        // is back on the element, where CreateAttribute adds the
                                        // new attribute.
                                        XPathNodeIterator iterAttribute = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass", _dbConnect.NamespaceManager);
                                        while (iterAttribute.MoveNext())
                                        {
                                            string strValue = "";
                                            if (iterAttribute.Current.MoveToAttribute("L" + row["LCID", DataRowVersion.Original].ToString(), ""))
                                            {
                                                strValue = iterAttribute.Current.Value;
                                                iterAttribute.Current.DeleteSelf();
                                            }
                                            iterAttribute.Current.CreateAttribute("", "L" + row["LCID"].ToString(), "", strValue);
                                        }
                                        // The language document held under the old LCID is
                                        // removed, and one for the new LCID is opened.
                                        _dbConnect.XmlDBManger.LanguageDataBases.Remove(row["LCID", DataRowVersion.Original].ToString());
                                        _dbConnect.XmlDBManger.OpenLanguageDatabase(row["LCID"].ToString());
                                    }
                                    else if (row.RowState == DataRowState.Added)
                                    {
                                        // A new language gets its Language element, an empty L
                                        // attribute on every font class, and its own opened
                                        // language document.
                                        string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages";
                                        XmlNode xmlNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);

                                        XmlElement xmlLanguage = _dbConnect.ProjectDB.CreateElement("Language", _dbConnect.NameSpace);
                                        xmlLanguage.SetAttribute("LCID", row["LCID"].ToString());
                                        xmlLanguage.SetAttribute("Name", row["Name"].ToString());
                                        xmlNode.AppendChild(xmlLanguage);

                                        XPathNodeIterator iterAttribute = _dbConnect.ProjectDB.CreateNavigator().Select("/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses/child::FontClass", _dbConnect.NamespaceManager);
                                        while (iterAttribute.MoveNext())
                                        {
                                            iterAttribute.Current.CreateAttribute("", "L" + row["LCID"].ToString(), "", "");
                                        }
                                        _dbConnect.XmlDBManger.OpenLanguageDatabase(row["LCID"].ToString());
                                    }
                                }
                                _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages", null);
                            }
                            catch (Exception e)
                            {
                                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages", false);
                                elements.RejectChanges();
                                break;
                            }
                            _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages", true);
                        }
                        break;
                    case NodeTypes.ConfigurationNode:
                    case NodeTypes.TextGroupsNode:
                    case NodeTypes.RootNode:
                        break;
                }
                // Accepting clears the row states for every node type, including after a rollback,
                // so the same edits are never applied twice.
                elements.AcceptChanges();
            }
        }

        /// <summary>
        /// Kept for each modified text row in SetElements. It holds the row with the new Name, the
        /// navigator on the project document's element, and navigators on each language document's
        /// element. With these, the renames can be applied after every row has been found.
        /// </summary>
        private class DataRowTextModifiedInfo
        {
            public DataRow DefinitionRow;
            public XPathNavigator DefinitionTextNavigator;
            public List<XPathNavigator> DefinitionLanguageNavigators = new List<XPathNavigator>();

            public DataRowTextModifiedInfo(XPathNavigator definitionTextNavigator, DataRow definitionRow)
            {
                this.DefinitionTextNavigator = definitionTextNavigator;
                DefinitionRow = definitionRow;
            }
        }
    }
}
