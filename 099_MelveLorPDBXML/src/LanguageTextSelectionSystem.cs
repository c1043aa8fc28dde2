/*
 * Builds a hidden, read-only explorer tree of language text groups from the project XML, and
 * serves the texts of a selected group as an editor table. The root parameter picks the text type,
 * which SetParameter stores and InitializeGroups reads, so the tree is rebuilt from the chosen
 * type on the next initialization. InitializeGroups walks the XML groups recursively into nodes,
 * and each node keeps its database name as a parameter. GetElements then turns a node back into an
 * XPath and joins project text names with default-language texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.XPath;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;


namespace MelveLor.PDB.XML
{
    internal class LanguageTextSelectionSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node; every top-level text group uses it as its parent key, and it is
        /// how the Application group gets its own symbol.
        /// </summary>
        private const string cNodeKeyMainLanguageTextSelection = "MainLanguageTextSelection";

        // Db connection ------------------------------
        private DBConnectXML _dbConnect = null;

        // Defines the shown language text group
        private TextTypes _textType;
        /// <summary>
        /// Counter behind the unique "TextGroup&lt;n&gt;" node keys; only the recursive builder
        /// increments it, so keys keep counting up across re-initializations.
        /// </summary>
        private int _textGroupID = 0;

        public override SystemTypes SystemType
        {
            get
            {
                return SystemTypes.LanguageTextSelection;
            }
        }

        public override bool IsVisible
        {
            get
            {
                return false;
            }
        }

        // Constructor for Language Text Selection
        public LanguageTextSelectionSystem(DBConnectXML dbConnect)
        {
            _dbConnect = dbConnect;

            // create the resource texts
            _resTexts = new ResourceHelper("Resources.Language", _dbConnect.ProjectInfo.LCID);

            // create the system root group
            _systemRoot = new RootNode(SystemType, "LanguageTextSelectionSystem", cNodeKeyMainLanguageTextSelection);

            // The root starts out with Application as its text type parameter.
            _systemRoot.DBParameters.Add("TextTypes", new DBParameter(TextTypes.Application));
        }

        public override void InitializeGroups()
        {
            if (_systemRoot != null)
            {
                // Clearing and re-adding only the root lets repeated calls rebuild the tree from
                // scratch without duplicate nodes.
                _systemRoot.FlatNodes.Clear();
                _systemRoot.Children.Clear();
                _systemRoot.FlatNodes.Add(_systemRoot);
            }

            string xpathCurrentTextGroups;
            XPathNavigator currentNavigator;
            switch (_textType)
            {
                case TextTypes.Application:
                    xpathCurrentTextGroups = "/child::MelveLorProjectFile/child::LanguageSwitching" +
                        "/child::TextSystem/child::Group[@Name='Application']";
                    // The selected group must exist, because the recursive builder reads its
                    // attributes without a null check.
                    currentNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathCurrentTextGroups, _dbConnect.NamespaceManager);
                    CreateTextGroupNodeRekursiv("", cNodeKeyMainLanguageTextSelection, currentNavigator, "LanguageTextGroup",
                                                EditFunctions.Edit);
                break;
                case TextTypes.Components:
                    // First create the components
                    string xpathCurrentTextGroupsComp = "/child::MelveLorProjectFile/child::LanguageSwitching" +
                        "/child::TextSystem/child::Group[@Name='Components']";
                    currentNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathCurrentTextGroupsComp, _dbConnect.NamespaceManager);
                    // Components and Dialogs both hang directly under the root and share the
                    // LanguageComponents symbol.
                    CreateTextGroupNodeRekursiv("", cNodeKeyMainLanguageTextSelection, currentNavigator, "LanguageComponents",
                                                EditFunctions.Edit);

                    // Let’s create the dialogs now
                    string xpathCurrentTextGroupsDialogs = "/child::MelveLorProjectFile/child::LanguageSwitching" +
                        "/child::TextSystem/child::Group[@Name='Dialogs']";
                    currentNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathCurrentTextGroupsDialogs, _dbConnect.NamespaceManager);
                    CreateTextGroupNodeRekursiv("", cNodeKeyMainLanguageTextSelection, currentNavigator, "LanguageComponents",
                        EditFunctions.Edit);
                break;
            }

            _initialized = true;
        }


        private void CreateTextGroupNodeRekursiv(String fullName, string parentKey, XPathNavigator navi, String symbol, EditFunctions functions)
        {
            // The Name me we need to translate from DB name to Explorer name
            String groupName = navi.GetAttribute("Name", "");
            // Builds the dotted path of DB names, for example "UserSystem" then
            // "UserSystem.Rights", which is used for translation and for the edit rights of
            // descendants.
            String fullTextGroupName = ((fullName == "") ? groupName : fullName + "." + groupName);
            TranslateGroupNameFromDBToExplorer(fullTextGroupName, ref groupName);

            // Create the Textgroup Node
            string key = "TextGroup" + _textGroupID++.ToString();
            Node groupNode = new Node(this.SystemType, NodeTypes.LanguageTextGroup, groupName, key, parentKey);
            // Only the top-level Application group gets the LanguageApplication symbol; its
            // descendants inherit the plain symbol passed in.
            if (fullName == "" && parentKey == cNodeKeyMainLanguageTextSelection && symbol == "LanguageTextGroup")
            {
                groupNode.Symbol = "LanguageApplication";
            }
            else
            {
                groupNode.Symbol = symbol;
            }
            groupNode.Functions = functions;

            // same as true database names of textgroup node
            groupNode.DBParameters.Add("Name", new DBParameter(navi.GetAttribute("Name", "")));
            _systemRoot.AddSubNode(groupNode);

            // Subgroups sit under a "Groups" wrapper element; MoveToParent afterwards puts the
            // navigator back on the group element.
            if (navi.MoveToChild("Groups", _dbConnect.NameSpace))
            {
                XPathNodeIterator nodIt = navi.SelectChildren("Group", _dbConnect.NameSpace);

                while (nodIt.MoveNext())
                {
                    //If we are under the main group “Application”, all new created subgruops are allowed to edit
                    if (fullTextGroupName.StartsWith("Application"))
                    {
                        // The Application group itself keeps Edit, but everything beneath it gets
                        // AllowAll; for example "Application.Texts" and its children become fully
                        // editable.
                        functions = EditFunctions.AllowAll;
                    }
                    // Create the subgroup
                    CreateTextGroupNodeRekursiv(fullTextGroupName, key, nodIt.Current, symbol, functions);
                }
                navi.MoveToParent();
            }
        }

        // Cannot add or remove nodes
        public override Node AddNode(String parentkey)
        {
            return null;
        }
        public override Boolean RemoveNode(String key)
        {
            return false;
        }

        /// <summary>
        /// Only the listed well-known paths are replaced with the resource text
        /// "MainGroup.&lt;fullName&gt;"; any other group keeps its DB name as its display name.
        /// </summary>
        private void TranslateGroupNameFromDBToExplorer(String fullName, ref String groupName)
        {
            // the following group name shall be translated
            if (fullName == "Application"
                || fullName == "ArchiveSystem"
                || fullName == "UserSystem"
                || fullName == "UserSystem.UserGroups"
                || fullName == "UserSystem.Rights"
                || fullName == "Dialogs"
                || fullName == "Components"
                || fullName == "AlarmSystem"
                || fullName == "AlarmSystem.Groups"
                || fullName == "AlarmSystem.Classes"
                || fullName == "LoggingSystem"
                || fullName == "ItemSystem")
            {
                // translate name
                groupName = _resTexts.GetText("MainGroup." + fullName);
            }
        }
        private EditorTable GetLanguageTexts(Node grpNode)
        {
            // The table starts from the TextGroup schema; Params and Descr are dropped, and Name
            // must be unique because it is the join key to the language texts.
            EditorTable table = _dbConnect.CreateEditorTableFromGlobalComplexType("TextGroup");

            table.Columns[DBFieldNames.Name].Unique = true;
            table.Columns.Remove(DBFieldNames.Params);
            table.Columns.Remove(DBFieldNames.Descr);

            // now add variable language depending columns to the table

            // add column for default project language. 
            table.Columns.Add("L" + _dbConnect.DefaultLanguageLCID).DefaultValue = "";
            
            // Now fill the texts from the default language database
            string languageNodeName = "Text";
            string xpathCurrentTexts = GetTextGroupXPath(grpNode) + "/child::Texts";
            XPathNavigator texts = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathCurrentTexts, _dbConnect.NamespaceManager);

            // Most groups keep their texts in a "Texts" element. LoggingSystem and the subgroups
            // of AlarmSystem.Groups instead list child "Group" elements under "Groups". For
            // example, "AlarmSystem.Groups" gives a path that starts with the AlarmSystem Groups
            // prefix, so it switches to Groups/Group.
            if (texts == null || texts.IsEmptyElement || (!texts.IsEmptyElement && !texts.HasChildren))
            {
                // There are no more than the follow two groups “LoggingSystem” and "Group" that do not have child nodes "Group" the child
                // nodes are listed on another level
                if (xpathCurrentTexts.StartsWith("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='LoggingSystem']")
                    || xpathCurrentTexts.StartsWith("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='AlarmSystem']" + "/child::Groups"))
                {
                    languageNodeName = "Group";
                    xpathCurrentTexts = GetTextGroupXPath(grpNode) + "/child::Groups";
                    texts = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpathCurrentTexts, _dbConnect.NamespaceManager);
                }
            }

            Hashtable defLanguageValues = new Hashtable();
            Dictionary<String, Hashtable> langHashes = new Dictionary<String, Hashtable>();

            // load all values for the default language
            XPathNodeIterator textByDefLanguage = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].CreateNavigator().Select(xpathCurrentTexts + "/child::" + languageNodeName, _dbConnect.NamespaceManager);
            while (textByDefLanguage.MoveNext())
            {
                // The table is keyed by the Name attribute; Hashtable.Add throws if a name repeats
                // within the group.
                defLanguageValues.Add(textByDefLanguage.Current.GetAttribute(DBFieldNames.Name, ""), textByDefLanguage.Current.GetAttribute(DBFieldNames.Text, ""));
            }

            // The hash is registered under the same "L<LCID>" name as the table column it fills.
            langHashes.Add("L" + _dbConnect.DefaultLanguageLCID.ToString(), defLanguageValues);

            if (texts != null)
            {
                XPathNodeIterator textsIterator = texts.SelectChildren(languageNodeName, _dbConnect.NameSpace);

                while (textsIterator.MoveNext())
                {
                    // Add definition row
                    DataRow dr1 = table.NewRow();
                    dr1[DBFieldNames.Name] = textsIterator.Current.GetAttribute(DBFieldNames.Name, "");
                    
                    if (langHashes.ContainsKey("L" + _dbConnect.DefaultLanguageLCID.ToString()))
                    {
                        // Each text name from the project DB looks up its default-language text; a
                        // name missing from the language DB returns null from the Hashtable.
                        dr1["L" + _dbConnect.DefaultLanguageLCID.ToString()] = langHashes["L" + _dbConnect.DefaultLanguageLCID.ToString()][textsIterator.Current.GetAttribute(DBFieldNames.Name, "")];
                    }
                    table.Rows.Add(dr1);
                }
            }
            // AcceptChanges marks the freshly loaded rows as unchanged, so the editor starts with
            // no pending edits.
            table.AcceptChanges();
            return table;
        }

        private string GetTextGroupXPath(Node selectionNode)
        {
            string xpathMainGrp;

            if (selectionNode.NodeType == NodeTypes.LanguageTextGroup)
            {
                string fullTextGroupName = _dbConnect.GetFullName(this, selectionNode);

                xpathMainGrp = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem";
                string[] hierarchy = fullTextGroupName.Split('.');
                for (int i = 0; i < hierarchy.Length; i++)
                {
                    string groupName = hierarchy[i];
                    xpathMainGrp += "/child::Group[@Name='" + groupName + "']";
                    // "Groups" goes between levels only, so the path ends on the last Group
                    // element and callers can append "/child::Texts" or "/child::Groups".
                    if (i < hierarchy.Length - 1)
                    {
                        // apepnd "/child::Groups" to every Group and subGroup
                        xpathMainGrp += "/child::Groups";
                    }
                }

                return xpathMainGrp;
            }
            // else: 
            return null;
        }


        protected override EditorTable GetParameter(Node node)
        {
            EditorTable par = null;
            // Only the root node has parameters; every other node gets null.
            if (node.NodeType == NodeTypes.RootNode)
            {
                // Current active text type of language text selection is the only parameter of 
                // language text selection root node

                // first create the table
                par = new EditorTable();
                par.Columns.Add("TextTypes", typeof(TextTypes)).DefaultValue = TextTypes.Application;

                // then fill the table with its content
                DataRow newRow = par.NewRow();
                newRow["TextTypes"] = _textType;
                par.Rows.Add(newRow);
                par.Configuration = new ConfigurationDictionary(null); // no configuration needed, 
                // because table is not visible.
            }
            return par;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            if (node != null && parameter != null)
            {
                // The table must contain at least one row; only the first row is read.
                DataRow actRow = parameter.Rows[0];
                if (node.NodeType == NodeTypes.RootNode)
                {
                    // The new text type changes nothing until InitializeGroups runs again and
                    // rebuilds the tree.
                    _textType = (TextTypes)actRow["TextTypes"];
                }
            }
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            NodeTypes nodeType = node.NodeType;
            return null;
        }
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if (groups != null)
            {
                NodeTypes nodeType = node.NodeType;
            }
        }

        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            // Only text group nodes get entries: a Name column without access, the default
            // language column and a hidden UniqueDataRow. Other node types get an empty
            // configuration.
            ConfigurationDictionary config = new ConfigurationDictionary(_resTexts); 
            NodeTypes nodeType = node.NodeType;
            switch (nodeType)
            {
                case NodeTypes.LanguageTextGroup:
                {
                    config.AddVisibleConfigurationEntry(DBFieldNames.Name, FieldType.TextFieldWithoutAccess, "Text.Column.Name");
                    config.AddLanguageConfigurationEntry("L" + _dbConnect.DefaultLanguageLCID);

                    config.AddInvisibleConfigurationEntry(DBFieldNames.UniqueDataRow);
                }
                break;
            }
            return config;
        }

        protected override EditorTable GetElements(Node node)
        {
            EditorTable elements = null;
            NodeTypes nodeType = node.NodeType;

            switch (nodeType)
            {
                case NodeTypes.LanguageTextGroup:
                {
                    // Returns null for any other node type. The table takes the node's functions,
                    // so texts under Application can be fully edited while top-level groups only
                    // allow Edit.
                    elements = GetLanguageTexts(node);
                    elements.Configuration = GetElementsConfiguration(node);
                    elements.Functions = node.Functions;
                }
                break;
            }
            return elements;
        }

        protected override void SetElements(Node node, EditorTable elements)
        {

        }

    }
}
