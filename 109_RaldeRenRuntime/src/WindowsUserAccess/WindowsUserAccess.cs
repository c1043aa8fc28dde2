/*
 * Presents a Windows user account interface for password change, user info, logon checks and
 * log-off. Every query reports failure with MethodCallFailed or null, and the constructor and
 * LogOff do nothing.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.UserManagerServer.WindowsUserAccess;

namespace RaldeRen.Runtime.WindowsUserAccess
{
   /// <summary>
   /// Manages the users of the Windows operating system
   /// </summary>
   internal class WindowsUserAccess
   {
      internal WindowsUserAccess(UserManagerSystem system)
      {
      }

      internal bool ChangePassword(string userName, string newPassword, string oldPassword, out RemVerifyPasswordSuccess changePasswordSuccess)
      {
         // The result is set to MethodCallFailed and false is returned, so callers take the
         // failure path.
         changePasswordSuccess = RemVerifyPasswordSuccess.MethodCallFailed;
         return false;
      }

      internal bool GetUserInfo(string userName, out WindowsUserInfo extUserInfo)
      {
         // A null info together with false tells callers no account data is available.
         extUserInfo = null;
         return false;
      }

      internal bool VerifyUser(string userName, string passwordString, out RemLogOnVerifySuccess logOnSuccess)
      {
         logOnSuccess = RemLogOnVerifySuccess.MethodCallFailed;
         return false;
      }

      internal void LogOff(string userName)
      {
      }
   }
}
