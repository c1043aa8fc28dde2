/*
 * Maps the user-security part of an XML project document onto a tree of nodes and editable tables,
 * and writes edits back. InitializeGroups builds the tree once under the root: a configuration
 * node, a user-groups node with one child per UserGroup element, a rights node only in Right
 * authorization mode, and a locked-passwords node. AddNode, RemoveNode and SetParameter call it
 * first if it has not run yet. The Get methods read XPath selections into EditorTable objects, and
 * the matching Set methods write changed rows back. Multi-step writes sit between BeginTransaction
 * and EndTransaction calls, which end with false on any exception. Group, user and rights edits
 * keep Checksum attributes current through CryptString, and the shared actAuthorizationMode field
 * decides group node types and whether the rights node exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// Security-system provider built on SystemBase. The node tree under _systemRoot and the XML in
    /// _dbConnect.ProjectDB are changed together: each method that alters one also alters the other
    /// inside the same try block, and raises the base class node events for what changed.
    /// </summary>
    class SecuritySystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node. Top-level nodes pass it as their last constructor argument, while
        /// user-group nodes pass "UserGroups" in that place.
        /// </summary>
        private const string ROOTNODE_KEY = "MainSecurity";
        /// <summary>
        /// Source of the project document, the per-language text documents, the namespace data and
        /// the transaction calls used by every method here.
        /// </summary>
        DBConnectXML _dbConnect;
        /// <summary>
        /// Counter appended to "UserGroup" to build tree keys. It only grows, so keys stay distinct
        /// after groups are removed or renamed. The first group read gets key "UserGroup0" and the
        /// next "UserGroup1".
        /// </summary>
        int _userGroupID;
        /// <summary>
        /// Authorization mode in effect. InitializeGroups reads it from the settings node,
        /// GetParameter refreshes it whenever the configuration node is loaded, and SetParameter
        /// updates it after a mode switch. It picks the user-group node type, whether the Rights
        /// node exists, and the property object type name for group tables.
        /// </summary>
        AuthorizationModes actAuthorizationMode;
        /// <summary>
        /// Map from attribute name to type, passed to XMLHelper.ReadParameters for UserGroup
        /// elements. GetUserGroups fills it, so GetUserGroupNode needs GetUserGroups, reached
        /// through InitializeGroups, to have run first.
        /// </summary>
        Hashtable _specialUserGroupNodeTypes;

        /// <summary>
        /// Only creates the resource helper for the project's LCID and the root node. The subtree
        /// below the root is built later by InitializeGroups.
        /// </summary>
        public SecuritySystem(DBConnectXML dbConnect)
        {
            _dbConnect = dbConnect;
            _resTexts = new ResourceHelper("Resources.Security", _dbConnect.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = "UserSystem closed";
            _systemRoot.SymbolSelected = "UserSystem open";

        }

        /// <summary>
        /// Fixed system type passed to every node and every event created in this class.
        /// </summary>
        public override SystemTypes SystemType
        {
            get { return SystemTypes.UserSystem; }
        }

        /// <summary>
        /// Builds the subtree once; the _initialized flag makes repeat calls return at once. The
        /// configuration node is read first because the authorization mode it yields is needed
        /// twice: GetUserGroups uses it for the group node types, and the check further down uses
        /// it to decide whether a Rights node is added.
        /// </summary>
        public override void InitializeGroups()
        {
            if (_initialized)
                return;

            //---------------------------------------------------------------------------------------------
            Node configNode = new Node(SystemType, NodeTypes.SecuritySystemConfiguration, _resTexts.GetText("DefinitionNode.Configuration"), "SecuritySystemConfiguration", ROOTNODE_KEY);
            configNode.Symbol = "UserConfiguration";
            configNode.Functions = EditFunctions.SaveChanges;
            string xpath = "/child::MelveLorProjectFile/child::UserSystem/child::Settings";
            XmlNode cfg = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);
            // AuthorizationMode is mapped to int so the stored parameter is a boxed int. The cast
            // to AuthorizationModes a few lines below is an unboxing cast, and an unboxing cast to
            // an enum needs a boxed value of the enum's underlying type.
            Hashtable nodeTypes = new Hashtable();
            nodeTypes.Add("AuthorizationMode", typeof(int));
            XMLHelper.ReadParameters(configNode.DBParameters, cfg.CreateNavigator(), nodeTypes);

            _systemRoot.AddSubNode(configNode);
            actAuthorizationMode = (AuthorizationModes) configNode.DBParameters["AuthorizationMode"].Value;
            //---------------------------------------------------------------------------------------------

            Node userGroupsNode = new Node(SystemType, NodeTypes.UserGroups, _resTexts.GetText("DefinitionNode.UserGroups"), "UserGroups", ROOTNODE_KEY);
            userGroupsNode.Symbol = "UserGroups closed";
            userGroupsNode.SymbolSelected = "UserGroups open";
            userGroupsNode.Functions = EditFunctions.CreateGroupAndElements;
            _systemRoot.AddSubNode(userGroupsNode);
            GetUserGroups();

            // The Rights node exists only in Right mode. SetParameter later adds or removes it
            // when the stored mode changes.
            if (actAuthorizationMode == AuthorizationModes.Right)
            {
                Node rightsNode = new Node(SystemType, NodeTypes.Rights, _resTexts.GetText("DefinitionNode.Rights"), "Rights", ROOTNODE_KEY);
                rightsNode.Symbol = "UserRights closed";
                rightsNode.SymbolSelected = "UserRights open";
                _systemRoot.AddSubNode(rightsNode);
            }

            // Added last. _initialized is set only after every node has been added to the root.
            Node badPasswordsNode = new Node(SystemType, NodeTypes.LockedPasswords, _resTexts.GetText("DefinitionNode.LockedPasswords"), "LockedPasswords", ROOTNODE_KEY);
            badPasswordsNode.Symbol = "UserForbiddenPasswords";
            _systemRoot.AddSubNode(badPasswordsNode);
            _initialized = true;
        }

        /// <summary>
        /// Collects the display texts for groups, the list of right names and the attribute type
        /// map. It then adds one tree node per UserGroup element, in document order.
        /// </summary>
        private void GetUserGroups()
        {
            // The project document and the default-language document are queried with the same
            // path. The loop pairs their Text elements by position and stops at the end of the
            // shorter list. The key and the Params come from the project document, and the Text
            // comes from the language document. A name that occurs twice throws from
            // Dictionary.Add.
            string nodeTextsXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']/child::Texts/child::Text";
            XPathNodeIterator defaultGroupIter = _dbConnect.ProjectDB.CreateNavigator().Select(nodeTextsXPath);
            XPathNodeIterator actLanguageGroupIter = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].CreateNavigator().Select(nodeTextsXPath);

            Dictionary<string, TextEntry> userGroupTexts = new Dictionary<string, TextEntry>();
            while (defaultGroupIter.MoveNext() && actLanguageGroupIter.MoveNext()) 
            {
                string name = defaultGroupIter.Current.GetAttribute("Name", "");
                string defaultName = actLanguageGroupIter.Current.GetAttribute("Name", "");
                TextEntry ti = new TextEntry();
                ti.Text = actLanguageGroupIter.Current.GetAttribute("Text", "");
                ti.ParamNames = defaultGroupIter.Current.GetAttribute("Params", "");
                userGroupTexts.Add(name, ti);
            }

            // Every right name is gathered so each group node can list all rights, whether
            // connected or not.
            string rightNodeXPath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
            XPathNodeIterator rightIter = _dbConnect.ProjectDB.CreateNavigator().Select(rightNodeXPath, _dbConnect.NamespaceManager);
            ArrayList rights = new ArrayList();
            while (rightIter.MoveNext()) 
            {
                rights.Add(rightIter.Current.GetAttribute("Name", ""));
            }

            // Recreated on each call. The attributes named here are read as int or bool, the same
            // types GetParameter and GetSubGroups use for UserGroup elements.
            _specialUserGroupNodeTypes = new Hashtable();
            _specialUserGroupNodeTypes.Add("AutoLogOffTime", typeof(int));
            _specialUserGroupNodeTypes.Add("PermitDelete", typeof(bool));
            _specialUserGroupNodeTypes.Add("RenewPassword", typeof(int));
            _specialUserGroupNodeTypes.Add("InvalidateAfterFailedLogOns", typeof(int));
            _specialUserGroupNodeTypes.Add("Level", typeof(int));

            string userGroupNodesXPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup";
            XPathNodeIterator userGroupIter = _dbConnect.ProjectDB.CreateNavigator().Select(userGroupNodesXPath, _dbConnect.NamespaceManager);
            // The Right-mode test is evaluated for each group, but it uses the single mode read
            // from configuration, so all groups get the same node type.
            while (userGroupIter.MoveNext())
            {
                _systemRoot.AddSubNode(GetUserGroupNode(userGroupIter.Current, userGroupTexts, (actAuthorizationMode == AuthorizationModes.Right), rights));
            }
        }

        /// <summary>
        /// Builds the tree node for one UserGroup element. Its DBParameters hold the element's
        /// attributes without Checksum. They also hold the language text and parameter names from
        /// userGroupTexts, which are empty strings when the name is absent. Finally they hold a
        /// Rights connection set with one entry per name in rights, marked connected when the
        /// group's Rights child lists that name. AddNode calls this with an empty dictionary, so
        /// new groups start with empty texts.
        /// </summary>
        private Node GetUserGroupNode(XPathNavigator userGroup, Dictionary<string, TextEntry> userGroupTexts, Boolean rightOrientated, ArrayList rights) 
        {
            string name = userGroup.GetAttribute("Name", "");
            string rootKey = "UserGroup" + _userGroupID++;
            Node node = new Node(SystemType, rightOrientated ? NodeTypes.UserGroupRightOriented : NodeTypes.UserGroupLevelOriented, name, rootKey, "UserGroups");
            node.Symbol = "UserGroup";
            node.Functions = EditFunctions.SaveChanges | EditFunctions.DeleteGroupAndElements;
            node.DBParameters.Add("Rights",new DBParameter(new GroupToElementsConnections()));

            //Parameters und deren TranslationBase angeben, dann muss Resource nicht entlang der Hierarchie gesucht werden
            node.DBParameters.TranslationBaseName = "UserGroup.Parameter";
            
            // Parameter finden
            XMLHelper.ReadParameters(node.DBParameters, userGroup, _specialUserGroupNodeTypes);

            // Checksum is dropped from the node's parameters. It is recomputed from name, level
            // and rights whenever those are written, so it never travels through the node.
            node.DBParameters.Remove("Checksum");

            string l = "";
            string pn = "";
            // Groups without a text entry still get LanguageText and ParamNames parameters, set to
            // empty strings.
            if (userGroupTexts.ContainsKey(name)) 
            {
                l = userGroupTexts[name].Text;
                pn = userGroupTexts[name].ParamNames;
            }
            node.DBParameters.Add("LanguageText",new DBParameter(l));
            node.DBParameters.Add("ParamNames", new DBParameter(pn));

            //Es müssen alle Rights in der Liste angezeigt werden, auch wenn keine Verbindung
            //besteht !
            foreach (string right in rights) 
            {
                // For each right, the navigator steps into the group's Rights child, scans its
                // Right children by Name, and steps back with MoveToParent. This leaves the same
                // navigator on the group again for the next right. A group without a Rights child
                // leaves every right unconnected. Example: with rights A, B and C, and a group
                // that lists only B, the connections are A=false, B=true, C=false.
                bool connected = false;
                if (userGroup.MoveToChild("Rights", _dbConnect.NameSpace))
                {
                    XPathNodeIterator iter = userGroup.SelectChildren("Right", _dbConnect.NameSpace);
                    while (iter.MoveNext())
                    {
                        if (iter.Current.GetAttribute("Name", "") == right)
                        {
                            connected = true;
                            break;
                        }
                    }
                    userGroup.MoveToParent();
                }
                ((GroupToElementsConnections)node.DBParameters["Rights"].Value).AddConnection(right, 0, connected);
            }

            return node;
        }

        /// <summary>
        /// Creates a new user group when parentkey names the UserGroups node. Any other parent
        /// returns null without touching the document. The group element, its default text and one
        /// text copy per language document are added inside two transactions, validated, and then
        /// turned into a tree node. Any exception ends both transactions with false and returns
        /// null.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            // Prüfen, ob initialisiert wurde
            if (!_initialized)
                InitializeGroups();

            Node node = null;
            // The parent is looked up by key in FlatNodes. Only its NodeType decides whether
            // anything is created.
            Node parentNode = _systemRoot.FlatNodes[parentkey];

            string definitionXPath = null;
            string textXPath = null;
            if (parentNode.NodeType == NodeTypes.UserGroups)
            {
                definitionXPath = "/child::MelveLorProjectFile/child::UserSystem";
                textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']";
                // Both document parts touched below are opened as transactions, and both exit
                // paths end both of them.
                _dbConnect.BeginTransaction(definitionXPath);
                _dbConnect.BeginTransaction(textXPath);

                try
                {
                    // Called with the UserSystem path and "UserGroups" before the container at
                    // UserSystem/UserGroups is selected and appended to.
                    _dbConnect.GgfCreateNode(definitionXPath, "UserGroups");

                    // A new name is derived from the localized "UserGroup.New" text and the
                    // existing children of UserGroups.
                    string newName = _dbConnect.CreateNewGroupName(_resTexts.GetText("UserGroup.New"), definitionXPath + "/child::UserGroups");
                    XmlElement gNode = _dbConnect.ProjectDB.CreateElement("UserGroup", _dbConnect.NameSpace);
                    gNode.SetAttribute("Name", newName);
                    // The initial checksum is CryptString of the name followed by "0". This
                    // matches the Name + Level + rights string that SetParameter and
                    // UpdateUserGroupChecksums build, taken as level "0" with no rights. Example:
                    // the name "Group1" gives CryptString("Group10").
                    gNode.SetAttribute("Checksum", CryptString(newName + 0.ToString()).ToString());
                    _dbConnect.ProjectDB.SelectSingleNode(definitionXPath + "/child::UserGroups", _dbConnect.NamespaceManager).AppendChild(gNode);

                    _dbConnect.GgfCreateNode(textXPath, "Texts");
                    // A Text element named after the group goes under Texts in the project
                    // document. A deep imported copy goes into every language document, so a
                    // lookup by name finds it in each of them.
                    XmlElement newGroupText = _dbConnect.ProjectDB.CreateElement("Text", _dbConnect.NameSpace);
                    newGroupText.SetAttribute("Name", newName);
                    _dbConnect.ProjectDB.SelectSingleNode(textXPath + "/child::Texts", _dbConnect.NamespaceManager).AppendChild(newGroupText);
                    //Added to all LanguageDatabases
                    foreach (XmlDocument typeDoc in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        // ImportNode makes a copy owned by typeDoc. A node created by ProjectDB
                        // cannot be appended to another XmlDocument directly.
                        typeDoc.SelectSingleNode(textXPath + "/child::Texts", _dbConnect.NamespaceManager).AppendChild(typeDoc.ImportNode(newGroupText, true));
                    }

                    // The definition path and the text path are validated together, after both
                    // parts are written and before the default text is set.
                    _dbConnect.XmlDBManger.ValidateSubNode(definitionXPath, textXPath);

                    // The default text of the new group is its own name, with no parameter names.
                    _dbConnect.SetDefaultText(textXPath + "/child::Texts/child::Text[@Name='" + newName + "']",
                                              textXPath + "/child::Texts",
                                              newName,
                                              "");

                    // Rights are read again here rather than cached, so a group added after rights
                    // edits lists the current set.
                    string rightXPath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
                    XPathNodeIterator rightIter = _dbConnect.ProjectDB.CreateNavigator().Select(rightXPath, _dbConnect.NamespaceManager);
                    ArrayList rights = new ArrayList();
                    while (rightIter.MoveNext())
                    {
                        rights.Add(rightIter.Current.GetAttribute("Name", ""));
                    }

                    // The mode is taken from the configuration node's AuthorizationMode parameter
                    // rather than from actAuthorizationMode.
                    bool rightOriented = ((AuthorizationModes)_systemRoot.FlatNodes["SecuritySystemConfiguration"].DBParameters["AuthorizationMode"].Value == AuthorizationModes.Right);
                    // The new element's navigator and an empty text map give a node with empty
                    // LanguageText and ParamNames, and with every right unconnected.
                    node = GetUserGroupNode(gNode.CreateNavigator(), new Dictionary<string, TextEntry>(), rightOriented, rights);
                    _systemRoot.AddSubNode(node);
                }
                catch (Exception)
                {
                    _dbConnect.EndTransaction(definitionXPath, false);
                    _dbConnect.EndTransaction(textXPath, false);
                    return null;
                }
                // The transactions end with true only after the tree node has been added.
                _dbConnect.EndTransaction(definitionXPath, true);
                _dbConnect.EndTransaction(textXPath, true);
            }
            return node;
        }

        /// <summary>
        /// Only user-group nodes can be removed; every other key returns false. This path passes
        /// false for withEvent, so unlike removal through SetSubGroups it raises no before-delete
        /// event.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            // Prüfen, ob initialisiert wurde
            if (!_initialized)
                InitializeGroups();

            Node node = _systemRoot.FlatNodes[key];
            NodeTypes nodeType = node.NodeType;
            if (nodeType == NodeTypes.UserGroupRightOriented || nodeType == NodeTypes.UserGroupLevelOriented)
                return RemoveUserGroup(node, false);

            return false;
        }

        /// <summary>
        /// Deletes a group's definition element, its default text and its text in each language
        /// document, each found by Name. It then validates, raises OnBeforeNodeDeleted if asked,
        /// and removes the tree node. A null node returns false. The transactions cover the whole
        /// UserSystem and TextSystem parts. On any exception both end with false, the node's
        /// pending changes are rejected, and false is returned.
        /// </summary>
        private bool RemoveUserGroup(Node userGroupNode, bool withEvent)
        {
            if (userGroupNode != null)
            {
                // The Name parameter is spliced into the XPath predicate. When no element matches,
                // SelectSingleNode gives null and that deletion is skipped.
                string definitionXPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup[@Name='" +
                    userGroupNode.DBParameters["Name"].Value + "']";
                string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']/child::Texts/child::Text[@Name='" +
                    userGroupNode.DBParameters["Name"].Value + "']";

                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::UserSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                try
                {
                    XPathNavigator xPathNode = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(definitionXPath, _dbConnect.NamespaceManager);
                    // ----------------------------------------------------------
                    // Wenn Falsches Attribut gesucht wird, gibt es keinen Fehler,
                    // der Knoten wird aber nicht gelöscht !
                    // ----------------------------------------------------------
                    if (xPathNode != null)
                        xPathNode.DeleteSelf();

                    xPathNode = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(textXPath, _dbConnect.NamespaceManager);
                    if (xPathNode != null)
                        xPathNode.DeleteSelf();

                    // A language document may or may not contain the text. When it is absent, the
                    // deletion is simply skipped.
                    foreach (XmlDocument typeDoc in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        xPathNode = typeDoc.CreateNavigator().SelectSingleNode(textXPath, _dbConnect.NamespaceManager);
                        if (xPathNode != null)
                            xPathNode.DeleteSelf();
                    }
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::UserSystem", "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");
                    // The event is raised before the tree node is removed, while its key still
                    // resolves in the tree.
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, userGroupNode.Key));

                    _systemRoot.RemoveSubNode(userGroupNode.Key);
                }
                catch (Exception)
                {
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::UserSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    userGroupNode.RejectChanges();
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::UserSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
                return true;

            }
            return false;
        }

		/// <summary>
		/// Returns null for any node that is not a user group. Otherwise it builds a
		/// UserEditorTable from the global User complex type plus a Password column. It then loads
		/// every User of every group in the project and tags each row with its owning group's Name.
		/// The DefaultView row filter limits what is shown to this group, while the table itself
		/// still holds all users.
		/// </summary>
		private EditorTable GetUsers(Node userGroupNode) 
        {
            if (userGroupNode.NodeType == NodeTypes.UserGroupLevelOriented ||
                userGroupNode.NodeType == NodeTypes.UserGroupRightOriented) 
            {
                // Password is listed as string in the type map handed to
                // CreateEditorTableFromGlobalComplexType.
                Hashtable data = new Hashtable();
                data.Add("Password", typeof(string));

                UserEditorTable editorTable = new UserEditorTable();
                editorTable.TemplateName = _resTexts.GetText("User.New");
                editorTable = (UserEditorTable)_dbConnect.CreateEditorTableFromGlobalComplexType("User", editorTable, data);
                // The table holds the users of every group, so the uniqueness of Name and FullName
                // applies across the whole project, not per group.
                editorTable.Columns["Name"].Unique = true;
                editorTable.Columns["FullName"].Unique = true;
                editorTable.Columns["Code"].DefaultValue = "";
                // PasswordCrypt starts empty. SetElements uses a non-empty value in it in
                // preference to hashing Password.
                editorTable.Columns.Add(new DataColumn("PasswordCrypt", typeof(string)));
                editorTable.Columns["PasswordCrypt"].DefaultValue = "";
                editorTable.Columns.Add("UserGroup", typeof(string));
                // Rows added through the editor default to this group's name.
                editorTable.Columns["UserGroup"].DefaultValue = userGroupNode.DBParameters["Name"].Value;

                string xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup/child::Users/child::User";
                foreach (XmlNode xmlNode in _dbConnect.ProjectDB.SelectNodes(xpath, _dbConnect.NamespaceManager))
                {
                    // Each User sits inside Users inside UserGroup, so two ParentNode steps reach
                    // the group element whose Name tags the row.
                    string userGroup = xmlNode.ParentNode.ParentNode.Attributes["Name"].Value;
                    DataRow newRow = editorTable.NewRow();
                    newRow["UserGroup"] = userGroup;
                    newRow["Name"] = xmlNode.Attributes["Name"].Value;
                    newRow["Fullname"] = xmlNode.Attributes["Fullname"].Value;
                    newRow["Code"] = xmlNode.Attributes["Code"].Value;
                    newRow["Checksum"] = xmlNode.Attributes["Checksum"].Value;
                    newRow["Password"] = xmlNode.Attributes["Password"].Value;
                    newRow["State"] = xmlNode.Attributes["State"].Value;
                    newRow["Cmt"] = xmlNode.Attributes["Cmt"].Value;
                    editorTable.Rows.Add(newRow);
                }

                // The rows are accepted so they start Unchanged, and a later GetChanges reports
                // only the user's edits.
                editorTable.AcceptChanges();
                editorTable.DefaultView.RowFilter = "UserGroup = '" + userGroupNode.DBParameters["Name"].Value + "'";
				editorTable.Initialized = true;

                return editorTable;
            }
            return null;
		}

		/// <summary>
		/// Returns null unless the node is the Rights node. It loads every Right with its texts,
		/// makes Name unique, and adds a Groups column. Each right's Groups value is a connection
		/// set with one entry per UserGroup, marked connected when that group's Rights child lists
		/// the right by name. Example: for groups G1 and G2 where only G2 lists right R, R's row
		/// holds G1=false and G2=true.
		/// </summary>
		private EditorTable GetRights(Node rightsNode) 
        {
            
            if (rightsNode.NodeType == NodeTypes.Rights) 
            {

                RightsEditorTable editorTable = new RightsEditorTable();
                string defXPath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
                string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='Rights']/child::Texts/child::Text";
                EditorTable rights = _dbConnect.GetFilledEditorTableFromXPath("Right", defXPath, null, editorTable, textXPath);
                rights.Columns["Name"].Unique = true;
                rights.Columns.Add("Groups", typeof(GroupToElementsConnections));  // Connections !!

                string xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup";
                XPathNodeIterator iter = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);

                foreach (DataRow row in rights.Rows)
                {
                    row["Groups"] = new GroupToElementsConnections();
                    GroupToElementsConnections connections = (GroupToElementsConnections)row["Groups"];

                    foreach (XPathNavigator group in iter) 
                    {
                        bool isConnected = false;
                        // MoveToChild and MoveToParent are paired so the group navigator is back
                        // on the UserGroup before its Name attribute is read for the connection.
                        if (group.MoveToChild("Rights", _dbConnect.NameSpace)) 
                        {
                            XPathNodeIterator subIter = group.SelectChildren("Right", _dbConnect.NameSpace);
                            while (subIter.MoveNext()) 
                            {
                                if ((string)row["Name"] == subIter.Current.GetAttribute("Name", "")) 
                                {
                                    isConnected = true;
                                    break;
                                }
                            }
                            group.MoveToParent();
                        }
                        connections.AddConnection(group.GetAttribute("Name", ""), 0, isConnected);
                    }
                }
                rights.AcceptChanges();
                return rights;
            }
            return null;
		}

		/// <summary>
		/// Loads every BadPassWord entry into a table with a unique Name column. Any other node
		/// type gives null.
		/// </summary>
		private EditorTable GetBadPasswords(Node lockedPasswordsNode) 
        {
            
            if (lockedPasswordsNode.NodeType == NodeTypes.LockedPasswords) 
            {
                string xpath = "/child::MelveLorProjectFile/child::UserSystem/child::BadPassWords/child::BadPassWord";
                EditorTable badPasswords = _dbConnect.GetFilledEditorTableFromXPath("BadPassWord", xpath);
                badPasswords.Columns["Name"].Unique = true;
                return badPasswords;
            }
            return null;
		}

		/// <summary>
		/// Turns a string into a 32-bit integer that is used for Checksum attributes and stored
		/// passwords. It loops over the UTF-16 byte array of s and spreads the bytes over three
		/// accumulators, crp_val[0..2], with multipliers cycling through the five factors. It folds
		/// each byte's set-bit count times crp_val[0] into crp_val[3]. All four accumulators stay
		/// in 0..255 through % 256. The empty string leaves every accumulator at zero and gives 0.
		/// </summary>
		private int CryptString(string s) 
        {

			int[] asc_faktor = new int[] {7, 11, 13, 17, 19};

			int[] crp_val = new int[4];
			byte[] byte_str = Encoding.Unicode.GetBytes(s);
			int idx1 = 0;
			int idx2 = 0;
			for (int i = 0; i < byte_str.GetUpperBound(0); i++) 
            {
				// idx1 cycles 0, 1, 2 and idx2 cycles 0 to 4, so the byte at index i goes to
				// accumulator i % 3 with factor asc_faktor[i % 5]. Example: byte 65 at index 0
				// adds 65 * 7 = 455, and 455 % 256 = 199 lands in crp_val[0].
				crp_val[idx1] = (crp_val[idx1] + byte_str[i] * asc_faktor[idx2]) % 256;
				// Continuing the example: csum(65) is 2, because 65 is binary 1000001. So
				// crp_val[3] gains 2 * 199 = 398, and 398 % 256 = 142.
				crp_val[3] = (crp_val[3] + csum(byte_str[i]) * crp_val[0]) % 256;
				idx1 = (idx1 + 1) % 3;
				idx2 = (idx2 + 1) % 5;
			}
			int crp_str = 0;
			// Bit i of the result is bit i / 4 of crp_val[i % 4]. Each pass takes the low bit of
			// one accumulator, places it at position i, and shifts that accumulator right.
			// Example: {1,0,0,0} gives 1, {0,1,0,0} gives 2, and {2,0,0,0} gives 16. Bit 31 comes
			// from bit 7 of crp_val[3], so the int is negative whenever crp_val[3] is 128 or more.
			for (int i = 0; i < 32; i++) 
            {
				crp_str = crp_str + ((int)((crp_val[i % 4] & 1) << ((i % 32))));
				crp_val[i % 4] = crp_val[i % 4] >> 1;
			}
			return crp_str;
		}

		/// <summary>
		/// Counts the set bits of a byte by testing the low bit and shifting, eight times. Example:
		/// 11, binary 1011, gives 3; 0 gives 0; 255 gives 8.
		/// </summary>
		private int csum(byte bt) 
        {
			int re = 0;
			for (int i = 0; i < 8; i++) 
            {
				if ((bt & 1) != 0) 
                {
					re = re + 1;
				}
				bt = (byte) (bt >> 1);
			}
			return re;
		}

		/// <summary>
		/// Describes the columns the editor offers for a node type. The configuration node gets its
		/// settings entries and enumerations, and both user-group types share one list. CodePage,
		/// UserGroups, Rights and LockedPasswords get an empty dictionary. Entries made with
		/// AddVisibleConfigurationEntry and then set to Visible = false stay listed but are hidden.
		/// </summary>
		private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
        {
            
            ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
            ConfigurationEntry configEntry;

            switch (nodeType)
            {
                case NodeTypes.SecuritySystemConfiguration:

                    // DCUseAllGroups offers values 0 and 1, captioned from resource keys ending in
                    // EnumValue.0 and EnumValue.1.
                    configEntry = config.AddVisibleConfigurationEntry("DCUseAllGroups", FieldType.Enumeration);
                    for (int index = 0; index < 2; index++)
                    {
                        configEntry.EnumerationValues.Add(new EnumerationValue(index, _resTexts.GetText("ConfigurationNode.Parameter.DomainUserAdminstrationCheckUser.EnumValue." + index)));
                    }
                    configEntry = config.AddVisibleConfigurationEntry("AuthorizationMode", FieldType.Enumeration, "ConfigurationNode.Parameter.AuthorizationMode");
                    // AuthorizationMode lists the stored values 0 and 3. Value 3 is captioned with
                    // the resource suffix 1, so for the second choice the stored number and the
                    // text index differ.
                    configEntry.EnumerationValues.Add(new EnumerationValue(0, _resTexts.GetText("ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + 0)));
                    configEntry.EnumerationValues.Add(new EnumerationValue(3, _resTexts.GetText("ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + 1)));

                    configEntry = config.AddVisibleConfigurationEntry("Username_MinimumLength", FieldType.Decimal, "ConfigurationNode.Parameter.Username_MinimumLength");
                    configEntry = config.AddVisibleConfigurationEntry("Username_MaximumLength", FieldType.Decimal, "ConfigurationNode.Parameter.Username_MaximumLength");
                    configEntry = config.AddVisibleConfigurationEntry("Password_AgingCount", FieldType.Decimal, "ConfigurationNode.Parameter.Password_AgingCount");
                    configEntry = config.AddVisibleConfigurationEntry("Password_AgingTime", FieldType.Decimal, "ConfigurationNode.Parameter.Password_AgingTime");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MinimumLength", FieldType.Decimal, "ConfigurationNode.Parameter.Password_MinimumLength");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MaximumLength", FieldType.Decimal, "ConfigurationNode.Parameter.Password_MaximumLength");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MinimumDifferentChars", FieldType.Decimal, "ConfigurationNode.Parameter.Password_MinimumDifferentChars");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MinimumDiffCharsToPriorPW", FieldType.Decimal, "ConfigurationNode.Parameter.Password_MinimumDiffCharsToPriorPW");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MaximumSubsequentEqualChars", FieldType.Decimal, "ConfigurationNode.Parameter.Password_MaximumSubsequentEqualChars");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MustContainLetters", FieldType.Boolean, "ConfigurationNode.Parameter.Password_MustContainLetters");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MustContainDigits", FieldType.Boolean, "ConfigurationNode.Parameter.Password_MustContainDigits");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MustContainSpecialCharacters", FieldType.Boolean, "ConfigurationNode.Parameter.Password_MustContainSpecialCharacters");
                    configEntry = config.AddVisibleConfigurationEntry("Password_MustContainUpperandLowerCase", FieldType.Boolean, "ConfigurationNode.Parameter.Password_MustContainUpperandLowerCase");
                    configEntry = config.AddVisibleConfigurationEntry("Password_UserNameUnequalPassword", FieldType.Boolean, "ConfigurationNode.Parameter.Password_UserNameUnequalPassword");

                    // System offers values 0 to 4, each captioned from its own AdminSystem
                    // EnumValue resource.
                    configEntry = config.AddVisibleConfigurationEntry("System", FieldType.Enumeration);
                    for (int index = 0; index < 5; index++)
                    {
                        configEntry.EnumerationValues.Add(new EnumerationValue(index, _resTexts.GetText("ConfigurationNode.Parameter.AdminSystem.EnumValue." + index)));
                    }
                    break;
                case NodeTypes.UserGroupLevelOriented:
                case NodeTypes.UserGroupRightOriented:
                    // UniqueDataRow, ParamNames and Checksum are invisible entries. SetSubGroups
                    // still copies ParamNames from edited rows, because it tests for that name
                    // explicitly.
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    config.AddInvisibleConfigurationEntry("ParamNames", "UserGroup.Parameter.ParamNames");
                    config.AddInvisibleConfigurationEntry("Checksum");

                    // Rights and Level are registered and then hidden in both group types. Because
                    // they are hidden, SetSubGroups copies them from an edited row only when their
                    // ClipboardName is set.
                    configEntry = config.AddVisibleConfigurationEntry("Rights", FieldType.StringCSV, "UserGroup.Parameter.Rights");
                    configEntry.Visible = false;

                    configEntry = config.AddVisibleConfigurationEntry("Level", FieldType.Decimal, "UserGroup.Parameter.Level");
                    configEntry.Visible = false;

                    // Name is frozen at column index 1 and receives its invalid-input list for the
                    // user system and the node type being described.
                    configEntry = config.AddVisibleConfigurationEntry("Name", FieldType.StringCSV, "UserGroup.Parameter.Name");
                    configEntry.FrozenColumnIndex = 1;
                    configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.StringCSV, SystemTypes.UserSystem, nodeType, false, configEntry.ClipboardName, -1);

                    config.AddVisibleConfigurationEntry("AutoLogOffTime", FieldType.Decimal, "UserGroup.Parameter.AutoLogOffTime");
                    config.AddVisibleConfigurationEntry("Cmt", FieldType.StringCSV, "UserGroup.Parameter.Comment");
                    config.AddVisibleConfigurationEntry("InvalidateAfterFailedLogOns", FieldType.Decimal, "UserGroup.Parameter.InvalidateAfterFailedLogOns");
                    config.AddVisibleConfigurationEntry("PermitDelete", FieldType.Boolean, "UserGroup.Parameter.PermitDelete");
                    config.AddVisibleConfigurationEntry("RenewPassword", FieldType.Decimal, "UserGroup.Parameter.RenewPassword");
                    config.AddVisibleConfigurationEntry("Text", FieldType.String, "UserGroup.Parameter.TextID");
                    config.AddVisibleConfigurationEntry("UserExclusionTime", FieldType.Decimal, "UserGroup.Parameter.UserExclusionTime");
                    config.AddVisibleConfigurationEntry("RenewPasswordHintTime", FieldType.Decimal, "UserGroup.Parameter.RenewPasswordHintTime");
                    config.AddVisibleConfigurationEntry("ExcludeInactiveUserTime", FieldType.Decimal, "UserGroup.Parameter.ExcludeInactiveUserTime");
                    config.AddVisibleConfigurationEntry("ProposeLastUserTime", FieldType.Decimal, "UserGroup.Parameter.ProposeLastUserTime");
                    config.AddVisibleConfigurationEntry("MinimumPasswordAge", FieldType.Decimal, "UserGroup.Parameter.MinimumPasswordAge");

                    break;
                case NodeTypes.CodePage:
                    break;
                case NodeTypes.UserGroups:
                    break;
                case NodeTypes.Rights:
                    break;
                case NodeTypes.LockedPasswords:
                    break;
            }
            return config;
		}

        /// <summary>
        /// Builds the one-row parameter table for the configuration node or for a user-group node.
        /// Any other node type, or a null node, gives null. Every table that is returned has
        /// ParentNode set to the node.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            EditorTable parameter = null;

            if (node!=null)
            {
                ConfigurationDictionary config = GetGroupsConfiguration(node.NodeType);
                switch (node.NodeType)
                {
                    case NodeTypes.CodePage:
                        break;
                    case NodeTypes.Rights:
                        break;
                    case NodeTypes.LockedPasswords:
						break;
                    case NodeTypes.SecuritySystemConfiguration:
                        parameter = GetSettingsEditorTable();
                        // Loading the configuration also refreshes actAuthorizationMode from the
                        // stored value, so the field matches the document whenever the
                        // configuration is shown.
                        actAuthorizationMode = (AuthorizationModes) parameter.Rows[0]["AuthorizationMode"];
                        parameter.Configuration = config;
                        parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SecuritySystemConfigurationNode";
                        parameter.Symbol = "UserConfiguration";
                        parameter.CaptionItems = _resTexts.GetText("Configuration.Caption");
                        parameter.AcceptChanges();
                        break;
					
                    case NodeTypes.UserGroupLevelOriented:
                    case NodeTypes.UserGroupRightOriented:
                        // A fresh table is filled from the UserGroup element found by the node's
                        // current Name. The code below relies on XMLHelper.ReadParameters having
                        // added the single row it reaches through Rows[0].
                        parameter = new EditorTable();
                        Hashtable nodeTypes = new Hashtable();
                        nodeTypes.Add("AutoLogOffTime", typeof(int));
                        nodeTypes.Add("PermitDelete", typeof(bool));
                        nodeTypes.Add("RenewPassword", typeof(int));
                        nodeTypes.Add("InvalidateAfterFailedLogOns", typeof(int));
                        nodeTypes.Add("Level", typeof(int));

                        string xpath = "/child::MelveLorProjectFile/child::UserSystem" +
                            String.Format("/child::UserGroups/child::UserGroup[@Name='{0}']", node.DBParameters["Name"].Value);
                        XPathNavigator xmlNode = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);

                        XMLHelper.ReadParameters(parameter, xmlNode, nodeTypes);

                        // Texte dazu holen !
						string txtXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem" +
							String.Format("/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']/child::Texts/child::Text[@Name='{0}']", node.DBParameters["Name"].Value);
                        string textID = null;
                        string paramNames = null;
                        // GetDefaultText returns the text and the parameter names of the group's
                        // Text element. They are placed in the Text and ParamNames columns added
                        // next.
                        _dbConnect.GetDefaultText(txtXPath, out textID, out paramNames);

                        parameter.Columns.Add("Text");
                        parameter.Columns.Add("ParamNames");
                        parameter.Rows[0]["Text"] = textID;
                        parameter.Rows[0]["ParamNames"] = paramNames;

                        parameter.Configuration = config;
                        // The property object type follows actAuthorizationMode, not the node's
                        // own type. After a mode switch SetParameter retags every group, so the
                        // two stay in agreement.
                        parameter.PropertyObjectTypeName = (actAuthorizationMode == AuthorizationModes.Level) ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupLevelNode" :
                                                                                                                "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupRightNode";
                        parameter.Symbol = "UserGroup";
                        parameter.Caption = _resTexts.GetText("UserGroups.Caption");
                        parameter.CaptionItems = _resTexts.GetText("UserGroup.Caption");

                        parameter.Columns.Add("Rights", typeof(GroupToElementsConnections));  // Connections !!

                        xpath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
                        XPathNodeIterator rightIter = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);

                        List<string> rights = new List<string>();
                        while (rightIter.MoveNext())
                        {
                            rights.Add(rightIter.Current.GetAttribute("Name", ""));
                        }
                        // The Rights cell holds the full list of rights with this group's
                        // connections, built by the navigator overload of GetRights.
                        parameter.Rows[0]["Rights"] = GetRights(xmlNode, rights.ToArray());
                        parameter.AcceptChanges();
                        break;
                }
            }

            if (parameter != null)
                parameter.ParentNode = node;

            return parameter;
        }

        /// <summary>
        /// Performs the same connection scan as GetUserGroupNode. For each right name, connected is
        /// true when the group's Rights child has a Right child with that Name. Entries come out in
        /// the order of strRights, and an empty array gives an empty set.
        /// </summary>
        private GroupToElementsConnections GetRights(XPathNavigator userGroup, string[] strRights) 
        {
            GroupToElementsConnections connection = new GroupToElementsConnections();
            foreach (string right in strRights) 
            {
                bool connected = false;
                if (userGroup.MoveToChild("Rights", _dbConnect.NameSpace)) 
                {
                    XPathNodeIterator iter = userGroup.SelectChildren("Right", _dbConnect.NameSpace);
                    while (iter.MoveNext()) 
                    {
                        if (iter.Current.GetAttribute("Name", "") == right) 
                        {
                            connected = true;
                            break;
                        }
                    }
                    userGroup.MoveToParent();
                }
                connection.AddConnection(right, 0, connected);
            }
            return connection;
        }

        /// <summary>
        /// Writes a one-row parameter table back for the node. Nodes whose Functions lack
        /// SaveChanges only have their pending changes rejected. For a user group, the write covers
        /// the definition element, the texts in all language documents, the rights and the
        /// checksum. For the configuration node, it covers the settings and, on a mode change, the
        /// shape of the tree. Any exception ends the transactions with false, rejects the node's
        /// changes, and returns without rethrowing.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            // Prüfen, ob initialisiert wurde
            if (!_initialized)
                InitializeGroups();

            Node edNode = node;

            if ((node.Functions & EditFunctions.SaveChanges) == 0)
            {
                edNode.RejectChanges();
                return;
            }

            // Only the first row is read. The tables built by GetParameter have exactly that one
            // row.
            DataRow parameterRow = parameter.Rows[0];

            switch (node.NodeType)
            {
                case NodeTypes.UserGroupLevelOriented:
                case NodeTypes.UserGroupRightOriented:
                    edNode.DBParameters["Name"].Value = parameterRow["Name"];

                    // When the name has changed, the paths are built with the original Name, so
                    // they still find the element and text stored under the old name. Example:
                    // renaming "Ops" to "Admin" selects UserGroup[@Name='Ops'].
                    string definitionXPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup[@Name='" +
                                             (edNode.DBParameters["Name"].IsChanged ? edNode.DBParameters["Name"].OriginalValue : edNode.DBParameters["Name"].Value) + "']";
                    string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']" +
                                               "/child::Texts/child::Text[@Name='" + (edNode.DBParameters["Name"].IsChanged ? edNode.DBParameters["Name"].OriginalValue : edNode.DBParameters["Name"].Value) + "']";

                    string definitionParentXPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups";
                    string textParentXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']";

                    _dbConnect.BeginTransaction(definitionParentXPath);
                    _dbConnect.BeginTransaction(textParentXPath);

                    try
                    {
                        XmlNode definitionNode = _dbConnect.ProjectDB.SelectSingleNode(definitionXPath, _dbConnect.NamespaceManager);

                        // Prüfen, ob UserGroup-Name sich geändert hat!
                        // Wenn ja --> sicherstellen, dass es noch keine Gruppe mit dem Namen gibt !!!
                        edNode.DBParameters["Name"].Value = parameterRow["Name"];
                        // A rename is refused when any sibling element under UserGroups already
                        // has the new Name. The thrown exception lands in the catch below, which
                        // ends both transactions with false.
                        if (edNode.DBParameters["Name"].IsChanged)
                        {
                            string name = (string)edNode.DBParameters["Name"].Value;
                            if (definitionNode.ParentNode.SelectSingleNode("child::*[@Name='" + name + "']") != null)
                                throw new Exception("Definition already exists");
                        }

                        // Parameter in CFG-File schreiben
                        XMLHelper.WriteParameters(parameter, definitionNode);

                        // set name, default language of text
                        string definitionParentTextXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']";
                        // The default text is written while textXPath still uses the old name.
                        // Only afterwards is the Text element's Name changed, first in the project
                        // document and then in each language document that has it. Renaming first
                        // would leave textXPath matching nothing.
                        _dbConnect.SetDefaultText(textXPath, definitionParentTextXPath, (string)parameterRow["Text"], (string)parameterRow["ParamNames"]);

                        if (edNode.DBParameters["Name"].IsChanged)
                        {
                            _dbConnect.ProjectDB.SelectSingleNode(textXPath, _dbConnect.NamespaceManager).Attributes["Name"].Value = edNode.DBParameters["Name"].Value.ToString();
                            // set name, other languages of text
                            foreach (XmlDocument typeDoc in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                            {
                                XmlNode typeNode = typeDoc.SelectSingleNode(textXPath, _dbConnect.NamespaceManager);
                                if (typeNode != null)
                                    typeNode.Attributes["Name"].Value = edNode.DBParameters["Name"].Value.ToString();
                            }
                        }

                        // The checksum input starts as the element's Name and Level as they stand
                        // after WriteParameters. The name of each connected right is then appended
                        // in connection order. Example: Name "Admin", Level "2", and rights R1 and
                        // R3 connected give CryptString("Admin2R1R3"), the same string
                        // UpdateUserGroupChecksums would build.
                        string values = definitionNode.Attributes["Name"].Value + definitionNode.Attributes["Level"].Value;

                        // Delete all rights !!
                        if (definitionNode["Rights", _dbConnect.NameSpace] != null)
                            definitionNode.RemoveChild(definitionNode["Rights", _dbConnect.NameSpace]);

                        // The old Rights child has been removed and is rebuilt from the connected
                        // entries only. It is prepended to the group element when the first
                        // connected right appears, so a group with no connected rights ends with
                        // no Rights child.
                        foreach (GroupToElementConnection connection in (GroupToElementsConnections)parameterRow["Rights"])
                        {
                            if (connection.Connected)
                            {
                                values += connection.Name;
                                XmlElement newRight = _dbConnect.ProjectDB.CreateElement("Right", _dbConnect.NameSpace);
                                newRight.SetAttribute("Name", connection.Name);
                                if (definitionNode["Rights", _dbConnect.NameSpace] == null)
                                    definitionNode.PrependChild(_dbConnect.ProjectDB.CreateElement("Rights", _dbConnect.NameSpace));
                                definitionNode["Rights", _dbConnect.NameSpace].AppendChild(newRight);
                            }
                        }
                        definitionNode.Attributes["Checksum"].Value = CryptString(values).ToString();

                        // Both parent parts are validated after the writes, while still inside the
                        // transactions.
                        _dbConnect.XmlDBManger.ValidateSubNode(definitionParentXPath, textParentXPath);

                        edNode.ApplyChanges();
                        string newName = (string)parameterRow["Name"];
                        // The tree text and the update event change only when the display name
                        // differs from the new Name.
                        if (node.Text != newName)
                        {
                            node.Text = newName;
                            OnAfterNodeUpdated(new NodeEventArgs(SystemType, node.Key));
                        }
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction(definitionParentXPath, false);
                        _dbConnect.EndTransaction(textParentXPath, false);

                        edNode.RejectChanges();
                        return;
                    }

                    _dbConnect.EndTransaction(definitionParentXPath, true);
                    _dbConnect.EndTransaction(textParentXPath, true);
                    break;

                case NodeTypes.SecuritySystemConfiguration:

                    // Settings writes touch only the UserSystem part, so a single transaction is
                    // opened.
                    _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::UserSystem");

                    try
                    {
                        SetSettingsEditorTable(parameterRow);
                        // Tree changes run only when the stored mode differs from the current one.
                        // Switching to Level retags every UserGroups child as level-oriented and
                        // removes the Rights node, raising OnBeforeNodeDeleted first. Any other
                        // value retags them as right-oriented and adds a new Rights node, raising
                        // OnAfterNodeAdded afterwards. Each retagged group raises
                        // OnAfterNodeUpdated.
                        if ((AuthorizationModes)parameterRow["AuthorizationMode"] != actAuthorizationMode) 
                        {
                            NodeEventArgs ne = new NodeEventArgs(SystemTypes.UserSystem, "Rights");
                            if ((AuthorizationModes)parameterRow["AuthorizationMode"] == AuthorizationModes.Level)
                            {
                                foreach (Node chl in _systemRoot.FlatNodes["UserGroups"].Children)
                                {
                                    chl.NodeType = NodeTypes.UserGroupLevelOriented;
                                    OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.UserSystem, chl.Key));
                                }
                                // The Rights node is looked up before removal because it exists
                                // only while the previous mode was Right.
                                if (_systemRoot.FlatNodes["Rights"] != null) 
                                {
                                    OnBeforeNodeDeleted(ne);
                                    _systemRoot.RemoveSubNode("Rights");
                                }
                            }
                            else 
                            {
                                foreach (Node chl in _systemRoot.FlatNodes["UserGroups"].Children)
                                {
                                    chl.NodeType = NodeTypes.UserGroupRightOriented;
                                    OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.UserSystem, chl.Key));
                                }
                                Node rightsNode = new Node(SystemType, NodeTypes.Rights, _resTexts.GetText("DefinitionNode.Rights"), "Rights", ROOTNODE_KEY);
                                rightsNode.Symbol = "UserRights closed";
                                rightsNode.SymbolSelected = "UserRights open";
                                _systemRoot.AddSubNode(rightsNode);
                                OnAfterNodeAdded(ne);
                            }
                            // The field is updated only after the tree has been changed. An
                            // exception above reaches the catch first and leaves the old mode in
                            // place.
                            actAuthorizationMode = (AuthorizationModes)parameterRow["AuthorizationMode"];
                        }
                        edNode.ApplyChanges();
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::UserSystem", false);
                        edNode.RejectChanges();
                        return;
                    }
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::UserSystem", true);
                    break;
            }
        }

        /// <summary>
        /// Builds a one-row table of the user-system settings, which are spread over Settings,
        /// UserPolicies and PasswordPolicies. Column defaults come from the attribute declarations
        /// in each element's schema type, so the document must carry schema information from
        /// validation. Names are prefixed with Username_ or Password_ because both policy elements
        /// have MinimumLength and MaximumLength attributes, and unprefixed names would clash in one
        /// table.
        /// </summary>
        private EditorTable GetSettingsEditorTable()
        {
            EditorTable divTable = null;
            // worktable not exists, create it!
            divTable = new EditorTable();

            XmlSchemaComplexType nodeType = null;
            XmlSchemaAttribute attType = null;
            string xPath = null;
            XmlNode cfgNode = null;

            // complete composition...
            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::Settings";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);

            nodeType = cfgNode.CreateNavigator().SchemaInfo.SchemaElement.ElementSchemaType as XmlSchemaComplexType;
            attType = GetXmlSchemaAttribute(nodeType, "AuthorizationMode");
            AddNewColumnToTable(divTable, "AuthorizationMode", typeof(int), attType);

            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserPolicies";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);

            nodeType = cfgNode.CreateNavigator().SchemaInfo.SchemaElement.ElementSchemaType as XmlSchemaComplexType;
            attType = GetXmlSchemaAttribute(nodeType, "MinimumLength");
            AddNewColumnToTable(divTable, "Username_MinimumLength", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MaximumLength");
            AddNewColumnToTable(divTable, "Username_MaximumLength", typeof(int), attType);

            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::PasswordPolicies";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);

            nodeType = cfgNode.CreateNavigator().SchemaInfo.SchemaElement.ElementSchemaType as XmlSchemaComplexType;
            attType = GetXmlSchemaAttribute(nodeType, "AgingCount");
            AddNewColumnToTable(divTable, "Password_AgingCount", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "AgingTime");
            AddNewColumnToTable(divTable, "Password_AgingTime", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MinimumLength");
            AddNewColumnToTable(divTable, "Password_MinimumLength", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MaximumLength");
            AddNewColumnToTable(divTable, "Password_MaximumLength", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MinimumDifferentChars");
            AddNewColumnToTable(divTable, "Password_MinimumDifferentChars", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MinimumDiffCharsToPriorPW");
            AddNewColumnToTable(divTable, "Password_MinimumDiffCharsToPriorPW", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MaximumSubsequentEqualChars");
            AddNewColumnToTable(divTable, "Password_MaximumSubsequentEqualChars", typeof(int), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MustContainLetters");
            AddNewColumnToTable(divTable, "Password_MustContainLetters", typeof(bool), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MustContainDigits");
            AddNewColumnToTable(divTable, "Password_MustContainDigits", typeof(bool), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MustContainSpecialCharacters");
            AddNewColumnToTable(divTable, "Password_MustContainSpecialCharacters", typeof(bool), attType);

            attType = GetXmlSchemaAttribute(nodeType, "MustContainUpperandLowerCase");
            AddNewColumnToTable(divTable, "Password_MustContainUpperandLowerCase", typeof(bool), attType);

            attType = GetXmlSchemaAttribute(nodeType, "UserNameUnequalPassword");
            AddNewColumnToTable(divTable, "Password_UserNameUnequalPassword", typeof(bool), attType);

            // add row...
            DataRow newRow = divTable.NewRow();

            // The row was created after all columns exist, so its cells start at the column
            // defaults. Each call below overwrites a cell only when its attribute is present.
            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::Settings";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
            SetRowCellValueFromAttribute(newRow, "AuthorizationMode", cfgNode, "AuthorizationMode");
           
            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserPolicies";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
            SetRowCellValueFromAttribute(newRow, "Username_MinimumLength", cfgNode, "MinimumLength");
            SetRowCellValueFromAttribute(newRow, "Username_MaximumLength", cfgNode, "MaximumLength");

            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::PasswordPolicies";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
            SetRowCellValueFromAttribute(newRow, "Password_AgingCount", cfgNode, "AgingCount");
            SetRowCellValueFromAttribute(newRow, "Password_AgingTime", cfgNode, "AgingTime");
            SetRowCellValueFromAttribute(newRow, "Password_MinimumLength", cfgNode, "MinimumLength");
            SetRowCellValueFromAttribute(newRow, "Password_MaximumLength", cfgNode, "MaximumLength");
            SetRowCellValueFromAttribute(newRow, "Password_MinimumDifferentChars", cfgNode, "MinimumDifferentChars");
            SetRowCellValueFromAttribute(newRow, "Password_MinimumDiffCharsToPriorPW", cfgNode, "MinimumDiffCharsToPriorPW");
            SetRowCellValueFromAttribute(newRow, "Password_MaximumSubsequentEqualChars", cfgNode, "MaximumSubsequentEqualChars");
            SetRowCellValueFromAttribute(newRow, "Password_MustContainLetters", cfgNode, "MustContainLetters");
            SetRowCellValueFromAttribute(newRow, "Password_MustContainDigits", cfgNode, "MustContainDigits");
            SetRowCellValueFromAttribute(newRow, "Password_MustContainSpecialCharacters", cfgNode, "MustContainSpecialCharacters");
            SetRowCellValueFromAttribute(newRow, "Password_MustContainUpperandLowerCase", cfgNode, "MustContainUpperandLowerCase");
            SetRowCellValueFromAttribute(newRow, "Password_UserNameUnequalPassword", cfgNode, "UserNameUnequalPassword");

            divTable.Rows.Add(newRow);

            return divTable;
        }

        /// <summary>
        /// Inverse of GetSettingsEditorTable: writes each column back to its attribute on the same
        /// three elements and validates each element right after its attributes change. The
        /// prefixes are dropped, so Username_MinimumLength and Password_MinimumLength both go to a
        /// MinimumLength attribute, on different elements.
        /// </summary>
        private void SetSettingsEditorTable(DataRow parameterRow)
        {
            XmlNode cfgNode = null;

            string xPath = "/child::MelveLorProjectFile/child::UserSystem/child::Settings";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
            SetAttributeValueFromRow(cfgNode, "AuthorizationMode", parameterRow, "AuthorizationMode");
            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);

            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::UserPolicies";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
            SetAttributeValueFromRow(cfgNode, "MinimumLength", parameterRow, "Username_MinimumLength");
            SetAttributeValueFromRow(cfgNode, "MaximumLength", parameterRow, "Username_MaximumLength");
            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);

            xPath = "/child::MelveLorProjectFile/child::UserSystem/child::PasswordPolicies";
            cfgNode = _dbConnect.ProjectDB.SelectSingleNode(xPath, _dbConnect.NamespaceManager);
            SetAttributeValueFromRow(cfgNode, "AgingCount", parameterRow, "Password_AgingCount");
            SetAttributeValueFromRow(cfgNode, "AgingTime", parameterRow, "Password_AgingTime");
            SetAttributeValueFromRow(cfgNode, "MinimumLength", parameterRow, "Password_MinimumLength");
            SetAttributeValueFromRow(cfgNode, "MaximumLength", parameterRow, "Password_MaximumLength");
            SetAttributeValueFromRow(cfgNode, "MinimumDifferentChars", parameterRow, "Password_MinimumDifferentChars");
            SetAttributeValueFromRow(cfgNode, "MinimumDiffCharsToPriorPW", parameterRow, "Password_MinimumDiffCharsToPriorPW");
            SetAttributeValueFromRow(cfgNode, "MaximumSubsequentEqualChars", parameterRow, "Password_MaximumSubsequentEqualChars");
            SetAttributeValueFromRow(cfgNode, "MustContainLetters", parameterRow, "Password_MustContainLetters");
            SetAttributeValueFromRow(cfgNode, "MustContainDigits", parameterRow, "Password_MustContainDigits");
            SetAttributeValueFromRow(cfgNode, "MustContainSpecialCharacters", parameterRow, "Password_MustContainSpecialCharacters");
            SetAttributeValueFromRow(cfgNode, "MustContainUpperandLowerCase", parameterRow, "Password_MustContainUpperandLowerCase");
            SetAttributeValueFromRow(cfgNode, "UserNameUnequalPassword", parameterRow, "Password_UserNameUnequalPassword");
            _dbConnect.XmlDBManger.ValidateSubNode(xPath, null);
        }

        /// <summary>
        /// Copies one attribute into a cell. The conversion is chosen by the type of the cell's
        /// current value, which in a fresh row is the column default. A missing attribute leaves
        /// the default in place. Booleans read "0" as false and any other text as true, so the "-1"
        /// written by SetAttributeValueFromRow reads back as true. Float, double and decimal parse
        /// with invariant culture, and any other type receives the attribute text as it stands.
        /// </summary>
        private void SetRowCellValueFromAttribute(DataRow datRow, string colName, XmlNode cfgNode, string attrName)
        {
            XmlAttribute att = cfgNode.Attributes[attrName];
            if (att != null && datRow[colName] != null)
            {
                if (datRow[colName].GetType() == typeof(bool))
                {
                    if (att.Value == "0")
                        datRow[colName] = false;
                    else
                        datRow[colName] = true;
                }
                else if (datRow[colName].GetType() == typeof(float))
                {
                    datRow[colName] = Convert.ToSingle(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (datRow[colName].GetType() == typeof(double))
                {
                    datRow[colName] = Convert.ToDouble(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (datRow[colName].GetType() == typeof(decimal))
                {
                    datRow[colName] = Convert.ToDecimal(att.Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    datRow[colName] = att.Value;
                }
            }
        }

        /// <summary>
        /// Inverse of the reader. Booleans are written as "-1" for true and "0" for false, floating
        /// types in invariant culture, and other values through ToString. Example: false writes
        /// "0", and a double 1.5 writes "1.5" whatever the current culture is. The attribute must
        /// already exist on cfgNode, because its Value is set in place.
        /// </summary>
        private void SetAttributeValueFromRow(XmlNode cfgNode, string attributeName, DataRow datRow, string columnName)
        {
            if (datRow[columnName].GetType() == typeof(bool))
            {
                if ((bool)datRow[columnName])
                    cfgNode.Attributes[attributeName].Value = "-1";
                else
                    cfgNode.Attributes[attributeName].Value = "0";
            }
            else if (datRow[columnName].GetType() == typeof(float) ||
                     datRow[columnName].GetType() == typeof(double) ||
                     datRow[columnName].GetType() == typeof(decimal))
            {
                cfgNode.Attributes[attributeName].Value = Convert.ToString(datRow[columnName], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                cfgNode.Attributes[attributeName].Value = datRow[columnName].ToString();
            }

        }

        /// <summary>
        /// Adds a typed column whose default comes from the schema attribute's default text. For
        /// bool, "0" gives false and anything else gives true, including a null default. Floating
        /// types parse in invariant culture, and other types take the default text as it stands.
        /// </summary>
        private void AddNewColumnToTable(EditorTable table, string colName, Type colType, XmlSchemaAttribute shemaAttribute)
        {
            DataColumn col = new DataColumn();
            col.ColumnName = colName;
            col.DataType = colType;

            if (colType == typeof(bool))
            {
                if (shemaAttribute.DefaultValue == "0")
                    col.DefaultValue = false;
                else
                    col.DefaultValue = true;
            }
            else if (colType == typeof(float))
            {
                col.DefaultValue = Convert.ToSingle(shemaAttribute.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (colType == typeof(double))
            {
                col.DefaultValue = Convert.ToDouble(shemaAttribute.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (colType == typeof(decimal))
            {
                col.DefaultValue = Convert.ToDecimal(shemaAttribute.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                col.DefaultValue = shemaAttribute.DefaultValue;
            }

            table.Columns.Add(col);
        }

        /// <summary>
        /// Searches the attributes listed on the complex type in order and returns the first whose
        /// Name matches, or null when none does.
        /// </summary>
        private XmlSchemaAttribute GetXmlSchemaAttribute(XmlSchemaComplexType complexType, string attruibuteName)
        {
            XmlSchemaAttribute att = null;
            foreach (XmlSchemaAttribute item in complexType.Attributes)
            {
                if (item.Name == attruibuteName)
                {
                    att = item;
                    break;
                }
            }
            return att;
        }


        /// <summary>
        /// Only the UserGroups node yields a table. It has one row per UserGroup element with typed
        /// columns and texts, plus a Rights connection set built for each row by looking up the
        /// group element by Name. The right-oriented group configuration serves both modes, because
        /// both group types share one list in GetGroupsConfiguration. Other node types give null.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            EditorTable parameter = null;
            Hashtable nodeTypes;
            string xpath;
            string txtXPath;

            switch (node.NodeType)
            {
                case NodeTypes.UserGroups:

                    nodeTypes = new Hashtable();
                    nodeTypes.Add("AutoLogOffTime", typeof(int));
                    nodeTypes.Add("PermitDelete", typeof(bool));
                    nodeTypes.Add("RenewPassword", typeof(int));
                    nodeTypes.Add("InvalidateAfterFailedLogOns", typeof(int));
                    nodeTypes.Add("Level", typeof(int));
                    xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup";
                    txtXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='UserGroups']/child::Texts/child::Text";

                    parameter = _dbConnect.GetFilledEditorTableFromXPath("UserGroup", xpath, nodeTypes, null, txtXPath);
                    // Name is unique within the group table, in line with the sibling check
                    // SetParameter makes before a rename.
                    parameter.Columns["Name"].Unique = true;

                    parameter.Columns.Add("Rights", typeof(GroupToElementsConnections));  // Connections !!
                    string rightXPath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
                    XPathNodeIterator rightIter = _dbConnect.ProjectDB.CreateNavigator().Select(rightXPath, _dbConnect.NamespaceManager);

                    List<string> rights = new List<string>();
                    while (rightIter.MoveNext())
                    {
                        rights.Add(rightIter.Current.GetAttribute("Name", ""));
                    }

                    foreach (DataRow row in parameter.Rows)
                    {
                        // Each row's Name selects that row's own element, so its connection set
                        // reflects that group's Rights child.
                        string grpXpath = xpath + String.Format("[@Name='{0}']", (string)row["Name"]);
                        XPathNavigator xmlNode = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(grpXpath, _dbConnect.NamespaceManager);
                        row["Rights"] = GetRights(xmlNode, rights.ToArray());
                    }

                    parameter.Configuration = GetGroupsConfiguration(NodeTypes.UserGroupRightOriented);
                    parameter.Functions = EditFunctions.All;
                    parameter.PropertyObjectTypeName = (actAuthorizationMode == AuthorizationModes.Level) ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupLevelNode" :
                                                                                                            "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupRightNode";
                    parameter.Symbol = "UserGroup";
                    parameter.Caption = _resTexts.GetText("UserGroups.Caption");
                    parameter.CaptionItems = _resTexts.GetText("UserGroup.Caption");
                    parameter.CreateAddRowService(_resTexts.GetText("UserGroup.New"),"Name");
                    break;
                case NodeTypes.CodePage:
                    break;
                case NodeTypes.UserGroupLevelOriented:
                    break;
                case NodeTypes.UserGroupRightOriented:
                    break;
                case NodeTypes.Rights:
                    break;
                case NodeTypes.LockedPasswords:
                    break;
            }

            if (parameter != null)
                parameter.ParentNode = node;

            return parameter;
        }

        /// <summary>
        /// Applies the edits made in the UserGroups table, using only the rows GetChanges reports,
        /// and then accepts all changes on the table. Deleted and modified rows find their tree
        /// node by the Name in the Original row version. A deleted row has no current values, and a
        /// modified row may carry a new name. Only the UserGroups node type does anything here.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            switch (node.NodeType)
            {
                case NodeTypes.UserGroups:

                    if (groups != null)
                    {

                        DataTable groupsChangeTable = groups.GetChanges(); // Nur geänderten Tabellenzeilen abfragen !

                        if (groupsChangeTable != null)
                        {
                            foreach (DataRow groupRow in groupsChangeTable.Rows)
                            {
                                switch (groupRow.RowState)
                                {
                                    case DataRowState.Deleted:
                                        Node removeNode = _dbConnect.FindChildNodeByName(node, (string)groupRow["Name", DataRowVersion.Original]);
                                        // Passing true makes RemoveUserGroup raise
                                        // OnBeforeNodeDeleted before the tree node goes.
                                        RemoveUserGroup(removeNode, true);
                                        break;
                                    case DataRowState.Modified:
                                        Node changedNode = _dbConnect.FindChildNodeByName(node, (string)groupRow["Name", DataRowVersion.Original]);
                                        // A modified row is applied by loading the node's own
                                        // parameter table, copying columns across, and passing it
                                        // to SetParameter. Renames, texts, rights and checksum
                                        // therefore follow the same path as an edit of a single
                                        // node.
                                        EditorTable parameter = GetParameter(changedNode);
                                        DataRow parameterRow = parameter.Rows[0];
                                        foreach (DataColumn column in groupsChangeTable.Columns)
                                        {
                                            string columnName = column.ColumnName;
                                            ConfigurationEntry actEntry = parameter.Configuration[columnName];
                                            // A column is copied when it has no configuration
                                            // entry, is visible, is ParamNames, or has a
                                            // ClipboardName. Hidden entries without a
                                            // ClipboardName keep the values loaded from the
                                            // document.
                                            if (actEntry == null || actEntry.Visible || columnName == "ParamNames" || actEntry.ClipboardName != null)
                                                parameterRow[columnName] = groupRow[column];
                                        }
                                        SetParameter(changedNode, parameter);
                                        OnAfterNodeUpdated(new NodeEventArgs(SystemType, changedNode.Key));
                                        break;
                                    case DataRowState.Added:
                                        // A new row first gets a generated group from AddNode, and
                                        // SetParameter then writes the row's values over it,
                                        // including Name, which also renames the texts. When
                                        // AddNode returns null, the row is skipped.
                                        Node newNode = AddNode(node.Key);
                                        if (newNode == null)
                                            break;
                                        parameter = GetParameter(newNode);
                                        parameterRow = parameter.Rows[0];
                                        
                                        foreach (DataColumn column in groupsChangeTable.Columns)
                                        {
                                            string columnName = column.ColumnName;
                                            ConfigurationEntry actEntry = parameter.Configuration[columnName];
                                            if (actEntry == null || actEntry.Visible || columnName == "ParamNames" || actEntry.ClipboardName != null)
                                                parameterRow[columnName] = groupRow[column];
                                        }
                                        SetParameter(newNode, parameter);

                                        OnAfterNodeAdded(new NodeEventArgs(SystemType, newNode.Key));
                                        break;
                                }
                            }
                        }

                        // Accepting at the end marks every row Unchanged, so the same edits are
                        // not applied again on the next call.
                        groups.AcceptChanges();
                    }
                    break;
                case NodeTypes.CodePage:
                    break;
                case NodeTypes.UserGroupLevelOriented:
                    break;
                case NodeTypes.UserGroupRightOriented:
                    break;
                case NodeTypes.Rights:
                    break;
                case NodeTypes.LockedPasswords:
                    break;
            }
        }

        /// <summary>
        /// Builds the column descriptions for element tables: the users of a group, the rights
        /// list, or the locked passwords. UserGroups and CodePage get an empty dictionary.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary config = new ConfigurationDictionary(_resTexts);
            ConfigurationEntry configEntry;

            switch (node.NodeType)
            {
                case NodeTypes.UserGroups:
                    break;
                case NodeTypes.CodePage:
                    break;
                case NodeTypes.UserGroupLevelOriented:
                case NodeTypes.UserGroupRightOriented:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    config.AddInvisibleConfigurationEntry("Checksum");
                    config.AddInvisibleConfigurationEntry("UserGroup");

                    configEntry = config.AddVisibleConfigurationEntry("Name", FieldType.StringCSV, "User.Column.Name");
                    configEntry.FrozenColumnIndex = 1;
                    configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.StringCSV, node.SystemType, node.NodeType, true, configEntry.ClipboardName, -1);

                    config.AddVisibleConfigurationEntry("Fullname", FieldType.StringCSV, "User.Column.FullName");
                    config.AddVisibleConfigurationEntry("Password", FieldType.PasswordStringCSV, "User.Column.Password");
                    configEntry = config.AddVisibleConfigurationEntry("PasswordCrypt", FieldType.StringCSV, "User.Column.PasswordCrypt");
                    configEntry.Visible = false;

                    // UserState offers values 0, 1 and 3, each captioned from the resource with
                    // the same number.
                    configEntry = config.AddVisibleConfigurationEntry("UserState", FieldType.Enumeration, "User.Column.UserState");
                    configEntry.EnumerationValues.Add(0, _resTexts.GetText("User.Column.UserState.EnumValue." + 0));
                    configEntry.EnumerationValues.Add(1, _resTexts.GetText("User.Column.UserState.EnumValue." + 1));
                    configEntry.EnumerationValues.Add(3, _resTexts.GetText("User.Column.UserState.EnumValue." + 3));

                    config.AddVisibleConfigurationEntry("Comment", FieldType.StringCSV, "User.Column.Comment");
                    config.AddVisibleConfigurationEntry("Code", FieldType.StringCSV, "User.Column.Code");
                    break;
                case NodeTypes.Rights:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");
                    config.AddInvisibleConfigurationEntry("ParamNames", "Right.Column.ParamNames");

                    configEntry = config.AddVisibleConfigurationEntry("Name", FieldType.StringCSV, "Right.Column.Name");
                    configEntry.FrozenColumnIndex = 1;
                    configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.StringCSV, node.SystemType, node.NodeType, true, configEntry.ClipboardName, -1);

                    config.AddVisibleConfigurationEntry("Comment", FieldType.StringCSV, "Right.Column.Comment");
                    config.AddVisibleConfigurationEntry("Text", FieldType.String, "Right.Column.TextID");

                    // The hidden Groups entry enumerates the current group names with indexes 0,
                    // 1, 2 in document order, read when this configuration is built.
                    configEntry = config.AddInvisibleConfigurationEntry("Groups", "Right.Column.UserGroups");

                    string xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup";
                    XmlNodeList groups = _dbConnect.ProjectDB.SelectNodes(xpath, _dbConnect.NamespaceManager);
                    for (int i = 0; i < groups.Count; i++)
                        configEntry.EnumerationValues.Add(new EnumerationValue(i, groups[i].Attributes["Name"].Value));

                    break;
                case NodeTypes.LockedPasswords:
                    config.AddInvisibleConfigurationEntry("UniqueDataRow");

                    configEntry = config.AddVisibleConfigurationEntry("Name", FieldType.StringCSV, "BadPassword.Column.Password");
                    configEntry.FrozenColumnIndex = 1;
                    configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.StringCSV, node.SystemType, node.NodeType, true, configEntry.ClipboardName, -1);

                    break;
            }
            return config;
        }

        /// <summary>
        /// Fills the element table for a node and adds configuration, functions, captions, symbol
        /// and property object type. User-group nodes get their users, the Rights node its rights,
        /// and the locked-passwords node its entries. Users and rights then pass through
        /// XMLHelper.RenameColumns from Configurationfile to Projectfile naming. Other node types
        /// give null.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            EditorTable parameter = null;
            switch (node.NodeType)
            {
                case NodeTypes.UserGroups:

                break;
                case NodeTypes.CodePage:

                break;
                case NodeTypes.UserGroupLevelOriented:
                case NodeTypes.UserGroupRightOriented:

                    parameter = GetUsers(node);

                    parameter.Configuration = GetElementsConfiguration(node);
                    parameter.Functions = EditFunctions.All;
                    parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserDataRowObject";
                    parameter.Symbol = "UserUser";
                    parameter.Caption = _resTexts.GetText("Users.Caption");
                    parameter.CaptionItems = _resTexts.GetText("User.Caption");
                    parameter.TranslationBaseName = "User.Column";

                    XMLHelper.RenameColumns(parameter, DatabaseTypes.Configurationfile, DatabaseTypes.Projectfile);

                break;
                case NodeTypes.Rights:

                    parameter = GetRights(node);

                    parameter.Configuration = GetElementsConfiguration(node);
                    parameter.Functions = EditFunctions.All;
                    parameter.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RightsDataRowObject";
                    parameter.Symbol = "UserRight";
                    parameter.Caption = _resTexts.GetText("Rights.Caption");
                    parameter.CaptionItems = _resTexts.GetText("Right.Caption");
                    parameter.TranslationBaseName = "Right.Column";

                    XMLHelper.RenameColumns(parameter, DatabaseTypes.Configurationfile, DatabaseTypes.Projectfile);

                    parameter.CreateAddRowService(_resTexts.GetText("Right.New"), "Name");
                break;
                case NodeTypes.LockedPasswords:

                    parameter = GetBadPasswords(node);

                    parameter.Configuration = GetElementsConfiguration(node);
                    parameter.Functions = EditFunctions.All;
                    parameter.Symbol = "UserForbiddenPasswords";
                    parameter.Caption = _resTexts.GetText("LockedPasswords.Caption");
                    parameter.CaptionItems = _resTexts.GetText("LockedPassword.Caption");

                    parameter.CreateAddRowService(_resTexts.GetText("LockedPassword.New"), "Name");

                break;
            }

            if (parameter!=null)
                parameter.ParentNode = node;

            return parameter;
        }

        /// <summary>
        /// Writes an element table back. For user groups, added or modified rows get their password
        /// and Checksum prepared in the table before SetDataTable stores all users under the group.
        /// For rights, the list is stored and then the references inside every group are brought in
        /// line. Locked passwords are stored as they are.
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
            if (elements != null)
            {
                // GetChanges returns a separate table of changed rows. Values computed below are
                // therefore written to the matching row of elements, found by UniqueDataRow, not
                // to this copy.
                DataTable changes = elements.GetChanges();
                string xpath;
                XPathNodeIterator pendIter;
                string searchName;

                switch (node.NodeType)
                {
                    case NodeTypes.CodePage:
                        break;

                    case NodeTypes.UserGroups:

                        break;

                    case NodeTypes.UserGroupLevelOriented:
                    case NodeTypes.UserGroupRightOriented:

                        if (changes != null)
                        {
                            // Walks the changed rows from last to first. Deleted rows are neither
                            // Added nor Modified, so no checksum is computed for them.
                            for (int index = changes.Rows.Count - 1; index >= 0; index--)
                            {
                                DataRow row = changes.Rows[index];
                                bool recalcChecksum = false;
                                if (row.RowState == DataRowState.Added)
                                    recalcChecksum = true;
                                if (row.RowState == DataRowState.Modified)
                                {
                                    if (row["Name"] != row["Name", DataRowVersion.Original] ||
                                        row["Password"] != row["Password", DataRowVersion.Original] ||
                                        row["Code"] != row["Code", DataRowVersion.Original])
                                        recalcChecksum = true;
                                }
                                if (recalcChecksum)
                                {
                                    int nChecksum = -1;
                                    DataRow editorRow = elements.Rows.Find(row["UniqueDataRow"]);
                                    string groupName = (string)node.DBParameters["Name"].Value;
                                    string name = (string)row["Name"];
                                    string code = (string)row["Code"];
                                    string password = (string)row["Password"];

                                    // The stored password text is chosen in this order. A
                                    // non-empty PasswordCrypt value is taken as it is. Otherwise,
                                    // a Password other than "" or "0" is hashed with CryptString
                                    // when the row is new or the password changed, and kept
                                    // unchanged when it already holds the stored hash. Otherwise
                                    // the text stays empty. Example: a new row with Password "abc"
                                    // stores CryptString("abc") as decimal text.
                                    string cryptPassword = "";

                                    if (row.Table.Columns.Contains("PasswordCrypt") && row["PasswordCrypt"] != DBNull.Value && !String.IsNullOrEmpty((string)row["PasswordCrypt",DataRowVersion.Current]))
                                    {
                                        cryptPassword = (string)row["PasswordCrypt",DataRowVersion.Current];
                                    }
                                    else if (password != "" && password != "0")
                                    {
                                        if (row.RowState == DataRowState.Added)
                                        {
                                            cryptPassword = CryptString(password).ToString();
                                        }
                                        else if (row.RowState == DataRowState.Modified && !object.Equals(row["Password"], row["Password", DataRowVersion.Original]))
                                        {
                                            cryptPassword = CryptString(password).ToString();
                                        }
                                        else
                                        {
                                            cryptPassword = password;
                                        }
                                    }
                                       
                                    editorRow["Password"] = cryptPassword;
                                    // The user checksum covers the group name, user name, stored
                                    // password text and code, concatenated in that order. Example:
                                    // group "G", user "u", stored password "123" and code "" give
                                    // CryptString("Gu123").
                                    nChecksum = CryptString(groupName + name + cryptPassword + code);

                                    editorRow["Checksum"] = nChecksum;
                                }
                            }
                        }

                        xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup[@Name='" +
                             node.DBParameters["Name"].Value + "']/child::Users/child::User";

                        // All users are stored under this group's path, and then the group's Users
                        // element is validated.
                        _dbConnect.SetDataTable(elements, xpath);
						_dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup[@Name='" +
							node.DBParameters["Name"].Value + "']/child::Users", null);
                        break;

                    case NodeTypes.Rights:
                        xpath = "/child::MelveLorProjectFile/child::UserSystem/child::Rights/child::Right";
                        string textXPath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='UserSystem']/child::Groups/child::Group[@Name='Rights']/child::Texts/child::Text";

                        // The right list and its texts are stored first. The loop after it updates
                        // the references to rights inside each UserGroup.
                        _dbConnect.SetDataTable(elements, xpath, textXPath);

                        pendIter = null;
                        searchName = null;
                        if (changes != null)
                        {
                        foreach (DataRow row in changes.Rows)
                        {
                            switch (row.RowState)
                            {
                                case DataRowState.Deleted:
                                    {
                                        // A deleted right is removed from every group. Matches are
                                        // cloned into a list first and deleted afterwards, so no
                                        // deletion happens while the iterator is still moving over
                                        // those same nodes.
                                        searchName = (string)row["Name", DataRowVersion.Original];
                                        xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup/child::Rights/child::Right[@Name='" + searchName + "']";
                                        pendIter = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);
                                        List<XPathNavigator> pendNodes = new List<XPathNavigator>();
                                        while (pendIter.MoveNext())
                                            pendNodes.Add(pendIter.Current.Clone());
                                        foreach (XPathNavigator pendNode in pendNodes)
                                            pendNode.DeleteSelf();
                                        break;
                                    }
                                case DataRowState.Modified:
                                case DataRowState.Added:
                                    {
                                        // For modified rows the Original name is kept so that
                                        // references under the old name can be renamed. The
                                        // current Name is then used for the connection changes
                                        // below.
                                        string searchOldName = null;
                                        if (row.RowState == DataRowState.Modified) 
                                        {
                                            searchOldName = (string)row["Name", DataRowVersion.Original];
                                        }
                                        
                                        searchName = (string)row["Name"];


                                        // Namen ändern in allen Right-Nodes !!!
                                        if (searchOldName != searchName) 
                                        {
                                            xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup/child::Rights/child::Right[@Name='" + searchOldName + "']";
                                            pendIter = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);
                                            while (pendIter.MoveNext())
                                            {
                                                // MoveToAttribute moves the iterator's current
                                                // navigator onto Name. After SetValue it returns to
                                                // the element with MoveToParent.
                                                if (pendIter.Current.MoveToAttribute("Name", ""))
                                                {
                                                    pendIter.Current.SetValue((string)row["Name"]);
                                                    pendIter.Current.MoveToParent();
                                                }
                                            }
                                        }

                                        // Only connections whose Changed flag is set are applied.
                                        // A cleared connection deletes the matching Right children
                                        // from that group's Rights element, and a set one appends
                                        // a new Right carrying the current name.
                                        foreach (GroupToElementConnection cnn in (GroupToElementsConnections)row["Groups"])
                                        {
                                            if (cnn.Changed)
                                            {
                                                string grpName = cnn.Name;
                                                bool state = cnn.Connected;
                                                xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup[@Name='" + grpName + "']";
                                                XmlNode grpNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);
												// XMLHelper.GgfCreateNode receives the group element
												// and "Rights", and returns the node used below as
												// the container for Right children.
												grpNode = XMLHelper.GgfCreateNode(grpNode, "Rights");
                                                if (!state)
                                                {
                                                    pendIter = grpNode.CreateNavigator().SelectChildren("Right", "");
                                                    while (pendIter.MoveNext())
                                                    {
                                                        if (pendIter.Current.GetAttribute("Name", "") == searchName)
                                                            pendIter.Current.DeleteSelf();
                                                    }
                                                }
                                                else
                                                {
                                                    XmlNode newNode = _dbConnect.ProjectDB.CreateElement("Right");
                                                    ((XmlElement)newNode).SetAttribute("Name", searchName);
                                                    grpNode.AppendChild(newNode);
                                                }
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        }
                        // Group checksums include right names, so after any rename, deletion or
                        // connection change every group's Checksum is recomputed.
                        UpdateUserGroupChecksums();
                        break;
                    case NodeTypes.LockedPasswords:
                        xpath = "/child::MelveLorProjectFile/child::UserSystem/child::BadPassWords/child::BadPassWord";

                        _dbConnect.SetDataTable(elements, xpath);
                        break;
                }
            }
        }

        /// <summary>
        /// Recomputes the Checksum attribute of every UserGroup from its Name, its Level and the
        /// names of its Right children in document order, the same string SetParameter builds.
        /// Example: Name "Ops", Level "1" and no rights give CryptString("Ops1").
        /// </summary>
        private void UpdateUserGroupChecksums() 
        {
            string xpath = "/child::MelveLorProjectFile/child::UserSystem/child::UserGroups/child::UserGroup";

            foreach (XmlNode usrGroup in _dbConnect.ProjectDB.SelectNodes(xpath)) 
            {
                string chkStr = usrGroup.Attributes["Name"].Value + usrGroup.Attributes["Level"].Value;
                foreach (XmlNode right in usrGroup.SelectNodes("child::Rights/child::Right")) 
                {
                    chkStr += right.Attributes["Name"].Value;
                }
                usrGroup.Attributes["Checksum"].Value = CryptString(chkStr).ToString();
            }
        }

		/// <summary>
		/// Pairs a group's display text with its parameter names. GetUserGroups keys these entries
		/// by group name, and GetUserGroupNode reads them.
		/// </summary>
		class TextEntry 
        {
            public string Text;
            public string ParamNames;

            public TextEntry() 
            {
            }
        }
    }
}
