using System;
using System.Runtime.InteropServices;
using RaldeRen.Server.Interop;
using RaldeRen.RemoteService;

namespace RaldeRen.Server
{
    public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
    {
        #region User and Rights

        /// <summary>
        /// Removes a user from server.
        /// </summary>
        /// <param name="strUser">The name of the user to remove.</param>
        /// <returns></returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemRemoveUserSuccess RemoveUser(string strUser)
        {
            // Without a user manager no native call is possible, so Failed is returned instead of
            // an exception.
            if (m_UserManager == null)
                return RemRemoveUserSuccess.MethodCallFailed;
            try
            {
                int n = m_UserManager.RemoveUser(strUser);
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemRemoveUserSuccess.Succeeded;
                    case 1317: return RemRemoveUserSuccess.UnknownUser;
                    case 1319: return RemRemoveUserSuccess.DeletePermitted;
                    case 1224: return RemRemoveUserSuccess.InsufficientRights;
                    default: return RemRemoveUserSuccess.MethodCallFailed;
                }
            }
            catch (Exception e)
            {
                CheckServer("RemoveUser", e);
            }
            // This is reached only after CheckServer has handled an exception. Unknown return
            // codes are already mapped to Failed by the default case.
            return RemRemoveUserSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Sets the user state.
        /// </summary>
        /// <param name="strUser">The name of the user.</param>
        /// <param name="UserState">The state of the user.</param>
        /// <returns><see cref="RemChangeUserSuccess"/> if operation succeeds, <see cref="RemChangeUserSuccess.MethodCallFailed"/> in all other cases.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeUserSuccess SetUserState(string strUser, RemUserStates UserState)
        {
            if (m_UserManager == null)
                return RemChangeUserSuccess.MethodCallFailed;
            try
            {
                int n = m_UserManager.SetUserState(strUser, UserState2VWEUserState(UserState));
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeUserSuccess.Succeeded;
                    case 1317: return RemChangeUserSuccess.UnknownUser;
                    case 1224: return RemChangeUserSuccess.NoRights;
                }
            }
            catch (Exception e)
            {
                CheckServer("SetUserState", e);
            }
            // Any code with no case falls through to Failed here, and so does any exception.
            return RemChangeUserSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Gets the extended user information.
        /// </summary>
        /// <param name="strUser">The name of the user.</param>
        /// <returns>An instance of <see cref="RemUserInfo"/> if operation succeeds, otherwise <c>null</c>.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemUserInfo GetExtUserInfo(string strUser)
        {
            if (m_UserManager == null)
                return null;
            try
            {
                // GetUser to get user's machine code (group name is queried via ID after).
                string strFullName = string.Empty;
                int iUserGroup;
                // objCode is passed by ref. It goes in holding the client machine string and comes
                // back holding the user's code. Only a string result is used; any other type
                // leaves Code empty.
                object objCode = m_strClientMachine;
                if (m_UserManager.GetUser(strUser, out strFullName, out iUserGroup, ref objCode) != ErrorCodes.VWE_S_OK)
                    return null;
                string strCode = string.Empty;
                // If GetUser hands back a non-string variant, the code is left as an empty string
                // rather than converted.
                if (objCode is string)
                    strCode = (string)objCode;
                string strGroup = ID2UserGroup(iUserGroup);

                // GetExtUserInfo to get user state and the password expiration time.
                string strComment;
                VWEUserState eState;
                int iRemain, iRenew;
                DateTime dttDeactiv;
                // This second call overwrites strFullName from the first one, so the full name
                // returned is the one from GetExtUserInfo.
                if (m_UserManager.GetExtUserInfo(strUser, out strFullName, out strComment, out eState, out iRemain, out dttDeactiv, out iRenew) != ErrorCodes.VWE_S_OK)
                    return null;

                // Create a Remote UserInfo and return.
                return new RemUserInfo
                {
                    Name = strUser,
                    FullName = strFullName,
                    Comment = strComment,
                    Code = strCode,
                    Group = strGroup,
                    DeactivationTime = dttDeactiv,
                    RemainingLogOns = iRemain,
                    RenewPassword = iRenew,
                    State = VWEUserState2UserState(eState)
                };
            }
            catch (Exception e)
            {
                CheckServer("GetExtUserInfo", e);
            }
            return null;
        }

        /// <summary>
        /// Changes the user with the specified values.
        /// </summary>
        /// <param name="changedUser">The changed user.</param>
        /// <returns>An enum indicating success and any problems. Some problems are reported as additional elements.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeUserResult ChangeUser(RemUserDefinition changedUser)
        {
            if (m_UserManager == null)
                return new RemChangeUserResult() { Result = RemChangeUserSuccess.MethodCallFailed };

            // The compliance objects are created up front so that every case below can set a flag
            // on them without a null check. Result stays Failed for any code that has no case.
            RemChangeUserResult result = new RemChangeUserResult()
            {
                Result = RemChangeUserSuccess.MethodCallFailed,
                PasswordCompliance = new RemPasswordCompliance(),
                UserCompliance = new RemUserCompliance()
            };
            RemUserStates eState;
            try
            {
                // If the caller gave no state, the current state is read back from the server so
                // ChangeUser does not overwrite it. When GetExtUserInfo returns null, the .State
                // access throws, and the catch below returns Failed.
                if (changedUser.State != null)
                    eState = changedUser.State.GetValueOrDefault();
                else
                    eState = GetExtUserInfo(changedUser.Name).State;

                int iGroup = UserGroup2ID(changedUser.Group);
                // UserGroup2ID returns 0 for a name it cannot resolve. This check stops the change
                // before any native call is made.
                if (iGroup == 0)
                {
                    result.Result = RemChangeUserSuccess.InvalidUserClass;
                    return result;
                }
                object objCode = changedUser.Code;
                switch (m_UserManager.ChangeUser(
                    changedUser.Name, changedUser.Password, changedUser.FullName, changedUser.Comment,
                    iGroup, changedUser.DeactivationTime == null ? DateTime.MinValue : changedUser.DeactivationTime.GetValueOrDefault(),
                    UserState2VWEUserState(eState), ref objCode))
                {
                    case ErrorCodes.VWE_S_OK: result.Result = RemChangeUserSuccess.Succeeded; break;
                    // Both of these codes mean the same forbidden-password case.
                    case 86:
                    case 28688:
                        result.PasswordCompliance.ForbiddenPassword = true;
                        result.Result = RemChangeUserSuccess.ViolatedPolicies;
                        break;
                    case 1325:
                        result.PasswordCompliance.MinimumLengthExeeded = true;
                        result.Result = RemChangeUserSuccess.ViolatedPolicies;
                        break;
                    case 1224: result.Result = RemChangeUserSuccess.NoRights; break;
                    case 28673:
                        result.PasswordCompliance.MustContainDigits = true;
                        result.Result = RemChangeUserSuccess.ViolatedPolicies;
                        break;
                    case 28672:
                        result.PasswordCompliance.MustContainLetters = true;
                        result.Result = RemChangeUserSuccess.ViolatedPolicies;
                        break;
                    case 28674:
                        result.PasswordCompliance.MustContainSpecialCharacters = true;
                        result.Result = RemChangeUserSuccess.ViolatedPolicies;
                        break;
                    case 1330: result.Result = RemChangeUserSuccess.FullUserExists; break;
                    case 5010: result.Result = RemChangeUserSuccess.UserNameInvalid; break;
                    case 1317: result.Result = RemChangeUserSuccess.UnknownUser; break;
                }
            }
            catch (Exception e)
            {
                CheckServer("ChangeUser", e);
            }
            return result;
        }

        /// <summary>
        /// Enumerates the users of the specified group.
        /// </summary>
        /// <param name="strGroup">The group.</param>
        /// <returns>An array of the <see cref="RemUserInfo"/> with the loaded information or <c>null</c> if the group doesn't exist.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemUserInfo[] EnumUsers(string strGroup)
        {
            if (m_UserManager == null)
                return null;
            try
            {
                // A null or empty group name leaves ID 0 here, and that is passed to EnumUsers as
                // the group argument. A name that does not resolve returns null before any native
                // call is made.
                int iGroup = 0;
                if (!String.IsNullOrEmpty(strGroup))
                {
                    iGroup = UserGroup2ID(strGroup);
                    if (iGroup == 0)
                        return null;
                }

                IntPtr pbstrNames, pbstrFullNames, pbstrComments, pbstrUnused, pbstrGroups, pvarCodes;
                int iLength = m_UserManager.EnumUsers(iGroup, out pbstrNames, out pbstrFullNames,
                                    out pbstrComments, out pbstrUnused, out pbstrGroups, out pvarCodes);
                // A count of zero or less means nothing was returned. In that case no pointer is
                // read or released here.
                if (iLength <= 0)
                    return null;

                // Convert IntPtr to actual arrays
                string[] astrNames = ComHelper<string>.PtrToArrayFree(pbstrNames, iLength);
                string[] astrFullNames = ComHelper<string>.PtrToArrayFree(pbstrFullNames, iLength);
                string[] astrComments = ComHelper<string>.PtrToArrayFree(pbstrComments, iLength);
                // The result is thrown away, but the call still has to be made so that this block
                // is released along with the others.
                ComHelper<string>.PtrToArrayFree(pbstrUnused, iLength);
                string[] astrGroups = ComHelper<string>.PtrToArrayFree(pbstrGroups, iLength);
                object[] avarCodes = ComHelper<object>.PtrToArrayFree(pvarCodes, iLength);

                string strUnused, strFullName;
                RemUserInfo[] retValue = new RemUserInfo[iLength];
                for (int i = 0; i < iLength; i++)
                {
                    retValue[i] = new RemUserInfo
                    {
                        Name = astrNames[i],
                        Code = Convert.ToString(avarCodes[i]),
                        Comment = astrComments[i],
                        FullName = astrFullNames[i],
                        Group = astrGroups[i]
                    };
                    VWEUserState eState;
                    DateTime dttDeactiv;
                    int iRemain, iRenew;
                    // If the extended info fails for one user, that entry keeps only the basic
                    // fields, and the loop still builds the rest of the array.
                    if (m_UserManager.GetExtUserInfo(astrNames[i], out strFullName, out strUnused, out eState, out iRemain,out dttDeactiv,out iRenew) == ErrorCodes.VWE_S_OK)
                    {
                        retValue[i].State = VWEUserState2UserState(eState);
                        retValue[i].DeactivationTime = dttDeactiv;
                        retValue[i].RemainingLogOns = iRemain;
                        retValue[i].RenewPassword = iRenew;
                    }
                }
                return retValue;
            }
            catch (COMException e)
            {
                // This one COM error code ends the call quietly with null, without being passed to
                // CheckServer. Every other COMException goes through CheckServer.
                if (e.ErrorCode != -2147483638)
                    CheckServer("EnumUsers", e);
            }
            catch (Exception e)
            {
                CheckServer("EnumUsers", e);
            }
            return null;
        }

        /// <summary>
        /// Enumerates the user names of the specified group.
        /// </summary>
        /// <param name="strGroup">The group.</param>
        /// <returns>An array of the user names or <c>null</c> if the group doesn't exist.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public string[] EnumUserNames(string strGroup)
        {
            if (m_UserManager == null)
                return null;
            try
            {
                int iGroup = 0;
                if (strGroup != null && strGroup.Length != 0)
                {
                    iGroup = UserGroup2ID(strGroup);
                    if (iGroup == 0)
                        return null;
                }

                IntPtr pbstrNames, pbstrFullNames, pbstrComments, pbstrUnused, pbstrGroups, pvarCodes;
                int iLength = m_UserManager.EnumUsers(iGroup, out pbstrNames, out pbstrFullNames,
                                    out pbstrComments, out pbstrUnused, out pbstrGroups, out pvarCodes);
                if (iLength <= 0)
                    return null;

                // Convert IntPtr to actual array and free other unnecessary pointers
                string[] astrNames = ComHelper<string>.PtrToArrayFree(pbstrNames, iLength);
                // Only the names are kept. The other five arrays are still released with the same
                // length so that no native memory is left behind.
                ComHelper<string>.FreeArray(pbstrFullNames, iLength);
                ComHelper<string>.FreeArray(pbstrComments, iLength);
                ComHelper<string>.FreeArray(pbstrUnused, iLength);
                ComHelper<string>.FreeArray(pbstrGroups, iLength);
                ComHelper<object>.FreeArray(pvarCodes, iLength);
                return astrNames;
            }
            catch (COMException e)
            {
                // Same rule as in EnumUsers: this one COM error code returns null without going
                // through CheckServer.
                if (e.ErrorCode != -2147483638)
                    CheckServer("EnumUserNames", e);
            }
            catch (Exception e)
            {
                CheckServer("EnumUserNames", e);
            }
            return null;
        }

        /// <summary>
        /// Verifies the user.
        /// Stores the short code for a valid user for later use in all calls to LOGON, VERIFY etc. from this client.
        /// </summary>
        /// <param name="strUser">The name of the user.</param>
        /// <param name="strPassword">The password of the user.</param>
        /// <param name="strCode">The code of the user.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemLogOnVerifySuccess VerifyUser(string strUser, string strPassword, string strCode)
        {
            if (m_UserManager == null)
                return RemLogOnVerifySuccess.MethodCallFailed;
            try
            {
                object objCode = strCode;
                // The client machine name ties this verification to the calling client. The code
                // goes in and comes back by ref through objCode, and the returned value is not
                // used here.
                int n = m_UserManager.VerifyUser(strUser, strPassword, m_strClientMachine, ref objCode);

                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemLogOnVerifySuccess.Succeeded;
                    case 1317: return RemLogOnVerifySuccess.UnknownUser;
                    case 1323: return RemLogOnVerifySuccess.InvalidPassword;
                    case 1331: return RemLogOnVerifySuccess.PasswordExpired;
                    case 1330: return RemLogOnVerifySuccess.UserDeactivated;
                    case 1326: return RemLogOnVerifySuccess.TooLongSinceLastLogon;
                    case 2108: return RemLogOnVerifySuccess.WrongCode;
                    case 1319: return RemLogOnVerifySuccess.NoCorrespondingLocalUserClass;
                    case 1351: return RemLogOnVerifySuccess.TooManyFailedLogOns;
                    // Code 86 is treated the same as 1323, so the caller gets one answer for a
                    // wrong user name or a wrong password.
                    case 86: return RemLogOnVerifySuccess.InvalidPassword;
                }
            }
            catch (Exception e)
            {
                CheckServer("VerifyUser", e);
            }
            return RemLogOnVerifySuccess.MethodCallFailed;
        }

