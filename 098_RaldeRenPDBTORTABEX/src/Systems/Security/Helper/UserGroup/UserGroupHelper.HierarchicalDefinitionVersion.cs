/*
 * Declares a user group helper on the hierarchical definition base for the security system. It
 * creates one nested item definition helper bound to the same security system helper.
 */
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using Help = RaldeRen.PDB.TORTABEX.Systems.Security.Helper;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.PDB.TORTABEX.Systems.Security.Helper.UserGroup;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.UserGroup
{
    /// <summary>
    /// A helper class for MelveLor.PDB.UserGroupEditorTable.
    /// </summary>
    internal class UserGroupHelper : Systems.Security.Helper.HierarchicalDefinitionHelper<SecuritySystemHelper, ProjectFileModel.UserGroup>
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and never replaced.
        /// </summary>
        private UserGroupHelper.ItemDefinitionHelper itemDefinitionHelper;

        #endregion

        #region Constructors

        internal UserGroupHelper(SecuritySystemHelper securitySystemHelper)
            : base(securitySystemHelper)
        {
            // The nested helper gets the same security system helper that the base receives, so
            // both work on one system.
            itemDefinitionHelper = new UserGroupHelper.ItemDefinitionHelper(securitySystemHelper);
        }

        #endregion
        #region Internals

        internal class ItemDefinitionHelper : Systems.Security.Helper.HierarchicalDefinitionHelper<SecuritySystemHelper, ProjectFileModel.UserGroup>.ItemDefinitionHelper
        {
            #region Constructors

            /// <summary>
            /// Only passes the security system helper on to the base. It adds no behaviour of its
            /// own.
            /// </summary>
            internal ItemDefinitionHelper(SecuritySystemHelper securitySystemHelper)
                : base(securitySystemHelper)
            {
                
            }
            #endregion
        }

        #endregion
    }
}
