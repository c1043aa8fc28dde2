/*
 * Writes the results of a user-management comparison back to the left and right systems. The
 * static SaveSystem entry builds a saver from the container's two systems and then saves three
 * sections in a fixed order: configuration, rights, then user groups with their users. Each item
 * follows the same steps. Its copy flags are merged with any changes from pasting edited
 * properties and from nested lists or text infos. Lambda.WriteObjToSystems then gets, deletes,
 * inserts or updates the item in each system by name. Progress is reported at 0 before rights, 0.5
 * before groups and 1 at the end.
 */
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;
namespace RaldeRen.ProjectCompare.Model {
	internal class UserManagementSystemSaver {
		/// <summary>
		/// Set with an as-cast, so either system is null when the container's side is not an
		/// IUserManagerSystem.
		/// </summary>
		private readonly IUserManagerSystem systemLeft;
		private readonly IUserManagerSystem systemRight;

		/// <summary>
		/// Progress labels shown while rights and user groups are saved.
		/// </summary>
		private const string SavingRights = "SavingRights";
		private const string SavingUserGroups = "SavingUserGroups";

		/// <summary>
		/// A null container skips all saving, but progress still reaches 1 so the caller's progress
		/// stays complete.
		/// </summary>
		public static void SaveSystem(CompareContainer userManagmentSystemCon, NestableProgress nestableProgress) {
			if (userManagmentSystemCon != null) {
				IUserManagerSystem systemLeft = userManagmentSystemCon.SystemLeft as IUserManagerSystem;
				IUserManagerSystem systemRight = userManagmentSystemCon.SystemRight as IUserManagerSystem;
				new UserManagementSystemSaver(systemLeft, systemRight).SaveVariableSystem(userManagmentSystemCon, nestableProgress);
			}
			nestableProgress.Report(1);
		}

		private UserManagementSystemSaver(IUserManagerSystem systemLeft, IUserManagerSystem systemRight) {
			this.systemLeft = systemLeft;
			this.systemRight = systemRight;
		}

		/// <summary>
		/// Each missing section yields null from the as-cast and is skipped by its save method.
		/// </summary>
		public void SaveVariableSystem(CompareContainer userManagementSystem, NestableProgress nestableProgress) {
			SaveConfiguration(userManagementSystem.FindFirstOf(CompareObjectType.UserManagmentSystemConfiguration) as CompareContainer);
			nestableProgress.Report(0, SavingRights);
			SaveRights(userManagementSystem.FindFirstOf(CompareObjectType.Rights) as CompareContainer);
			nestableProgress.Report(0.5, SavingUserGroups);
			SaveUserGroups(userManagementSystem.FindFirstOf(CompareObjectType.UserGroups) as CompareContainer);
		}

		private void SaveRights(CompareContainer rightsCon) {
			if (rightsCon == null) { return; }

			foreach (CompareObject right in rightsCon.FindAllOfFirstLevelChilds(CompareObjectType.Right)) {
				SaveRight(right);
			}
		}

		private void SaveRight(CompareObject rightCon) {
			if (rightCon == null) { return; }

			var left = rightCon.ObjectLeft as Right;
			var right = rightCon.ObjectRight as Right;

			// The container's own state is ORed with the result of pasting edited properties onto
			// the objects, so a change from either source marks the right for writing.
			CopyState cs = rightCon.CopyState | rightCon.PastePropertiesToObjects();

			CompareTextInfos tiCon = rightCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;
			// Text infos are merged only when both databases described by DbInfo support the
			// TextInfos property.
			if (typeof(Right).GetProperty(nameof(Right.TextInfos)).IsSupportedByBoth(rightCon.DbInfo)) {
				cs |= tiCon.SaveTextInfos(left, right, (o, v) => o.TextInfos = v);
			}

			// Every delegate addresses the right by the compare node's name in the chosen system.
			Lambda.WriteObjToSystems(systemLeft, systemRight,
				left, right, cs,
				s => s.GetRight(rightCon.Name),
				s => s.DeleteRight(rightCon.Name),
				(s, o) => s.InsertRight(o),
				(s, o) => s.UpdateRight(rightCon.Name, o)
			 );
		}

