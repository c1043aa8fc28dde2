/*
 * Routes the security system's editor requests to per-area helpers according to the view node
 * type, and builds the security view tree and the text-group nodes that the language system shows.
 * The constructor takes the user-manager and language systems from the project file. It then
 * creates the configuration, user-group, user, right and bad-password helpers, giving each one
 * this instance so they can reach the shared data through its internal properties. Initialize
 * builds the top-level nodes under the security root. AddNode and RemoveNode look a node up by
 * key, while the Get/Set editor-table methods switch on NodeType; each then hands the work to one
 * helper and returns null or false, or does nothing, for node types it does not handle.
 * InsertTextGroupViewNodes and GetTextDefinitions give the language system the localized names of
 * rights and user groups.
 */
using System;
using System.Collections.Generic;


using RaldeRenPDB = RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

using RaldeRen.PDB.TORTABEX.Systems.Security;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.BadPassword;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.User;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.UserGroup;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.Right;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.Configuration;

using MelveLor.Development.Services;
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper
{
    /// <summary>
    /// SecuritySystemHelper : Defintion of ControlHelper Implementations
    /// </summary>  
    /// 
    internal class SecuritySystemHelper : IDataConnectNode,
                                          IDataConnectParameter,
                                          IDataConnectSubGroup,
                                          IDataConnectItem
    {
       
        #region Private RaldeRen System Attributes

        /// <summary>
        /// User-manager system from the project file, read once in the constructor; it supplies the
        /// rights, the user groups and the authorization config used below.
        /// </summary>
        private RaldeRenPDB.UserManagerSystem newPdbSecuritySystem;
        private SecuritySystem securitySystem;
        private ResourceHelper resTexts;
        private RaldeRenPDB.LanguageSystem newPdbLanguageSystem;

        /// <summary>
        /// Per-area helpers, all created in the constructor with this instance as their owner; the
        /// dispatch methods below pick one of them by node type.
        /// </summary>
        private UserGroupHelper userGroupHelper;
        private SecurityConfigurationHelper securityConfigurationHelper;
        private UserHelper userHelper;
        private RightHelper rightHelper;
        private BadPasswordHelper badPasswordHelper;


        /// <summary>
        /// Set only by InsertTextGroupViewNodes, and only when a language helper is available;
        /// until then both stay null.
        /// </summary>
        private Node viewNodeTextGroupUserGroups;
        private Node viewNodeTextGroupRights;

        #region internal Constructor

        /// <summary>
        /// Requires securitySystem.DBConnect and its ProjectFile to be available, since both
        /// project-file systems are fetched here.
        /// </summary>
        internal SecuritySystemHelper(SecuritySystem securitySystem, ResourceHelper resTexts)
        {
            this.securitySystem = securitySystem;
            this.resTexts = resTexts;

            //Get internal DataStructures
            newPdbSecuritySystem = this.securitySystem.DBConnect.ProjectFile.GetSystem<RaldeRenPDB.UserManagerSystem>();
            newPdbLanguageSystem = this.securitySystem.DBConnect.ProjectFile.GetSystem<RaldeRenPDB.LanguageSystem>();

            //Instanciate user implemented Classes
            securityConfigurationHelper = new SecurityConfigurationHelper(this);
            // The helpers are created after both project-file systems are assigned, so
            // NewPdbSecuritySystem and NewPdbLanguageSystem are already set if the helper
            // constructors read them.
            userGroupHelper = new UserGroupHelper(this);
            userHelper = new UserHelper(this);
            rightHelper = new RightHelper(this);
            badPasswordHelper = new BadPasswordHelper(this);

        }
        #endregion

        #endregion

        #region - provided internal Properties for RaldeRen.PDB.TORTABEX.Systems.Helpers
        internal RaldeRenPDB.LanguageSystem NewPdbLanguageSystem
        {
            get { return this.newPdbLanguageSystem; }
        }


        internal RaldeRenPDB.UserManagerSystem NewPdbSecuritySystem
        {
            get { return this.newPdbSecuritySystem; }
        }

        /// <summary>
        /// Not cached: each access asks the project system helper again, so it always reflects that
        /// helper's current developer language.
        /// </summary>
        internal RaldeRenPDB.Language DeveloperLanguage
        {
            get
            {
                return this.securitySystem.DBConnect.GetProjectSystemHelper().DeveloperLanguage;
            }
        }

        internal SecuritySystem SecuritySystem
        {
            get { return securitySystem; }
        }

        internal ResourceHelper ResTexts
        {
            get { return resTexts; }
        }
        #endregion

        #region - Helpers for DataConnect-Methods of Helpers




        #region TextDefintionsAndGroups
        /// <summary>
        /// Inserts the ViewNode TextGroup (for LanguageSystem) and the TextGroup and TextDefinitions
        /// </summary>
        /// <returns>viewNodeTextGroup</returns>
        internal Node InsertTextGroupViewNodes()
        {
            // Stays null when no language helper is available, and in that case none of the three
            // text-group nodes is created.
            Node viewNodeTextGroup = null;

            LanguageSystemHelper languageHelper = this.SecuritySystem.DBConnect.GetLanguageSystemHelper();

            if (languageHelper != null)
            {
               // Main text group for the security system, created with the "MainLanguage" key and
               // with the user-manager system's hierarchical item key passed for both key
               // arguments.
               viewNodeTextGroup = languageHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(
                    SystemTypes.USERSYSTEM,
                    NodeTypes.TEXTGROUP,
                    "MainLanguage",
                    NewPdbSecuritySystem.GetHierarchicalItemKey(),
                    NewPdbSecuritySystem.GetHierarchicalItemKey(),
                    languageHelper.ResTexts.GetText("MainGroup.UserSystem"),
                    EditFunctions.NOFUNCTION,
                    300,
                    "LanguageUser","LanguageUser"
                    );

                // The main group goes straight onto the language system root.
                languageHelper.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroup);

                // add virtual folder
                this.viewNodeTextGroupUserGroups = languageHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(
                    SystemTypes.USERSYSTEM,
                    NodeTypes.USERGROUPS,
                    viewNodeTextGroup.Key,
                    this.newPdbSecuritySystem.UserGroups.ToString(),
                    this.newPdbSecuritySystem.UserGroups.ToString(),
                    resTexts.GetText("DefinitionNode.UserGroups"),
                    EditFunctions.NOFUNCTION,
                    0,
                    "LanguageUserGroups", "LanguageUserGroups"
                    );


              // The user-groups folder passes the main group's Key where the main group passed
              // "MainLanguage", and uses the UserGroups collection's ToString for both key
              // arguments. Like the main group, it is still added directly to the language system
              // root.
              languageHelper.LanguageSystem.SystemRoot.AddSubNode(this.viewNodeTextGroupUserGroups);

                // add virtual folder
               this.viewNodeTextGroupRights = languageHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(
                   SystemTypes.USERSYSTEM,
                    NodeTypes.RIGHTS,
                    viewNodeTextGroup.Key,
                    this.newPdbSecuritySystem.Rights.ToString(),
                    this.newPdbSecuritySystem.Rights.ToString(),
                    resTexts.GetText("DefinitionNode.Rights"),
                    EditFunctions.NOFUNCTION,
                    100,
                    "LanguageUserRights", "LanguageUserRights"
                    );


             // The rights folder follows the same pattern using the Rights collection; this method
             // is the only place the two folder fields are assigned.
             languageHelper.LanguageSystem.SystemRoot.AddSubNode(this.viewNodeTextGroupRights);
            }

            // The caller receives null if the language helper was missing.
            return viewNodeTextGroup;
        }

        #region TextDefinitions
        /// <summary>
        /// Holt Textdefinitionen
        /// </summary>
        /// <returns></returns>
        internal List<LocalizedSystemTextInfo> GetTextDefinitions(Node viewNode)
        {
            List<LocalizedSystemTextInfo> retlist = new List<LocalizedSystemTextInfo>();
            // The node type stored in the view node's DB parameters decides which collection is
            // listed, not the node's own NodeType property.
            MelveLor.PDB.NodeTypes nodeType = (MelveLor.PDB.NodeTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "NodeType");
            string hierarchicalItemKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");

            // For a RIGHTS node, every right in the user-manager system yields one entry. For
            // USERGROUPS, every user group does. Any other type falls through and returns an empty
            // list, not null.
            if (nodeType == NodeTypes.RIGHTS)
            {
                foreach (RaldeRenPDB.Right item in newPdbSecuritySystem.Rights)
                {
                    // Each entry pairs the item's name, localized in the developer language, with
                    // the item's attached parameters.
                    retlist.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(
                        this.DeveloperLanguage, item.LocalizableName, true), item.AttachedParameters));
                }
            }
            else if (nodeType == NodeTypes.USERGROUPS)
            {

                foreach (RaldeRenPDB.UserGroup item in newPdbSecuritySystem.UserGroups)
                {
                    retlist.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(
                        this.DeveloperLanguage, item.LocalizableName, true), item.AttachedParameters));
                }
            }
          
       
            // Holds one entry per right or user group, in collection order, or nothing for other
            // node types.
            return retlist;
        }

        #endregion
     
        #endregion


        #endregion






        #region Initialize for SecuritySystem-ViewTree



        /// <summary>
        /// SecuritySystem First Initialize for Init-Nodes  
        /// </summary>
        public void Initialize()
        {
            // Builds the fixed nodes under the security root in this order: configuration, then
            // user groups with their children, then forbidden passwords, and then rights only in
            // own-authorization mode.
            securityConfigurationHelper.Initialize(securitySystem.SystemRoot);


            //User Groups
            Node viewUserGroups = new Node(securitySystem.SystemType,
                                                NodeTypes.USERGROUPS,
                                                this.ResTexts.GetText("DefinitionNode.UserGroups"),
                                                "UserGroups",
                                                SecuritySystem.ROOTNODE_KEY);
            viewUserGroups.Symbol = "UserGroups closed";
            viewUserGroups.SymbolSelected = "UserGroups open";
            // Only the user-groups node is given EDITGROUPS; the forbidden-passwords and rights
            // nodes keep whatever functions the Node constructor sets.
            viewUserGroups.Functions = EditFunctions.EDITGROUPS;
            securitySystem.SystemRoot.AddSubNode(viewUserGroups);

            // The user-group helper gets the node only after it is attached to the root, so any
            // children it adds hang below an already-linked node.
            userGroupHelper.Initialize(viewUserGroups);


            //Forbidden passwords Node
            var viewForbiddenPasswords = new Node(securitySystem.SystemType,
                                                NodeTypes.BAD_PASSWORDS,
                                                this.ResTexts.GetText("DefinitionNode.LockedPasswords"),
                                                "LockedPasswords",
                                                SecuritySystem.ROOTNODE_KEY);
            viewForbiddenPasswords.Symbol = "UserForbiddenPasswords";
            // No selected symbol is set and no helper initializes children here; its items come
            // later through GetItemEditorTableFromProjectFile.
            securitySystem.SystemRoot.AddSubNode(viewForbiddenPasswords);

            // Without OwnAuthorization the tree has no rights node at all, so the RIGHTS branches
            // of the item methods are only reached in that mode.
            if (this.NewPdbSecuritySystem.Config.AuthorizationMode == RaldeRenPDB.ServerAuthorization.OwnAuthorization)
            {
                Node viewRights = new Node(securitySystem.SystemType,
                                               NodeTypes.RIGHTS,
                                               ResTexts.GetText("DefinitionNode.Rights"),
                                               "Rights",
                                               SecuritySystem.ROOTNODE_KEY);
                viewRights.Symbol = "UserRights closed";
                viewRights.SymbolSelected = "UserRights open";
                securitySystem.SystemRoot.AddSubNode(viewRights);
            }
        }
        #endregion


        #region IDataConnectNode (AddNode and RemoveNode)

        /// <summary>
        /// Add the ViewNode under the parent ViewNode 
        /// </summary>
        /// <param name="viewNodeParentkey">ViewNodes parent Key to add</param>
        /// <returns>new ViewNode</returns>
        public Node AddNode(string viewNodeParentkey)
        {
            // The parent is looked up by key in the root's flat node index.
            Node viewNodeParent = securitySystem.SystemRoot.FlatNodes[viewNodeParentkey];

           
            // Only a user-groups parent produces a new node, created by the user-group helper.
            // Every other parent type returns null, which SecuritySystem.AddNode passes on
            // unchanged.
            if (viewNodeParent.NodeType == NodeTypes.USERGROUPS)
            {
                return userGroupHelper.CreateNewViewNode(viewNodeParent);
            }
             return null;
        }
    


        /// <summary>
        /// Removes the Nodesilone and the Nodes relevant to ProjectFile and DB
        /// </summary>
        /// <param name="viewNodeKey">Key of viewNode to remove</param>
        /// <returns>true if removed</returns>
        public bool RemoveNode(string viewNodeKey)
        {
            Node viewNode = securitySystem.SystemRoot.FlatNodes[viewNodeKey];
            String logstr;
            // Only user-group and user-group-leaf nodes can be removed, via the user-group helper.
            // Any other type is logged at INFO level with its NodeType and yields false, leaving
            // the tree unchanged.
            switch (viewNode.NodeType)
          
            {

                case NodeTypes.USERGROUP:
                case NodeTypes.USERGROUPS_LEAF:

                    return userGroupHelper.RemoveViewNode(viewNode);         
              

                default:
                    logstr = String.Format("SecuritySystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
                    ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), logstr, ErrorType.INFO);
                    return false;
            }
        }



        #endregion


        #region IDataConnectParameter (GetParameterEditorTableFromProjectFile / SetParameterEditorTableToProjectFile)
        /// <summary>
        /// Creates an EditorTable with Parameters
        /// </summary>
        /// <param name="viewNode">The viewNode which defines the Helper to use</param>
        /// <returns>ParameterEditorTable</returns>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            // A null node or an unhandled type gives null. User-group nodes and leaves use the
            // user-group helper, and the config node uses the configuration helper.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {                    
                    case NodeTypes.USERGROUP:
                    case NodeTypes.USERGROUPS_LEAF:
                        return userGroupHelper.GetParameterForView(viewNode);                      
                     

                     case NodeTypes.USERSYSTEM_CONFIG:
                        return securityConfigurationHelper.GetParameterForView(viewNode);
              
                }
            }
            return null;
        }


        /// <summary>
        /// Mirrors the getter's dispatch; for a null node or any other node type the table is
        /// ignored without logging.
        /// </summary>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.USERGROUP:
                    case NodeTypes.USERGROUPS_LEAF:
                        userGroupHelper.SetParameterFromView(viewNode, editorTable);
                        break;

                    case NodeTypes.USERSYSTEM_CONFIG:
                        securityConfigurationHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                }
            }
        }
        #endregion


        #region IDataConnectSubGroup (GetSubGroupEditorTableFromProjectFile / SetSubGroupEditorTableToProjectFile)
        /// <summary>
        /// Creates an EditorTable with subgroups
        /// </summary>
        /// <param name="viewNode">The viewNode which defines the Helper to use</param>
        /// <returns>SubGroupEditorTable</returns>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {

            // Only the user-groups folder has a subgroup table; every other node, and null, gives
            // null.
            if ((viewNode != null))
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.USERGROUPS:
                        return userGroupHelper.GetGroupsForView(viewNode);
                    default:
                        return null;
                }
            }
            return null;
        }



        /// <summary>
        /// Analyse EditorTable from GUI and synchronissate the dataTree und ProjectFile
        /// </summary>
        /// <param name="viewNode">The viewNode which defines the Helper ti use</param>
        /// <param name="editorTable">The EditorTable with the RowDescriptors to analyse</param>
        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Writes back only for the user-groups folder; any other table is dropped without
            // notice.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.USERGROUPS:

                        userGroupHelper.SetGroupsFromView(viewNode, editorTable);
                        break;

                }
            }
        }
        #endregion


        #region IDataConnectItem (GetItemEditorTableFromProjectFile / SetItemEditorTableFromProjectFile)
        /// <summary>
        /// Create an Item Editor Table from Configurations of RaldeRenPDB.ProjectFile and the view tree
        /// </summary>
        /// <param name="viewNode">Item Node</param>
        /// <returns>created ItemsEditorTable</returns>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            //Anlegen und Fuellen einer Tabelle ueber den Inhalt des aktuellen Knotens
            if (viewNode != null)
            {
                // RIGHTS goes to the right helper and BAD_PASSWORDS to the bad-password helper.
                // User-group nodes and leaves go to the user helper, so one node type can have
                // both a parameter table and an item table.
                switch (viewNode.NodeType)
                {
                    case NodeTypes.RIGHTS:
                        return rightHelper.GetItemsForView(viewNode);
                  
                    case NodeTypes.BAD_PASSWORDS:
                        return badPasswordHelper.GetItemsForView(viewNode);
                       
                    case NodeTypes.USERGROUP:      
                    case NodeTypes.USERGROUPS_LEAF:
                        return userHelper.GetItemsForView(viewNode);

               
                }
            }
            return null;

        }

        /// <summary>
        /// Analyse EditorTable from GUI and synchronissate the dataTree und ProjectFile
        /// </summary>
        /// <param name="viewNode">The viewNode which defines the Helper ti use</param>
        /// <param name="editorTable">The EditorTable with the RowDescriptors to analyse</param>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Same mapping as the getter, so a table read through one helper is written back
            // through that same helper; unhandled types are ignored.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.RIGHTS:
                         rightHelper.SetItemsFromView(viewNode, editorTable);
                         break;

                    case NodeTypes.BAD_PASSWORDS:
                        badPasswordHelper.SetItemsFromView(viewNode, editorTable);
                        break;

                     case NodeTypes.USERGROUP:
                     case NodeTypes.USERGROUPS_LEAF:                     
                        userHelper.SetItemsFromView(viewNode, editorTable);
                        break;

                }
            }

        }

        #endregion


     
    }
}
