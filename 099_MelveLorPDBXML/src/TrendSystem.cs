/*
 * Presents the archive part of an XML project file as an editor tree and moves edits between that
 * tree, grid tables and the XML. InitializeGroups builds the tree once: a settings node, an
 * "Archives" group, and one TrendDataRow node for each Archive element. Three pairs of methods
 * then serve the editor: GetParameter/SetParameter for one archive or the settings,
 * GetSubGroups/SetSubGroups for the grid of all archives, and GetElements/SetElements for the
 * Trend rows inside one archive. SetSubGroups replays the grid's added, modified and deleted rows
 * through AddNode, SetParameter and RemoveArchive. Each archive change also edits the matching
 * text group in the project's TextSystem and in every language database, between paired
 * BeginTransaction/EndTransaction calls. When the LanguageSystem has built its tree, that tree is
 * updated too and events are raised for it.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// Keeps one tree node per Archive element, and keeps each node's display text equal to the
    /// archive's Name attribute and to the name of its text group.
    /// </summary>
    internal class TrendSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key of the root node. The settings node and the "Archives" group both use it as their
        /// parent key.
        /// </summary>
        const string ROOTNODE_KEY = "MainTrend";
        DBConnectXML _dbConnect;
        /// <summary>
        /// Counter behind archive node keys "Archive0", "Archive1", and so on. It only ever goes
        /// up, so keys stay unique after removals, but a key says nothing about the archive's name.
        /// </summary>
        int _archiveID = 0;
        /// <summary>
        /// Attribute names that XMLHelper.ReadParameters reads as int or bool instead of text. The
        /// table is created in InitializeGroups, so it is null until that has run.
        /// </summary>
        Hashtable _specialArchiveNodeTypes;

        /// <summary>
        /// Builds only the root node; child nodes are added later by InitializeGroups.
        /// </summary>
        public TrendSystem(DBConnectXML dbConnect) : base()
        {
            _dbConnect = dbConnect;
            // Texts are looked up for the project's LCID, so captions and enumeration labels
            // follow the project language.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper("Resources.Trend", _dbConnect.ProjectInfo.LCID);
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = "TrendSystem closed";
            _systemRoot.SymbolSelected = "TrendSystem open";
        }

        public override SystemTypes SystemType
        {
            get { return SystemTypes.TrendSystem; }
        }

        /// <summary>
        /// Builds the child nodes from the project XML. The _initialized flag makes later calls
        /// return at once, and AddNode, RemoveNode and SetParameter call this first.
        /// </summary>
        public override void InitializeGroups()
        {
            if (_initialized)
                return;

            // Settings node. SetParameter writes its single DBPath value to
            // ArchiveSystem/Settings.
            Node configurationNode = new Node(this.SystemType, NodeTypes.ConfigurationNode, this._resTexts.GetText("DefinitionNode.Configuration"), "TrendSystemConfiguration", ROOTNODE_KEY);
            configurationNode.Symbol = "TrendConfiguration";
            configurationNode.Functions = EditFunctions.Settings;
            // When no Settings element exists, the parameter gets a null value, and the second
            // DBParameter argument supplies "#ProjectDir#\\Archives" as its default.
            string query = "/child::MelveLorProjectFile/child::ArchiveSystem/child::Settings";
            XmlNode settingsNode = _dbConnect.ProjectDB.SelectSingleNode(query, _dbConnect.NamespaceManager);
            configurationNode.DBParameters.Add("DBPath", new DBParameter((settingsNode != null) ? settingsNode.Attributes["DBPath"].Value : null, "#ProjectDir#\\Archives"));
            this._systemRoot.AddSubNode(configurationNode);

            // The Append function lets the editor add archives under this group. Its key
            // "Archives" is the parent key of every archive node.
            Node archives = new Node(SystemTypes.TrendSystem, NodeTypes.TrendGroup, this._resTexts.GetText("DefinitionNode.Archives"), "Archives", ROOTNODE_KEY);
            archives.Symbol = "TrendSystem closed";
            archives.SymbolSelected = "TrendSystem open";
            archives.Functions = EditFunctions.Append;
            this._systemRoot.AddSubNode(archives);

            // Only these four attributes get typed values. All other archive attributes are read
            // as text.
            _specialArchiveNodeTypes = new Hashtable();
            _specialArchiveNodeTypes.Add("SampleMode", typeof(int));
            _specialArchiveNodeTypes.Add("ScanTime", typeof(int));
            _specialArchiveNodeTypes.Add("Type", typeof(int));
            _specialArchiveNodeTypes.Add("On", typeof(bool));

            // If the project has no Archives element, the tree gets no archive nodes and the
            // system still counts as initialized.
            XPathNavigator archivesNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::ArchiveSystem/child::Archives", _dbConnect.NamespaceManager);
            if (archivesNavigator != null)
            {
                // Matches Archive children by local name in the project namespace, so elements in
                // other namespaces are skipped.
                XPathNodeIterator archiveIterator = archivesNavigator.SelectChildren("Archive", _dbConnect.NameSpace);
                while (archiveIterator.MoveNext())
                {
                    string name = archiveIterator.Current.GetAttribute("Name", "");
                    // The node text is the Name attribute, and the key takes the counter before it
                    // is incremented: the first archive read gets "Archive0", the second
                    // "Archive1".
                    Node archiveNode = new Node(this.SystemType, NodeTypes.TrendDataRow, name, "Archive" + _archiveID++, "Archives");
                    archiveNode.Symbol = "TrendArchive";
                    archiveNode.Functions = EditFunctions.Settings | EditFunctions.Delete;
                    archiveNode.DBParameters.TranslationBaseName = "Archive.Parameter";
                    // Copies every attribute of the Archive element into the node's DBParameters,
                    // using the special type map.
                    XMLHelper.ReadParameters(archiveNode.DBParameters, archiveIterator.Current, _specialArchiveNodeTypes);
                    this._systemRoot.AddSubNode(archiveNode);

                    // The node is already attached to the root here. The text group path is built
                    // from the node's full name as returned by _dbConnect.GetFullName.
                    string xpath = GetTextGroupXPath(archiveNode);
                    string langText = null;
                    string paramNames = null;
                    // Reads the archive's text and parameter names from its text group. Both
                    // outputs are stored below, so the property page can show them.
                    _dbConnect.GetDefaultText(xpath, out langText, out paramNames);
                    archiveNode.DBParameters.Add("LanguageText", new DBParameter(langText));
                    archiveNode.DBParameters.Add("ParamNames", new DBParameter(paramNames));
                }
            }
            // Set only after every archive has been read. If an exception is thrown above, the
            // next call builds again on top of the nodes already added.
            this._initialized = true;
        }

        /// <summary>
        /// Creates a new archive under an "Archives" group node. For any other parent type nothing
        /// happens and null is returned. The parent is found through FlatNodes by key.
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            if (!this._initialized)
                this.InitializeGroups();

            Node parentNode = this._systemRoot.FlatNodes[parentkey];

            string xpathArchiveSystem = null;
            string xpathTextSystem = null;
            Node newNode = null;

            // Only the TrendGroup node holds archives, so this is the only case that adds
            // anything.
            if (parentNode.NodeType == NodeTypes.TrendGroup)
            {
                xpathArchiveSystem = "/child::MelveLorProjectFile/child::ArchiveSystem";
                xpathTextSystem = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ArchiveSystem']";
                // Two transactions are opened, one for the archive data and one for the archive
                // text groups. Every exit below ends both with the same commit or rollback flag.
                _dbConnect.BeginTransaction(xpathArchiveSystem);
                _dbConnect.BeginTransaction(xpathTextSystem);
                try
                {
                    // Runs before the Archives element is selected for the append below. If that
                    // select still returns null, AppendChild throws and the catch rolls both
                    // transactions back.
                    _dbConnect.GgfCreateNode(xpathArchiveSystem, "Archives");
                    // Derives a name from the "Archive.New" resource text and the existing
                    // Archives children. The same name is used for the Archive element, the text
                    // group and the tree node.
                    string name = _dbConnect.CreateNewGroupName(_resTexts.GetText("Archive.New"), xpathArchiveSystem + "/child::Archives");
                    // The new element carries only the Name attribute. Other values arrive later
                    // through SetParameter when the row comes from SetSubGroups.
                    XmlElement xmlElement = _dbConnect.ProjectDB.CreateElement("Archive", _dbConnect.NameSpace);
                    xmlElement.SetAttribute("Name", name);
                    _dbConnect.ProjectDB.SelectSingleNode(xpathArchiveSystem + "/child::Archives", _dbConnect.NamespaceManager).AppendChild(xmlElement);

                    //Edit NLS
                    _dbConnect.GgfCreateNode(xpathTextSystem, "Groups");
                    //Add node to default database
                    XmlElement groupElement = _dbConnect.ProjectDB.CreateElement("Group", _dbConnect.NameSpace);
                    // The text group in the project document gets the archive's name, which is how
                    // GetTextGroupXPath finds it again.
                    groupElement.SetAttribute("Name", name);
                    _dbConnect.ProjectDB.SelectSingleNode(xpathTextSystem + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(groupElement);
                    //Add node to language databases
                    foreach (XmlDocument languageDataBase in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        // Each language database is a separate XmlDocument, so the group is
                        // deep-copied with ImportNode instead of appending the same element to
                        // each document.
                        languageDataBase.SelectSingleNode(xpathTextSystem + "/child::Groups", _dbConnect.NamespaceManager).AppendChild(languageDataBase.ImportNode(groupElement, true));
                    }
                    // Checks both edited subtrees before the default text is set and the tree node
                    // is built.
                    _dbConnect.XmlDBManger.ValidateSubNode(xpathArchiveSystem, xpathTextSystem);
                    // Passes the new group's path, its parent Groups path, the archive name and an
                    // empty string to SetDefaultText.
                    _dbConnect.SetDefaultText(xpathTextSystem + "/child::Groups/child::Group[@Name='" + name + "']", xpathTextSystem + "/child::Groups", name, "");

                    string key = name;
                    // The node text is the generated name, and the key comes from the same counter
                    // InitializeGroups uses, so it cannot repeat a key already in the tree.
                    newNode = new Node(SystemType, NodeTypes.TrendDataRow, key, "Archive" + _archiveID++, "Archives");
                    newNode.Symbol = "TrendArchive";
                    newNode.Functions = EditFunctions.Settings | EditFunctions.Delete;
                    newNode.DBParameters.TranslationBaseName = "Archive.Parameter";
                    // Reads the parameters from the element just built, which holds only its Name
                    // attribute at this point.
                    XMLHelper.ReadParameters(newNode.DBParameters, xmlElement.CreateNavigator(), _specialArchiveNodeTypes);
                    _systemRoot.AddSubNode(newNode);

                    // The path comes from the node's full name, which resolves now that the node
                    // has been added to the root.
                    string xpath = GetTextGroupXPath(newNode);
                    XmlNode textNode = null;
                    string langText = "";
                    // Reads from the default language database. If the group is not found there,
                    // the text stays the empty string.
                    if ((textNode = _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(xpath, _dbConnect.NamespaceManager)) != null)
                        langText = textNode.Attributes["Text"].Value;

                    newNode.DBParameters.Add("LanguageText", new DBParameter(langText));

                    // When the language system has not built its tree yet, it is left untouched
                    // here.
                    LanguageSystem ls = _dbConnect.Systems[SystemTypes.LanguageSystem] as LanguageSystem;
                    if (ls != null && ls.IsInitialized)
                    {
                        string p_name = name;
                        string p_key = ls.GetTextGroupKey();
                        // The new language node goes under the node that stands for the
                        // ArchiveSystem text group.
                        string p_parentkey = ls.GetTextGroupNodeFromXPath(xpathTextSystem).Key;
                        Node p_newNode = new Node(SystemTypes.LanguageSystem, NodeTypes.LanguageSystemGroup, p_name, p_key, p_parentkey);
                        p_newNode.Symbol = "LanguageTrend";
                        p_newNode.Functions = EditFunctions.Rename;
                        p_newNode.DBParameters.Add("Name", new DBParameter(p_name));
                        ls.SystemRoot.AddSubNode(p_newNode);
                        // Raised with the LanguageSystem type, so listeners refresh that tree
                        // rather than this one.
                        OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSystem, p_key));
                    }
                }
                catch (Exception)
                {
                    // Any exception rolls back both documents and returns null. SetSubGroups then
                    // skips the row it was adding.
                    _dbConnect.EndTransaction(xpathArchiveSystem, false);
                    _dbConnect.EndTransaction(xpathTextSystem, false);
                    return null;
                }
                // Both transactions are committed only after every step above has succeeded.
                _dbConnect.EndTransaction(xpathArchiveSystem, true);
                _dbConnect.EndTransaction(xpathTextSystem, true);
            }
            // Still null when the parent was not a TrendGroup.
            return newNode;
        }

        /// <summary>
        /// Removes an archive by tree key. Keys of other node types return false. No delete event
        /// is raised for the archive node itself.
        /// </summary>
        public override bool RemoveNode(string key)
        {
            if (!this._initialized)
                this.InitializeGroups();

            Node archiveNode = this._systemRoot.FlatNodes[key];

            if (archiveNode.NodeType == NodeTypes.TrendDataRow)
                return RemoveArchive(archiveNode, false);

            return false;
        }

        /// <summary>
        /// Deletes the archive element, its text group in the project and in each language
        /// database, the tree node, and any mirrored language node. A null node returns true
        /// without doing anything. withEvent decides only whether BeforeNodeDeleted is raised for
        /// the archive node; the event for the language node is raised either way.
        /// </summary>
        private bool RemoveArchive(Node node, bool withEvent)
        {
            if (node != null)
            {
                // Both paths are worked out first, while the node is still in the tree, because
                // they are built from its full name.
                string xpath = GetXPath(node);
                string textGroupXPath = GetTextGroupXPath(node);

                // Unlike AddNode, the text transaction covers the whole TextSystem rather than
                // only the ArchiveSystem group.
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ArchiveSystem");
                _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                try
                {
                    // A missing element is skipped instead of treated as an error, so removing an
                    // archive whose XML is already gone still clears the tree.
                    XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                    if (navigator != null)
                        navigator.DeleteSelf();

                    //Delete Text Node in NLS
                    navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(textGroupXPath, _dbConnect.NamespaceManager);
                    // Deletes the text group from the project document.
                    if (navigator != null)
                        navigator.DeleteSelf();

                    //Delete in language databases
                    foreach (XmlDocument languageDataBase in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                    {
                        // Deletes the same group from each language database. The same path works
                        // in every language document.
                        navigator = languageDataBase.CreateNavigator().SelectSingleNode(textGroupXPath, _dbConnect.NamespaceManager);
                        if (navigator != null)
                            navigator.DeleteSelf();
                    }

                    // Validates the archive system and the whole text system after all deletions.
                    _dbConnect.XmlDBManger.ValidateSubNode("/child::MelveLorProjectFile/child::ArchiveSystem", "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem");

                    // Raised before the node is removed, so listeners can still look it up by key.
                    if (withEvent)
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemType, node.Key));

                    _systemRoot.RemoveSubNode(node.Key);
                    LanguageSystem ls = _dbConnect.Systems[SystemTypes.LanguageSystem] as LanguageSystem;
                    if (ls != null && ls.IsInitialized)
                    {
                        // Finds the language node by the text group path worked out before the XML
                        // was deleted.
                        Node textNode = ls.GetTextGroupNodeFromXPath(textGroupXPath);
                        OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.LanguageSystem, textNode.Key));
                        ls.SystemRoot.RemoveSubNode(textNode);
                    }
                }
                catch (Exception)
                {
                    // Any exception rolls back both transactions and reports false. Tree changes
                    // made before the throw are not undone here.
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ArchiveSystem", false);
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", false);
                    return false;
                }
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ArchiveSystem", true);
                _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem", true);
            }
            // Reached both after a commit and when the node was null.
            return true;
        }

        /// <summary>
        /// Builds the grid of Trend rows for one archive, with texts from the archive's text group.
        /// Returns null for any other node type.
        /// </summary>
        private EditorTable GetTrends(Node archiveNode)
        {
            if (archiveNode.NodeType == NodeTypes.TrendDataRow)
            {
                // Only "On" is read as bool; other trend values are read with the default type.
                Hashtable specialNodeTypes = new Hashtable();
                specialNodeTypes.Add("On", typeof(bool));

                string xpathProject = GetXPath(archiveNode) + "/child::Trends/child::Trend";
                string xpathText = GetTextGroupXPath(archiveNode) + "/child::Texts/child::Text";

                EditorTable returnTable = _dbConnect.GetFilledEditorTableFromXPath("Trend", xpathProject, specialNodeTypes, null, xpathText);
                // Makes the table reject rows that would repeat a trend name.
                returnTable.Columns["Name"].Unique = true;
                // New trend rows default to hysteresis mode 3, the last value in the list
                // GetElementsConfiguration offers.
                returnTable.Columns["HysteresisMode"].DefaultValue = 3;
                return returnTable;
            }
            return null;
        }

        private string GetXPath(Node archiveNode)
        {
            if (archiveNode.NodeType == NodeTypes.TrendDataRow)
            {
                string[] splittedChildrenPath = _dbConnect.GetFullName(this, archiveNode).Split('.');
                string xpath = "/child::MelveLorProjectFile/child::ArchiveSystem";
                if (splittedChildrenPath.Length != 1)
                    return null;

                xpath += "/child::Archives/child::Archive[@Name='" + splittedChildrenPath[0] + "']";
                return xpath;
            }
            return null;
        }

        private string GetTextGroupXPath(Node node)
        {
            string[] splitted = _dbConnect.GetFullName(this, node).Split('.');
            string xpath = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem";

            if (splitted.Length == 0 || splitted.Length > 2)
                return null;

            xpath += "/child::Group[@Name='ArchiveSystem']/child::Groups/child::Group[@Name='" + splitted[0] + "']";
            if (splitted.Length == 2)
                xpath += "/child::Groups/child::Group[@Name='" + splitted[1] + "']";
            return xpath;
        }

        /// <summary>
        /// Describes the editor columns for the settings node or for archive rows. Any other node
        /// type gets an empty dictionary. Entries left hidden and without a ClipboardName are not
        /// copied back by SetSubGroups, so hiding a column here also decides which grid edits are
        /// kept.
        /// </summary>
        private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
        {
            ConfigurationDictionary configurationDict = new ConfigurationDictionary(_resTexts);
            ConfigurationEntry configEntry = null;
            switch (nodeType)
            {
                case NodeTypes.ConfigurationNode:
                    // DBPath is added as a visible entry and then hidden, so it keeps its label
                    // text but is not shown.
                    configEntry = configurationDict.AddVisibleConfigurationEntry("DBPath", FieldType.TextField, "ConfigurationNode.DBPath");
                    configEntry.Visible = false;
                    break;
                case NodeTypes.TrendDataRow:
                    {
                        // Hidden entries stand for raw attributes such as Type, Location and
                        // StoreMode. The grid edits them through the derived ArchiveType and
                        // FileMode columns instead.
                        configurationDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                        configurationDict.AddInvisibleConfigurationEntry("ParamNames", "Archive.Parameter.TextParamNames");
                        configEntry = configurationDict.AddInvisibleConfigurationEntry("FilePathParams");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("FileNameParams", FieldType.TextField, "Archive.Parameter.FileNameParams");
                        configEntry.Visible = false;
                        configurationDict.AddInvisibleConfigurationEntry("Type");
                        configurationDict.AddInvisibleConfigurationEntry("Location");
                        configurationDict.AddInvisibleConfigurationEntry("StoreMode");
                        configurationDict.AddInvisibleConfigurationEntry("On");
                        configurationDict.AddInvisibleConfigurationEntry("TrendItm");
                        configurationDict.AddInvisibleConfigurationEntry("CopyPathParams");

                        // Name is frozen as the first column, and its invalid input list comes
                        // from the PDL rules for trend archive rows.
                        configEntry = configurationDict.AddVisibleConfigurationEntry("Name", FieldType.TextField, "Archive.Parameter.Name");
                        configEntry.FrozenColumnIndex = 1;
                        configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDL, SystemTypes.TrendSystem, nodeType, true, configEntry.ClipboardName, -1);
                        configurationDict.AddVisibleConfigurationEntry("Cmt", FieldType.TextField, "Archive.Parameter.Comment");
                        // Links the Text column to the ParamNames column that holds its parameter
                        // names.
                        configEntry = configurationDict.AddVisibleConfigurationEntry("Text", FieldType.Text, "Archive.Parameter.TextID");
                        configEntry.ParamNames = "ParamNames";
                        configEntry = configurationDict.AddVisibleConfigurationEntry("CacheSize", FieldType.Counter, "Archive.Parameter.CacheSize");
                        configEntry.Visible = false;
                        // FileName and FilePath are each paired with the column holding their
                        // parameter names, in the same way as Text.
                        configEntry = configurationDict.AddVisibleConfigurationEntry("FileName", FieldType.Text, "Archive.Parameter.FileName");
                        configEntry.ParamNames = "FileNameParams";
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddInvisibleConfigurationEntry("FilePath");
                        configEntry.ParamNames = "FilePathParams";
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("MaxFiles", FieldType.Counter, "Archive.Parameter.MaxFiles");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("MaxSamples", FieldType.Counter, "Archive.Parameter.MaxSamples");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("MaxSize", FieldType.Counter, "Archive.Parameter.MaxSizeKb");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("NewFile", FieldType.BinaryTrigger, "Archive.Parameter.NewFile");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("CopyPath", FieldType.TextField, "Archive.Parameter.RedundancyFilePath");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("Reset", FieldType.BinaryOption, "Archive.Parameter.Reset");
                        configEntry.Visible = false;

                        // Allowed SampleMode values are 1, 2, 3, 4, 6 and 7. Each label key ends
                        // with the decimal value; for example 0x00000006 gives
                        // "...SampleModes.EnumValue.6".
                        configEntry = configurationDict.AddVisibleConfigurationEntry("SampleMode", FieldType.EnumerationList, "Archive.Parameter.SampleMode");
                        configEntry.EnumerationValues.Add(new EnumerationValue(0x00000001, _resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0x00000001)));
                        configEntry.EnumerationValues.Add(new EnumerationValue(0x00000002, _resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0x00000002)));
                        configEntry.EnumerationValues.Add(new EnumerationValue(0x00000003, _resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0x00000003)));
                        configEntry.EnumerationValues.Add(new EnumerationValue(0x00000004, _resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0x00000004)));
                        configEntry.EnumerationValues.Add(new EnumerationValue(0x00000006, _resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0x00000006)));
                        configEntry.EnumerationValues.Add(new EnumerationValue(0x00000007, _resTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue." + 0x00000007)));
                        configEntry.Visible = false;

                        configEntry = configurationDict.AddVisibleConfigurationEntry("ScanTime", FieldType.Counter, "Archive.Parameter.ScanTime");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("StartStop", FieldType.BinaryOption, "Archive.Parameter.StartStop");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddVisibleConfigurationEntry("Trigger", FieldType.BinaryTrigger, "Archive.Parameter.Trigger");
                        configEntry.Visible = false;
                        configEntry = configurationDict.AddInvisibleConfigurationEntry("XVar");
                        configEntry.Visible = false;

                        // Offers the values 0 to 2, with label keys "...ArchiveTypes.EnumValue.0"
                        // to ".2".
                        configEntry = configurationDict.AddVisibleConfigurationEntry("ArchiveType", FieldType.EnumerationList, "Archive.Parameter.Type.ArchiveMode");
                        for (int i = 0; i < 3; i++)
                            configEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("Archive.Parameter.Type.ArchiveTypes.EnumValue." + i)));
                        // FileMode offers 0 and 1. The column is derived from StoreMode by
                        // GetParameter and GetSubGroups.
                        configEntry = configurationDict.AddInvisibleConfigurationEntry("FileMode");
                        for (int i = 0; i < 2; i++)
                            configEntry.EnumerationValues.Add(new EnumerationValue(i, this._resTexts.GetText("Archive.Parameter.Type.FileMode.EnumValue." + i)));
                        configEntry.Visible = false;

                        configEntry = configurationDict.AddInvisibleConfigurationEntry("FileChangeEvents");
                        FillFileChangedEventEnumeration(configEntry);
                        configEntry.Visible = false;
                    }
                    break;
            }
            return configurationDict;
        }

        /// <summary>
        /// Fills the file change event list with the values 0 to 9 in a fixed order. Each label is
        /// looked up by a resource key built from the event name.
        /// </summary>
        private void FillFileChangedEventEnumeration(ConfigurationEntry cc)
        {
            cc.EnumerationValues.Add(0, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.TriggerSet")); //Event: TriggerSet
            cc.EnumerationValues.Add(1, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.MaxCount")); //Event: MaxCount
            cc.EnumerationValues.Add(2, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryYear")); //Event: EveryYear
            cc.EnumerationValues.Add(3, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryMonth")); //Event: EveryMonth
            cc.EnumerationValues.Add(4, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryWeek")); //Event: EveryWeek
            cc.EnumerationValues.Add(5, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryDay")); //Event: EveryDay
            cc.EnumerationValues.Add(6, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryHour")); //Event: EveryHour
            cc.EnumerationValues.Add(7, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EveryMinute")); //Event: EveryMinute
            cc.EnumerationValues.Add(8, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.EverySecond")); //Event: EverySecond
            cc.EnumerationValues.Add(9, this._resTexts.GetText("Archive.Parameter.NewFile.EnumValue.Never")); //Event: Never
        }

        /// <summary>
        /// Returns a one-row table for the settings node or for one archive, together with its
        /// column setup. Other node types give null.
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            EditorTable returnTable = null;
            if (node != null)
            {
                ConfigurationDictionary configurationDict = GetGroupsConfiguration(node.NodeType);
                switch (node.NodeType)
                {
                    case NodeTypes.ConfigurationNode:
                        returnTable = new EditorTable();

                        string query = "/child::MelveLorProjectFile/child::ArchiveSystem/child::Settings";
                        XPathNavigator settingsNavigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(query, _dbConnect.NamespaceManager);
                        // A missing Settings element is created as the first child of
                        // ArchiveSystem and validated. So opening the settings can change the
                        // project document, and this happens outside any transaction.
                        if (settingsNavigator == null)
                        {
                            XmlElement settingsElement = _dbConnect.ProjectDB.CreateElement("Settings", _dbConnect.NameSpace);
                            _dbConnect.ProjectDB.SelectSingleNode("/child::MelveLorProjectFile/child::ArchiveSystem", _dbConnect.NamespaceManager).PrependChild(settingsElement);
                            _dbConnect.XmlDBManger.ValidateNewPDBElement(settingsElement);
                            settingsNavigator = settingsElement.CreateNavigator();
                        }

                        // A null type map means every settings attribute is read with the default
                        // type.
                        XMLHelper.ReadParameters(returnTable, settingsNavigator, (Hashtable)null);

                        returnTable.Configuration = configurationDict;
                        returnTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendConfigurationNode";
                        returnTable.Symbol = "TrendConfiguration";
                        returnTable.CaptionItems = _resTexts.GetText("ConfigurationNode.Caption");
                        break;
                    case NodeTypes.TrendDataRow:
                        returnTable = new EditorTable();
                        string xpath = this.GetXPath(node);
                        XPathNavigator navigator = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                        // Reads the Archive element with the same special types InitializeGroups
                        // uses.
                        XMLHelper.ReadParameters(returnTable, navigator, this._specialArchiveNodeTypes);

                        string xpathLine = this.GetTextGroupXPath(node);
                        string langText = null;
                        string paramNames = null;
                        _dbConnect.GetDefaultText(xpathLine, out langText, out paramNames);
                        // Text and ParamNames are not attributes of the archive, so they are added
                        // as columns and filled in row 0 from the text group.
                        returnTable.Columns.Add("Text");
                        returnTable.Columns.Add("ParamNames");
                        returnTable.Rows[0]["Text"] = langText;
                        returnTable.Rows[0]["ParamNames"] = paramNames;

                        returnTable.Configuration = configurationDict;
                        returnTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode";
                        returnTable.Symbol = "TrendArchive";
                        returnTable.Caption = _resTexts.GetText("Archives.Caption");
                        returnTable.CaptionItems = _resTexts.GetText("Archive.Caption");
                        // FileMode and ArchiveType exist only in the table. They are worked out
                        // below and turned back into StoreMode, Type and Location by SetParameter.
                        returnTable.Columns.Add("FileMode", typeof(int)).DefaultValue = 1;
                        returnTable.Columns.Add("ArchiveType", typeof(ArchiveTypes)).DefaultValue = ArchiveTypes.AT_REDUNDANT;
                        DataRow row = returnTable.Rows[0];
                        // StoreMode -1 means Clear, and any other value means Overwrite.
                        // SetParameter writes Clear back as -1 and Overwrite back as 0.
                        if ((int)row["StoreMode"] == -1)
                        {
                            row["FileMode"] = FileModes.Clear;
                        }
                        else
                        {
                            row["FileMode"] = FileModes.Overwrite;
                        }
                        int tableType = (int)row["Type"];
                        int location = (int)row["Location"];
                        // For example Type 0 with Location -1 gives AT_REDUNDANT.
                        row["ArchiveType"] = ConvertArchiveType(tableType, location);
                        // Marks the filled row as unchanged, so only later edits make it Modified,
                        // the state SetParameter checks before converting the derived columns
                        // back.
                        returnTable.AcceptChanges();
                        break;
                }
            }
            // Links the table to its node, for the set methods and the editor.
            if (returnTable != null)
                returnTable.ParentNode = node;

            return returnTable;
        }

        /// <summary>
        /// Type 0 with Location 0 gives AT_LIVE, Type 0 with any other Location gives AT_REDUNDANT,
        /// and any non-zero Type gives AT_USE_FILE.
        /// </summary>
        private ArchiveTypes ConvertArchiveType(int type, int location)
        {
            if (type == 0 && (location == 0))
                return ArchiveTypes.AT_LIVE;
            if (type == 0 && (location != 0))
                return ArchiveTypes.AT_REDUNDANT;
            if (type != 0)
                return ArchiveTypes.AT_USE_FILE;
            return ArchiveTypes.AT_USE_FILE;
        }

        /// <summary>
        /// Turns an archive type back into attributes: AT_LIVE gives (0, 0), AT_REDUNDANT gives (0,
        /// -1), AT_USE_FILE gives (1, -1), and any other value leaves (0, 0). A round trip does not
        /// always keep the original numbers: Type 0 with Location 5 reads as AT_REDUNDANT and is
        /// written back with Location -1.
        /// </summary>
        private void ConvertArchiveType(ArchiveTypes archiveType, out int type, out int location)
        {
            type = 0;
            location = 0;
            switch (archiveType)
            {
                case ArchiveTypes.AT_LIVE:
                    type = 0;
                    location = 0;
                    break;
                case ArchiveTypes.AT_REDUNDANT:
                    type = 0;
                    location = -1;
                    break;
                case ArchiveTypes.AT_USE_FILE:
                    type = 1;
                    location = -1;
                    break;
            }
        }

        /// <summary>
        /// Writes a one-row parameter table back into the XML, the node and, for archives, the text
        /// groups. A node without the Settings function only has its pending changes rejected.
        /// Failures roll back and return without telling the caller.
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            if (!this._initialized)
                this.InitializeGroups();

            Node datarowNode = node;
            if ((datarowNode.Functions & EditFunctions.Settings) == 0x00000000)
            {
                datarowNode.RejectChanges();
                return;
            }
            // Both node types use a one-row table, as built by GetParameter.
            DataRow row = parameter.Rows[0];

            switch (node.NodeType)
            {
                case NodeTypes.TrendDataRow:
                    {

                        // The derived columns are turned back into attributes only when the row
                        // was edited. An unchanged row keeps the StoreMode, Type and Location it
                        // was read with.
                        if (row.RowState == DataRowState.Modified)
                        {
                            if ((FileModes)row["FileMode"] == FileModes.Clear)
                            {
                                row["StoreMode"] = -1;
                            }
                            else
                            {
                                row["StoreMode"] = 0;
                            }
                            int type = 0;
                            int location = 0;
                            ConvertArchiveType((ArchiveTypes)row["ArchiveType"], out type, out location);
                            row["Type"] = type;
                            row["Location"] = location;

                        }
                        // Both paths are built from the node's current name, before any rename
                        // below, so they still find the old element and text group.
                        string xpath = GetXPath(datarowNode);
                        string xpathText = GetTextGroupXPath(datarowNode);

                        string xpathArchives = "/child::MelveLorProjectFile/child::ArchiveSystem/child::Archives";
                        string xpathTextRoot = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ArchiveSystem']";

                        // Same transaction scopes as AddNode: the Archives element and the
                        // ArchiveSystem text group.
                        _dbConnect.BeginTransaction(xpathArchives);
                        _dbConnect.BeginTransaction(xpathTextRoot);

                        try
                        {
                            XmlNode archiveNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                            //ArchiveSTore name has changed
                            datarowNode.DBParameters["Name"].Value = (string)row["Name"];
                            // A new name is checked against the other Archive elements. The
                            // element being edited still has its old name, so it never matches
                            // itself.
                            if (datarowNode.DBParameters["Name"].IsChanged)
                            {
                                string pNodeName = (datarowNode.DBParameters["Name"].Value).ToString();
                                // A clash throws, which rolls back both transactions and rejects
                                // the node's changes in the catch.
                                if (archiveNode.ParentNode.SelectSingleNode("child::*[@Name='" + pNodeName + "']") != null)
                                    throw (new Exception("Definition already exists"));
                            }

                            // XMLHelper.WriteParameters copies the table onto the Archive element
                            // before any rename, while the element can still be found by its old
                            // name.
                            XMLHelper.WriteParameters(parameter, archiveNode);
                            // Parameter names go into the Params attribute of the project's text
                            // group. The text itself is stored only in the default language
                            // database.
                            _dbConnect.ProjectDB.SelectSingleNode(xpathText, _dbConnect.NamespaceManager).Attributes["Params"].Value = (string)row["ParamNames"];
                            _dbConnect.XmlDBManger.LanguageDataBases[_dbConnect.DefaultLanguageLCID].SelectSingleNode(xpathText, _dbConnect.NamespaceManager).Attributes["Text"].Value = (string)row["Text"];
                            // Renames the element, the project text group and the group in every
                            // language database. This has to come after every lookup by xpathText,
                            // because those lookups use the old name.
                            if (datarowNode.DBParameters["Name"].IsChanged)
                            {
                                archiveNode.Attributes["Name"].Value = (datarowNode.DBParameters["Name"].Value).ToString();
                                _dbConnect.ProjectDB.SelectSingleNode(xpathText, _dbConnect.NamespaceManager).Attributes["Name"].Value =
                                    (datarowNode.DBParameters["Name"].Value).ToString();
                                foreach (XmlDocument languageDataBase in _dbConnect.XmlDBManger.LanguageDataBases.Values)
                                    languageDataBase.SelectSingleNode(xpathText, _dbConnect.NamespaceManager).Attributes["Name"].Value =
                                        (datarowNode.DBParameters["Name"].Value).ToString();
                            }

                            // After validation, ApplyChanges accepts the node's parameter values,
                            // so the next rename check compares against the name just saved.
                            _dbConnect.XmlDBManger.ValidateSubNode(xpathArchives, xpathTextRoot);
                            datarowNode.ApplyChanges();

                            // The tree text is changed and an update event raised only when the
                            // name really changed.
                            string newTreeName = (string)row["Name"];
                            if (node.Text != newTreeName)
                            {
                                node.Text = newTreeName;
                                this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, node.Key));
                            }

                            LanguageSystem ls = _dbConnect.Systems[SystemTypes.LanguageSystem] as LanguageSystem;
                            if (ls != null && ls.IsInitialized)
                            {
                                // The language node's text and its Name parameter are both updated
                                // and applied, so its tree and its parameters show the new name.
                                Node textNode = ls.GetTextGroupNodeFromXPath(xpathText);
                                textNode.Text = (datarowNode.DBParameters["Name"].Value).ToString();
                                textNode.ApplyChanges();
                                textNode.DBParameters["Name"].Value = textNode.Text;
                                textNode.DBParameters["Name"].ApplyChanges();
                                this.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.LanguageSystem, textNode.Key));
                            }
                        }
                        catch (Exception)
                        {
                            // Rolls back both documents and rejects the node's changes.
                            _dbConnect.EndTransaction(xpathArchives, false);
                            _dbConnect.EndTransaction(xpathTextRoot, false);
                            datarowNode.RejectChanges();
                            return;
                        }
                        _dbConnect.EndTransaction(xpathArchives, true);
                        _dbConnect.EndTransaction(xpathTextRoot, true);
                    }
                    break;
                case NodeTypes.ConfigurationNode:
                    // Only the ArchiveSystem subtree is touched, so a single transaction is
                    // enough.
                    _dbConnect.BeginTransaction("/child::MelveLorProjectFile/child::ArchiveSystem");
                    try
                    {
                        const string xpath = "/child::MelveLorProjectFile/child::ArchiveSystem/child::Settings";
                        XmlNode settingsNode = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager);
                        // Creates Settings in the same way GetParameter does, when no earlier read
                        // has created it.
                        if (settingsNode == null)
                        {
                            XmlElement settingsElement = _dbConnect.ProjectDB.CreateElement("Settings", _dbConnect.NameSpace);
                            settingsNode = _dbConnect.ProjectDB.SelectSingleNode("/child::MelveLorProjectFile/child::ArchiveSystem", _dbConnect.NamespaceManager).PrependChild(settingsElement);
                            _dbConnect.XmlDBManger.ValidateNewPDBElement(settingsElement);
                        }
                        settingsNode.Attributes["DBPath"].Value = (string)row["DBPath"];
                        // Passes null as the second path because no text subtree was changed.
                        _dbConnect.XmlDBManger.ValidateSubNode(xpath, null);
                        datarowNode.ApplyChanges();
                    }
                    catch (Exception)
                    {
                        _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ArchiveSystem", false);
                        datarowNode.RejectChanges();
                        return;
                    }
                    _dbConnect.EndTransaction("/child::MelveLorProjectFile/child::ArchiveSystem", true);
                    break;
            }
        }

        /// <summary>
        /// Returns the grid of all archives for the "Archives" group node, or null for any other
        /// node type. Columns are set up like the one-row archive table from GetParameter.
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            EditorTable returnTable = null;
            switch (node.NodeType)
            {
                case NodeTypes.TrendGroup:
                    {
                        // The type map is empty, so no archive attribute is given a special type
                        // here.
                        Hashtable specialGroupNodeTypes = new Hashtable();
                        string xpath = "/child::MelveLorProjectFile/child::ArchiveSystem/child::Archives/child::Archive";
                        string xpathText = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='ArchiveSystem']/child::Groups/child::Group";
                        returnTable = _dbConnect.GetFilledEditorTableFromXPath("Archive", xpath, specialGroupNodeTypes, null, xpathText);
                        returnTable.Columns["Name"].Unique = true;
                        returnTable.Configuration = GetGroupsConfiguration(NodeTypes.TrendDataRow);
                        returnTable.Functions = EditFunctions.Rename | EditFunctions.Settings | EditFunctions.Append | EditFunctions.Delete;
                        returnTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode";
                        returnTable.Symbol = "TrendArchive";
                        returnTable.Caption = _resTexts.GetText("Archives.Caption");
                        returnTable.CaptionItems = _resTexts.GetText("Archive.Caption");
                        // New grid rows get a name built from the "Archive.New" text and placed in
                        // the Name column.
                        returnTable.CreateAddRowService(_resTexts.GetText("Archive.New"), "Name");

                        // Same derived columns and the same StoreMode and Type/Location rules as
                        // in GetParameter, applied to every row.
                        returnTable.Columns.Add("FileMode", typeof(int)).DefaultValue = 1;
                        returnTable.Columns.Add("ArchiveType", typeof(ArchiveTypes)).DefaultValue = ArchiveTypes.AT_REDUNDANT;
                        foreach (DataRow row in returnTable.Rows)
                        {
                            if ((int)row["StoreMode"] == -1)
                            {
                                row["FileMode"] = FileModes.Clear;
                            }
                            else
                            {
                                row["FileMode"] = FileModes.Overwrite;
                            }
                            int type = (int)row["Type"];
                            int location = (int)row["Location"];
                            row["ArchiveType"] = ConvertArchiveType(type, location);
                        }
                    }
                    break;
            }
            if (returnTable != null)
                returnTable.ParentNode = node;

            return returnTable;
        }

        /// <summary>
        /// Replays edits from the archive grid against the XML and the tree, one changed row at a
        /// time. Only TrendGroup nodes are handled. The grid's changes are accepted at the end,
        /// even if some rows failed.
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            if ((groups != null) && (node.NodeType == NodeTypes.TrendGroup))
            {
                // GetChanges returns null when nothing changed, and then only AcceptChanges runs.
                DataTable changes = groups.GetChanges();
                if (changes != null)
                {
                    foreach (DataRow row in changes.Rows)
                    {
                        switch (row.RowState)
                        {
                            case DataRowState.Deleted:
                                {
                                    // A deleted row's values can only be read in their Original
                                    // version. The archive is found by the name it had before the
                                    // edit.
                                    Node removedDataRow = _dbConnect.FindChildNodeByName(node, (string)row["Name", DataRowVersion.Original]);
                                    // Passes true so the archive's own BeforeNodeDeleted event is
                                    // raised, unlike RemoveNode.
                                    this.RemoveArchive(removedDataRow, true);
                                }
                                break;
                            case DataRowState.Modified:
                                {
                                    // The original name is used because the edit may have renamed
                                    // the archive.
                                    Node eNode = _dbConnect.FindChildNodeByName(node, (string)row["Name", DataRowVersion.Original]);
                                    // Starts from a fresh one-row table read from the XML, and
                                    // then only the columns chosen below are copied in.
                                    EditorTable editorTable = this.GetParameter(eNode);
                                    DataRow editedRow = editorTable.Rows[0];
                                    foreach (DataColumn column in changes.Columns)
                                    {
                                        string columnName = column.ColumnName;
                                        ConfigurationEntry ce = editorTable.Configuration[columnName];
                                        // A column is copied when it has no configuration entry,
                                        // is visible, is ParamNames, or has a ClipboardName. Other
                                        // hidden columns keep the values read from the XML.
                                        if (ce == null || ce.Visible == true || (columnName == "ParamNames") || ce.ClipboardName != null)
                                            editedRow[columnName] = row[column];
                                    }
                                    // Values copied after GetParameter's AcceptChanges leave the
                                    // row Modified, so SetParameter converts FileMode and
                                    // ArchiveType back to attributes.
                                    this.SetParameter(eNode, editorTable);
                                    this.OnAfterNodeUpdated(new NodeEventArgs(this.SystemType, eNode.Key));
                                }
                                break;
                            case DataRowState.Added:
                                {
                                    // Creates the element under a generated name. If that fails
                                    // and null comes back, the row is skipped.
                                    Node aNode = this.AddNode(node.Key);
                                    if (aNode == null)
                                        break;
                                    EditorTable editorTable = this.GetParameter(aNode);
                                    DataRow editedRow = editorTable.Rows[0];
                                    foreach (DataColumn column in changes.Columns)
                                    {
                                        string columnName = column.ColumnName;
                                        ConfigurationEntry ce = editorTable.Configuration[columnName];
                                        // Same column rule as for modified rows. Because Name is
                                        // visible, the grid's name replaces the generated one when
                                        // SetParameter runs.
                                        if (ce == null || ce.Visible == true || (columnName == "ParamNames") || ce.ClipboardName != null)
                                            editedRow[columnName] = row[column];
                                    }
                                    this.SetParameter(aNode, editorTable);
                                    // Raised only after the parameters, including the final name,
                                    // have been written.
                                    this.OnAfterNodeAdded(new NodeEventArgs(this.SystemType, aNode.Key));
                                }
                                break;
                        }
                    }
                }
                // Accepts all changes, so the same rows are not replayed on the next call.
                groups.AcceptChanges();
            }
        }

        /// <summary>
        /// Describes the columns of the Trend grid inside one archive. Any other node type gets an
        /// empty dictionary.
        /// </summary>
        private ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            ConfigurationDictionary configurationDict = new ConfigurationDictionary(_resTexts);
            if (node.NodeType == NodeTypes.TrendDataRow)
            {
                configurationDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                // VMax and VMin stay in the table but are not shown.
                configurationDict.AddInvisibleConfigurationEntry("VMax");
                configurationDict.AddInvisibleConfigurationEntry("VMin");
                configurationDict.AddInvisibleConfigurationEntry("ParamNames", "Trend.Column.ParamNames");

                ConfigurationEntry configEntry;
                configEntry = configurationDict.AddVisibleConfigurationEntry("Name", FieldType.TextField, "Trend.Column.Name");
                configEntry.FrozenColumnIndex = 1;
                // Trend names get the PDL invalid input list for this node's system and type.
                configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDL, node.SystemType, node.NodeType, true, configEntry.ClipboardName, -1);
                configEntry = configurationDict.AddVisibleConfigurationEntry("Maximum", FieldType.FloatValue, "Trend.Column.Maximum");
                configEntry.ItemAliasCanBeDoubleValue = true;
                configEntry = configurationDict.AddVisibleConfigurationEntry("Minimum", FieldType.FloatValue, "Trend.Column.Minimum");
                configEntry.ItemAliasCanBeDoubleValue = true;
                configEntry = configurationDict.AddVisibleConfigurationEntry("SurrogateMax", FieldType.FloatValue, "Trend.Column.SurrogateMax");
                configEntry.ItemAliasCanBeDoubleValue = true;
                configEntry = configurationDict.AddVisibleConfigurationEntry("SurrogateMin", FieldType.FloatValue, "Trend.Column.SurrogateMin");
                configEntry.ItemAliasCanBeDoubleValue = true;
                configEntry = configurationDict.AddVisibleConfigurationEntry("ErrorValue", FieldType.FloatValue, "Trend.Column.ErrorValue");
                configEntry.ItemAliasCanBeDoubleValue = true;
                configEntry = configurationDict.AddVisibleConfigurationEntry("Hysteresis", FieldType.FloatValue, "Trend.Column.Hysteresis");
                configEntry.ItemAliasCanBeDoubleValue = true;

                configEntry = configurationDict.AddVisibleConfigurationEntry("HysteresisMode", FieldType.EnumerationList, "Trend.Column.HysteresisMode");
                // Each list gets its own collection, which replaces the entry's values instead of
                // adding to them.
                EnumerationValueCollection collection = new EnumerationValueCollection();
                collection.Add(0, _resTexts.GetText("Trend.Column.HysteresisMode.EnumValue.0"));
                collection.Add(1, _resTexts.GetText("Trend.Column.HysteresisMode.EnumValue.1"));
                collection.Add(2, _resTexts.GetText("Trend.Column.HysteresisMode.EnumValue.2"));
                collection.Add(3, _resTexts.GetText("Trend.Column.HysteresisMode.EnumValue.3"));
                configEntry.EnumerationValues = collection;

                configEntry = configurationDict.AddVisibleConfigurationEntry("Filter", FieldType.EnumerationList, "Trend.Column.Filter");
                collection = new EnumerationValueCollection();
                collection.Add(0, _resTexts.GetText("Trend.Column.Filter.EnumValue.0"));
                collection.Add(1, _resTexts.GetText("Trend.Column.Filter.EnumValue.1"));
                collection.Add(2, _resTexts.GetText("Trend.Column.Filter.EnumValue.2"));
                collection.Add(3, _resTexts.GetText("Trend.Column.Filter.EnumValue.3"));
                collection.Add(4, _resTexts.GetText("Trend.Column.Filter.EnumValue.4"));
                configEntry.EnumerationValues = collection;

                configurationDict.AddVisibleConfigurationEntry("FilterDepth", FieldType.Counter, "Trend.Column.FilterDepth");
                configurationDict.AddVisibleConfigurationEntry("Comment", FieldType.TextField, "Trend.Column.Comment");
                configurationDict.AddVisibleConfigurationEntry("TrendVar", FieldType.FloatValue, "Trend.Column.TrendVar");
                configurationDict.AddVisibleConfigurationEntry("On", FieldType.Boolean, "Trend.Column.On");
                configurationDict.AddVisibleConfigurationEntry("Text", FieldType.Text, "Trend.Column.TextID");
            }
            return configurationDict;
        }

        /// <summary>
        /// Returns the Trend grid for an archive node, or null for any other node type.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            EditorTable returnTable = null;
            switch (node.NodeType)
            {
                case NodeTypes.TrendDataRow:
                    returnTable = GetTrends(node);
                    returnTable.Configuration = GetElementsConfiguration(node);
                    returnTable.Functions = EditFunctions.Rename | EditFunctions.Settings | EditFunctions.Append | EditFunctions.Delete;
                    returnTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject";
                    returnTable.Symbol = "TrendTrend";
                    returnTable.Caption = _resTexts.GetText("Trends.Caption");
                    returnTable.CaptionItems = _resTexts.GetText("Trend.Caption");
                    returnTable.TranslationBaseName = "Trend.Column";
                    // Converts the column names between the XML project naming and the visual
                    // controls naming.
                    XMLHelper.RenameColumns(returnTable, DatabaseTypes.VisualControls, DatabaseTypes.XMLMelveLorProject);
                    // New trend rows get a name built from the "Trend.New" text and placed in the
                    // Name column.
                    returnTable.CreateAddRowService(_resTexts.GetText("Trend.New"), "Name");
                    break;
            }
            if (returnTable != null)
                returnTable.ParentNode = node;

            return returnTable;
        }

        /// <summary>
        /// Writes the edited Trend grid back through SetDataTable, using the same element and text
        /// paths GetTrends reads from. A null table or any node type other than TrendDataRow is
        /// ignored, and no transaction is opened here.
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
            if (elements != null)
            {
                switch (node.NodeType)
                {
                    case NodeTypes.TrendDataRow:
                        string xpathProject = GetXPath(node) + "/child::Trends/child::Trend";
                        string xpathText = GetTextGroupXPath(node) + "/child::Texts/child::Text";
                        _dbConnect.SetDataTable(elements, xpathProject, xpathText);
                        break;
                }
            }
        }
    }
}
