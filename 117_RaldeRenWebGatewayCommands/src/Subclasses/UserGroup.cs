/*
 * Gateway model of a user group, built by ToCustomModel from a remote group with text and members
 * supplied by the caller, and turned back by ToRemObject.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class UserGroup
    {
        public int AutoLogOffTime { get; set; }
        public string Comment { get; set; }
        public bool DontDelete { get; set; }
        public uint ID { get; set; }
        /// <summary>
        /// ToRemObject sends a null Level to the remote side as level 0.
        /// </summary>
        public int? Level { get; set; }
        public string LocalizableText { get; set; }
        public int MaxFailedLogOns { get; set; }
        public string Name { get; set; }
        public int RenewPasswordInterval { get; set; }
        /// <summary>
        /// Left null when the remote group has no rights array.
        /// </summary>
        public List<string> RightNames { get; set; }
        public string Text { get; set; }
        public List<UserInfo> UserInfos { get; set; }
    }
}
