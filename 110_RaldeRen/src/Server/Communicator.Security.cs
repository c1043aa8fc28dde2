/*
 * Exposes user-group, right, machine-group and recipe operations of the server connection by
 * forwarding them to the interop interfaces held in m_UserGroups, m_Rights, m_MachineGroups and
 * m_Recipe. Each public method first returns a failure value when its interface field is null. It
 * then marshals managed arrays to unmanaged pointers, translates the integer result into a Rem*
 * enum or bool, and hands exceptions to CheckServer. Group names and recipe classes are turned
 * into numeric IDs before any call reaches the server. Rights notifications from the server are
 * copied into managed event arguments and queued for RightsEnabledEvent subscribers. Recipe
 * downloads and uploads are asynchronous: each request ID is registered with a completion source
 * in recipeCompletionSources and then awaited.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.CommunicatorExtensions;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server
{
    public partial class Communicator : IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
    {
        #region Public Functions

        /// <summary>
        /// Changes the rights for a given user group.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemChangeGroupRightSuccess ChangeGroupRights(string strGroup, string[] strRights) {
            // A null rights array fails up front, because its Length is needed for both the
            // marshalling and the count passed to the server.
            if (m_UserGroups == null || strRights == null) return RemChangeGroupRightSuccess.MethodCallFailed;
            try {
                // The name is resolved through the group cache, and an unknown name resolves to 0.
                // That case is reported as RemChangeGroupRructureChanged without calling the
                // server.
                int nGroupID = this.UserGroup2ID(strGroup);
                if (nGroupID == 0) return RemChangeGroupRightSuccess.RemChangeGroupRructureChanged;

                // The strings are copied into an unmanaged array, and that array must stay alive
                // until ChangeGroupRights returns. FreeArray is given the same length so it can
                // release each element and then the array.
                IntPtr pRights = ComHelper<string>.ArrayToPtr(strRights);
                int retVal = m_UserGroups.ChangeGroupRights(nGroupID, strRights.Length, pRights);
                ComHelper<string>.FreeArray(pRights, strRights.Length);

                // Only 0 counts as success. The codes 1313 and 1319 get their own results, and
                // every other value becomes MethodCallFailed.
                switch (retVal) {
                    case 0: return RemChangeGroupRightSuccess.Succeeded;
                    case 1313: return RemChangeGroupRightSuccess.RemChangeGroupRightServerUnreachable;
                    case 1319: return RemChangeGroupRightSuccess.RemChangeGroupRructureChanged;
                    default: return RemChangeGroupRightSuccess.MethodCallFailed;
                }
            }
            catch (Exception ex) {
                // CheckServer receives the method name so the failure can be attributed. Execution
                // then falls through to the common failure return below.
                this.CheckServer("ChangeGroupRights", ex);
            }
            return RemChangeGroupRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Enumerates all user groups.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemUserGroup[] EnumUserGroups(string strRight) {
            if (m_UserGroups == null || m_Rights == null) return null;
            try {
                int nGroups = 0;
                IntPtr lpIDs, lpUG;

                // With a null or empty right the server returns every group. Otherwise only the
                // groups holding that right are returned, through the rights interface.
                if (strRight == null || strRight.Length == 0) {
                    nGroups = m_UserGroups.EnumUserGroups(out lpIDs, out lpUG);
                }
                else {
                    nGroups = m_Rights.EnumUserGroupsToRight(strRight, out lpIDs, out lpUG);
                }

                // Both result buffers are copied into managed arrays of nGroups elements, using
                // the freeing variant for the outer buffers.
                int[] nGroupIDs = ComHelper<int>.PtrToArrayFree(lpIDs, nGroups);
                USER_GROUP[] userGroups = ComHelper<USER_GROUP>.PtrToArrayFree(lpUG, nGroups);
                RemUserGroup[] ugroups = new RemUserGroup[nGroups];
                // A count of 0 skips the loop, so the caller gets an empty array rather than null.
                for (int i = 0; i < nGroups; ++i) {
                    ugroups[i] = this.USER_GROUP2UserGroup(nGroupIDs[i], userGroups[i]);
                    // The per-group rights array is still unmanaged after the outer buffer is
                    // copied. It is released only after USER_GROUP2UserGroup has read it into the
                    // managed RemUserGroup, because reversing the two steps would read freed
                    // memory.
                    ComHelper<string>.FreeArray(userGroups[i].pbstrRights, userGroups[i].lRightsCount);
                }

                return ugroups;
            }
            catch (System.Runtime.InteropServices.COMException comex) {
                // This one COM error code is treated as an expected outcome and is not passed to
                // CheckServer. The method still returns null.
                if (comex.ErrorCode != -2147483638) {
                    this.CheckServer("EnumUserGroups", comex);
                }
            }
            catch (Exception ex) {
                this.CheckServer("EnumUserGroups", ex);
            }
            return null;
        }

        /// <summary>
        /// Adds a new right.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemAddRightSuccess AddRight(RemRight NewRight) {
            if (m_Rights == null) return RemAddRightSuccess.MethodCallFailed;
            try {
                // The check sits inside the try, so its result is returned directly without
                // contacting the server when no authorization system is configured.
                if (m_AuthType == RemAuthorizationSystemTypes.RemNoAuthorizationSystem) return RemAddRightSuccess.NotValidForAuthorizationSystem;
                // The RemRight is converted to the interop struct first, which may resolve its
                // TextID to a numeric text ID.
                int retVal = m_Rights.AddRight(this.Right2USER_RIGHT(NewRight));
                // Code 52 means the right already exists and 1224 means access was denied. Any
                // other non-zero value becomes MethodCallFailed.
                switch (retVal) {
                    case 0: return RemAddRightSuccess.Succeeded;
                    case 52: return RemAddRightSuccess.RightAlreadyDefined;
                    case 1224: return RemAddRightSuccess.RemAddRightAccessDenied;
                    default: return RemAddRightSuccess.MethodCallFailed;
                }
            }
            catch (Exception ex) {
                this.CheckServer("AddRight", ex);
            }
            return RemAddRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Changes the definition of an existing right.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemChangeRightSuccess ChangeRight(RemRight ChangedRight) {
            if (m_Rights == null) return RemChangeRightSuccess.MethodCallFailed;
            try {
                int retVal = m_Rights.ChangeRight(this.Right2USER_RIGHT(ChangedRight));
                // Negative results are handled apart from positive status codes. Only the single
                // listed negative value is reported as UnknownRight.
                if (retVal < 0) { //Hresult error
                    switch (retVal) {
                        case -2147024809: return RemChangeRightSuccess.UnknownRight;
                        default: return RemChangeRightSuccess.MethodCallFailed;
                    }
                }
                else {
                    // Both 1313 and the negative code above lead to UnknownRight, so the caller
                    // cannot tell the two apart.
                    switch (retVal) {
                        case 0: return RemChangeRightSuccess.Succeeded;
                        case 1313: return RemChangeRightSuccess.UnknownRight;
                        case 1224: return RemChangeRightSuccess.RemChangeRightAccessDenied;
                        default: return RemChangeRightSuccess.MethodCallFailed;
                    }
                }
            }
            catch (Exception ex) {
                this.CheckServer("ChangeRight", ex);
            }
            return RemChangeRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Removes an existing right.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRemoveRightSuccess RemoveRight(string strName) {
            if (m_Rights == null) return RemRemoveRightSuccess.MethodCallFailed;
            try {
                // The method uses the same two-branch mapping as ChangeRight. A negative value is
                // an HRESULT and a non-negative value is a status code.
                int retVal = m_Rights.DeleteRight(strName);
                if (retVal < 0) { //Hresult error
                    switch (retVal) {
                        case -2147024809: return RemRemoveRightSuccess.UnknownRight;
                        default: return RemRemoveRightSuccess.MethodCallFailed;
                    }
                }
                else {
                    switch (retVal) {
                        case 0: return RemRemoveRightSuccess.Succeeded;
                        case 1313: return RemRemoveRightSuccess.UnknownRight;
                        case 1224: return RemRemoveRightSuccess.RemRemoveRightAccessDenied;
                        default: return RemRemoveRightSuccess.MethodCallFailed;
                    }
                }
            }
            catch (Exception ex) {
                this.CheckServer("RemoveRight", ex);
            }
            return RemRemoveRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Gets the definition of an existing right.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRight GetRight(string strName) {
            if (m_Rights == null) return null;

            try {
                USER_RIGHT userRight;
                // userRight is only read when the call returns a success result, so its contents
                // on failure do not matter.
                int retVal = m_Rights.GetRight(strName, out userRight);
                // Only a VWE_OK result produces a RemRight. Every other result, and every
                // exception, ends in the null return.
                if (retVal != -2147024809 && retVal != 1313 && retVal == VWResult.VWE_OK) {
                    return this.USER_RIGHT2Right(userRight);
                }
            }
            catch (Exception ex) {
                this.CheckServer("GetRight", ex);
            }
            return null;
        }

        /// <summary>
        /// Enables/disables rights.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void EnableRights(bool bEnable, string[] strNames) {
            // A null name list is ignored silently because its Length is needed for the marshalled
            // count.
            if (m_Rights == null || strNames == null) return;
            try {
                IntPtr pNames = ComHelper<string>.ArrayToPtr(strNames);
                // Both directions share one marshalled array. bEnable only selects which server
                // method receives it, and no result is returned to the caller.
                if (bEnable) m_Rights.EnableRights(strNames.Length, pNames);
                else m_Rights.DisableRights(strNames.Length, pNames);
                // The unmanaged copy of the names is released after either call has finished with
                // it.
                ComHelper<string>.FreeArray(pNames, strNames.Length);
            }
            catch (Exception ex) {
                this.CheckServer("EnableRights", ex);
            }
        }

        /// <summary>
        /// Enumerates all rights.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRight[] EnumRights() {
            if (m_Rights == null) return null;
            try {
                // The count returned by the server also gives the number of USER_RIGHT entries in
                // lpRights.
                int nCount = m_Rights.EnumRights(out var lpRights);
                // A count of 0 or less falls through to the null return. This differs from
                // EnumUserGroups, which returns an empty array in that case.
                if (nCount > 0) {
                    USER_RIGHT[] userRights = ComHelper<USER_RIGHT>.PtrToArrayFree(lpRights, nCount);
                    RemRight[] rights = new RemRight[nCount];
                    for (int i = 0; i < nCount; ++i) {
                        rights[i] = this.USER_RIGHT2Right(userRights[i]);
                    }
                    return rights;
                }
            }
            catch (System.Runtime.InteropServices.COMException comex) {
                // The same COM error code as in EnumUserGroups is swallowed without CheckServer,
                // leaving the null result.
                if (comex.ErrorCode != -2147483638) {
                    this.CheckServer("EnumRights", comex);
                }
            }
            catch (Exception ex) {
                this.CheckServer("EnumRights", ex);
            }
            return null;
        }

        #region Machine Groups

        /// <summary>
        /// Sets the user group for the specified machine.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool SetUserGroupsForMachine(string strMachine, string[] strUsers, string[] strGroupNames) {
            // A null array counts as length 0, so users and groups must pair up one to one. For
            // example, two users with one group returns false, while both arrays null passes with
            // zero entries.
            if (m_MachineGroups == null || (strUsers?.Length ?? 0) != (strGroupNames?.Length ?? 0)) return false;
            try {
                int cNumGroups = 0;
                int[] nGroupIDs = null;
                if (strGroupNames != null) {
                    nGroupIDs = new int[strGroupNames.Length];
                    for (int i = 0; i < strGroupNames.Length; ++i) {
                        // Each group name is resolved through the cache. A name that cannot be
                        // resolved is sent as ID 0 rather than being rejected.
                        nGroupIDs[i] = this.UserGroup2ID(strGroupNames[i]);
                    }
                    cNumGroups = nGroupIDs.Length;
                }
                int cNumUsers = strUsers == null ? 0 : strUsers.Length;

                // The IDs and user names are marshalled separately. The precondition above ensures
                // both arrays have cNumUsers entries, so a single count is passed for both.
                IntPtr pGroupIDs = ComHelper<int>.ArrayToPtr(nGroupIDs);
                IntPtr pUsers = ComHelper<string>.ArrayToPtr(strUsers);

                int retVal = m_MachineGroups.SetUserGroupsForMachine(strMachine, cNumUsers, pUsers, pGroupIDs);

                // Each unmanaged array is released with its own element count after the server
                // call.
                ComHelper<string>.FreeArray(pUsers, cNumUsers);
                ComHelper<int>.FreeArray(pGroupIDs, cNumGroups);

                return (retVal == VWResult.VWE_OK);
            }
            catch (Exception ex) {
                this.CheckServer("SetUserGroupsForMachine", ex);
            }
            return false;
        }

        /// <summary>
        /// Sets the machine group for the specified user.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool SetMachineGroupsForUser(string strUser, string[] strGroupNames, string[] strMachines) {
            // The same pairing rule as above applies: the group names and machine names must have
            // equal length, with null treated as empty.
            if (m_MachineGroups == null || (strGroupNames?.Length ?? 0) != (strMachines?.Length ?? 0)) return false;
            try {
                int cNumGroups = 0;
                int[] nGroupIDs = null;
                if (strGroupNames != null) {
                    nGroupIDs = new int[strGroupNames.Length];
                    for (int i = 0; i < strGroupNames.Length; ++i) {
                        nGroupIDs[i] = this.UserGroup2ID(strGroupNames[i]);
                    }
                    cNumGroups = nGroupIDs.Length;
                }
                int cNumMachines = strMachines == null ? 0 : strMachines.Length;

                IntPtr pMachines = ComHelper<string>.ArrayToPtr(strMachines);
                IntPtr pGroupIDs = ComHelper<int>.ArrayToPtr(nGroupIDs);

                // cNumGroups is used as the count for both arrays here. It equals cNumMachines
                // because of the length check at the top.
                int retVal = m_MachineGroups.SetMachineGroupsForUser(strUser, cNumGroups, pGroupIDs, pMachines);

                ComHelper<int>.FreeArray(pGroupIDs, cNumGroups);
                ComHelper<string>.FreeArray(pMachines, cNumMachines);

                return (retVal == VWResult.VWE_OK);
            }
            catch (Exception ex) {
                this.CheckServer("SetMachineGroupsForUser", ex);
            }
            return false;
        }

        /// <summary>
        /// Gets the user group for the specified machine.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool EnumUserGroupsForMachine(string strMachine, out string[] strUsers, out string[] strUserGroups) {
            // The out parameters are set before any early return, so callers always get null on
            // every failure path.
            strUsers = null;
            strUserGroups = null;
            if (m_MachineGroups == null) return false;
            try {
                int nCount = m_MachineGroups.EnumUserGroupsForMachine(strMachine, out var lpUserNames, out var lpIDGroups);
                // An empty or negative count returns false with both outputs left null, so "no
                // entries" looks the same as a failure.
                if (nCount <= 0) {
                    return false;
                }
                // The user names and the group IDs are copied in parallel. Index i of one array
                // belongs to index i of the other.
                strUsers = ComHelper<string>.PtrToArrayFree(lpUserNames, nCount);
                int[] groups = ComHelper<int>.PtrToArrayFree(lpIDGroups, nCount);
                if (nCount > 0) {
                    strUserGroups = new string[nCount];
                    for (int i = 0; i < nCount; ++i) {
                        // A group ID that cannot be resolved becomes an empty string, so the
                        // output arrays keep the same length and order as the server result.
                        strUserGroups[i] = this.ID2UserGroup(groups[i]);
                    }
                }
                return true;
            }
            catch (Exception ex) {
                this.CheckServer("EnumUserGroupsForMachine", ex);
            }
            return false;
        }

        /// <summary>
        /// Gets the machine group for the specified user.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool EnumMachineGroupsForUser(string strUser, out string[] strUserGroups, out string[] strMachines) {
            // This mirrors EnumUserGroupsForMachine with the roles swapped: one user, and for each
            // entry a group paired with a machine.
            strMachines = null;
            strUserGroups = null;
            if (m_MachineGroups == null) return false;
            try {
                int nCount = m_MachineGroups.EnumMachineGroupsForUser(strUser, out var lpIDGroups, out var lpMachines);
                if (nCount <= 0) {
                    return false;
                }

                // Both buffers are copied and released before names are resolved, so a failed
                // lookup cannot leave them allocated.
                int[] groups = ComHelper<int>.PtrToArrayFree(lpIDGroups, nCount);
                strMachines = ComHelper<string>.PtrToArrayFree(lpMachines, nCount);

                if (nCount > 0) {
                    strUserGroups = new string[nCount];
                    for (int i = 0; i < nCount; ++i) {
                        strUserGroups[i] = this.ID2UserGroup(groups[i]);
                    }
                }
                return true;
            }
            catch (Exception ex) {
                this.CheckServer("EnumMachineGroupsForUser", ex);
            }
            return false;
        }

        /// <summary>
        /// Deletes an existing user on a machine.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool MGDeleteUserOnMachine(string strUser, string strMachine) {
            // When no machine-group interface exists, the method returns true without doing
            // anything. This holds for all four MG delete methods.
            if (m_MachineGroups == null) return true;
            try {
                int retVal = m_MachineGroups.MGDeleteUserOnMachine(strUser, strMachine);
                return (retVal == VWResult.VWE_OK);
            }
            catch (Exception ex) {
                this.CheckServer("MGDeleteUserOnMachine", ex);
            }
            return false;
        }

        /// <summary>
        /// Deletes an existing machine and all store configuration for that machine. The machine must not be used by any user.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool MGDeleteMachine(string strMachine) {
            if (m_MachineGroups == null) return true;
            try {
                int retVal = m_MachineGroups.MGDeleteMachine(strMachine);
                return (retVal == VWResult.VWE_OK);
            }
            catch (Exception ex) {
                this.CheckServer("MGDeleteMachine", ex);
            }
            return false;
        }

        /// <summary>
        /// Deletes an existing user group. Users and machines, which are using this group, keep this group, beside more groups are defined.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool MGDeleteUserGroup(string strGroup) {
            if (m_MachineGroups == null) return true;
            try {
                // The group is sent by ID. An unknown name resolves to 0 and is passed to the
                // server unchanged.
                int retVal = m_MachineGroups.MGDeleteUserGroup(this.UserGroup2ID(strGroup));
                return (retVal == VWResult.VWE_OK);
            }
            catch (Exception ex) {
                this.CheckServer("MGDeleteUserGroup", ex);
            }
            return false;
        }

        /// <summary>
        /// Deletes a user and all user group settings.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool MGDeleteUser(string strUser) {
            if (m_MachineGroups == null) return true;
            try {
                int retVal = m_MachineGroups.MGDeleteUser(strUser);
                return (retVal == VWResult.VWE_OK);
            }
            catch (Exception ex) {
                this.CheckServer("MGDeleteUser", ex);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// IVWRights::OnRightsEnabled.
        /// </summary>
        public void OnRightsEnabled(int lRightsCount, IntPtr pbstrRights) {
            // The notification is dropped while disconnected or while nobody is subscribed, so no
            // copy is made in those cases.
            if (m_bIsConnected && RightsEnabledEvent != null) {
                try {
                    // The rights are copied into managed strings here, using PtrToArray rather
                    // than the freeing variant used for enumeration results. The queued handler
                    // therefore holds only managed data and never the incoming pointer.
                    RightsEnabledEventArgs e = new RightsEnabledEventArgs {
                        Rights = ComHelper<string>.PtrToArray(pbstrRights, lRightsCount),
                        Enabled = true
                    };
                    // The handler is not raised on the notifying thread. EnqueueEventAction
                    // receives a closure that fires the event with whatever sender it is given.
                    this.EnqueueEventAction("OnRightsEnabled", (sender) => {
                        RightsEnabledEvent(sender, e);
                    });
                }
                catch (Exception ex) {
                    // Errors in the callback are logged through SystemLog and not CheckServer, so
                    // the notification path never raises an exception back to the server.
                    this.SystemLog("OnRightsEnabled", ex);
                }
            }
        }

        /// <summary>
        /// IVWRights::OnRightsDisabled.
        /// </summary>
        public void OnRightsDisabled(int lRightsCount, IntPtr pbstrRights) {
            // Disabling goes through the same RightsEnabledEvent as enabling. Subscribers tell the
            // two apart only by the Enabled flag set below.
            if (m_bIsConnected && RightsEnabledEvent != null) {
                try {
                    RightsEnabledEventArgs e = new RightsEnabledEventArgs {
                        Rights = ComHelper<string>.PtrToArray(pbstrRights, lRightsCount),
                        Enabled = false
                    };
                    this.EnqueueEventAction("OnRightsDisabled", (sender) => {
                        RightsEnabledEvent(sender, e);
                    });
                }
                catch (Exception ex) {
                    this.SystemLog("OnRightsDisabled", ex);
                }
            }
        }

        /// <summary>
        /// Raised for both enable and disable notifications, always through the queued action and
        /// never directly from the callback.
        /// </summary>
        internal event EventHandler<RightsEnabledEventArgs> RightsEnabledEvent;

        #endregion

        #region Conversion helpers

        /// <summary>
        /// Resolves the id of a user group, using the cache.
        /// </summary>
        private int UserGroup2ID(string strName) {
            if (m_UserGroups == null) return 0;
            try {
                // The predicate treats 0 as an invalid ID, and 0 is also what callers in this file
                // check for an unknown group.
                return this.Caches.UserGroups.GetOrAddIfValid(strName, (name) => m_UserGroups.UserGroup2ID(strName), (id) => id != 0);
            }
            catch {
            }
            // Any exception during the lookup is swallowed and reported as 0, so callers cannot
            // tell an error from an unknown name.
            return 0;
        }

        /// <summary>
        /// Resolves the name of a user group, using the cache.
        /// </summary>
        private string ID2UserGroup(int nID) {
            if (m_UserGroups == null) return string.Empty;
            try {
                // Null or empty names are marked invalid by the predicate, and a null result is
                // turned into an empty string. Callers therefore never receive null.
                return this.Caches.UserGroups.GetOrAddIfValid(nID, (id) => m_UserGroups.ID2UserGroup(id), (name) => !string.IsNullOrEmpty(name)) ?? string.Empty;
            }
            catch {
            }
            return string.Empty;
        }

        /// <summary>
        /// States with no explicit mapping become vweUDeactivated. For example,
        /// RemUserStates.Unknown goes to the server as deactivated.
        /// </summary>
        private VWEUserState UserState2VWEUserState(RemUserStates State) {
            switch (State) {
                case RemUserStates.Active: return VWEUserState.vweUActivated;
                case RemUserStates.Deactivated: return VWEUserState.vweUDeactivated;
                case RemUserStates.Invalidated: return VWEUserState.vweUInvalidated;
                case RemUserStates.PasswordExpired: return VWEUserState.vweUMustChangePwd;
                default: return VWEUserState.vweUDeactivated;
            }
        }

        /// <summary>
        /// The reverse mapping sends unlisted values to Unknown instead. A round trip of Unknown
        /// therefore comes back as Deactivated and not as Unknown.
        /// </summary>
        private RemUserStates VWEUserState2UserState(VWEUserState State) {
            switch (State) {
                case VWEUserState.vweUActivated: return RemUserStates.Active;
                case VWEUserState.vweUDeactivated: return RemUserStates.Deactivated;
                case VWEUserState.vweUInvalidated: return RemUserStates.Invalidated;
                case VWEUserState.vweUMustChangePwd: return RemUserStates.PasswordExpired;
                default: return RemUserStates.Unknown;
            }
        }

        private USER_GROUP UserGroup2USER_GROUP(RemUserGroup Group) {
            USER_GROUP userGroup = new USER_GROUP();
            // -1 and 0 follow the COM VARIANT_BOOL convention for true and false. The reverse
            // conversion accepts any non-zero value as true.
            userGroup.bDontDelete = Group.DontDelete ? (short)(-1) : (short)0;
            userGroup.bstrGroupName = Group.Name;
            userGroup.bstrGroupNameComment = Group.Comment;
            userGroup.lAutoLogoff = Group.AutoLogoff;
            userGroup.lInvalidateAfterFailedLogOns = Group.InvalidateAfterFailedLogons;
            userGroup.lLevel = Group.Level;
            userGroup.lRenewPassword = Group.RenewPassword;
            // The count comes from the managed array and must match the unmanaged copy made below.
            userGroup.lRightsCount = Group.Rights.Length;
            userGroup.lTextID = 0;
            // A TextID of one character or fewer is not looked up and keeps the text ID 0. For
            // example, "A" gives 0, while "AB" is resolved through GetTextID.
            if (Group.TextID != null && Group.TextID.Length > 1) {
                userGroup.lTextID = this.GetTextID(Group.TextID);
            }
            // The struct owns a newly allocated unmanaged string array. Whoever passes it on must
            // release it with FreeArray and lRightsCount.
            userGroup.pbstrRights = ComHelper<string>.ArrayToPtr(Group.Rights);
            return userGroup;
        }

        private RemUserGroup USER_GROUP2UserGroup(int nGroupID, USER_GROUP UGroup) {
            RemUserGroup group = new RemUserGroup();
            // The signed server ID is reinterpreted as uint, so a negative value would appear as a
            // large unsigned number.
            group.ID = (uint)nGroupID;
            group.DontDelete = UGroup.bDontDelete != 0;
            group.Name = UGroup.bstrGroupName;
            group.Comment = UGroup.bstrGroupNameComment;
            group.AutoLogoff = UGroup.lAutoLogoff;
            group.InvalidateAfterFailedLogons = UGroup.lInvalidateAfterFailedLogOns;
            group.Level = UGroup.lLevel;
            group.RenewPassword = UGroup.lRenewPassword;
            // Rights are copied only when both the pointer and the count are usable. Otherwise an
            // empty array is set, so Rights is never null.
            if (UGroup.pbstrRights != IntPtr.Zero && UGroup.lRightsCount > 0) {
                // This copies without freeing. EnumUserGroups releases pbstrRights itself after
                // this conversion.
                group.Rights = ComHelper<string>.PtrToArray(UGroup.pbstrRights, UGroup.lRightsCount);
            }
            else {
                group.Rights = new string[0];
            }
            // The numeric text ID is turned back into a localizable key string, the reverse of
            // GetTextID used in the outgoing conversions.
            group.TextID = IntPtrExtensions.ToLocalizabelKey(UGroup.lTextID);
            return group;
        }

        private RemRight USER_RIGHT2Right(USER_RIGHT URight) {
            return new RemRight {
                Disabled = URight.bDisabled != 0,
                Comment = URight.bstrRightNameComment,
                Name = URight.bstrRightName,
                TextID = IntPtrExtensions.ToLocalizabelKey(URight.lTextID)
            };
        }

        private USER_RIGHT Right2USER_RIGHT(RemRight Right) {
            USER_RIGHT userRight = new USER_RIGHT();
            // Disabled is encoded as -1 or 0, matching the bDontDelete encoding in
            // UserGroup2USER_GROUP.
            userRight.bDisabled = (short)(Right.Disabled ? -1 : 0);
            userRight.bstrRightNameComment = Right.Comment;
            userRight.bstrRightName = Right.Name;
            userRight.lTextID = 0;
            // The same rule applies as for groups: only a TextID longer than one character is
            // resolved, and any other value leaves 0.
            if (Right.TextID != null && Right.TextID.Length > 1) {
                userRight.lTextID = this.GetTextID(Right.TextID);
            }
            return userRight;
        }

        #endregion

        #region Recipe functions

        /// <summary>
        /// Initializes the recipe client.
        /// So far, we only need it to sync the recipe names and ids in caches.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void InitRecipeClient() {
            if (m_Recipe == null) {
                return;
            }
            try {
                // The server returns parallel name and ID buffers of length loaded. Both are
                // copied and freed before they are used.
                int loaded = m_Recipe.EnumRecipeClasses("", out var lpNames, out var lpIDs);
                if (loaded > 0) {
                    string[] names = ComHelper<string>.PtrToArrayFree(lpNames, loaded);
                    int[] ids = ComHelper<int>.PtrToArrayFree(lpIDs, loaded);
                    for (int i = 0; i < names.Length; ++i) {
                        // Each class is added as a name-to-ID pair. Entry i of names is paired
                        // with entry i of ids.
                        this.Caches.Recipes.Add(names[i], ids[i]);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException comex) {
                // This matches the enumeration methods: the one listed COM error is ignored and
                // every other error is only logged, since initialization has no caller to inform.
                if (comex.ErrorCode != -2147483638) {
                    this.SystemLog("InitRecipeClient", comex);
                }
            }
            catch (Exception ex) {
                this.SystemLog("InitRecipeClient", ex);
            }
        }

        /// <summary>
        /// Exits the recipe client.
        /// </summary>
        private void ExitRecipeClient() { ; }

        /// <summary>
        /// Locks a recipe.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool LockRecipe(string strClass, int nTimeOut) {
            if (m_Recipe == null) {
                return false;
            }
            try {
                // An unknown class resolves to 0 and fails locally without a server call.
                int nID = this.Recipe2ID(strClass);
                if (nID == 0) {
                    return false;
                }
                // The connection's recipe cookie is passed as uint on every recipe call so the
                // server can attribute the lock to this client.
                return m_Recipe.LockRecipe((uint)this.m_RecipeCookie, nID, nTimeOut) == VWResult.VWE_OK;
            }
            catch (Exception ex) {
                this.CheckServer("LockRecipe", ex);
            }
            return false;
        }

        /// <summary>
        /// Unlocks a recipe.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool UnlockRecipe(string strClass, bool bForceUnlock) {
            if (m_Recipe == null) {
                return false;
            }
            try {
                int nID = this.Recipe2ID(strClass);
                if (nID == 0) {
                    return false;
                }
                return m_Recipe.UnlockRecipe((uint)this.m_RecipeCookie, nID) == VWResult.VWE_OK;
            }
            catch (Exception ex) {
                this.CheckServer("UnlockRecipe", ex);
            }
            return false;
        }

        /// <summary>
        /// Unlocks all recipes.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool UnlockAllRecipes() {
            if (m_Recipe == null) {
                return false;
            }
            try {
                // Only the cookie is passed, so this releases every recipe this connection has
                // locked.
                return m_Recipe.UnlockAllRecipes((uint)this.m_RecipeCookie) == VWResult.VWE_OK;
            }
            catch (Exception ex) {
                this.CheckServer("UnlockAllRecipes", ex);
            }
            return false;
        }

        /// <summary>
        /// Gets the current lock state of the recipe and retrieves the numbers of locks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemRecipeLockState GetRecipeLockState(string strClass, out int nLockCount) {
            // nLockCount is cleared first so it is defined on every early return and after
            // exceptions.
            nLockCount = 0;
            if (m_Recipe == null) {
                return RemRecipeLockState.RemRecipeLSError;
            }
            try {
                int nID = this.Recipe2ID(strClass);
                if (nID == 0) {
                    return RemRecipeLockState.RemRecipeLSError;
                }

                // ToLockState converts the raw server result into the managed lock-state enum.
                return m_Recipe.GetRecipeLockState((uint)this.m_RecipeCookie, nID, out nLockCount).ToLockState();
            }
            catch (Exception ex) {
                this.CheckServer("GetRecipeLockState", ex);
            }
            return RemRecipeLockState.RemRecipeLSError;
        }

        /// <summary>
        /// Invoke recipe action handler
        /// </summary>
        private async Task<RemRecipeActionAsyncResult> InvokeRecipeAcionAsync(
            TicketGenerator ticketGenerator,
            RemRecipeChangedAction invokeAction,
            string className,
            string[] subClasses,
            Func<IVWRecipe2, int, int> action) {
            // ticket is declared outside the try so the code after the catch can still use it.
            int ticket = 0;

            // With no recipe interface the method returns a RemRecipeFail result at once instead
            // of throwing. It never awaits in that case.
            if (this.m_Recipe == null) {
                return new RemRecipeActionAsyncResult() {
                    Data = new RemRecipeResultData() {
                        Class = className,
                        Error = RemRecipeActionSuccess.RemRecipeFail
                    }
                };
            }

            try {
                void InvokeRecipeActionCleanup() {
                    this.recipeCompletionSources.TryRemove((ticket, invokeAction), out var _);
                }

                var nID = Recipe2ID(className);
                if (nID == 0) {
                    return new RemRecipeActionAsyncResult() {
                        Data = new RemRecipeResultData() {
                            Class = className,
                            Error = RemRecipeActionSuccess.NoRecipeClass
                        }
                    };
                }

                // The ticket fills the bits above bit 20 and the class ID fills the bits below.
                // For example, a ticket of 3 and ID 5 give 3 << 20 = 3145728, and 3145728 | 5 =
                // 3145733. The two parts stay separate only while the ID is below 2^20.
                ticket = ticketGenerator.GetNext() << 20;
                int requestId = ticket | nID;

                var subRequestIds = new Collection<int>();

                // Sub-classes that cannot be resolved get an already finished NoRecipeClass result
                // and no request ID. Only resolved sub-classes are added to subRequestIds.
                var subTasks = subClasses?.Select(x => {
                    var subNId = Recipe2ID(x);
                    if (subNId == 0) {
                        return Task.FromResult(new RemRecipeResultData() {
                            Class = x,
                            Error = RemRecipeActionSuccess.NoRecipeClass
                        });
                    }

                    var subTicket = ticketGenerator.GetNext() << RemRecipeResultData.RecId_CookieShift;
                    int subRequestId = subTicket | subNId;
                    subRequestIds.Add(subRequestId);

                    // RunContinuationsAsynchronously keeps the code that completes the source from
                    // running the awaiting continuation inline on its own thread.
                    var subCompletionSource = new TaskCompletionSource<RemRecipeResultData>(TaskCreationOptions.RunContinuationsAsynchronously);
                    // The key combines the request ID with the action, so a set and a get using
                    // the same ID stay separate. Sub-entries store default in place of a list of
                    // child IDs.
                    this.recipeCompletionSources.TryAdd((subRequestId, invokeAction), (x, subCompletionSource, default));

                    return subCompletionSource.Task;
                })
                .ToArray();
                var completionSource = new TaskCompletionSource<RemRecipeResultData>(TaskCreationOptions.RunContinuationsAsynchronously);
                // The parent entry is registered before the server call, so a completion that
                // arrives while action is still running finds its source.
                this.recipeCompletionSources.TryAdd((requestId, invokeAction), (className, completionSource, subRequestIds.ToArray()));

                // The delegate carries the actual server method, either SetRecipe or GetRecipe.
                // Any result other than VWE_OK ends the request as RemRecipeCannotInvoked without
                // awaiting.
                if (action(this.m_Recipe, requestId) != VWResult.VWE_OK) {
                    InvokeRecipeActionCleanup();
                    return new RemRecipeActionAsyncResult() {
                        Data = new RemRecipeResultData() {
                            Class = className,
                            Error = RemRecipeActionSuccess.RemRecipeCannotInvoked
                        }
                    };
                }

                // The parent result is awaited first and then all sub-results. With no
                // sub-classes, SubRecipesData is an empty array and not null.
                return new RemRecipeActionAsyncResult() {
                    Data = await completionSource.Task.ConfigureAwait(false),
                    SubRecipesData = subTasks != null ? await Task.WhenAll(subTasks).ConfigureAwait(false) : Array.Empty<RemRecipeResultData>()
                };
            }
            catch (Exception ex) {
                // The action enum's name is used as the method label for CheckServer. Control then
                // continues to the RemRecipeFail result below.
                this.CheckServer(invokeAction.ToString(), ex);
            }

            this.recipeCompletionSources.TryRemove((ticket, invokeAction), out var _);
            return new RemRecipeActionAsyncResult() {
                Data = new RemRecipeResultData() {
                    Class = className,
                    Error = RemRecipeActionSuccess.RemRecipeFail
                }
            };
        }

        /// <summary>
        /// Downloads a ecipe from the runtime database to the process.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public Task<RemRecipeActionAsyncResult> SetRecipeAsync(string strClass, string[] subClasses) {
            // Downloads share their ticket sequence in s_setRecipeTickets and register under
            // RemRecipeBefore_write_to_tags_a, which forms the second half of the
            // completion-source key.
            return this.InvokeRecipeAcionAsync(s_setRecipeTickets, RemRecipeChangedAction.RemRecipeBefore_write_to_tags_a, strClass, subClasses, (recServ, requestId) =>
                recServ.SetRecipe((uint)this.m_RecipeCookie, requestId)
            );
        }

        /// <summary>
        /// Uploads the tags from the process to the recipe in runtime database.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public Task<RemRecipeActionAsyncResult> GetRecipeAsync(string strClass, string[] subClasses) {
            // Uploads use their own ticket sequence and the RemRecipeAfter_load_from_process_a
            // action. Their request IDs can therefore repeat those of downloads without the keys
            // colliding.
            return this.InvokeRecipeAcionAsync(s_getRecipeTickets, RemRecipeChangedAction.RemRecipeAfter_load_from_process_a, strClass, subClasses, (recSvr, requestId) =>
                recSvr.GetRecipe((uint)this.m_RecipeCookie, requestId)
            );
        }

        #endregion
    }
}
