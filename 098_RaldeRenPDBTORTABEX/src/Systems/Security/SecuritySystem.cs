/*
 * Represents the user/security system in the project tree. The constructor creates the localized
 * resource texts, the root node keyed ROOTNODE_KEY and then the SecuritySystemHelper.
 * InitializeGroups builds the child nodes once, guarded by _initialized. Every other override,
 * covering node adding and removal and the Get/Set exchange of elements, parameters and subgroups,
 * passes the node straight to the matching helper method.
 */
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Security;

using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX.Systems.Security
{
    public class SecuritySystem:SystemBase,ISystem
    {
      
        #region - RaldeRen constants

        /// <summary>
        /// Key of the root node; the helper also passes it to each top-level node it creates in
        /// Initialize.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainSecurity";

        #endregion

        #region - Systemattributes

        private DBConnectTORTABEX dbConnect;
        private SecuritySystemHelper securitySystemHelper;
        #endregion

        #region - public construktor


        public SecuritySystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;
            // Texts are loaded for the project's LCID, and the same instance is shared with the
            // helper, so all captions in this system follow one language.
            _resTexts =
                new ResourceHelper("Resources.Security", this.dbConnect.ProjectInfo.LCID);

            this._systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);

            this._systemRoot.Symbol = "UserSystem closed";
            this._systemRoot.SymbolSelected = "UserSystem open";

           // Created last because the helper's constructor reads DBConnect.ProjectFile, so
           // dbConnect must already be assigned.
           securitySystemHelper = new SecuritySystemHelper(this, _resTexts);
        }

        #endregion

        #region - internal Properties

        internal DBConnectTORTABEX DBConnect
        {
            get { return this.dbConnect; }
        }
        internal SecuritySystemHelper SecuritySystemHelper
        {
            get { return securitySystemHelper; }
        }
        #endregion
 
        #region - public override Methods

        public override SystemTypes SystemType
        {
            get
            {
                return SystemTypes.USERSYSTEM;
            }
        }

        public override void InitializeGroups()
        {
            // Later calls return early, so the root never receives a second set of top-level
            // nodes.
            if (_initialized)
                return;

            securitySystemHelper.Initialize();
            _initialized = true;
        }

        public override Node AddNode(string parentkey)
        {
            return securitySystemHelper.AddNode(parentkey);
        }

        public override bool RemoveNode(string key)
        {
            return securitySystemHelper.RemoveNode(key);
        }
        

        #endregion

        #region - PDB Data Exchange


        /// <summary>
        /// "Elements" here maps to the helper's item table: rights, forbidden passwords or users,
        /// depending on node type.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
     
            return securitySystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override EditorTable GetParameter(Node node)
        {
            return securitySystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return securitySystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            securitySystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            securitySystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            securitySystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        #endregion
    }
}
