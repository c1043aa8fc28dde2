using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The user management: user groups with their users, rights and the user manager configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface IUserManagerSystem : ISystem
    {
        void DeleteRight(string name);

        void DeleteUser(string parentName, string name);

        void DeleteUserGroup(string name);

        Right GetRight(string name);

        IEnumerable<Right> GetRights();

        User GetUser(string parentName, string name);

        UserGroup GetUserGroup(string name);

        IEnumerable<UserGroup> GetUserGroups();

        UserManagerConfiguration GetUserManagerConfiguration();

        IEnumerable<User> GetUsers(string parentName);

        void InsertRight(Right item);

        void InsertUser(string parentName, User item);

        void InsertUserGroup(UserGroup item);

        void UpdateRight(string name, Right item);

        void UpdateUser(string parentName, string name, User item);

        void UpdateUserGroup(string name, UserGroup item);

        void UpdateUserManagerConfiguration(UserManagerConfiguration item);
    }
}
