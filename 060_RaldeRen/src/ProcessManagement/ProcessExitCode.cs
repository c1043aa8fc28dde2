/*
 * Exit code constants, plus a check that picks 0x2A as the closing exit code while the session is
 * shutting down and zero otherwise.
 */
using System.Runtime.InteropServices;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProcessManagement
{
    public static class ProcessExitCode
    {
        public const int Default = 0;
        public const int UserSessionLogOff = 0x2A;
        public const int STATUS_DLL_INIT_FAILED_LOGOFF = -1073741205;
        public const int DBG_TERMINATE_PROCESS = 1073807364;

        public static int Closed => UserIsSigningOut() ? UserSessionLogOff : Default;

        /// <summary>
        /// Determines whether the user is signing out.
        /// </summary>
        public static bool UserIsSigningOut()
        {
            // When IsCrossPlatform reports true, the method never counts the user as signing out,
            // and user32 is not called.
            if (System.Environment.OSVersion.IsCrossPlatform())
            {
                return false;
            }
            return User32API.GetSystemMetrics(User32API.SM_SHUTTINGDOWN) != 0;
        }

        private class User32API
        {
            public const int SM_SHUTTINGDOWN = 0x2000;

            [DllImport("user32.dll")]
            public static extern int GetSystemMetrics(int smIndex);
        }
    }
}
