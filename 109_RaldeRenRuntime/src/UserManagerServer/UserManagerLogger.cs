/*
 * Turns user-manager actions (log on and off, user, group and right changes, user-state changes
 * and user and password policy edits) into logbook entries under the category "UserSystem". Each
 * Log method packs its values into LoggingParameter objects numbered from 1 and passes them to
 * AddToLogbook with an event name. Methods that report an integer setting as an old and a new
 * value return early when the two are equal. LogAddGroup and LogChangeUserState are also gated by
 * IsActiveLoggingEvent. Several settings share one event name and are told apart only by the
 * parameter numbers they use.
 */
namespace RaldeRen.Runtime.UserManagerServer
{
    #region using
    using System.Collections.Generic;
    using RaldeRen.ProjectFileModel;
    #endregion

    /// <summary>
    /// The class declares no fields besides the category constant, so calls to its methods share no
    /// state and can come in any order.
    /// </summary>
    internal class UserManagerLogger
    {

        public UserManagerLogger()
        {
        }

        /// <summary>
        /// Category passed with every entry; inside AddToLogbook a parameter of the same name
        /// shadows this constant, so there it holds whatever the caller passed.
        /// </summary>
        internal const string LogCategory = "UserSystem";

        #region Private Classes

        /// <summary>
        /// Pairs a parameter number with a value of any type (string, int or bool in this class);
        /// within a shared event name, the number is what tells one setting's value from another's.
        /// </summary>
        private class LoggingParameter
        {
            internal LoggingParameter(object p1, object p2)
            {
            }
        }

        #endregion

        #region bIsActiveLoggingEvent

        /// <summary>
        /// Consulted by LogAddGroup and LogChangeUserState before they build their parameters; a
        /// false result makes those methods write nothing.
        /// </summary>
        private bool IsActiveLoggingEvent(string eventName)
        {
            return false;
        }

        #endregion

        #region AddToLogbook

        /// <summary>
        /// Common sink for every Log method: receives the category, an event name such as "LogOn"
        /// or "ChangePasswordPolicy", and the parameter array the caller built.
        /// </summary>
        private void AddToLogbook(string LogCategory, string p, LoggingParameter[] p_2)
        {
        }

        #endregion

        /// <summary>
        /// Manual and automatic log-offs carry the same three values; only the event name differs.
        /// </summary>
        internal void LogUserLogOff(string strUser, string strFullName, string clientMachineName, bool bAutomatic)
        {
            LoggingParameter[] parameters = new LoggingParameter[3];

            // Numbers run from 1 in the order user, full name, machine name.
            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);
            parameters[2] = new LoggingParameter(3, clientMachineName);

            // True selects "AutoLogOff" and false selects "LogOff", so the two cases can be told
            // apart in the logbook.
            if (bAutomatic)
            {
                AddToLogbook(LogCategory, "AutoLogOff", parameters);
            }
            else
            {
                AddToLogbook(LogCategory, "LogOff", parameters);
            }
        }

        /// <summary>
        /// Sends four values numbered 1 to 4: user, full name, group and group text.
        /// </summary>
        internal void LogUserLogOn(string strUser, string strFullName, string clientMachineName, string strGroup, string strGroupText)
        {
            LoggingParameter[] parameters = new LoggingParameter[4];

            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);
            parameters[2] = new LoggingParameter(3, strGroup);
            parameters[3] = new LoggingParameter(4, strGroupText);

