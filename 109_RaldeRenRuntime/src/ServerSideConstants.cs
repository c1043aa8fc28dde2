/*
 * Holds fixed identity values for server-side work: the user name, the host machine name, an empty
 * client id and one shared ExecutingUserInfo built from those names.
 */
namespace RaldeRen.Runtime
{
    using System;

    public static class ServerSideConstants
    {
        public const string UserName = "system";

        public static readonly string MachineName = Environment.MachineName;

        public static Guid ClientId = Guid.Empty;

        /// <summary>
        /// Static initializers run in textual order, so MachineName is already set when this object
        /// is built.
        /// </summary>
        public static ExecutingUserInfo UserInfo { get; } = new ServerSideExecutingUserInfo();

        private class ServerSideExecutingUserInfo : ExecutingUserInfo
        {
            internal ServerSideExecutingUserInfo()
            {
                this.MachineName = ServerSideConstants.MachineName;
                this.UserName = ServerSideConstants.UserName;
            }
        }
    }
}
