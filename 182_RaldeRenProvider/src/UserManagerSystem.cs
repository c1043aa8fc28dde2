/*
 * Reads user groups, users, rights and the list of forbidden passwords from the project's Security
 * tree and turns them into provider objects. Groups come from the children of the UserGroups node
 * through GroupNodes and ToUserGroup. Users come from the rows of a group node, filtered on their
 * UserGroup column and mapped by ToUser. Rights and forbidden passwords come from the rows under
 * the Rights and LockedPasswords keys through the same Rows helper. Single writes go to Refuse,
 * and the batches hand each item to the single write through WriteEach.All.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The user management over the Security tree: the nodes under "UserGroups" are the user
    /// groups, their attributes in the node's parameters (Cmt the comment, LanguageText the text,
    /// Rights the connections to the rights); the item table of a group node holds the users of all
    /// groups (UserGroup the group, Fullname, Code, Cmt, Password the encrypted password, State).
    /// The item table of "Rights" holds the rights (only while the project orients its groups on
    /// rights) and that of "LockedPasswords" the forbidden passwords of the configuration. Writes
    /// are refused while the project is read-only and not supported otherwise.
    /// </summary>
    internal class UserManagerSystem : IUserManagerSystem
    {
        /// <summary>
        /// The key of the node whose children are the user groups; GroupNodes passes it to
        /// project.Children.
        /// </summary>
        private const string UserGroupsKey = "UserGroups";

        /// <summary>
        /// The owning project, which supplies every row and node read here and decides every
        /// refused write.
        /// </summary>
        private readonly Project project;

        public UserManagerSystem(Project project)
        {
            this.project = project;
            // The Security system is initialised once here, before GetUserManagerConfiguration
            // asks the communicator for its root.
            project.Communicator.InitializeSystem(SystemTypes.Security);
        }

        public IProject Project => this.project;

        public IEnumerable<UserGroup> GetUserGroups()
        {
            // Makes one UserGroup per child node and materialises them with ToList, so the caller
            // gets a fixed list.
            return this.GroupNodes().Select(ToUserGroup).ToList();
        }

        /// <summary>
        /// Matches on the node text with an ordinal, case-sensitive comparison; it returns null
        /// when nothing matches and the first group when names repeat.
        /// </summary>
        public UserGroup GetUserGroup(string name) => this.GetUserGroups().FirstOrDefault(g => g.Name == name);

        public IEnumerable<User> GetUsers(string parentName)
        {
            // The group node is found by its text, and its rows are then filtered on UserGroup
            // equal to parentName; without that filter every group would report the users of all
            // groups. The (string) cast expects each UserGroup cell to hold a string, and an
            // unknown group passes a null key on.
            Node group = this.GroupNodes().FirstOrDefault(n => n.Text == parentName);
            return this.Rows(group?.Key).Where(r => (string)r["UserGroup"] == parentName).Select(ToUser).ToList();
        }

        public User GetUser(string parentName, string name) => this.GetUsers(parentName).FirstOrDefault(u => u.Name == name);

        public IEnumerable<Right> GetRights()
        {
            // Each row maps Name, Cmt and Text with as casts, so cells that are not strings come
            // out null.
            return this.Rows("Rights").Select(r => new Right { Name = r["Name"] as string, Comment = r["Cmt"] as string, Text = r["Text"] as string }).ToList();
        }

        public Right GetRight(string name) => this.GetRights().FirstOrDefault(r => r.Name == name);

        public UserManagerConfiguration GetUserManagerConfiguration()
        {
            // Only a project with a Security root gets a configuration, and without one the result
            // is null. Otherwise the Name column of the LockedPasswords rows becomes the forbidden
            // list, one entry per row.
            return this.project.Communicator.GetSystemRoot(SystemTypes.Security) == null ? null
                : new UserManagerConfiguration { ForbiddenPasswords = this.Rows("LockedPasswords").Select(r => r["Name"] as string).ToList() };
        }

        public bool DeleteRight(string name) => this.Refuse("DeleteRight");

        public bool DeleteUser(string parentName, string name) => this.Refuse("DeleteUser");

        public bool DeleteUserGroup(string name) => this.Refuse("DeleteUserGroup");

        public bool InsertRight(Right item) => this.Refuse("InsertRight");

        public bool InsertUser(string parentName, User item) => this.Refuse("InsertUser");

        public bool InsertUserGroup(UserGroup item) => this.Refuse("InsertUserGroup");

        public bool UpdateRight(string name, Right item) => this.Refuse("UpdateRight");

        public bool UpdateUser(string parentName, string name, User item) => this.Refuse("UpdateUser");

        public bool UpdateUserGroup(string name, UserGroup item) => this.Refuse("UpdateUserGroup");

        public bool UpdateUserManagerConfiguration(UserManagerConfiguration item) => this.Refuse("UpdateUserManagerConfiguration");

        public bool InsertUsers(string parentName, IEnumerable<User> items) => WriteEach.All(items, item => this.InsertUser(parentName, item));

        public bool DeleteRights(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteRight(name));

        public bool DeleteUserGroups(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteUserGroup(name));

        public bool DeleteUsers(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteUser(parentName, name));

        public bool InsertRights(IEnumerable<Right> items) => WriteEach.All(items, item => this.InsertRight(item));

        public bool InsertUserGroups(IEnumerable<UserGroup> items) => WriteEach.All(items, item => this.InsertUserGroup(item));

        public bool UpdateRights(IEnumerable<string> names, IEnumerable<Right> items) => WriteEach.All(names, items, (name, item) => this.UpdateRight(name, item));

        public bool UpdateUserGroups(IEnumerable<string> names, IEnumerable<UserGroup> items) => WriteEach.All(names, items, (name, item) => this.UpdateUserGroup(name, item));

        public bool UpdateUsers(string parentName, IEnumerable<string> names, IEnumerable<User> items) => WriteEach.All(names, items, (name, item) => this.UpdateUser(parentName, name, item));

        /// <summary>
        /// Hands the method name of each refused write on to the project.
        /// </summary>
        private bool Refuse(string name) => this.project.Refuse(name);

        private IEnumerable<Node> GroupNodes() => this.project.Children(SystemTypes.Security, UserGroupsKey);

        /// <summary>
        /// Every read in this class passes through here with the Security system fixed, so groups,
        /// rights and locked passwords differ only by key.
        /// </summary>
        private IEnumerable<DataRow> Rows(string key) => this.project.Rows(SystemTypes.Security, key);

        /// <summary>
        /// Cmt and LanguageText go through ?. and as, so a null parameter or one that is not a
        /// string gives a null field. Rights keeps only connections with Connected true:
        /// connections A (connected) and B (not connected) give Rights [A]. A null parameter, or
        /// one that is not a GroupToElementsConnections, leaves Rights null rather than empty.
        /// </summary>
        private static UserGroup ToUserGroup(Node node)
        {
            return new UserGroup
            {
                Name = node.Text,
                Comment = node.DBParameters["Cmt"]?.Value as string,
                Text = node.DBParameters["LanguageText"]?.Value as string,
                Rights = (node.DBParameters["Rights"]?.Value as GroupToElementsConnections)?.Where(c => c.Connected).Select(c => c.Name).ToList(),
            };
        }

        /// <summary>
        /// State goes through Convert.ToInt32 and then the enum cast, so it must hold a number;
        /// DBNull makes Convert.ToInt32 throw, and a number with no named UserState member is kept
        /// as its raw value.
        /// </summary>
        private static User ToUser(DataRow row)
        {
            return new User
            {
                Name = row["Name"] as string,
                FullName = row["Fullname"] as string,
                Code = row["Code"] as string,
                Comment = row["Cmt"] as string,
                EncryptedPassword = row["Password"] as string,
                State = (UserState)Convert.ToInt32(row["State"]),
            };
        }
    }
}
