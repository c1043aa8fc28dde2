/*
 * Turns remote client information into an ExecutingUserInfo, built by the user manager server when
 * one is given, or by ExecutingUserInfo.Create when that server is null or yields null.
 */
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.UserManagerServer;

namespace RaldeRen.Runtime {
    internal static class ClientInfoExtensions {
        public static ExecutingUserInfo ToExecutingUserInfo(this RuntimeManagement.RemClientInformation clientInfo, IUserManagerServer userManagerServer) {
            return userManagerServer?.CreateExecutingUserInfo(clientInfo) ?? ExecutingUserInfo.Create(clientInfo);
        }
    }
}
