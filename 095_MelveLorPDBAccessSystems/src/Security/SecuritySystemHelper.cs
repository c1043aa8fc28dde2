/*
 * Connects the security system's tree of view nodes to its editors. Initialize adds the
 * configuration, user group, optional rights, optional remote connection and bad password nodes
 * under the system root. The interface methods then read each node's NodeType and pass the node
 * and editor table to the matching helper. Each helper is created on first use and receives this
 * object, through which it reaches the SecuritySystem and the resource texts. CryptString folds a
 * string's UTF-16 bytes into four byte-sized accumulators and interleaves their bits into one int.
 */
using System.Text;

using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Access.Systems.Security.Helper.Configuration;
using MelveLor.PDB.Access.Systems.Security.Helper.Right;
using MelveLor.PDB.Access.Systems.Security.Helper.User;
using MelveLor.PDB.Access.Systems.Security.Helper.UserGroup;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Security
{
    internal class SecuritySystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        private SecuritySystem securitySystem;
        private ResourceHelper resTexts;

        /// <summary>
        /// These fields stay null until the matching property is first read; code in this class
        /// always goes through the properties, never these fields.
        /// </summary>
        private SecurityConfigurationHelper securityConfigurationHelper;
        private UserHelper userHelper;
        private UserGroupHelper userGroupHelper;
        private RightHelper rightHelper;
        private BadPasswordsHelper badPasswordsHelper;


        internal SecuritySystemHelper(SecuritySystem securitySystem, ResourceHelper resTexts)
        {
            this.securitySystem = securitySystem;
            this.resTexts = resTexts;
        }

        #region Property Helper

        internal SecurityConfigurationHelper SecurityConfigurationHelper
        {
            // The ?? assignment builds the helper on the first read and returns that same instance
            // on every later read, so any state a helper keeps lives as long as this object.
            get { return securityConfigurationHelper ?? (securityConfigurationHelper = new SecurityConfigurationHelper(this)); }
        }

        internal UserHelper UserHelper
        {
            get { return userHelper ?? (userHelper = new UserHelper(this)); }
        }

        internal UserGroupHelper UserGroupHelper
        {
            get { return userGroupHelper ?? (userGroupHelper = new UserGroupHelper(this)); }
        }

        internal RightHelper RightHelper
        {
            get { return rightHelper ?? (rightHelper = new RightHelper(this)); }
        }

        internal BadPasswordsHelper BadPasswordsHelper
        {
            get { return badPasswordsHelper ?? (badPasswordsHelper = new BadPasswordsHelper(this)); }
        }
        #endregion

        #region Property Members

        internal SecuritySystem SecuritySystem
        {
            get { return securitySystem; }
        }

        internal ResourceHelper ResTexts
        {
            get { return resTexts; }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// This algorithm crypts the password delivered
        /// according to the SG2k algorithmus
        /// </summary>
        internal int CryptString(string s)
        {
            // fx cycles through five multipliers, and acc holds three rolling byte sums plus a
            // fourth sum weighted by bit counts; the % 256 keeps every accumulator within 0..255.
            int[] fx = { 7, 11, 13, 17, 19 };
            int[] acc = new int[4];
            // Encoding.Unicode gives two little-endian bytes per char, so the result is tied to
            // UTF-16 and differs from one computed over UTF-8 bytes.
            byte[] bcode = Encoding.Unicode.GetBytes(s);
            int i3 = 0, i5 = 0;
            int i;
            for (int i1 = 0; i1 < (bcode.GetUpperBound(0)); i1++)
            {
                // i3 walks 0,1,2 and i5 walks 0..4, so successive bytes land in acc[0], acc[1],
                // acc[2] in turn, each weighted by the next multiplier; the two counters line up
                // again only every 15 bytes.
                acc[i3] = (acc[i3] + bcode[i1] * fx[i5]) % 256;
                // acc[3] adds the byte's count of set bits times the current acc[0], so it depends
                // on the order of the bytes, not only on their sum.
                acc[3] = (acc[3] + csum(bcode[i1]) * acc[0]) % 256;
                i3 = (i3 + 1) % 3;
                i5 = (i5 + 1) % 5;
            }
            i = 0;
            // The 32 passes take the low bit of acc[0], acc[1], acc[2] and acc[3] in turn and
            // place it at position i1, so each accumulator's 8 bits land on every fourth bit of
            // the result; for example, acc = {3, 0, 0, 0} sets bits 0 and 4 and gives 17.
            for (int i1 = 0; i1 < 32; i1++)
            {
                i += (acc[(i1 % 4)] & 1) << i1;
                acc[(i1 % 4)] >>= 1;
            }
            // When acc[3] has its top bit set, that bit lands at position 31, so the returned int
            // is negative.
            return i;
        }

        /// <summary>
        /// Count all bits in a value
        /// </summary>
        private int csum(byte bt)
        {
            // Tests the lowest bit eight times and shifts right after each test; for example, 11
            // (binary 1011) gives 3.
            int i = 0;
            for (int j = 0; j < 8; j++)
            {
                if ((bt & 1) != 0)
                    i++;
                bt >>= 1;
            }
            return i;
        }
        #endregion

        #region Implementation of IDataConnectNode

        public void Initialize()
        {
            // Create and add a security system configuration node (node type 50)
            var systemConfigurationNode = new Node(SecuritySystem.SystemType, NodeTypes.SecurityConfiguration, ResTexts.GetText("DefinitionNode.Configuration"), "SecuritySystemConfiguration", "MainSecurity")
                {
                    Symbol = "UserConfiguration",
                    Functions = EditFunctions.Edit
                };
            SecuritySystem.SystemRoot.AddSubNode(systemConfigurationNode);

            // Create group container node for at top of user group and user definitions 
            var userGroupsNode = new Node(SecuritySystem.SystemType, NodeTypes.UserGroupContainer, ResTexts.GetText("DefinitionNode.UserGroups"), "UserGroups", "MainSecurity")
                {
                    Symbol = "UserGroups closed",
                    SymbolSelected = "UserGroups open",
                    Functions = EditFunctions.Add
                };
            // userGroupsNode is kept in a variable because UserGroupHelper.Initialize receives it
            // at the end of this method to build the group tree beneath it.
            SecuritySystem.SystemRoot.AddSubNode(userGroupsNode);

            // Create group container node for right definitions
            if (SecurityConfigurationHelper.AuthorizationMode == AuthorizationModes.UsersAndRights)
            {
                // The rights container exists only in UsersAndRights mode; reading
                // AuthorizationMode also creates the configuration helper if nothing else has yet.
                var userRightsNode = new Node(SecuritySystem.SystemType, NodeTypes.RightContainer, ResTexts.GetText("DefinitionNode.Rights"), "Rights", "MainSecurity")
                    {
                        Symbol = "UserRights closed",
                        SymbolSelected = "UserRights open",
                    };
                SecuritySystem.SystemRoot.AddSubNode(userRightsNode);
            }

            // The node for remote machine user group connections is added only for the
            // Sg2kIcsServer admin system.
            if (SecurityConfigurationHelper.AdminSystem == AdminSystem.Sg2kIcsServer)
            {
                var userRemoteMachineUserGroupConnectionsNode = new Node(SecuritySystem.SystemType, NodeTypes.RemoteMachineUserGroupConnections, ResTexts.GetText("DefinitionNode.RemoteMachineUserGroupConnections"), "RemoteMachineUserGroupConnections", "MainSecurity")
                    {
                        Symbol = "UserComputer"
                    };
                SecuritySystem.SystemRoot.AddSubNode(userRemoteMachineUserGroupConnectionsNode);
            }

            // Create group container node for bad password definitions
            var badPasswordNode = new Node(SecuritySystem.SystemType, NodeTypes.BadPasswordsContainer, ResTexts.GetText("DefinitionNode.LockedPasswords"), "LockedPasswords", "MainSecurity")
                {
                    Symbol = "UserForbiddenPasswords"
                };
            SecuritySystem.SystemRoot.AddSubNode(badPasswordNode);

            // Initialize the group data model with its container group tree
            UserGroupHelper.Initialize(userGroupsNode);
        }

        public Node AddNode(string viewNodeParentkey)
        {
            // Is the parent node of the node where to add a sub node a group?
            Node viewNodeGroup = SecuritySystem.SystemRoot.FlatNodes[viewNodeParentkey];
            // FlatNodes is indexed by node key; only a user group container gets a new child, made
            // by UserGroupHelper, and every other node type returns null.
            if (viewNodeGroup.NodeType == NodeTypes.UserGroupContainer)
            {
                return UserGroupHelper.CreateNewViewNode(viewNodeGroup);
            }
            return null;
        }

        public bool RemoveNode(string viewNodeKey)
        {
            Node viewNodeItem = SecuritySystem.SystemRoot.FlatNodes[viewNodeKey];
            // User group, user group rights and computer connection nodes are all removed through
            // UserGroupHelper; any other type returns false with no change.
            if (viewNodeItem.NodeType is NodeTypes.UserGroup or NodeTypes.UserGroupRights || (viewNodeItem.NodeType == NodeTypes.ComputerConnection))
            {
                return UserGroupHelper.RemoveViewNode(viewNodeItem);
            }
            return false;
        }
        #endregion

        #region Implementation of IDataConnectParameter

        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            // Configuration nodes go to the configuration helper and the three group-like node
            // types go to the group helper; any other type yields null.
            if (viewNode.NodeType == NodeTypes.SecurityConfiguration)
            {
                return SecurityConfigurationHelper.GetParameterForView(viewNode);
            }
            if ((viewNode.NodeType is NodeTypes.UserGroup or NodeTypes.UserGroupRights) || (viewNode.NodeType == NodeTypes.ComputerConnection))
            {
                return UserGroupHelper.GetParameterForView(viewNode);
            }
            return null;
        }

        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.SecurityConfiguration)
            {
                    SecurityConfigurationHelper.SetParameterFromView(viewNode, editorTable);
            }
            if ((viewNode.NodeType is NodeTypes.UserGroup or NodeTypes.UserGroupRights) || (viewNode.NodeType == NodeTypes.ComputerConnection))
            {
                UserGroupHelper.SetParameterFromView(viewNode, editorTable);
            }
        }
        #endregion

        #region Implementation of IDataConnectSubGroup

        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            // Only the user group container lists its groups as a sub group table; other nodes get
            // null here, and the setter saves nothing for them.
            if (viewNode.NodeType == NodeTypes.UserGroupContainer)
            {
                return UserGroupHelper.GetGroupsForView(viewNode);
            }
            return null;
        }

        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.UserGroupContainer)
            {
                UserGroupHelper.SetGroupsFromView(viewNode, editorTable);
            }
        }
        #endregion

        #region Implementation of IDataConnectItem

        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            // Group-like nodes show their users, the rights container shows its rights, and the
            // bad password container shows its bad passwords; each node type matches at most one
            // branch.
            if (viewNode.NodeType is NodeTypes.UserGroup or NodeTypes.UserGroupRights || viewNode.NodeType == NodeTypes.ComputerConnection)
            {
                return UserHelper.GetItemsForView(viewNode);
            }
            if (viewNode.NodeType == NodeTypes.RightContainer)
            {
                return RightHelper.GetItemsForView(viewNode);
            }
            if (viewNode.NodeType == NodeTypes.BadPasswordsContainer)
            {
                return BadPasswordsHelper.GetItemsForView(viewNode);
            }
            return null;
        }

        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // This mirrors the getter's routing: the ifs are not chained with else, but the node
            // types they test are distinct, so exactly one helper or none saves the table.
            if (viewNode.NodeType is NodeTypes.UserGroup or NodeTypes.UserGroupRights || viewNode.NodeType == NodeTypes.ComputerConnection)
            {
                UserHelper.SetItemsFromView(viewNode, editorTable);
            }
            if (viewNode.NodeType == NodeTypes.RightContainer)
            {
                RightHelper.SetItemsFromView(viewNode, editorTable);
            }
            if (viewNode.NodeType == NodeTypes.BadPasswordsContainer)
            {
                BadPasswordsHelper.SetItemsFromView(viewNode, editorTable);
            }
        }
        #endregion
    }
}