        /// <summary>
        /// Logs the on user with the supplied user and password.
        /// Stores the short code for a valid user for later use in all calls to LOGON, VERIFY etc. from this client.
        /// </summary>
        /// <param name="strUser">The name of the user.</param>
        /// <param name="strPassword">The password of the user.</param>
        /// <param name="strCode">The code to log on.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemLogOnVerifySuccess LogOn(string strUser, string strPassword, string strCode)
        {
            if (m_UserManager == null)
                return RemLogOnVerifySuccess.MethodCallFailed;
            try
            {
                int iDisplayView;
                object objCode = strCode;
                // iDisplayView is required by the native signature but is not used here.
                switch (m_UserManager.LogOn(strUser, strPassword, m_strClientMachine, out iDisplayView, ref objCode))
                {
                    case ErrorCodes.VWE_S_OK: return RemLogOnVerifySuccess.Succeeded;
                    case 1317: return RemLogOnVerifySuccess.UnknownUser;
                    case 1323: return RemLogOnVerifySuccess.InvalidPassword;
                    case 1331: return RemLogOnVerifySuccess.PasswordExpired;
                    case 1330: return RemLogOnVerifySuccess.UserDeactivated;
                    case 1326: return RemLogOnVerifySuccess.TooLongSinceLastLogon;
                    case 2108: return RemLogOnVerifySuccess.WrongCode;
                    case 1319: return RemLogOnVerifySuccess.NoCorrespondingLocalUserClass;
                    case 1351: return RemLogOnVerifySuccess.TooManyFailedLogOns;
                }
            }
            catch (Exception e)
            {
                CheckServer("LogOn", e);
            }
            return RemLogOnVerifySuccess.MethodCallFailed;
        }

