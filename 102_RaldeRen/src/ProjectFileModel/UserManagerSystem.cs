using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// Users and user groups of the project with the authorization settings.
    /// </summary>
    public partial class UserManagerSystem : SystemBase
    {
        private UserManagerConfig config;
        private UserCollection users;
        private UserGroupCollection userGroups;
        private RightCollection rights;
        private BadPasswordCollection badPasswords;
        private UserPolicies userPolicies;
        private PasswordPolicies passwordPolicies;

        public UserManagerSystem()
        {
            this.Config = new UserManagerConfig();
            this.UserPolicies = new UserPolicies();
            this.PasswordPolicies = new PasswordPolicies();
        }

        public UserPolicies UserPolicies
        {
            get { return this.userPolicies; }
            set
            {
                this.userPolicies = value;
                this.userPolicies?.SetParent(this, nameof(UserPolicies));
            }
        }

        public PasswordPolicies PasswordPolicies
        {
            get { return this.passwordPolicies; }
            set
            {
                this.passwordPolicies = value;
                this.passwordPolicies?.SetParent(this, nameof(PasswordPolicies));
            }
        }

        /// <summary>
        /// The rights a group can be given when authorization is by rights.
        /// </summary>
        public RightCollection Rights
        {
            get { return this.rights ?? (this.rights = new RightCollection(this)); }
        }

        /// <summary>
        /// Passwords that are refused.
        /// </summary>
        public BadPasswordCollection BadPasswords
        {
            get { return this.badPasswords ?? (this.badPasswords = new BadPasswordCollection(this)); }
        }

        public User GetUserOrDefault(string userName) => this.Users.GetValueOrDefault(userName);

        public User SingleUserOrDefault(Func<User, bool> predicate) => this.Users.SingleOrDefault(predicate);

        public UserManagerConfig Config
        {
            get { return this.config; }
            set
            {
                this.config = value;
                this.config?.SetParent(this, nameof(Config));
            }
        }

        public UserCollection Users
        {
            get { return this.users ?? (this.users = new UserCollection(this)); }
        }

        public UserGroupCollection UserGroups
        {
            get { return this.userGroups ?? (this.userGroups = new UserGroupCollection(this)); }
        }

        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            if (!localizableKey.StartsWith("@UserSystem"))
            {
                return false;
            }
            if (localizableKey.TryGetFullName("@UserSystem.Users.", out var userName))
            {
                hierarchicalItem = this.Users.GetValueOrDefault(userName);
                return hierarchicalItem != null;
            }
            if (localizableKey.TryGetFullName("@UserSystem.Groups.", out var groupName))
            {
                hierarchicalItem = this.UserGroups.GetValueOrDefault(groupName);
                return hierarchicalItem != null;
            }
            if (localizableKey.TryGetFullName("@UserSystem.Rights.", out var rightName))
            {
                hierarchicalItem = this.Rights.GetValueOrDefault(rightName);
                return hierarchicalItem != null;
            }
            return false;
        }
    }

    public partial class UserManagerConfig : ConfigurationBase<UserManagerSystem>
    {
        /// <summary>
        /// Whether groups are authorized by level or by named rights.
        /// </summary>
        public ServerAuthorization AuthorizationMode { get; set; }

        public UserManagementType UserManagementType { get; set; }

        public bool StoreFullUserName { get; set; }

        public bool CheckDomainFirst { get; set; }

        public bool DomainControllerUsePrimaryUserGroup { get; set; }

        public bool DomainControllerUseProjectGroups { get; set; }
    }

    /// <summary>
    /// Rules for user names; 0 means no limit.
    /// </summary>
    public partial class UserPolicies : ConfigurationBase<UserManagerSystem>
    {
        public ulong MinimumLength { get; set; }

        public ulong MaximumLength { get; set; }
    }

    /// <summary>
    /// Rules for passwords; 0 and false mean no rule.
    /// </summary>
    public partial class PasswordPolicies : ConfigurationBase<UserManagerSystem>
    {
        public uint MinimumLength { get; set; }
        public uint MaximumLength { get; set; }
        public TimeSpan AgingTime { get; set; }
        public uint MinimumChangeCount { get; set; }
        public uint MaximumSubsequentEqualChars { get; set; }
        public uint MinimumDiffCharsToPriorPW { get; set; }
        public uint MinimumDifferentChars { get; set; }
        public bool MustContainDigits { get; set; }
        public bool MustContainLetters { get; set; }
        public bool MustContainSpecialCharacters { get; set; }
        public bool MustContainUpperAndLowercase { get; set; }
        public bool UserNameUnequalPassword { get; set; }
    }

    public partial class RightCollection : HierarchicalCollection<UserManagerSystem, Right>
    {
        internal RightCollection(UserManagerSystem parent)
            : base(parent, "Rights")
        {
        }
    }

    public partial class Right : LocalizableItemDefinitionBase<UserManagerSystem>
    {
        private string name;

        public Right()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@UserSystem.Rights." + Name;
    }

    public partial class BadPasswordCollection : HierarchicalCollection<UserManagerSystem, BadPassword>
    {
        internal BadPasswordCollection(UserManagerSystem parent)
            : base(parent, "BadPasswords")
        {
        }
    }

    /// <summary>
    /// A refused password; the password text is its name.
    /// </summary>
    public partial class BadPassword : ParameterlessItemDefinitionBase<UserManagerSystem>
    {
        public string Name { get; set; }

        public override string GetName() => Name;
    }

    public partial class UserCollection : HierarchicalCollection<UserManagerSystem, User>
    {
        internal UserCollection(UserManagerSystem parent)
            : base(parent, "Users")
        {
        }
    }

    public partial class UserGroupCollection : HierarchicalCollection<UserManagerSystem, UserGroup>
    {
        internal UserGroupCollection(UserManagerSystem parent)
            : base(parent, "UserGroups")
        {
        }
    }

    /// <summary>
    /// A user account; the password is kept only as its hash.
    /// </summary>
    public partial class User : LocalizableItemDefinitionBase<UserManagerSystem>
    {
        private string name;

        public User()
        {
            this.DeactivationMode = UserDeactivationMode.None;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public string GroupName { get; set; }

        public int CryptedPassword { get; set; }

        public string Code { get; set; }

        public UserDeactivationMode DeactivationMode { get; set; }

        public DateTime DeactivationDate { get; set; }

        public TimeSpan ActiveTimeSpan { get; set; }

        public string FullName { get; set; }

        public UserState State { get; set; }

        /// <summary>
        /// CalculateCheckSum of the account when it was last stored, so edits outside the user
        /// management can be seen.
        /// </summary>
        public int Checksum { get; set; }

        public bool MustChangePwd { get; set; }

        /// <summary>
        /// The group named by GroupName, or null.
        /// </summary>
        public UserGroup GetGroup() => this.Parent?.UserGroups.GetValueOrDefault(this.GroupName ?? string.Empty);

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@UserSystem.Users." + Name;
    }

    public partial class UserGroup : LocalizableItemDefinitionBase<UserManagerSystem>
    {
        private string name;
        private StringItemCollection rightNames;

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public int Level { get; set; }

        public int Checksum { get; set; }

        /// <summary>
        /// Minutes of inactivity after which a user of this group is logged off; 0 never.
        /// </summary>
        public int AutoLogOffTime { get; set; }

        /// <summary>
        /// Failed log-ons after which a user is locked out; 0 never.
        /// </summary>
        public int InvalidateAfterFailedLogOns { get; set; }

        /// <summary>
        /// Minutes a locked-out user stays locked out.
        /// </summary>
        public uint UserExclusionTime { get; set; }

        /// <summary>
        /// Days after which the password must be renewed; 0 never.
        /// </summary>
        public uint MinimumPasswordAge { get; set; }

        /// <summary>
        /// Days before MinimumPasswordAge from which the user is reminded.
        /// </summary>
        public uint RenewPasswordHintTime { get; set; }

        /// <summary>
        /// Days without log-on after which a user is deactivated; 0 never.
        /// </summary>
        public uint ExcludeInactiveUserTime { get; set; }

        public int RenewPassword { get; set; }

        public bool PermitDelete { get; set; }

        /// <summary>
        /// The users whose GroupName is this group.
        /// </summary>
        public IEnumerable<User> Users => this.Parent == null ? Enumerable.Empty<User>() : this.Parent.Users.Where(user => user.GroupName == this.Name);

        public StringItemCollection RightNames
        {
            get { return this.rightNames ?? (this.rightNames = new StringItemCollection()); }
        }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@UserSystem.Groups." + Name;
    }
}