            AddToLogbook(LogCategory, "LogOn", parameters);
        }

        /// <summary>
        /// Same four-value layout as LogOn, AddUser and RemoveUser; only the event name differs.
        /// </summary>
        internal void LogVerifyUser(string strUser, string strFullName, string strGroup, string strGroupText)
        {
            LoggingParameter[] parameters = new LoggingParameter[4];

            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);
            parameters[2] = new LoggingParameter(3, strGroup);
            parameters[3] = new LoggingParameter(4, strGroupText);

            AddToLogbook(LogCategory, "VerifyUser", parameters);
        }

        internal void LogAddUser(string strUser, string strFullName, string strGroup, string strGroupText)
        {
            LoggingParameter[] parameters = new LoggingParameter[4];

            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);
            parameters[2] = new LoggingParameter(3, strGroup);
            parameters[3] = new LoggingParameter(4, strGroupText);

            AddToLogbook(LogCategory, "AddUser", parameters);
        }

        /// <summary>
        /// Numbers 3 and 4 carry the old group and 5 and 6 the new one, so both appear in one
        /// entry; nothing here skips the call when the groups are equal.
        /// </summary>
        internal void LogChangeUser(string strUser, string strFullName, string strOldGroup, string strOldGroupText, string strNewGroup, string strNewGroupText)
        {
            LoggingParameter[] parameters = new LoggingParameter[6];

            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);
            parameters[2] = new LoggingParameter(3, strOldGroup);
            parameters[3] = new LoggingParameter(4, strOldGroupText);
            parameters[4] = new LoggingParameter(5, strNewGroup);
            parameters[5] = new LoggingParameter(6, strNewGroupText);

            AddToLogbook(LogCategory, "ChangeUser", parameters);
        }

        internal void LogRemoveUser(string strUser, string strFullName, string strGroup, string strGroupText)
        {
            LoggingParameter[] parameters = new LoggingParameter[4];

            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);
            parameters[2] = new LoggingParameter(3, strGroup);
            parameters[3] = new LoggingParameter(4, strGroupText);

            AddToLogbook(LogCategory, "RemoveUser", parameters);
        }

        /// <summary>
        /// Records only who changed the password, as numbers 1 and 2; no password value is passed
        /// to the logbook.
        /// </summary>
        internal void LogChangePassword(string strUser, string strFullName)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];

            parameters[0] = new LoggingParameter(1, strUser);
            parameters[1] = new LoggingParameter(2, strFullName);

            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePassword", parameters);
        }

        #region Usergroups

        /// <summary>
        /// The early return fires when IsActiveLoggingEvent("AddGroup") is false. This is the
        /// same sense as the check in LogChangeUserState.
        /// </summary>
        internal void LogAddGroup(UserGroup newGroup)
        {
            // The gate runs before newGroup is read, so a null group throws only once the event is
            // active.
            if (this.IsActiveLoggingEvent("AddGroup") == false)
            {
                return;
            }

            // Each parameter number is its array index plus one, so the twelve slots line up with
            // numbers 1 to 12; slots not assigned below stay null in the array passed on.
            LoggingParameter[] parameters = new LoggingParameter[12];

            parameters[0] = new LoggingParameter(1, newGroup.Name);
            parameters[4] = new LoggingParameter(5, newGroup.AutoLogOffTime);
            parameters[6] = new LoggingParameter(7, newGroup.RenewPasswordHintTime);
            parameters[8] = new LoggingParameter(9, newGroup.UserExclusionTime);
            parameters[9] = new LoggingParameter(10, newGroup.ExcludeInactiveUserTime);
            parameters[10] = new LoggingParameter(11, newGroup.ProposeLastUserTime);
            parameters[11] = new LoggingParameter(12, newGroup.MinimumPasswordAge);

            this.AddToLogbook(UserManagerLogger.LogCategory, 
                              "AddGroup", 
                              parameters);
        }

        internal void LogChangeGroup(UserGroup oldGroup, UserGroup newGroup)
        {
            int count = 0;
            List<LoggingParameter> paramToLogBook = new List<LoggingParameter>();

            // The group name is parameter 1 and is read from oldGroup, so a null oldGroup throws
            // here.
            paramToLogBook.Add(new LoggingParameter(1, oldGroup.Name));

            if (count != 0)
            {
                this.AddToLogbook(UserManagerLogger.LogCategory, 
                                  "ChangeGroup", 
                                  paramToLogBook.ToArray());
            }
        }

        /// <summary>
        /// Group removal logs name and text as numbers 1 and 2 and, unlike LogAddGroup, is not
        /// gated by IsActiveLoggingEvent.
        /// </summary>
        internal void LogRemoveGroup(string strGroupName, string strGroupText)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];

            parameters[0] = new LoggingParameter(1, strGroupName);
            parameters[1] = new LoggingParameter(2, strGroupText);

            AddToLogbook(LogCategory, "RemoveGroup", parameters);
        }
        #endregion

        /// <summary>
        /// The four right methods (add, remove, activate, deactivate) share the name and text
        /// layout and differ only in event name.
        /// </summary>
        internal void LogAddRight(string strRightName, string strRightText)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];

            parameters[0] = new LoggingParameter(1, strRightName);
            parameters[1] = new LoggingParameter(2, strRightText);

            AddToLogbook(LogCategory, "AddRight", parameters);
        }

        internal void LogRemoveRight(string strRightName, string strRightText)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];

            parameters[0] = new LoggingParameter(1, strRightName);
            parameters[1] = new LoggingParameter(2, strRightText);

            AddToLogbook(LogCategory, "RemoveRight", parameters);
        }

        /// <summary>
        /// Activation and deactivation use separate event names, not one event with a flag value.
        /// </summary>
        internal void LogActivateRight(string strRightName, string strRightText)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];

            parameters[0] = new LoggingParameter(1, strRightName);
            parameters[1] = new LoggingParameter(2, strRightText);

            AddToLogbook(LogCategory, "ActivateRight", parameters);
        }

        internal void LogDeactivateRight(string strRightName, string strRightText)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];

            parameters[0] = new LoggingParameter(1, strRightName);
            parameters[1] = new LoggingParameter(2, strRightText);

            AddToLogbook(LogCategory, "DeactivateRight", parameters);
        }

        #region Allgemeine Einstellungen
            internal void LogChangeUserState(string strUser, string strFullName, UserState usOld, UserState usNew)
            {
                // Unchanged states are dropped before the gate is consulted, so a call that
                // changes nothing never produces an entry.
                if (usOld == usNew)
                {
                    return;
                }

                if (IsActiveLoggingEvent("ChangeUserState") == false)
                {
                    return;
                }

                List<LoggingParameter> paramToLogBook = new List<LoggingParameter>();

                paramToLogBook.Add(new LoggingParameter(1, strUser));
                paramToLogBook.Add(new LoggingParameter(2, strFullName));
                // Both states are cast to int, so the logbook receives their numeric enum values.
                paramToLogBook.Add(new LoggingParameter(3, (int)usOld));
                paramToLogBook.Add(new LoggingParameter(4, (int)usNew));

                AddToLogbook(LogCategory, "ChangeUserState", paramToLogBook.ToArray());
            }

        #endregion  // Allgemeine Einstellungen

        /// <summary>
        /// ChangeUserPolicy entries share one event name: min-length changes use numbers 1 and 2
        /// and max-length changes use 3 and 4. For example, (6, 8) logs (1, 6) and (2, 8), while
        /// (6, 6) returns before any array is built.
        /// </summary>
        internal void LogChangeUserPolicyMinLength(int nOld, int nNew)
        {
            if (nOld == nNew) 
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(1, nOld);
            parameters[1] = new LoggingParameter(2, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangeUserPolicy", parameters);
        }

        internal void LogChangeUserPolicyMaxLength(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(3, nOld);
            parameters[1] = new LoggingParameter(4, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangeUserPolicy", parameters);
        }

        /// <summary>
        /// ChangePasswordPolicy numbers run from 1 to 21 across these methods, each setting with
        /// its own numbers: 1 to 4 for lengths, 5 to 8 for the four character rules, then pairs up
        /// to 20 and 21 for the user-name rule.
        /// </summary>
        internal void LogChangePwPolMinLength(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(1, nOld);
            parameters[1] = new LoggingParameter(2, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        internal void LogChangePwPolMaxLength(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(3, nOld);
            parameters[1] = new LoggingParameter(4, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        /// <summary>
        /// Boolean settings log only the new value and have no equality check, so every call writes
        /// an entry.
        /// </summary>
        internal void LogChangePwPolMustContainLetters(bool bNew)
        {
            LoggingParameter[] parameters = new LoggingParameter[1];
            parameters[0] = new LoggingParameter(5, bNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        internal void LogChangePwPolMustContainDigits(bool bNew)
        {
            LoggingParameter[] parameters = new LoggingParameter[1];
            parameters[0] = new LoggingParameter(6, bNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        internal void LogChangePwPolMustContainSpecialCharacters(bool bNew)
        {
            LoggingParameter[] parameters = new LoggingParameter[1];
            parameters[0] = new LoggingParameter(7, bNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        internal void LogChangePwPolMustContainUpperandLowerCase(bool bNew)
        {
            LoggingParameter[] parameters = new LoggingParameter[1];
            parameters[0] = new LoggingParameter(8, bNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        /// <summary>
        /// The old value goes under 9 and the new under 10; a call with (2, 2) returns without
        /// logging.
        /// </summary>
        internal void LogChangePwPolMaximumSubsequentEqualChars(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(9, nOld);
            parameters[1] = new LoggingParameter(10, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        /// <summary>
        /// Worked case: (3, 5) produces parameters (11, 3) and (12, 5) under
        /// "ChangePasswordPolicy".
        /// </summary>
        internal void LogChangePwPolMinimumDifferentChars(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(11, nOld);
            parameters[1] = new LoggingParameter(12, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        internal void LogChangePwPolMinimumDiffCharsToPriorPW(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(13, nOld);
            parameters[1] = new LoggingParameter(14, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        /// <summary>
        /// Aging count uses 15 and 16 and aging time uses 17 and 18, which keeps the two settings
        /// distinguishable inside the shared event.
        /// </summary>
        internal void LogChangePwPolPasswordAgingCount(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(15, nOld);
            parameters[1] = new LoggingParameter(16, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        internal void LogChangePwPolPasswordAgingTime(int nOld, int nNew)
        {
            if (nOld == nNew)
            {
                return;
            }
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(17, nOld);
            parameters[1] = new LoggingParameter(18, nNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        /// <summary>
        /// Unlike the integer methods, the forbidden-password strings are logged as 19 and 20 even
        /// when old and new are equal.
        /// </summary>
        internal void LogChangePwPolForbiddenPasswords(string strOld, string strNew)
        {
            LoggingParameter[] parameters = new LoggingParameter[2];
            parameters[0] = new LoggingParameter(19, strOld);
            parameters[1] = new LoggingParameter(20, strNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }

        /// <summary>
        /// Number 21 is the highest used in the ChangePasswordPolicy range; a new setting in that
        /// event needs a number not already taken above.
        /// </summary>
        internal void LogChangePwPolUserNameUnequalPassword(bool bNew)
        {
            LoggingParameter[] parameters = new LoggingParameter[1];
            parameters[0] = new LoggingParameter(21, bNew);
            this.AddToLogbook(UserManagerLogger.LogCategory, "ChangePasswordPolicy", parameters);
        }
    }
}
