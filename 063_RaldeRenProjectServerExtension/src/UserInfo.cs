using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectServerExtension
{
    /// <summary>Client information</summary>
    public class UserInfo
    {
        /// <summary>Constructor</summary>
        public UserInfo(string name, string machine)
        {
            Name = name;
            Machine = machine;
        }

        /// <summary>The user name of the client process</summary>
        public string Name { get; }

        /// <summary>The machine name of the client process</summary>
        public string Machine { get; }

        /// <summary>
        /// Lets a runtime client record be passed wherever a UserInfo is expected; only the current
        /// user and machine name are carried over.
        /// </summary>
        public static implicit operator UserInfo(RemClientInformation clientInformation)
        {
            return new UserInfo(clientInformation.CurrentUser, clientInformation.MachineName);
        }
    }
}
