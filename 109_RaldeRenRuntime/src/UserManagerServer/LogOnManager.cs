/*
 * Checks user names and passwords against the configured policies, verifies logons and keeps track
 * of which user is logged on at each client machine. Policy settings and user objects come from
 * the parent server's System. Per-user history (failed attempts, lockout end, first and last
 * logon, password age) is read and written through the server's StorageHandler. That handler may
 * be null, in which case a history built from the user is used and never saved. VerifyUserAsync
 * runs its checks in a fixed order, sets a flag whenever the history changes and saves it once in
 * its finally block. RegisterLogOnAsync and LogOff add and remove entries in the machine-to-user
 * map, which GetUserNameOfClientMachine reads.
 */
namespace RaldeRen.Runtime.UserManagerServer
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Threading.Tasks;
   using RaldeRen.Diagnostics;
   using RaldeRen.ProjectFileModel;
   using RaldeRen.ProjectFileModel.Internals;
   using RaldeRen.RemoteService;
   using RaldeRen.Runtime.Internals;

   /// <summary>
   /// Every policy, runtime object and storage call goes through the UserManagerServer given to the
   /// constructor, so nearly every member needs that parent to be non-null.
   /// </summary>
   internal class LogOnManager
   {
      internal LogOnManager(UserManagerServer parentServer)
      {
         this.UserManagerLogger = new UserManagerLogger();
         this.userManagerServer = parentServer;
      }

      public UserManagerLogger UserManagerLogger { get; private set; }

      /// <summary>
      /// Only these two exact, case-sensitive names count; a null name gives false.
      /// </summary>
      public Boolean IsAdminUserName(String userName) => userName == "$SuperUser$" || userName == "$UserAdmin$";

      /// <summary>
      /// Returns null when both length limits are zero, so callers get no object when no name
      /// policy is configured. Otherwise only the flags of configured limits are set, and true
      /// means the name satisfies that limit. Example: MaximumLength 8, MinimumLength 0, name
      /// "operator1" (9 chars) gives NameMaximumLength false and leaves NameMinimumLength at its
      /// default.
      /// </summary>
      public RemUserCompliance CheckUserNamePolicies(String userName)
      {
         RemUserCompliance remUserCompliance = null;

         if (this.userManagerServer.System.UserPolicies.MaximumLength != 0)
         {
            // When either limit is set, a null userName throws here or at the minimum check.
            remUserCompliance = new RemUserCompliance { NameMaximumLength = userName.Length <= (Int32)this.userManagerServer.System.UserPolicies.MaximumLength };
         }

         if (this.userManagerServer.System.UserPolicies.MinimumLength != 0)
         {
            if (remUserCompliance == null)
            {
               remUserCompliance = new RemUserCompliance();
            }

            remUserCompliance.NameMinimumLength = userName.Length >= (Int32)this.userManagerServer.System.UserPolicies.MinimumLength;
         }

         return remUserCompliance;
      }

      /// <summary>
      /// Always returns an object. Each flag is true when the password breaks that rule, which is
      /// the reverse of RemUserCompliance, where true means satisfied. Flags of policies that are
      /// not configured keep their default values.
      /// </summary>
      public RemPasswordCompliance CheckPasswordPolicies(String passwordToCheck, String userName)
      {
         RemPasswordCompliance result = new RemPasswordCompliance();

         // Check if password is forbidden.
         result.ForbiddenPassword = this.IsForbiddenPassword(passwordToCheck);

         // Check if password matches user name.
         if (this.userManagerServer.System.PasswordPolicies.UserNameUnequalPassword)
         {
            // Set to true when the password equals the user name exactly (case-sensitive), so true
            // marks a breach.
            result.UserNameUnequalPassword = passwordToCheck == userName;
         }

         // Check minimum length of password.
         if (this.userManagerServer.System.PasswordPolicies.MinimumLength > 0)
         {
            // Whenever a minimum is configured, a null or empty password is reported as too short.
            result.MinimumLengthExeeded = String.IsNullOrEmpty(passwordToCheck) || passwordToCheck.Length < this.userManagerServer.System.PasswordPolicies.MinimumLength;
         }
         
         // Check maximum length of password.
         if (this.userManagerServer.System.PasswordPolicies.MaximumLength > 0)
         {
            // For a null password the lifted comparison yields false, so null is never reported as
            // too long.
            result.MaximumLengthExeeded = passwordToCheck?.Length > this.userManagerServer.System.PasswordPolicies.MaximumLength;
         }

         // When no content rule is enabled, the method skips the character scan and returns with
         // only the checks above filled in.
         if (!(this.userManagerServer.System.PasswordPolicies.MustContainLetters
            || this.userManagerServer.System.PasswordPolicies.MustContainDigits
            || this.userManagerServer.System.PasswordPolicies.MustContainSpecialCharacters
            || this.userManagerServer.System.PasswordPolicies.MustContainUpperAndLowercase
            || this.userManagerServer.System.PasswordPolicies.MinimumDifferentChars > 0
            || this.userManagerServer.System.PasswordPolicies.MaximumSubsequentEqualChars > 0))
         {
            return result;
         }

         // A null password becomes an empty array, so the content checks below report breaches
         // instead of throwing.
         var characters = passwordToCheck?.ToCharArray() ?? Enumerable.Empty<Char>().ToArray();

         // Get the maximum number of subsequent same characters in the password.
         Int32 maxSubsequentSame = 0;
         Int32 subsequentSame = 0;
         // The value is nullable, so the first character can never match the previous one and
         // always starts a run of 1.
         Char? lastChar = null;
         // Tracks the longest run of equal neighbours. For "aabbb": a→1, a→2 (max 2), b→1, b→2,
         // b→3 (max 3). When no character repeats, max stays 0, which still passes any limit above
         // zero.
         foreach (Char character in characters)
         {
            if (lastChar == character)
            {
               subsequentSame++;
               maxSubsequentSame = Math.Max(maxSubsequentSame, subsequentSame);
            }
            else
            {
               subsequentSame = 1;
            }

            lastChar = character;
         }
      
         // Check if the password contains both upper and lower case characters.
         if (this.userManagerServer.System.PasswordPolicies.MustContainUpperAndLowercase)
         {
            // Flagged when either case is missing; digits and symbols count toward neither case.
            result.MustContainUpperandLowerCase = !characters.Any(Char.IsLower) || !characters.Any(Char.IsUpper);
         }

         // Check the minimum number of different characters in the password.
         if (this.userManagerServer.System.PasswordPolicies.MinimumDifferentChars > 0)
         {
            // Distinct is case-sensitive, so "aAa" has 2 different characters.
            result.MinimumDifferentChars = characters.Distinct().Count() < this.userManagerServer.System.PasswordPolicies.MinimumDifferentChars;
         }

         // Check the maximum number of subsequent same characters in the password.
         if (this.userManagerServer.System.PasswordPolicies.MaximumSubsequentEqualChars > 0)
         {
            // Example: limit 2 and "aaab" give a run of 3, so the flag is set.
            result.MaximumSubsequentEqualChars = maxSubsequentSame > this.userManagerServer.System.PasswordPolicies.MaximumSubsequentEqualChars;
         }

         if (this.userManagerServer.System.PasswordPolicies.MustContainLetters)
         {
            result.MustContainLetters = !characters.Any(Char.IsLetter);
         }

         if (this.userManagerServer.System.PasswordPolicies.MustContainDigits)
         {
            result.MustContainDigits = !characters.Any(Char.IsDigit);
         }

         if (this.userManagerServer.System.PasswordPolicies.MustContainSpecialCharacters)
         {
            // A special character is anything that is not a letter, digit or whitespace: "ab c1"
            // has none, "ab!1" has one.
            result.MustContainSpecialCharacters = !characters.Any(c => !Char.IsLetterOrDigit(c) && !Char.IsWhiteSpace(c));
         }

         return result;
      }

      /// <summary>
      /// Returns null when no decision can be made: empty password, no bad-password list, or any
      /// exception, which is swallowed. Otherwise it returns true or false.
      /// </summary>
      private Boolean? IsForbiddenPassword(String passwordToCheck)
      {
         Boolean? isForbidden;

         try
         {
            isForbidden = IsForbiddenPasswordCore();
         }
         catch
         {
            isForbidden = null;
         }

         return isForbidden;

         Boolean? IsForbiddenPasswordCore()
         {
            if (String.IsNullOrEmpty(passwordToCheck))
            {
               return null;
            }

            if (this.userManagerServer.System.BadPasswords == null || this.userManagerServer.System.BadPasswords.Count == 0)
            {
               return null;
            }

            if (this.userManagerServer.System.BadPasswords.Contains(passwordToCheck))
            {
               // A listed password counts only through its entry's Enabled value, so a disabled
               // entry yields false.
               return this.userManagerServer.System.BadPasswords[passwordToCheck].Enabled;
            }

            return false;
         }
      }

      /// <summary>
      /// Completes synchronously and logs nothing. A later logon from the same machine replaces the
      /// earlier user, so each machine maps to at most one user. The caller-supplied result is
      /// returned only when both inputs are valid.
      /// </summary>
      public Task<RemLogOnVerifySuccess> RegisterLogOnAsync(User user, String clientMachine, RemLogOnVerifySuccess result = RemLogOnVerifySuccess.Succeeded)
      {
         if (user == null)
         {
            return Task.FromResult(RemLogOnVerifySuccess.UnknownUser);
         }

         if (String.IsNullOrEmpty(clientMachine))
         {
            return Task.FromResult(RemLogOnVerifySuccess.MethodCallFailed);
         }

         if (this.loggedOnUsers.ContainsKey(clientMachine))
         {
            this.loggedOnUsers[clientMachine] = user;
         }
         else
         {
            this.loggedOnUsers.Add(clientMachine, user);
         }

         return Task.FromResult(result);
      }

      /// <summary>
      /// Machines without an entry are ignored. The user is read from the map before removal so the
      /// log entry can carry the name. A null machine name throws from the dictionary.
      /// </summary>
      public void LogOff(String clientMachineName, Boolean automaticLoggedOff)
      {
         if (this.loggedOnUsers.ContainsKey(clientMachineName))
         {
            User user = this.loggedOnUsers[clientMachineName];
            this.UserManagerLogger.LogUserLogOff(user.Name, user.FullName, clientMachineName, automaticLoggedOff);
            this.loggedOnUsers.Remove(clientMachineName);
         }
      }

      #region helpers

      /// <summary>
      /// GetUserInfosAsync returns one entry per input user, so Single always sees exactly one
      /// element.
      /// </summary>
      public async Task<RemUserInfo> GetUserInfoAsync(User user) => (await this.GetUserInfosAsync(new[] { user }).ConfigureAwait(false)).Single();

      public async Task<RemUserInfo[]> GetUserInfosAsync(IEnumerable<User> users)
      {
         // Materialises the sequence once, because it is used both for the name query and for Zip.
         var usersArray = users as User[] ?? users.ToArray();
         // Without a storage handler, a run of nulls as long as the user array stands in for the
         // histories. Each user is then paired with null, and GetRemainingLogOns falls back to the
         // group limit.
         var histories = await (this.userManagerServer?.StorageHandler?.GetUserHistoriesAsync(usersArray.Select(u => u.Name)) ?? Task.FromResult(Enumerable.Repeat<StoreableUser>(null, usersArray.Length))).ConfigureAwait(false);

         // Zip pairs users and histories by position and stops at the shorter sequence, so
         // histories must come back in the order of the names passed in.
         return usersArray.Zip(histories, (u, h) => new { User = u, History = h })
            .Select(tuple =>
               new RemUserInfo
               {
                     Comment = tuple.User.Comment,
                     Name = tuple.User.Name,
                     Code = tuple.User.Code,
                     FullName = tuple.User.FullName,
                     DeactivationTime = tuple.User.GetRemDeactivationTime(),
                     RenewPassword = tuple.User.State == UserState.MustChangePassword ? 1 : 0,
                     RemainingLogOns = this.GetRemainingLogOns(tuple.User, tuple.History),
                     State = tuple.User.State.ToRemUserStates(),
                     Group = tuple.User.GroupName
               })
            .ToArray();
      }

      /// <summary>
      /// Returns MinValue when the user has no deactivation, which callers treat as "never", and
      /// the fixed date in DateTime mode. Otherwise it returns first logon plus ActiveTimeSpan.
      /// Example: first logon 10:00 with a span of 8 h gives 18:00. With no recorded first logon it
      /// returns now plus the span, which has not yet passed.
      /// </summary>
      private DateTime GetUserDeactivationTime(User user, StoreableUser historicalUser)
      {
         if (user.DeactivationMode == UserDeactivationMode.None)
         {
            return DateTime.MinValue;
         }

         if (user.DeactivationMode == UserDeactivationMode.DateTime)
         {
            return user.DeactivationDate;
         }

         if (historicalUser == null || !historicalUser.FirstLogOn.HasValue)
         {
            return FastDateTime.Now + user.ActiveTimeSpan;
         }

         return historicalUser.FirstLogOn.Value + user.ActiveTimeSpan;
      }

      /// <summary>
      /// A missing count means no failed attempts are recorded, so the full group allowance is
      /// reported.
      /// </summary>
      private Int32 GetRemainingLogOns(User user, StoreableUser historicalUser)
      {
         if (historicalUser?.RemainingLogOns == null)
         {
            return user.GetGroup().InvalidateAfterFailedLogOns;
         }
         else
         {
            return historicalUser.RemainingLogOns.Value;
         }
      }

      /// <summary>
      /// Checks run in order, and the first failing check decides the result. The order is:
      /// inactivity exclusion and deactivation (only with storage), then password, code, stored
      /// state, password age, and finally counter reset and logon times. Any exception yields
      /// MethodCallFailed and drops pending history changes. The finally block saves the history
      /// when it changed.
      /// </summary>
      public async Task<RemLogOnVerifySuccess> VerifyUserAsync(User user, String password, String code)
      {
         StoreableUser historicalUser = null;
         var historicalUserChanged = false;
         try
         {
            if (user == null)
            {
               return RemLogOnVerifySuccess.UnknownUser;
            }

            // A single timestamp is used for every time comparison in this call.
            DateTime timeStamp = FastDateTime.Now;

            if (this.userManagerServer.StorageHandler != null)
            {
               try
               {
                  historicalUser = await this.userManagerServer.StorageHandler.GetUserHistoryAsync(user.Name).ConfigureAwait(false);
               }
               catch (Exception ex)
               {
                  // do nothing (user history is optional)
                  DebugTrace.WriteLine(DebugTraceLevel.Error, RuntimeTraceGroupNames.UserManagerSystem, $"Persistence is not available: {ex}");
               }

               // No stored history exists, so a new one built from the user is marked changed and
               // saved in the finally block.
               if (historicalUser == null)
               {
                  historicalUser = new StoreableUser(user);
                  historicalUserChanged = true;
               }

               // check for exclude inactive user
               if (this.CheckExcludeInactiveUserTime(user, historicalUser, out var historicalUserChangedTmp))
               {
                  historicalUserChanged |= historicalUserChangedTmp;
                  return RemLogOnVerifySuccess.UserDeactivated;
               }

               // evaluate user active state
               var userDeactivationTime = this.GetUserDeactivationTime(user, historicalUser);
               // MinValue means no deactivation time. Once the timestamp reaches the computed
               // time, the user is deactivated through RuntimeObjects and the change is logged.
               if (user.DeactivationMode != UserDeactivationMode.None && userDeactivationTime > DateTime.MinValue &&
                   timeStamp >= userDeactivationTime)
               {
                  // deactivate user
                  UserState stateBefore = user.State;
                  user.State = UserState.Deactivated;
                  this.userManagerServer.RuntimeObjects.Change(user, nameof(user.State), user.State);
                  // The save is not awaited; HandleErrors routes its failures to the trace source.
                  this.userManagerServer.RuntimeObjects.SaveAsync().HandleErrors(RuntimeServerAsync<UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource);
                  this.UserManagerLogger.LogChangeUserState(user.Name, user.FullName, stateBefore, user.State);
                  return RemLogOnVerifySuccess.UserDeactivated;
               }
            }
            else
            {
               // Without storage, each call starts from a new history. Failed-attempt counting
               // therefore does not carry over between calls, and nothing is saved.
               historicalUser = new StoreableUser(user);
               historicalUserChanged = true;
            }

            var group = user.GetGroup();

            // check if user is locked after failed login attemps
            if (password != null
                || code == null)
            {
               // Skips the comparison only when the stored value is 0 and the given password is an
               // empty string, so an empty password is accepted for such a user.
               if (user.CryptedPassword != 0
                   || password == null
                   || password.Length != 0)
               {
                  if (password.CryptString() != user.CryptedPassword)
                  {
                     if (group.InvalidateAfterFailedLogOns > 0)
                     {
                        // Example with limit 3: no count goes to 2, then 1, then 0, which locks
                        // the user. Math.Max keeps the count from going below 0.
                        historicalUser.RemainingLogOns = Math.Max((historicalUser.RemainingLogOns ?? group.InvalidateAfterFailedLogOns) - 1, 0);
                        historicalUserChanged = true;
                        if (historicalUser.RemainingLogOns <= 0)
                        {
                           // invalidate user
                           UserState stateBefore = user.State;
                           user.State = UserState.InactiveByAutoLockOut;
                           this.userManagerServer.RuntimeObjects.Change(user, nameof(user.State), user.State);
                           this.userManagerServer.RuntimeObjects.SaveAsync().HandleErrors(RuntimeServerAsync<UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource);
                           this.UserManagerLogger.LogChangeUserState(user.Name, user.FullName, stateBefore, user.State);

                           // UserExclusionTime is in minutes. When it is 0, no lockout end is set,
                           // and automatic unlocking in CheckExcludeInactiveUserTime does not run.
                           if (group.UserExclusionTime > 0)
                           {
                              historicalUser.InvalidatedUntil = timeStamp.AddMinutes(group.UserExclusionTime);
                           }

                           return RemLogOnVerifySuccess.TooManyFailedLogOns;
                        }
                     }

                     return RemLogOnVerifySuccess.InvalidPassword;
                  }
               }
            }

            // A non-empty code must equal user.Code exactly, and a mismatch is reported as
            // InvalidPassword. A null or empty code skips this check.
            if (code != null
                && code.Length > 0
                && code != user.Code)
            {
               return RemLogOnVerifySuccess.InvalidPassword;
            }

            // The stored state is checked after the credentials, so a wrong password for a locked
            // or deactivated user still returns InvalidPassword.
            if (user.State == UserState.Deactivated)
            {
               return RemLogOnVerifySuccess.UserDeactivated;
            }

            if (user.State == UserState.InactiveByAutoLockOut)
            {
               return RemLogOnVerifySuccess.TooManyFailedLogOns;
            }

            var activateRenewPasswordHint = false;

            // check for password expiration and inform client
            if (group.MinimumPasswordAge > 0)
            {
               // Without a PasswordUsedSince value, no expiry check or renewal hint applies.
               if (historicalUser.PasswordUsedSince.HasValue)
               {
                  TimeSpan ts = timeStamp.Subtract(historicalUser.PasswordUsedSince.Value);
                  // Compares whole days. Example: MinimumPasswordAge 90 and RenewPasswordHintTime
                  // 10: 91 days returns PasswordExpired, and 81–90 days succeeds with the renewal
                  // hint.
                  if (ts.Days > (Int32)group.MinimumPasswordAge)
                  {
                     UserState stateBefore = user.State;
                     user.State = UserState.MustChangePassword;
                     this.UserManagerLogger.LogChangeUserState(user.Name, user.FullName, stateBefore, user.State);
                     return RemLogOnVerifySuccess.PasswordExpired;
                  }

                  if (group.RenewPasswordHintTime > 0
                      && ts.Days > (Int32)(group.MinimumPasswordAge - group.RenewPasswordHintTime))
                  {
                     activateRenewPasswordHint = true;
                  }
               }
            }

            // This also catches users already flagged before this call, since the expiry branch
            // above returns on its own.
            if (user.State == UserState.MustChangePassword)
            {
               return RemLogOnVerifySuccess.RenewPassword;
            }

            // reset failed logins
            if (group.InvalidateAfterFailedLogOns > 0
                && historicalUser.RemainingLogOns != group.InvalidateAfterFailedLogOns)
            {
               historicalUser.RemainingLogOns = group.InvalidateAfterFailedLogOns;
               historicalUserChanged = true;
            }

            // Log the time of first login
            if (user.DeactivationMode == UserDeactivationMode.TimeSpan
                || group.ExcludeInactiveUserTime > 0)
            {
               historicalUser.LastLogOn = timeStamp;
               historicalUserChanged = true;
               if (!historicalUser.FirstLogOn.HasValue)
               {
                  historicalUser.FirstLogOn = timeStamp;
               }
            }

            if (activateRenewPasswordHint)
            {
               return RemLogOnVerifySuccess.SucceededChangePasswordSoon;
            }

            return RemLogOnVerifySuccess.Succeeded;
         }
         catch (Exception ex)
         {
            // Clearing the flag keeps a half-updated history from being saved.
            historicalUserChanged = false;
            RuntimeServerAsync<UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource.Write(ex);
            return RemLogOnVerifySuccess.MethodCallFailed;
         }
         finally
         {
            // Storage errors here are traced and swallowed, so the result already chosen is
            // returned unchanged.
            if (historicalUserChanged
                && this.userManagerServer.StorageHandler != null)
            {
               try
               {
                  await this.userManagerServer.StorageHandler.SetUserHistoryAsync(user.Name, historicalUser).ConfigureAwait(false);
               }
               catch (Exception ex)
               {
                  // do nothing (storage handler stuff is optional)
                  DebugTrace.WriteLine(DebugTraceLevel.Error, RuntimeTraceGroupNames.UserManagerSystem, $"Persistence is not available: {ex}");
               }
            }
         }
      }

      /// <summary>
      /// Does nothing unless UserExclusionTime is above 0. Returns true only when inactivity locks
      /// the user. The unlock branch returns false and reports its history change through the out
      /// parameter instead.
      /// </summary>
      private Boolean CheckExcludeInactiveUserTime(User user, StoreableUser historicalUser, out Boolean historicalUserChanged)
      {
         historicalUserChanged = false;
         UserGroup group = user.GetGroup();
         if (group.UserExclusionTime > 0)
         {
            if (group.ExcludeInactiveUserTime > 0
                && historicalUser.LastLogOn != null
                && (FastDateTime.Now - historicalUser.LastLogOn.Value).Days > (Int32)group.ExcludeInactiveUserTime)
            {
               UserState previousState = user.State;
               user.State = UserState.InactiveByAutoLockOut;
               this.UserManagerLogger.LogChangeUserState(user.Name, user.FullName, previousState, user.State);
               return true;
            }

            // Once the lockout end has passed, the user is reactivated, the lockout end is reset
            // to MinValue and the attempt counter refilled, so verification continues normally.
            if (user.State == UserState.InactiveByAutoLockOut
                && FastDateTime.Now > historicalUser.InvalidatedUntil)
            {
               UserState previousState = user.State;
               historicalUser.InvalidatedUntil = DateTime.MinValue;
               user.State = UserState.Activated;
               historicalUser.RemainingLogOns = group.InvalidateAfterFailedLogOns;
               historicalUserChanged = true;
               this.UserManagerLogger.LogChangeUserState(user.Name, user.FullName, previousState, user.State);
            }
         }

         return false;
      }

      /// <summary>
      /// Returns an empty string rather than null for an unknown machine; a null machine name
      /// throws.
      /// </summary>
      public String GetUserNameOfClientMachine(String clientMachineName)
      {
         User user = null;
         if (this.loggedOnUsers.TryGetValue(clientMachineName, out user))
         {
            return user.Name;
         }

         return String.Empty;
      }

      /// <summary>
      /// True means the new password may be used. A match in the history is rejected when it lies
      /// within the last minimumChangeCount entries or was changed within agingTime. On acceptance,
      /// the current password is archived with the current time, and then old entries are pruned.
      /// The cutoff is now minus the aging days, or MinValue when there is no aging.
      /// </summary>
      public async Task<Boolean> CheckPasswordHistoryAsync(User user, Int32 cryptedPassword)
      {
         try
         {
            var agingTime = this.userManagerServer.System.PasswordPolicies.AgingTime;
            var minimumChangeCount = this.userManagerServer.System.PasswordPolicies.MinimumChangeCount;

            // With neither rule configured, any password is accepted and nothing is archived.
            if (agingTime == TimeSpan.Zero
                && minimumChangeCount <= 0)
            {
               return true;
            }

            // Reusing the current password is refused whenever a history rule is active.
            if (cryptedPassword == user.CryptedPassword)
            {
               return false;
            }

            // Without storage the history is null, so only the current-password check above
            // applies.
            var formerPasswords = await (this.userManagerServer?.StorageHandler?.GetPasswordHistoryAsync(user.Name) ?? Task.FromResult(null as IEnumerable<FormerPassword>)).ConfigureAwait(false);
            var now = FastDateTime.Now;
            if (formerPasswords != null)
            {
               ulong noOfChanges = 0;
               // Walks the stored entries from last to first, counting positions. Example:
               // minimumChangeCount 3 and a match at the third entry from the end gives 3, which
               // is refused. A match at the fourth is refused only when it falls within agingTime.
               foreach (var formerPassword in formerPasswords.Reverse())
               {
                  noOfChanges++;

                  if (formerPassword.CryptedPassword == cryptedPassword)
                  {
                     if (minimumChangeCount > 0
                         && noOfChanges <= minimumChangeCount)
                     {
                        return false;
                     }

                     if (agingTime != TimeSpan.Zero
                         && now - formerPassword.TimeChanged <= agingTime)
                     {
                        return false;
                     }
                  }
               }
            }

            // Add current password from user object to password history service
            await (this.userManagerServer.StorageHandler?.AddPasswordToHistoryAsync(user.Name, new FormerPassword { CryptedPassword = user.CryptedPassword, TimeChanged = now }) ?? Task.CompletedTask).ConfigureAwait(false);

            // clean up
            await (this.userManagerServer.StorageHandler?.RemoveExpiredPasswordsFromHistoryAsync(user.Name, agingTime == TimeSpan.Zero ? DateTime.MinValue : now.AddDays(Convert.ToDouble(-agingTime.TotalDays)), minimumChangeCount) ?? Task.CompletedTask).ConfigureAwait(false);
         }
         catch (Exception)
         {
            // Any failure, including in storage, refuses the password.
            return false;
         }

         return true;
      }
      #endregion

      #region consts / fields / events / constructors
      private UserManagerServer userManagerServer;

      /// <summary>
      /// Keyed by client machine name with the default case-sensitive comparer; each machine holds
      /// at most one user.
      /// </summary>
      private Dictionary<String, User> loggedOnUsers = new Dictionary<String, User>();
      #endregion
   }
}
