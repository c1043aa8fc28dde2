/*
 * Builds the comparison tree for the user management systems of two projects. Under a root
 * container it places the configuration with its forbidden passwords, then the user groups, then
 * the global rights. Each of these is skipped when IsSupportedByBoth rejects the type or property
 * for the parent's DbInfo. Every user group container holds a container for the group's users and
 * one for the right names it grants. String collections, such as right names and forbidden
 * passwords, are paired by their own value and given a single string property so they can be
 * compared like other objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RaldeRen.Provider;
using RaldeRen.ProjectCompare.Extensions;

namespace RaldeRen.ProjectCompare.Model
{
    internal class UserManagementSystemLoader
    {
        private const string ComparingUserGroups = "ComparingUserGroups";
        private const string ComparingRights = "ComparingRights";

        /// <summary>
        /// Both systems are fetched once in CompareProject and used by every comparison step.
        /// </summary>
        private readonly IUserManagerSystem systemLeft;
        private readonly IUserManagerSystem systemRight;

        public static CompareContainer CompareProject(IProject projectLeft, IProject projectRight, CompareBase parent, NestableProgress nestableProgress)
        {
            var left = projectLeft.GetSystem<IUserManagerSystem>();
            var right = projectRight.GetSystem<IUserManagerSystem>();

            var loader = new UserManagementSystemLoader(left, right);

            return loader.LoadProjects(parent, nestableProgress);
        }

        private UserManagementSystemLoader(IUserManagerSystem systemLeft, IUserManagerSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        private CompareContainer LoadProjects(CompareBase parent, NestableProgress nestableProgress)
        {
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.UserManagmentSystem);
            container.AddContainer(CompareConfiguration(container));

            // Configuration, user groups and rights are compared in this order, with progress
            // reported at 0 and then 0.5 of this step.
            nestableProgress.Report(current: 0, message: ComparingUserGroups);
            container.AddContainer(CompareUserGroups(container));

            nestableProgress.Report(current: 0.5, message: ComparingRights);
            container.AddContainer(CompareRights(container));

            return container;
        }

        private CompareContainer CompareRights(CompareContainer parent)
        {
            if (!typeof(Right).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var rightsLeft = systemLeft.GetRights().ThisOrEmpty();
            var rightsRight = systemRight.GetRights().ThisOrEmpty();

            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.Rights);

            // Global rights are paired by Name, and each pair is added as an object of the Rights
            // container.
            foreach (var user in rightsLeft.CreateChildObjects(rightsRight, r => r.Name, container, CompareObjectType.Right))
            {
                container.AddObject(user);
            }

            return container;
        }

        private CompareContainer CompareUserGroups(CompareContainer parent)
        {
            if (!typeof(UserGroup).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var groupsLeft = systemLeft.GetUserGroups().ThisOrEmpty();
            var groupsRight = systemRight.GetUserGroups().ThisOrEmpty();

            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.UserGroups);

            // Rights is left out of the group's own property comparison because it is compared
            // separately as the UserGroupRights child container.
            var toIgnore = new HashSet<string> { nameof(UserGroup.Rights) };

            foreach (var group in groupsLeft.CreateChildContainer(groupsRight, group => group.Name, container, CompareObjectType.UserGroup, toIgnore))
            {
                // Each group gets its users first and its rights second; these use the group
                // container's Name and its left and right UserGroup objects.
                group.AddContainer(CompareUser(group));
                group.AddContainer(CompareUserGroupRights(group));

                container.AddContainer(group);
            }

            return container;
        }

        private CompareContainer CompareUserGroupRights(CompareContainer parent)
        {
            if (!typeof(UserGroup).GetProperty(nameof(UserGroup.Rights)).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // Either cast can yield null, for example when the group is missing on one side; the
            // ?. access then passes null to ThisOrEmpty.
            var groupLeft = parent.ObjectLeft as UserGroup;
            var groupRight = parent.ObjectRight as UserGroup;

            var groupLeftRights = (groupLeft?.Rights).ThisOrEmpty();
            var groupRightRights = (groupRight?.Rights).ThisOrEmpty();

            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.UserGroupRights);

            // Every property that GetPropertyInfos reports for string is ignored, so a right name
            // is not compared through the members of string itself.
            var toIgnore = new HashSet<string>(typeof(string).GetPropertyInfos(true).Select(p => p.Name));

            foreach (var rightName in groupLeftRights.CreateChildObjects(groupRightRights, Lambda.Idn<string>, parent, CompareObjectType.UserGroupRight, toIgnore))
            {
                // Each pair gets one property named after Right.Name, which reads the string
                // itself through Lambda.Idn and writes it with SpecialStringPropSetter, so the
                // name appears as a comparable value.
                rightName.Properties.Add(new CompareProperty(rightName.SystemLeft, rightName.SystemRight, rightName.ObjectLeft, rightName.ObjectRight, Lambda.Idn<object>, Lambda.SpecialStringPropSetter, nameof(Right.Name), rightName, CompareObjectType.Property));

                container.AddObject(rightName);
            }

            return container;
        }

        private CompareContainer CompareUser(CompareContainer parent)
        {
            if (!typeof(User).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // Users are requested per group, using the group container's Name on both systems.
            var usersLeft = systemLeft.GetUsers(parent.Name).ThisOrEmpty();
            var usersRight = systemRight.GetUsers(parent.Name).ThisOrEmpty();

            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.Users);
            container.AddObjects(usersLeft.CreateChildObjects(usersRight, u => u.Name, parent, CompareObjectType.User));
            return container;
        }

        private CompareContainer CompareForbiddenPasswords(CompareBase parent)
        {
            if (!typeof(UserManagerConfiguration).GetProperty(nameof(UserManagerConfiguration.ForbiddenPasswords)).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // The configuration is fetched again from both systems here, and either may be null;
            // the ?. access then hands null to ThisOrEmpty.
            var configLeft = systemLeft.GetUserManagerConfiguration();
            var configRight = systemRight.GetUserManagerConfiguration();

            var passwordsLeft = (configLeft?.ForbiddenPasswords).ThisOrEmpty();
            var passwordsRight = (configRight?.ForbiddenPasswords).ThisOrEmpty();

            var toIgnore = new HashSet<string>(typeof(string).GetPropertyInfos(true).Select(p => p.Name));

            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.ForbiddenPasswords);

            foreach (var forbiddenPassword in passwordsLeft.CreateChildObjects(passwordsRight, Lambda.Idn<string>, container, CompareObjectType.ForbiddenPassword, toIgnore))
            {
                // As with group rights, each forbidden password gets a single property, here named
                // Value, that reads and writes the string itself.
                forbiddenPassword.Properties.Add(new CompareProperty(systemLeft, systemRight, forbiddenPassword.ObjectLeft, forbiddenPassword.ObjectRight, Lambda.Idn<object>, Lambda.SpecialStringPropSetter, "Value", forbiddenPassword, CompareObjectType.Property));

                container.AddObject(forbiddenPassword);
            }

            return container;
        }

        private CompareContainer CompareConfiguration(CompareBase parent)
        {
            if (!typeof(UserManagerConfiguration).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var left = systemLeft.GetUserManagerConfiguration();
            var right = systemRight.GetUserManagerConfiguration();

            // ForbiddenPasswords is excluded from the configuration's own property comparison and
            // is compared instead as the child ForbiddenPasswords container.
            var toIgnore = new SortedSet<string> { nameof(UserManagerConfiguration.ForbiddenPasswords) };

            var container = new CompareContainer(systemLeft, systemRight, left, right, null, parent, CompareObjectType.UserManagmentSystemConfiguration, toIgnore);
            container.AddContainer(CompareForbiddenPasswords(container));
            return container;
        }
    }
}
