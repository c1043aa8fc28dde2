/*
 * A user group node edited through the Level, UserAccount and PasswordChange dialogs; all its data
 * and its rights collection come from UserGroupBaseNode.
 */
using System;
using System.Data;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	public class UserGroupLevelNode : UserGroupBaseNode
	{
		public UserGroupLevelNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}
		public override System.Type[] EditDialogTypes 
		{
			get {return new Type[]{typeof(EditDialogs.Security.UserGroups.Level),
									  typeof(EditDialogs.Security.UserGroups.UserAccount),
									  typeof(EditDialogs.Security.UserGroups.PasswordChange)};}
		}
	}
}
