/*
 * Converts user-manager model objects (rights, user states, user groups, users, Windows user info)
 * into the remote-service Rem types, and converts a remote state back. Group IDs are not stored on
 * the groups; each group's ID is its index in UserManagerSystem.UserGroups, so the IDs change if
 * that list is reordered.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.UserManagerServer.WindowsUserAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.UserManagerServer
{
    static class UserManagerExtensions
    {
        /// <summary>
        /// The model's Enabled flag is inverted into Disabled.
        /// </summary>
        internal static RemRight ToRemRight(this Right right)
        {
            return new RemRight()
            {
                Name = right.Name,
                Comment = right.Comment,
                Disabled = !right.Enabled,
                TextID = right.NameTextId,
            };
        }

        /// <summary>
        /// Any UserState not listed maps to Unknown; ToUserState maps Unknown to
        /// MustChangePassword, so a round trip does not always return the starting value.
        /// </summary>
        internal static RemUserStates ToRemUserStates(this UserState state)
        {
            switch (state)
            {
                case UserState.Activated: return RemUserStates.Active;
                case UserState.Invalidated: return RemUserStates.Invalidated;
                case UserState.Deactivated: return RemUserStates.Deactivated;
                case UserState.MustChangePassword: return RemUserStates.PasswordExpired;
                default: return RemUserStates.Unknown;
            }
        }

        /// <summary>
        /// A TimeSpan is packed into a DateTime through the OLE Automation date scale: 7 days gives
        /// the OA epoch plus 7 days. Modes other than DateTime and TimeSpan return OA date zero,
        /// the epoch itself.
        /// </summary>
        internal static DateTime GetRemDeactivationTime(this User user)
        {
            if (user.DeactivationMode == UserDeactivationMode.DateTime)
            {
                return user.DeactivationDate;
            }
            else if(user.DeactivationMode == UserDeactivationMode.TimeSpan)
            {
                return DateTime.FromOADate(user.ActiveTimeSpan.TotalDays);
            }
            else
            {
                return DateTime.FromOADate(0);
            }
        }

        /// <summary>
        /// Only EveryoneComesFrom3S maps to the ThreeS type; every other value falls through to
        /// Windows.
        /// </summary>
        internal static RemAuthorizationSystemTypes ToRemAuthorizationSystemTypes(this ServerAuthorization serverAuthorization)
        {
            switch (serverAuthorization)
            {
                case ServerAuthorization.EveryoneComesFrom3S: return RemAuthorizationSystemTypes.remAuthorizationThreeS;
                default:
                    return RemAuthorizationSystemTypes.remAuthorizationWindows;
            }
        }

        /// <summary>
        /// The caller supplies the ID; rights are flattened to their Value strings, and
        /// PermitDelete is inverted into DontDelete.
        /// </summary>
        internal static RemUserGroup ToRemUserGroup(this UserGroup userGroup, uint id)
        {
            return new RemUserGroup()
            {
                Name = userGroup.Name,
                Comment = userGroup.Comment,
                Level = userGroup.Level,
                AutoLogoff = userGroup.AutoLogOffTime,
                DontDelete = !userGroup.PermitDelete,
                ID = id,
                InvalidateAfterFailedLogons = userGroup.InvalidateAfterFailedLogOns,
                RenewPassword = userGroup.RenewPassword,
                Rights = userGroup.RightNames.Select((item) => item.Value).ToArray(),
                TextID = userGroup.NameTextId,
            };
        }

        /// <summary>
        /// This is a lazy iterator, so groups are read when the result is enumerated; the third
        /// group gets ID 2.
        /// </summary>
        internal static IEnumerable<RemUserGroup> GetRemoteUserGroups(this UserManagerSystem userManagerSystem)
        {
            for (var i = 0; i < userManagerSystem.UserGroups.Count; i++)
            {
                yield return userManagerSystem.UserGroups[i].ToRemUserGroup((uint)i);
            }
        }

        internal static IEnumerable<RemUserGroup> GetRemoteUserGroupsWithRight(this UserManagerSystem userManagerSystem, String rightName)
        {
            // A null or empty right name returns every group, the same as GetRemoteUserGroups.
            if (String.IsNullOrEmpty(rightName))
            {
                for (var i = 0; i < userManagerSystem.UserGroups.Count; i++)
                {
                    yield return userManagerSystem.UserGroups[i].ToRemUserGroup((uint)i);
                }
            }
            else
            {
                // A group appears once for each matching entry in its RightNames, so a group that
                // lists the same right twice is yielded twice.
                var userGroupsWithRight = from userGroup in userManagerSystem.UserGroups 
                                          from right in userGroup.RightNames 
                                          where (right.Value == rightName) 
                                          select userGroup;

                foreach (var userGroup in userGroupsWithRight)
                {
                    // IndexOf recovers the group's position so that its ID matches the numbering
                    // used by GetRemoteUserGroups.
                    var index = userManagerSystem.UserGroups.IndexOf(userGroup);
                    yield return userManagerSystem.UserGroups[index].ToRemUserGroup((uint)index);
                }
            }
        }

        internal static UserState ToUserState(this RemUserStates? state)
        {
            // A missing state, Unknown, and any other unlisted value all become
            // MustChangePassword.
            if (!state.HasValue) return UserState.MustChangePassword;

            switch (state.Value)
            {
                case RemUserStates.Active: return UserState.Activated;
                case RemUserStates.Invalidated: return UserState.Invalidated;
                case RemUserStates.Deactivated: return UserState.Deactivated;
                case RemUserStates.PasswordExpired: return UserState.MustChangePassword;
                default: return UserState.MustChangePassword;
            }
        }

        internal static RemUserStates ToRemState(this WindowsUserInfo user)
        {
            // Flags are checked in priority order, so a user that is both deactivated and
            // activated reports Deactivated; with no flag set the result is Unknown.
            if (user.Deactivated) return RemUserStates.Deactivated;
            if (user.Activated) return RemUserStates.Active;
            if (user.Invalidated) return RemUserStates.Invalidated;
            if (user.MustChangePwd) return RemUserStates.PasswordExpired;
            else return RemUserStates.Unknown;
        }
    }
}