		private void SaveUserGroups(CompareContainer userGroupsCon) {

			if (userGroupsCon == null) { return; }

			foreach (CompareContainer group in userGroupsCon.FindAllOfFirstLevelChilds(CompareObjectType.UserGroup)) {
				SaveUserGroup(group);
			}

		}

		private void SaveUserGroup(CompareContainer groupCon) {
			if (groupCon == null) { return; }

			var left = groupCon.ObjectLeft as UserGroup;
			var right = groupCon.ObjectRight as UserGroup;

			// Starts from the container's copy state and adds the paste result, like rights.
			CopyState cs = groupCon.CopyState | groupCon.PastePropertiesToObjects();

			CompareContainer rightsCon = groupCon.FindFirstOf(CompareObjectType.UserGroupRights) as CompareContainer;
			if (rightsCon != null) {
				// The group's rights list is merged into both group objects before they are
				// written.
				cs |= rightsCon.SaveStringListProperty<UserGroup>(left, right, (u, v) => u.Rights = v);
			}

			CompareTextInfos tiCon = groupCon.FindFirstOf(CompareObjectType.TextInfos) as CompareTextInfos;
			if (tiCon != null && typeof(UserGroup).GetProperty(nameof(UserGroup.TextInfos)).IsSupportedByBoth(groupCon.DbInfo)) {
				cs |= tiCon.SaveTextInfos(left, right, (o, v) => o.TextInfos = v);
			}

			Lambda.WriteObjToSystems(systemLeft, systemRight,
				left, right, cs,
				s => s.GetUserGroup(groupCon.Name),
				s => s.DeleteUserGroup(groupCon.Name),
				(s, o) => s.InsertUserGroup(o),
				(s, o) => s.UpdateUserGroup(groupCon.Name, o)
				);
			// Users are saved after their group's own write and are looked up inside each group's
			// container.
			SaveUsers(groupCon);
		}

		private void SaveUsers(CompareContainer groupCon) {
			CompareContainer usersCon = groupCon.FindFirstOf(CompareObjectType.Users) as CompareContainer;
			if (usersCon == null) { return; }

			foreach (CompareObject userObj in usersCon.FindAllOfFirstLevelChilds(CompareObjectType.User)) {
				var left = userObj.ObjectLeft as User;
				var right = userObj.ObjectRight as User;

				CopyState cs = userObj.CopyState | userObj.PastePropertiesToObjects();

				Lambda.WriteObjToSystems(systemLeft, systemRight,
					left, right, cs,
					s => s.GetUser(groupCon.Name, userObj.Name),
					s => s.DeleteUser(groupCon.Name, userObj.Name),
					(s, o) => s.InsertUser(groupCon.Name, o),
					(s, o) => s.UpdateUser(groupCon.Name, userObj.Name, o)
					);

			}
		}

		private void SaveConfiguration(CompareContainer configCon) {
			if (configCon == null) { return; }
			var left = configCon.ObjectLeft as UserManagerConfiguration;
			var right = configCon.ObjectRight as UserManagerConfiguration;

			CopyState cs = configCon.CopyState | configCon.PastePropertiesToObjects();


			CompareContainer forbiddenPasswordsCon = configCon.FindFirstOf(CompareObjectType.ForbiddenPasswords) as CompareContainer;

			if (forbiddenPasswordsCon != null) {
				cs |= forbiddenPasswordsCon.SaveStringListProperty<UserManagerConfiguration>(left, right, (c, v) => c.ForbiddenPasswords = v);
			}

			// Only get and update delegates are passed, because the configuration is not addressed
			// by any name.
			Lambda.WriteObjToSystems(systemLeft, systemRight,
				left, right, cs,
				s => s.GetUserManagerConfiguration(),
				(s, o) => s.UpdateUserManagerConfiguration(o)
			);

		}
	}
}
