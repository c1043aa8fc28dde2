/*
 * Fixed executing user: system on localhost, with locale id 1033.
 */
using RaldeRen.Runtime;

namespace FAST.UI.LEM
{
    public class LEMUserInfo : ExecutingUserInfo
    {
        public LEMUserInfo()
        {
            this.Lcid = 1033;
            this.MachineName = "localhost";
            this.UserName = "system";
        }
    }
}
