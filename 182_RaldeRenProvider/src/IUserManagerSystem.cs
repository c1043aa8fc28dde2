/*
 * Declares the user management subsystem of an open project: reads of rights, user groups, their
 * users and the user manager configuration, plus single and batch inserts, updates and deletes
 * that each return a bool. Users are always addressed through a parent name, while rights and user
 * groups stand alone.
 */
using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The user management: user groups with their users, rights and the user manager configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IUserManagerSystem : ISystem
    {
        bool DeleteRight(string name);

        bool DeleteUser(string parentName, string name);

        bool DeleteUserGroup(string name);

        Right GetRight(string name);

        IEnumerable<Right> GetRights();

        User GetUser(string parentName, string name);

        UserGroup GetUserGroup(string name);

        IEnumerable<UserGroup> GetUserGroups();

        UserManagerConfiguration GetUserManagerConfiguration();

        /// <summary>
        /// Lists only the users under the group named by parentName; no member returns the users of
        /// every group at once.
        /// </summary>
        IEnumerable<User> GetUsers(string parentName);

        bool InsertRight(Right item);

        bool InsertUser(string parentName, User item);

        bool InsertUserGroup(UserGroup item);

        bool UpdateRight(string name, Right item);

        bool UpdateUser(string parentName, string name, User item);

        bool UpdateUserGroup(string name, UserGroup item);

        bool UpdateUserManagerConfiguration(UserManagerConfiguration item);

        bool InsertUsers(string parentName, IEnumerable<User> items);

        bool DeleteRights(IEnumerable<string> names);

        bool DeleteUserGroups(IEnumerable<string> names);

        bool DeleteUsers(string parentName, IEnumerable<string> names);

        bool InsertRights(IEnumerable<Right> items);

        bool InsertUserGroups(IEnumerable<UserGroup> items);

        /// <summary>
        /// The names and the new items come as two separate sequences; the signature itself does
        /// not tie their lengths or order together.
        /// </summary>
        bool UpdateRights(IEnumerable<string> names, IEnumerable<Right> items);

        bool UpdateUserGroups(IEnumerable<string> names, IEnumerable<UserGroup> items);

        bool UpdateUsers(string parentName, IEnumerable<string> names, IEnumerable<User> items);
    }
}
