using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.ProjectFileModel
{
    public partial class UserManagerSystem
    {
        /// <summary>
        /// User names are the same when they differ in case only.
        /// </summary>
        public int CompareUserNames(string userName, string otherUserName)
        {
            return string.Compare(userName, otherUserName, StringComparison.OrdinalIgnoreCase);
        }
    }

    public partial class User
    {
        /// <summary>
        /// False keeps the user from being removed.
        /// </summary>
        public bool PermitDelete { get; set; } = true;

        /// <summary>
        /// The rights of the user's group.
        /// </summary>
        public IEnumerable<string> GetRightNames()
        {
            return this.GetGroup()?.RightNames.Select(right => right.Value) ?? Enumerable.Empty<string>();
        }
    }

    public partial class UserGroup
    {
        /// <summary>
        /// How long the last user is proposed at the log-on of the group's users.
        /// </summary>
        public uint ProposeLastUserTime { get; set; }
    }
}
