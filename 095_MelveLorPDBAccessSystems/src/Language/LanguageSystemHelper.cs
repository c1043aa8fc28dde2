/*
 * Builds the fixed nodes of the language tree and routes editor requests for its nodes to helpers
 * chosen by node type. Initialize adds configuration, settings, font and language nodes, then
 * passes the root to the text-group helper. Node add and remove, parameter tables and subgroup
 * tables are served only for TextGroup nodes. Item tables go to TextHelper for TextGroup nodes and
 * to LanguageHelper for Languages nodes, and any other node type gets null, false or no action.
 * The three helpers are created lazily around this instance, which gives them the LanguageSystem,
 * resource texts, new-name prefixes and the user-language check.
 */
namespace MelveLor.PDB.Access.Systems.Language
{
    using RaldeRen.DataAccessLayerMdb;
    using RaldeRen.DataAccessLayerMdb.Data;
    using MelveLor.PDB.Access.Systems.Language.Helper.Language;
    using MelveLor.PDB.Access.Systems.Language.Helper.Text;
    using MelveLor.PDB.Access.Systems.Language.Helper.TextGroup;
    using MelveLor.PDB.Collections;
    using MelveLor.PDB.Helper;
    using LanguageHelper = MelveLor.PDB.Access.Systems.Language.Helper.Language.LanguageHelper;

    /// <summary>
    /// Stellt Methoden und Eigenschaften für die Verwaltung der Language-Elemente bereit.
    /// </summary>
    internal class LanguageSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        private LanguageSystem languageSystem;
        private ResourceHelper resTexts;

        private LanguageHelper languageHelper;
        private TextGroupHelper textGroupHelper;
        private TextHelper textHelper;

        /// <summary>
        /// Each helper is created on first use and then reused, with this instance passed as its
        /// context.
        /// </summary>
        private LanguageHelper LanguageHelper
        {
            get { return this.languageHelper ?? (this.languageHelper = new LanguageHelper(this)); }
        }

        private TextGroupHelper TextGroupHelper
        {
            get { return this.textGroupHelper ?? (this.textGroupHelper = new TextGroupHelper(this)); }
        }

        private TextHelper TextHelper
        {
            get { return this.textHelper ?? (this.textHelper = new TextHelper(this)); }
        }

        internal LanguageSystemHelper(LanguageSystem languageSystem, ResourceHelper resTexts)
        {
            this.languageSystem = languageSystem;
            this.resTexts = resTexts;
        }

        internal LanguageSystem LanguageSystem
        {
            get { return this.languageSystem; }
        }

        internal ResourceHelper ResTexts
        {
            get { return this.resTexts; }
        }

        /// <summary>
        /// Builds the name shown for a new row from the resource key resourcePrefix plus ".New".
        /// For shell plug-in system projects it first walks up from the node, and if the top
        /// ancestor below the root is named ApplicationServer, it uses the ".ApplicationServer.New"
        /// key instead.
        /// </summary>
        internal string GetNewNamePrefix(Node node, string resourcePrefix)
        {
            try
            {
                if (this.LanguageSystem.ProjectEngine?.ProjectInfo != null
                    && this.LanguageSystem.ProjectEngine.ProjectInfo.ProjectType.IsShellPlugInSystemPlugIn())
                {
                    // The depth counter stops the walk after 20 steps even if the root is never
                    // reached.
                    int depth = 0;
                    string parentNoodName = string.Empty;

                    while (true)
                    {
                        // Remembers the last Name seen, so a node without one keeps the previous
                        // value.
                        if (node.DBParameters.Contains("Name") && node.DBParameters["Name"].Value != null)
                        {
                            parentNoodName = (string)node.DBParameters["Name"].Value;
                        }

                        node = this.LanguageSystem.SystemRoot.FlatNodes[node.ParentKey];
                        depth++;

                        if (node.NodeType == NodeTypes.Rootnode || depth >= 20)
                        {
                            break;
                        }
                    }

                    // Example: for group Buttons under ApplicationServer under the root, pass one
                    // records Buttons and moves up, and pass two records ApplicationServer and
                    // reaches the root. With resourcePrefix Text, the key is then
                    // Text.ApplicationServer.New.
                    if (parentNoodName == "ApplicationServer")
                    {
                        return this.ResTexts.GetText(resourcePrefix + ".ApplicationServer.New");
                    }
                }
            }
            catch
            {
                // do not evaluate exception
            }

            // Used for other project types, other top ancestors, and whenever the walk throws.
            return this.ResTexts.GetText(resourcePrefix + ".New");
        }

        /// <summary>
        /// Returns true when the node or a text-group ancestor in an unbroken chain of text groups
        /// is named Application or ApplicationServer. A non-TextGroup node returns false at once.
        /// </summary>
        internal bool IsUserLanguageTextGroup(Node node)
        {
            if (node.NodeType != NodeTypes.TextGroup)
            {
                return false;
            }

            // A node with an empty ParentKey ends the loop without its own name being checked.
            while (node != null && !string.IsNullOrEmpty(node.ParentKey))
            {
                if ((string)node.DBParameters["Name"].Value == "Application" || (string)node.DBParameters["Name"].Value == "ApplicationServer")
                {
                    return true;
                }

                var parentNode = this.LanguageSystem.SystemRoot.FlatNodes[node.ParentKey];
                // Only text-group parents are followed. For example, a group directly under a
                // non-text-group node named Application gives false, while a group inside a text
                // group named Application gives true.
                node = parentNode != null && parentNode.NodeType == NodeTypes.TextGroup ? parentNode : null;
            }

            return false;
        }

