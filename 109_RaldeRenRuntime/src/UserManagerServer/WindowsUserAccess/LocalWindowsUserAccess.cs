/*
 * Windows user access for the local machine; it lists a user's groups through
 * NetUserGetLocalGroupNames.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.UserManagerServer.WindowsUserAccess
{
    class LocalWindowsUserAccess : WindowsUserAccessBase
    {
        protected override _GROUP_USERS_INFO_0[] UserGetGroupNames(string userName)
        {
            return NetUserGetLocalGroupNames(userName);
        }
    }
}
