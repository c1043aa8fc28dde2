/*
 * Specializes the user group node for level-based groups by naming its dialogs: the Level page,
 * the shared Extended group page and the plug-in control. All of its data handling comes from
 * UserGroupBaseNode.
 */
using System;
using System.Data;

using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class UserGroupLevelNode : UserGroupBaseNode
	{
        public UserGroupLevelNode(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
		}


        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups.Level),
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.UserGroups.Extended),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }
    }
}
