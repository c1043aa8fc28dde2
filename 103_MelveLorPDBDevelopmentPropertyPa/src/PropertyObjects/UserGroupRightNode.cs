/*
 * Specializes the user group node for right-based groups and inherits all row access from
 * UserGroupBaseNode. Its dialog list differs from the level variant only in its first entry, the
 * Right page; the Extended page and plug-in control are the same.
 */
using System;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class UserGroupRightNode : UserGroupBaseNode
    {
        public UserGroupRightNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups.Right),
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups.Extended),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }
    }
}