        /// <summary>
        /// Logs the user with the supplied code and a password if necessary.
        /// Stores the short code for a valid user for later use in all calls to LOGON, VERIFY etc. from this client.
        /// </summary>
        /// <param name="strCode">The code to log on.</param>
        /// <param name="strPassword">The password of the user or <c>null</c>.</param> 
        /// <param name="strUser">Returns the user's name with this code or an empty string if the login failed.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemLogOnVerifySuccess LogOnWithCode(string strCode, string strPassword, out string strUser)
        {
            // strUser is set before any early return, so the out parameter always gets a value.
            strUser = "";
            if (m_UserManager == null)
                return RemLogOnVerifySuccess.MethodCallFailed;
            try
            {
                int iDisplayView;
                object objCode = strCode;
                // A null user name makes the native LogOn look the user up by the code alone. The
                // user name comes back through objCode.
                int iRet = m_UserManager.LogOn(null, strPassword, m_strClientMachine, out iDisplayView, ref objCode);
                // This runs before the result is checked, so strUser is filled even when the logon
                // fails. Convert.ToString gives an empty string when objCode is null.
                strUser = Convert.ToString(objCode);
                switch (iRet)
                {
                    case ErrorCodes.VWE_S_OK: return RemLogOnVerifySuccess.Succeeded;
                    case 1317: return RemLogOnVerifySuccess.UnknownUser;
                    case 1323: return RemLogOnVerifySuccess.InvalidPassword;
                    case 1331: return RemLogOnVerifySuccess.PasswordExpired;
                    case 1330: return RemLogOnVerifySuccess.UserDeactivated;
                    case 1326: return RemLogOnVerifySuccess.TooLongSinceLastLogon;
                    case 2108: return RemLogOnVerifySuccess.WrongCode;
                    case 1319: return RemLogOnVerifySuccess.NoCorrespondingLocalUserClass;
                    case 1351: return RemLogOnVerifySuccess.TooManyFailedLogOns;
                }
            }
            catch (Exception e)
            {
                CheckServer("EnumUserNames", e);
            }
            return RemLogOnVerifySuccess.MethodCallFailed;
        }

