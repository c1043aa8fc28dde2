/*
 * A user group node edited through the Right, UserAccount and PasswordChange dialogs. It shares
 * every property and the forwarded Rights collection with UserGroupBaseNode and differs only in
 * its dialog list.
 */
using System;
using System.Data;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()] 
	public class UserGroupRightNode : UserGroupBaseNode
	{
		public UserGroupRightNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow)
		{
		}
	
		public override System.Type[] EditDialogTypes 
		{
			get {return new Type[]{typeof(EditDialogs.Security.UserGroups.Right),
									  typeof(EditDialogs.Security.UserGroups.UserAccount),
									  typeof(EditDialogs.Security.UserGroups.PasswordChange)};}
		}
	}
}