        public void Initialize()
        {
            // The configuration node is added first, and the Fonts, FontClasses and Languages
            // nodes below pass the same LanguageConfiguration string given to it here.
            var projectConfigurationNode = new Node(this.LanguageSystem.SystemType, NodeTypes.ProjectConfiguration, this.ResTexts.GetText("DefinitionNode.Configuration"), "LanguageConfiguration", "MainLanguage");
            projectConfigurationNode.Symbol = "LanguageConfiguration";
            this.LanguageSystem.SystemRoot.AddSubNode(projectConfigurationNode);

            var languageSystemSettingsNode = new Node(this.LanguageSystem.SystemType, NodeTypes.LanguageSystemSettings, NodeTypes.LanguageSystemSettings.ToString(), NodeTypes.LanguageSystemSettings.ToString(), "MainLanguage");
            this.languageSystem.SystemRoot.AddSubNode(languageSystemSettingsNode);

            var devProjInfo = this.LanguageSystem.ProjectEngine.ProjectInfo as IDevelopmentProjectInfo;
            // Font and font class nodes exist only in SybeRen user projects and plug-ins; the
            // Languages node is added for every project type.
            if (devProjInfo != null && devProjInfo.UIType == UITypes.SybeRen)
            {
                if (devProjInfo.ProjectType == ProjectTypes.UserProject || devProjInfo.ProjectType == ProjectTypes.Plugin)
                {
                    var defaultLanguageNode = new Node(this.languageSystem.SystemType, NodeTypes.Fonts, this.ResTexts.GetText("DefinitionNode.Fonts"), "Fonts", "LanguageConfiguration");
                    defaultLanguageNode.Symbol = "LanguageFonts closed";
                    defaultLanguageNode.SymbolSelected = "LanguageFonts open";
                    this.LanguageSystem.SystemRoot.AddSubNode(defaultLanguageNode);

                    var fontClassNode = new Node(this.languageSystem.SystemType, NodeTypes.FontClasses, this.ResTexts.GetText("DefinitionNode.FontClasses"), "FontClasses", "LanguageConfiguration");
                    fontClassNode.Symbol = "LanguageFontClasses closed";
                    fontClassNode.SymbolSelected = "LanguageFontClasses open";
                    this.LanguageSystem.SystemRoot.AddSubNode(fontClassNode);
                }
            }

            var languageFolderNode = new Node(this.LanguageSystem.SystemType, NodeTypes.Languages, this.ResTexts.GetText("DefinitionNode.Languages"), "Languages", "LanguageConfiguration");
            languageFolderNode.Symbol = "LanguageLanguages closed";
            languageFolderNode.SymbolSelected = "LanguageLanguages open";
            this.LanguageSystem.SystemRoot.AddSubNode(languageFolderNode);

            // Text groups are built after all fixed nodes are in place.
            this.TextGroupHelper.Initialize(this.LanguageSystem.SystemRoot);
        }

        /// <summary>
        /// Only a TextGroup parent gets a new child node; any other parent returns null.
        /// </summary>
        public Node AddNode(string viewNodeParentkey)
        {
            var parentNode = this.languageSystem.SystemRoot.FlatNodes[viewNodeParentkey];
            if (parentNode.NodeType == NodeTypes.TextGroup)
            {
                return this.TextGroupHelper.CreateNewViewNode(parentNode);
            }

            return null;
        }

        public bool RemoveNode(string viewNodeKey)
        {
            var node = this.languageSystem.SystemRoot.FlatNodes[viewNodeKey];
            // Short-circuit evaluation returns false for other node types without calling
            // TextGroupHelper.
            return node.NodeType == NodeTypes.TextGroup && this.TextGroupHelper.RemoveViewNode(node);
        }

        /// <summary>
        /// Only text groups have a parameter table; other node types return null.
        /// </summary>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.TextGroup)
            {
                return this.TextGroupHelper.GetParameterForView(viewNode);
            }

            return null;
        }

        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.TextGroup)
            {
                this.TextGroupHelper.SetParameterFromView(viewNode, editorTable);
            }
        }

        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.TextGroup)
            {
                return this.TextGroupHelper.GetGroupsForView(viewNode);
            }

            return null;
        }

        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.TextGroup)
            {
                this.TextGroupHelper.SetGroupsFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// Text groups supply texts and the Languages node supplies languages; any other node type
        /// returns null.
        /// </summary>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.TextGroup)
            {
                return this.TextHelper.GetItemsForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.Languages)
            {
                return this.LanguageHelper.GetItemsForView(viewNode);
            }

            return null;
        }

        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.TextGroup)
            {
                this.TextHelper.SetItemsFromView(viewNode, editorTable);
            }

            // The two checks are separate ifs, but a node has one NodeType, so at most one helper
            // runs.
            if (viewNode.NodeType == NodeTypes.Languages)
            {
                this.LanguageHelper.SetItemsFromView(viewNode, editorTable);
            }
        }
    }
}