        /// <summary>
        /// Logs off the current user.
        /// </summary>
        /// <param name="bAuto">Indicates whether the logoff is caused by timeout.</param>
        /// <returns><c>true</c> if operation succeeds, otherwise <c>false</c>.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public bool LogOff(bool bAuto)
        {
            if (m_UserManager == null)
                return false;
            try
            {
                // Logoff is tied to this client's machine name, so only the session for this
                // client is ended.
                int n = m_UserManager.LogOff(m_strClientMachine, bAuto);
                return n == ErrorCodes.VWE_S_OK;
            }
            catch (Exception e)
            {
                CheckServer("´LogOff", e);
            }
            return false;
        }

        /// <summary>
        /// Adds a user group to server.
        /// </summary>
        /// <param name="Group">The group to add to server.</param>
        /// <returns>An apropriate enum value.</returns>
        ///<exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemAddGroupSuccess AddUserGroup(RemUserGroup Group)
        {
            if (m_UserGroups == null)
                return RemAddGroupSuccess.MethodCallFailed;
            try
            {
                int id;
                USER_GROUP group = UserGroup2USER_GROUP(Group);
                int n = m_UserGroups.AddUserGroup(group, out id);
                // The rights array made by UserGroup2USER_GROUP is released right after the call,
                // before the result is checked, so it is freed on every return code. If
                // AddUserGroup throws, this line is skipped.
                ComHelper<string>.FreeArray(group.pbstrRights, group.lRightsCount);
                
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemAddGroupSuccess.Succeeded;
                    case 52: return RemAddGroupSuccess.GroupAlreadyDefined;
                    case 1313: return RemAddGroupSuccess.GroupAlreadyDefined;
                    case ErrorCodes.E_INVALIDARG: return RemAddGroupSuccess.EmptyGroupName;
                    case 1224: return RemAddGroupSuccess.NoRights;
                }
            }
            catch (Exception e)
            {
                CheckServer("AddUserGroup", e);
            }
            return RemAddGroupSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Changes a user group to server.
        /// </summary>
        /// <param name="Group">The user group to change on server.</param>
        /// <returns>An apropriate enum value.</returns>
        ///<exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeGroupSuccess ChangeUserGroup(RemUserGroup Group)
        {
            // The change is always sent with the force flag set.
            bool bForce = true;
            if (m_UserGroups == null)
                return RemChangeGroupSuccess.MethodCallFailed;
            try
            {
                int groupId = UserGroup2ID(Group.Name);
                if (groupId == 0)
                    return RemChangeGroupSuccess.UnknownGroup;
                USER_GROUP userGoup = UserGroup2USER_GROUP(Group);
                int n = m_UserGroups.ChangeUserGroup(groupId, userGoup, bForce);
                // The rights array is released right after the call, before the result is checked,
                // so it is freed whatever the return code.
                ComHelper<string>.FreeArray(userGoup.pbstrRights, userGoup.lRightsCount);
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeGroupSuccess.Succeeded;
                    case 1313: return RemChangeGroupSuccess.AlreadyExisting;
                    case 1319: return RemChangeGroupSuccess.UnknownGroup;
                    case ErrorCodes.E_INVALIDARG: return RemChangeGroupSuccess.InvalidGroup;
                    case 1224: return RemChangeGroupSuccess.UnknownRight;
                }
            }
            catch (Exception e)
            {
                CheckServer("ChangeUserGroup", e);
            }
            return RemChangeGroupSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Removes a user group from server.
        /// </summary>
        /// <param name="strName">Name of the group to remove from server.</param>
        /// <returns>An apropriate enum value.</returns>
        ///<exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemRemoveGroupSuccess RemoveUserGroup(string strName)
        {
            if (m_UserGroups == null)
                return RemRemoveGroupSuccess.MethodCallFailed;
            // A null or empty name returns DefaultGroup before anything is sent to the server.
            if (strName == null || strName.Length == 0)
                return RemRemoveGroupSuccess.DeleteNotPermitted;
            try
            {
                int groupId = UserGroup2ID(strName);

                switch (m_UserGroups.DeleteUserGroup(groupId))
                {
                    case ErrorCodes.VWE_S_OK:
                        // The cached group entry is dropped only after the server confirms the
                        // delete, so the cache never loses a group that still exists.
                        Caches.UserGroups.Remove(groupId);
                        return RemRemoveGroupSuccess.Succeeded;
                    case 1224: return RemRemoveGroupSuccess.NoRights;
                    case 1319: return RemRemoveGroupSuccess.StillAssigned;
                    case 1345: return RemRemoveGroupSuccess.DeleteNotPermitted;
                }
            }
            catch (Exception e)
            {
                CheckServer("RemoveUserGroup", e);
            }
            return RemRemoveGroupSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Verifies if a group exists on server.
        /// </summary>
        /// <param name="strName">Name of the group.</param>
        /// <returns><c>true</c> if the group exists, otherwise <c>false</c>.</returns>
        ///<exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public bool VerifyGroup(string strName)
        {
            if (m_UserGroups == null)
                return false;
            try
            {
                // This calls m_UserGroups directly rather than the class helper UserGroup2ID. A
                // result of 0 counts as not found.
                int groupId = m_UserGroups.UserGroup2ID(strName);
                return groupId != 0;
            }
            catch (Exception e)
            {
                CheckServer("VerifyGroup", e);
            }
            return false;
        }

        /// <summary>
        /// Gets a user group.
        /// </summary>
        /// <param name="strName">Name of server group.</param>
        /// <returns>Instance of <see cref="RemUserGroup"/> with all required information or <c>null</c> if group doesn't exist.</returns>
        ///<exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemUserGroup GetUserGroup(string strName)
        {
            if (m_UserGroups == null)
                return null;
            try
            {
                int groupId = UserGroup2ID(strName);
                if (groupId == 0)
                    return null;
                USER_GROUP group;
                int n = m_UserGroups.GetUserGroup(groupId, out group);
                // These two codes mean the group cannot be read, so null is returned and no rights
                // array is released.
                if (n == ErrorCodes.E_INVALIDARG || n == 1319)
                {
                    return null;
                }

                switch (n)
                {
                    case ErrorCodes.VWE_S_OK:

                        RemUserGroup retValue = USER_GROUP2UserGroup(groupId, group);
                        // The rights array is released only when a pointer and a positive count
                        // came back. The group data is converted before this, so it is read before
                        // the memory is freed.
                        if (group.pbstrRights != IntPtr.Zero && group.lRightsCount > 0)
                        {
                            ComHelper<string>.FreeArray(group.pbstrRights, group.lRightsCount);
                        }
                        return retValue;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                CheckServer("GetUserGroup", e);
            }
            return null;
        }

        /// <summary>
        /// Gets the group of the specified user.
        /// </summary>
        /// <param name="strUser">The name of the user.</param>
        /// <returns>Instance of <see cref="RemUserGroup"/> of the user's group or <c>null</c> if it cannot be read.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemUserGroup GetAUsersGroup(string strUser)
        {
            if (m_UserManager == null || m_UserGroups == null)
                return null;
            string strFullName;
            int iGroupId;
            object objCode;
            USER_GROUP group;
            try
            {
                // objCode goes in as null, so no machine string is passed here, unlike in
                // GetExtUserInfo. Only the group ID from GetUser is used.
                objCode = null;
                // First find the group id of the given user
                if (m_UserManager.GetUser(strUser, out strFullName, out iGroupId, ref objCode) != ErrorCodes.VWE_S_OK)
                    return null;
                
                int iRet = m_UserGroups.GetUserGroup(iGroupId, out group);
                if (iRet == ErrorCodes.E_INVALIDARG || iRet == 1319)
                {
                    return null;
                }

                switch (iRet)
                {
                    case ErrorCodes.VWE_S_OK:
                        // The result is built before FreeArray runs, so the rights are copied out
                        // of the native block before it is released.
                        RemUserGroup retValue = USER_GROUP2UserGroup(iGroupId, group);
                        ComHelper<string>.FreeArray(group.pbstrRights, group.lRightsCount);
                        return retValue;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                CheckServer("GetAUsersGroup", e);
            }
            return null;
        }
        #endregion
        #region Right assignments
        /// <summary>
        /// Adds one access right to the specified user groups in one step.
        /// </summary>
        /// <param name="strRight">Name of right that shall be added.</param>
        /// <param name="strGroups">Names of groups that are to be changed.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeGroupRightSuccess AddRightToGroups(string strRight, string[] strGroups)
        {
            // A null group array returns Failed at once. An empty array is still passed on, with a
            // count of 0.
            if (m_Rights == null || strGroups == null)
                return RemChangeGroupRightSuccess.MethodCallFailed;
            try
            {
                // Each name is resolved to an ID, and the resulting array has the same length as
                // strGroups. Names that do not resolve are not checked here, so their IDs are
                // passed on as they are.
                int[] aGroupIDs = new int[strGroups.Length];
                for (int i = 0; i < strGroups.Length; i++)
                    aGroupIDs[i] = UserGroup2ID(strGroups[i]);
                
                // The ID array is copied into native memory for the call and released right after
                // it, before the result is checked.
                IntPtr paGroupIDs = ComHelper<int>.ArrayToPtr(aGroupIDs);
                int n = m_Rights.AddRightToGroups(strRight, aGroupIDs.Length, paGroupIDs);
                ComHelper<int>.FreeArray(paGroupIDs, aGroupIDs.Length);
                
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeGroupRightSuccess.Succeeded;
                    case 1319: return RemChangeGroupRightSuccess.UnknownGroup;
                    case 1313: return RemChangeGroupRightSuccess.UnknownRight;
                }
            }
            catch (Exception e)
            {
                CheckServer("AddRightToGroups", e);
            }
            return RemChangeGroupRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Adds all given access rights to the specified user group in one step.
        /// </summary>
        /// <param name="strGroup">Name of group that shall be changed.</param>
        /// <param name="strRights">Names of rights that are to be added.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeGroupRightSuccess AddRightsToGroup(string strGroup, string[] strRights)
        {
            // A null rights array returns Failed. An empty array is sent with a count of 0.
            if (m_UserGroups == null || strRights == null)
                return RemChangeGroupRightSuccess.MethodCallFailed;
            try
            {
                int iGroupID = UserGroup2ID(strGroup);
                if (iGroupID == 0)
                    return RemChangeGroupRightSuccess.UnknownGroup;
                
                // The right names are copied into native memory for the call and released with the
                // same length, before the result is checked.
                IntPtr pastrRights = ComHelper<string>.ArrayToPtr(strRights);
                int n = m_UserGroups.AddRightsToGroup(iGroupID, strRights.Length, pastrRights);
                ComHelper<string>.FreeArray(pastrRights, strRights.Length);
                
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeGroupRightSuccess.Succeeded;
                    case 1319: return RemChangeGroupRightSuccess.UnknownGroup;
                    case 1313: return RemChangeGroupRightSuccess.UnknownRight;
                }
            }
            catch (Exception e)
            {
                CheckServer("AddRightsToGroup", e);
            }
            return RemChangeGroupRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Removes an access right from the specified user groups in one step.
        /// </summary>
        /// <param name="strRight">Name of the right to remove.</param>
        /// <param name="strGroups">Names of the groups to be changed.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeGroupRightSuccess RemoveRightFromGroups(string strRight, string[] strGroups)
        {
            if (m_Rights == null || strGroups == null)
                return RemChangeGroupRightSuccess.MethodCallFailed;
            try
            {
                // Every name is resolved to an ID, and the array is sent as it is, without a check
                // for ID 0.
                int[] aGroupIDs = new int[strGroups.Length];
                for (int i = 0; i < strGroups.Length; i++)
                    aGroupIDs[i] = UserGroup2ID(strGroups[i]);
                
                IntPtr paGroupIDs = ComHelper<int>.ArrayToPtr(aGroupIDs);
                int n = m_Rights.RemoveRightFromGroups(strRight, aGroupIDs.Length, paGroupIDs);
                ComHelper<int>.FreeArray(paGroupIDs, aGroupIDs.Length);
                
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeGroupRightSuccess.Succeeded;
                    case 1319: return RemChangeGroupRightSuccess.UnknownGroup;
                    case 1313: return RemChangeGroupRightSuccess.UnknownRight;
                }
            }
            catch (Exception e)
            {
                CheckServer("RemoveRightFromGroups", e);
            }
            return RemChangeGroupRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Removes all given access rights from the specified user group in one step.
        /// </summary>
        /// <param name="strGroup">Name of the group to be changed.</param>
        /// <param name="strRights">Names of rights that are to be removed.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeGroupRightSuccess RemoveRightsFromGroup(string strGroup, string[] strRights)
        {
            if (m_UserGroups == null || strRights == null)
                return RemChangeGroupRightSuccess.MethodCallFailed;
            try
            {
                int iGroupID = UserGroup2ID(strGroup);
                if (iGroupID == 0)
                    return RemChangeGroupRightSuccess.UnknownGroup;
                // The native string array is released right after the call, before the result is
                // checked.
                IntPtr pastrRights = ComHelper<string>.ArrayToPtr(strRights);
                int n = m_UserGroups.RemoveRightsFromGroup(iGroupID, strRights.Length, pastrRights);
                ComHelper<string>.FreeArray(pastrRights, strRights.Length);
                
                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeGroupRightSuccess.Succeeded;
                    case 1319: return RemChangeGroupRightSuccess.UnknownGroup;
                    case 1313: return RemChangeGroupRightSuccess.UnknownRight;
                }
            }
            catch (Exception e)
            {
                CheckServer("RemoveRightsFromGroup", e);
            }
            return RemChangeGroupRightSuccess.MethodCallFailed;
        }

        /// <summary>
        /// Changes the groups of an access right in one step.
        /// </summary>
        /// <param name="strRight">Name of right that shall be changed.</param>
        /// <param name="strGroups">Names of groups that are to be assigned.</param>
        /// <returns>An apropriate enum value.</returns>
        /// <exception cref="COMException">This exception is thrown if an error with database occured.</exception>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public RemChangeGroupRightSuccess ChangeRightGroups(string strRight, string[] strGroups)
        {
            if (m_Rights == null || strGroups == null)
                return RemChangeGroupRightSuccess.MethodCallFailed;
            try
            {
                // The group list given here becomes the full set of groups for the right.
                int[] aGroupIDs = new int[strGroups.Length];
                for (int i = 0; i < strGroups.Length; i++)
                    aGroupIDs[i] = UserGroup2ID(strGroups[i]);

                // The native ID array exists only for this one call and is released right after
                // it.
                IntPtr paGroupIDs = ComHelper<int>.ArrayToPtr(aGroupIDs);
                int n = m_Rights.ChangeRightGroups(strRight, aGroupIDs.Length, paGroupIDs);
                ComHelper<int>.FreeArray(paGroupIDs, aGroupIDs.Length);

                switch (n)
                {
                    case ErrorCodes.VWE_S_OK: return RemChangeGroupRightSuccess.Succeeded;
                    case 1319: return RemChangeGroupRightSuccess.UnknownGroup;
                    case 1313: return RemChangeGroupRightSuccess.UnknownRight;
                }
            }
            catch (Exception e)
            {
                CheckServer("ChangeRightGroups", e);
            }
            return RemChangeGroupRightSuccess.MethodCallFailed;
        }
        #endregion
    }
}
