/*
 * Builds the security branch of the project tree around a SecuritySystemHelper. The constructor
 * loads texts for the project's LCID, creates the root node keyed MainSecurity, and then creates
 * the helper. InitializeGroups runs the helper's Initialize once and then caches the authorization
 * mode from the helper's security configuration. Node and table calls are passed to the helper.
 * GetRights builds the rights list for one user group from two DataTables.
 */
using System.Linq;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Access.Systems.Security;

namespace MelveLor.PDB.Access
{
    internal class SecuritySystem : SystemBase, ISystem
    {
        #region Constants
        internal const string ROOTNODE_KEY = "MainSecurity";
        #endregion

        #region Fields
        private ProjectEngine projectEngine;
        /// <summary>
        /// Holds the enum's default value until InitializeGroups copies the mode from the helper.
        /// </summary>
        private AuthorizationModes actAuthorizationMode;
        private AdminSystem actAdminSystem;
        private MelveLor.PDB.Access.Systems.Security.SecuritySystemHelper securitySystemHelper;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the SecuritySystem class
        /// </summary>
        /// <param name="projectEngine"></param>
        public SecuritySystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // The LCID picks the language; both the root caption and the helper depend on
            // _resTexts being set here.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Security", this.projectEngine.ProjectInfo.LCID);

            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = @"UserSystem closed";
            _systemRoot.SymbolSelected = @"UserSystem open";

            // Created after _resTexts, since the helper is given that reference and this instance.
            securitySystemHelper = new MelveLor.PDB.Access.Systems.Security.SecuritySystemHelper(this, _resTexts);
        }
        #endregion

        #region Properties
        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }
        #endregion


        #region ISystem Members

        public override SystemTypes SystemType
        {
            get { return SystemTypes.Security; }
        }


        public override void InitializeGroups()
        {

            // Makes InitializeGroups run once; setting the flag at the end means a failure in
            // Initialize is retried on the next call.
            if (_initialized)
                return;

            // Initialize must run before the authorization mode is read, so that the cached value
            // comes from the initialized helper configuration.
            securitySystemHelper.Initialize();

            // get actual autorization mode
            actAuthorizationMode = securitySystemHelper.SecurityConfigurationHelper.AuthorizationMode;

            _initialized = true;
        } // InitializeGroups


        #region Node Add / Remove

        public override Node AddNode(string parentkey)
        {
            return securitySystemHelper.AddNode(parentkey);
        } // AddNode

        /// <summary>
        /// removes a node of the actual system from the system root node
        /// </summary>
        /// <param name="key">key of the node to remove</param>
        /// <returns>true, node was found and removed</returns>
        public override bool RemoveNode(string key)
        {
            return securitySystemHelper.RemoveNode(key);
        } // RemoveNode

        #endregion

        #region Tables
        protected override EditorTable GetParameter(Node node)
        {
            return securitySystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        /// <summary>
        /// Builds one connection entry per row of dtRights, marked as checked when dtConnections
        /// holds a row that links that right to userGroupID. Example: with a right of ID 5 and a
        /// connection row with RightID 5 and UserGroupID 2, the entry for ID 5 is checked for group
        /// 2 and unchecked for group 3. An empty dtRights gives an empty collection.
        /// </summary>
        private MelveLor.PDB.Collections.GroupToElementsConnections GetRights(System.Data.DataTable dtConnections, System.Data.DataTable dtRights, int userGroupID)
        {
            MelveLor.PDB.Collections.GroupToElementsConnections groupToElementsConnection = new MelveLor.PDB.Collections.GroupToElementsConnections();


            
            foreach (System.Data.DataRow dr in dtRights.Rows)
            {

                // The filter is built by inserting the right's ID and the group ID as text, so
                // both are compared as numbers in the DataTable expression.
                System.Data.DataRow[] drs = dtConnections.Select("(RightID\t= " + dr["ID"].ToString() + ") AND (UserGroupID = " + userGroupID.ToString() + ")");
                bool blChecked = false;
                // Any matching row marks the right as checked; duplicate connection rows do not
                // change the result.
                if (drs.Length > 0)
                    blChecked = true;
                // The unboxing cast needs the ID column to hold Int32 values; any other stored
                // type throws InvalidCastException.
                groupToElementsConnection.AddConnection(dr["Name"].ToString(), (int)dr["ID"], blChecked);
            }
            return groupToElementsConnection;
        }


        protected override void SetParameter(Node node, EditorTable parameter)
        {
            securitySystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return securitySystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }


        protected override EditorTable GetElements(Node node)
        {
            return securitySystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            securitySystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            securitySystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
        #endregion
        #endregion
    } // SecuritySystem
}
