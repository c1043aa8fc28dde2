/*
 * Holds a snapshot of who is running a client: the machine, the user name, the client id and the
 * locale id. Create copies these four values from a RemClientInformation. The setters are
 * protected, so outside code can only obtain filled values through Create or a subclass.
 */
using System;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public class ExecutingUserInfo
    {
        public string MachineName { get; protected set; }

        public string UserName { get; protected set; }

        public Guid ClientId { get; protected set; }

        public int Lcid { get; protected set; }

        public static ExecutingUserInfo Create(RemClientInformation clientInformation)
        {
            return new ExecutingUserInfo
            {
                UserName = clientInformation.CurrentUser,
                MachineName = clientInformation.MachineName,
                ClientId = clientInformation.ClientId,
                Lcid = clientInformation.CurrentLcid
            };
        }
    }
}
