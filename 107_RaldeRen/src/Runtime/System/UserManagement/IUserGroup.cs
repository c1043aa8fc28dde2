/*
 * Read-only contract for a user group: its numeric logon settings, name and text fields, and the
 * names of its rights.
 */
using System.Collections.Generic;
namespace RaldeRen.Runtime.System.UserManagement
{
    public interface IUserGroup
    {
        int AutoLogOffTime { get; }
        string Comment { get; }
        int Level { get; }
        int MaxFailedLogOns { get; }
        string Name { get; }
        int RenewPasswordInterval { get; }
        /// <summary>
        /// Rights are exposed only as strings, and this type offers no way to add or remove them.
        /// </summary>
        IReadOnlyCollection<string> Rights { get; }
        string LocalizableText { get; }
        string Text { get; }
    }
}
