/*
 * Shows the security system's global settings as a one-row EditorTable and writes edits back. The
 * settings are authorization mode, full user name storage, user management type, domain group
 * choice, and the user name and password policies of securitySystemHelper.NewPdbSecuritySystem.
 * Initialize adds a save-only configuration node to the system root. GetParameterForView builds
 * the columns with defaults, a display configuration and a single row filled from the current
 * settings; SetParameterFromView writes that row back only when the table holds exactly one row.
 * Several values change form on the way: authorization mode becomes 0 or 3, management type
 * becomes an AdminSystem, aging time becomes whole days, and unsigned policy counts become ints.
 */
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.Helper.Configuration
{
  internal class SecurityConfigurationHelper
  {
    #region Constructors ////////////////////////////////////////////////////////////////////////
    internal SecurityConfigurationHelper(SecuritySystemHelper securitySystemHelper)
    {
      this.securitySystemHelper = securitySystemHelper;
    }
    #endregion Constructors

    #region Methods /////////////////////////////////////////////////////////////////////////////
    internal void Initialize(Node viewNodeParent)
    {
      // The node is attached through SystemRoot, with viewNodeParent.Key passed to its
      // constructor, so viewNodeParent must not be null.
      Node configurationNode = new Node(SystemTypes.Security, NodeTypes.SecuritySystemConfiguration, securitySystemHelper.ResTexts.GetText("DefinitionNode.Configuration"), "SecuritySystemConfiguration", viewNodeParent.Key);
      configurationNode.Symbol = "UserConfiguration";
      // Only Save is granted here, unlike the full set of edit functions on the bad-password
      // table.
      configurationNode.Functions = EditFunctions.Save;
      securitySystemHelper.SecuritySystem.SystemRoot.AddSubNode(configurationNode);
    }

    /// <summary>
    /// A fresh table is built from the current settings on each call, so unsaved edits in an
    /// earlier table are not carried over.
    /// </summary>
    internal EditorTable GetParameterForView(Node viewNode)
    {
      EditorTable editorTable = GetEditorTable(viewNode);

      if (editorTable != null)
      {
        editorTable.ParentNode = viewNode;
        // GetEditorTable has already accepted its row; this repeats the step after ParentNode is
        // set and then ends initialization.
        editorTable.AcceptChanges();
        editorTable.EndInit();
      }

      return editorTable;
    }

    internal void SetParameterFromView(Node viewNode, EditorTable editorTable)
    {
      // With zero rows or several rows, nothing is written and the table's changes stay pending;
      // the single row that GetEditorTable creates meets this condition.
      if ((editorTable != null) && (editorTable.Rows.Count == 1))
      {
        WriteInObject(editorTable.Rows[0]);
        editorTable.AcceptChanges();
      }
    }

    private EditorTable GetEditorTable(Node viewNode)
    {
      EditorTable editorTable = new EditorTable();

      editorTable.Configuration = GetConfiguration(viewNode);
      // The property object type is given as a name string, so renaming that type is not caught by
      // the compiler.
      editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SecuritySystemConfigurationNode";
      editorTable.Symbol = "UserConfiguration";
      editorTable.CaptionItems = securitySystemHelper.ResTexts.GetText("Configuration.Caption");

      // CreateNewDataRow overwrites each of the eighteen columns, so these defaults only show in
      // rows it did not fill.
      editorTable.Columns.Add("AuthorizationMode", typeof(int)).DefaultValue = 1;
      editorTable.Columns.Add("StoreFullUserName", typeof(bool)).DefaultValue = false;
      // System holds an AdminSystem as an int, and WriteInObject unboxes it straight to
      // AdminSystem.
      editorTable.Columns.Add("System", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("DCUseAllGroups", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Username_MaximumLength", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Username_MinimumLength", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_MaximumLength", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_MinimumLength", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_AgingTime", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_AgingCount", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_MaximumSubsequentEqualChars", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_MinimumDiffCharsToPriorPW", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_MinimumDifferentChars", typeof(int)).DefaultValue = 0;
      editorTable.Columns.Add("Password_MustContainDigits", typeof(bool)).DefaultValue = false;
      editorTable.Columns.Add("Password_MustContainLetters", typeof(bool)).DefaultValue = false;
      editorTable.Columns.Add("Password_MustContainSpecialCharacters", typeof(bool)).DefaultValue = false;
      editorTable.Columns.Add("Password_MustContainUpperandLowerCase", typeof(bool)).DefaultValue = false;
      editorTable.Columns.Add("Password_UserNameUnequalPassword", typeof(bool)).DefaultValue = false;

      // Exactly one row is created, which is what SetParameterFromView requires.
      CreateNewDataRow(editorTable);
      // Accepting the loaded row marks it unchanged, so only later edits count as changes.
      editorTable.AcceptChanges();
      return editorTable;
    }

    private ConfigurationDictionary GetConfiguration(Node viewNode)
    {
      ConfigurationDictionary configuration = new ConfigurationDictionary(securitySystemHelper.ResTexts);
      ConfigurationEntry configurationEntry;

      configurationEntry = configuration.AddVisibleConfigurationEntry("AuthorizationMode", FieldType.ComboBox, "ConfigurationNode.Parameter.AuthorizationMode");
      // The combo stores 0 or 3, but its labels use the text suffixes 0 and 1: NTLM loads as 0 and
      // shows the first label, and any other mode loads as 3 and shows the second.
      configurationEntry.EnumerationValues.Add(new EnumerationValue(0, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + 0.ToString())));
      configurationEntry.EnumerationValues.Add(new EnumerationValue(3, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.AuthorizationMode.EnumValue." + 1.ToString())));

      configuration.AddVisibleConfigurationEntry("StoreFullUserName", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.StoreFullUserName");
      configuration.AddVisibleConfigurationEntry("System", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.System");

      configurationEntry = configuration.AddVisibleConfigurationEntry("DCUseAllGroups", FieldType.ComboBox, "ConfigurationNode.Parameter.DomainUserAdminstrationCheckUsers");
      // DCUseAllGroups offers 0 and 1, each labeled by the text with the matching suffix.
      for (int enumValue = 0; enumValue < 2; enumValue++)
      {
        configurationEntry.EnumerationValues.Add(new EnumerationValue(enumValue, securitySystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.DomainUserAdminstrationCheckUser.EnumValue." + enumValue.ToString())));
      }

      configuration.AddVisibleConfigurationEntry("Username_MaximumLength", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Username_MaximumLength");
      configuration.AddVisibleConfigurationEntry("Username_MinimumLength", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Username_MinimumLength");
      configuration.AddVisibleConfigurationEntry("Password_MinimumLength", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MinimumLength");
      configuration.AddVisibleConfigurationEntry("Password_MaximumLength", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MaximumLength");
      configuration.AddVisibleConfigurationEntry("Password_AgingTime", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_AgingTime");
      configuration.AddVisibleConfigurationEntry("Password_AgingCount", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_AgingCount");
      configuration.AddVisibleConfigurationEntry("Password_MaximumSubsequentEqualChars", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MaximumSubsequentEqualChars");
      configuration.AddVisibleConfigurationEntry("Password_MinimumDiffCharsToPriorPW", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MinimumDiffCharsToPriorPW");
      configuration.AddVisibleConfigurationEntry("Password_MinimumDifferentChars", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MinimumDifferentChars");
      configuration.AddVisibleConfigurationEntry("Password_MustContainDigits", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MustContainDigits");
      configuration.AddVisibleConfigurationEntry("Password_MustContainLetters", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MustContainLetters");
      configuration.AddVisibleConfigurationEntry("Password_MustContainSpecialCharacters", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MustContainSpecialCharacters");
      configuration.AddVisibleConfigurationEntry("Password_MustContainUpperandLowerCase", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_MustContainUpperandLowerCase");
      configuration.AddVisibleConfigurationEntry("Password_UserNameUnequalPassword", FieldType.IntegerNumeric, "ConfigurationNode.Parameter.Password_UserNameUnequalPassword");

      return configuration;
    }

    private void CreateNewDataRow(EditorTable editorTable)
    {
      System.Data.DataRow dataRow = editorTable.NewRow();

      // The row is added first, taking the column defaults, and each column is then overwritten
      // from the current settings.
      editorTable.Rows.Add(dataRow);

      // Only NTLM maps to 0; every other ServerAuthorization value shows as 3, which WriteInObject
      // saves as Always.
      dataRow["AuthorizationMode"] = (securitySystemHelper.NewPdbSecuritySystem.Config.AuthorizationMode == ServerAuthorization.NTLM) ? 0 : 3;
      dataRow["StoreFullUserName"] = securitySystemHelper.NewPdbSecuritySystem.Config.StoreFullUserName;
      dataRow["System"] = GetAdminSystem(securitySystemHelper.NewPdbSecuritySystem.Config.UserManagementType);
      // The flag is inverted: a primary user group shows as 0, otherwise 1. WriteInObject turns 0
      // into DomainControllerUseProjectGroups false and primary group true, so the pair
      // round-trips.
      dataRow["DCUseAllGroups"] = securitySystemHelper.NewPdbSecuritySystem.Config.DomainControllerUsePrimaryUserGroup ? 0 : 1;

      dataRow["Username_MaximumLength"] = securitySystemHelper.NewPdbSecuritySystem.UserPolicies.MaximumLength;
      dataRow["Username_MinimumLength"] = securitySystemHelper.NewPdbSecuritySystem.UserPolicies.MinimumLength;
      dataRow["Password_MaximumLength"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MaximumLength;
      dataRow["Password_MinimumLength"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumLength;
      // Convert.ToInt32 rounds the day count to the nearest integer with ties to even, so 1.5 days
      // give 2 and 2.5 days also give 2; only whole days come back on save.
      dataRow["Password_AgingTime"] = System.Convert.ToInt32(securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.AgingTime.TotalDays);
      // AgingCount carries MinimumChangeCount.
      dataRow["Password_AgingCount"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumChangeCount;
      dataRow["Password_MaximumSubsequentEqualChars"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MaximumSubsequentEqualChars;
      dataRow["Password_MinimumDiffCharsToPriorPW"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumDiffCharsToPriorPW;
      dataRow["Password_MinimumDifferentChars"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumDifferentChars;
      dataRow["Password_MustContainDigits"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainDigits;
      dataRow["Password_MustContainLetters"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainLetters;
      dataRow["Password_MustContainSpecialCharacters"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainSpecialCharacters;
      dataRow["Password_MustContainUpperandLowerCase"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainUpperAndLowercase;
      dataRow["Password_UserNameUnequalPassword"] = securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.UserNameUnequalPassword;
    }

    private void WriteInObject(System.Data.DataRow dataRow)
    {
      if (dataRow != null)
      {
        // 0 saves NTLM, and any other value, including the column default 1, saves Always.
        securitySystemHelper.NewPdbSecuritySystem.Config.AuthorizationMode = ((int)dataRow["AuthorizationMode"] == 0) ? ServerAuthorization.NTLM : ServerAuthorization.Always;
        securitySystemHelper.NewPdbSecuritySystem.Config.StoreFullUserName = (bool)dataRow["StoreFullUserName"];
        // The int from the System column is unboxed as AdminSystem and mapped to the management
        // type by the reverse overload.
        securitySystemHelper.NewPdbSecuritySystem.Config.UserManagementType = GetAdminSystem((AdminSystem)dataRow["System"]);
        securitySystemHelper.NewPdbSecuritySystem.Config.DomainControllerUseProjectGroups = System.Convert.ToBoolean(dataRow["DCUseAllGroups"]);
        // The primary-group flag is always the inverse of the project-groups flag and is derived
        // from it after that flag is set.
        securitySystemHelper.NewPdbSecuritySystem.Config.DomainControllerUsePrimaryUserGroup = !securitySystemHelper.NewPdbSecuritySystem.Config.DomainControllerUseProjectGroups;
        // A negative entry falls back to the column default 0; Convert.ToUInt64 and ToUInt32 would
        // throw OverflowException for it, aborting the write with earlier fields already applied.
        securitySystemHelper.NewPdbSecuritySystem.UserPolicies.MaximumLength = System.Convert.ToUInt64(System.Math.Max(0, (int)dataRow["Username_MaximumLength"]));
        securitySystemHelper.NewPdbSecuritySystem.UserPolicies.MinimumLength = System.Convert.ToUInt64(System.Math.Max(0, (int)dataRow["Username_MinimumLength"]));
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MaximumLength = System.Convert.ToUInt32(System.Math.Max(0, (int)dataRow["Password_MaximumLength"]));
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumLength = System.Convert.ToUInt32(System.Math.Max(0, (int)dataRow["Password_MinimumLength"]));
        // The day count from the row becomes a TimeSpan of whole days, so 30 gives 30 days; this
        // value is not clamped like the counts around it.
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.AgingTime = System.TimeSpan.FromDays(System.Convert.ToDouble(dataRow["Password_AgingTime"]));
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumChangeCount = System.Convert.ToUInt32(System.Math.Max(0, (int)dataRow["Password_AgingCount"]));
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MaximumSubsequentEqualChars = System.Convert.ToUInt32(System.Math.Max(0, (int)dataRow["Password_MaximumSubsequentEqualChars"]));
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumDiffCharsToPriorPW = System.Convert.ToUInt32(System.Math.Max(0, (int)dataRow["Password_MinimumDiffCharsToPriorPW"]));
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MinimumDifferentChars = System.Convert.ToUInt32(System.Math.Max(0, (int)dataRow["Password_MinimumDifferentChars"]));
        // The boolean columns are typed bool, so these unboxing casts match what CreateNewDataRow
        // stored.
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainDigits = (bool)dataRow["Password_MustContainDigits"];
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainLetters = (bool)dataRow["Password_MustContainLetters"];
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainSpecialCharacters = (bool)dataRow["Password_MustContainSpecialCharacters"];
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.MustContainUpperAndLowercase = (bool)dataRow["Password_MustContainUpperandLowerCase"];
        securitySystemHelper.NewPdbSecuritySystem.PasswordPolicies.UserNameUnequalPassword = (bool)dataRow["Password_UserNameUnequalPassword"];
      }
    }

    /// <summary>
    /// Unknown management types fall back to RaldeRen.
    /// </summary>
    private AdminSystem GetAdminSystem(UserManagementType usermanagementType)
    {
      // The three known types map one-to-one onto AdminSystem, and the overload below maps them
      // back, so these three survive a load and save unchanged.
      AdminSystem adminSystem = AdminSystem.RaldeRen;

      switch (usermanagementType)
      {
        case UserManagementType.RaldeRenDatabaseAdministration:
          adminSystem = AdminSystem.RaldeRen;
          break;
        case UserManagementType.WindowsDomainAdministration:
          adminSystem = AdminSystem.Domain;
          break;
        case UserManagementType.Undefined:
          adminSystem = AdminSystem.Undefined;
          break;
      }

      return adminSystem;
    }

    /// <summary>
    /// Unknown AdminSystem values fall back to RaldeRen database administration.
    /// </summary>
    private UserManagementType GetAdminSystem(AdminSystem adminSystem)
    {
      // Mirrors the overload above for the three known values; for example, Domain read from the
      // System column saves as WindowsDomainAdministration.
      UserManagementType userManagementType = UserManagementType.RaldeRenDatabaseAdministration;

      switch (adminSystem)
      {
        case AdminSystem.RaldeRen:
          userManagementType = UserManagementType.RaldeRenDatabaseAdministration;
          break;
        case AdminSystem.Domain:
          userManagementType = UserManagementType.WindowsDomainAdministration;
          break;
        case AdminSystem.Undefined:
          userManagementType = UserManagementType.Undefined;
          break;
      }

      return userManagementType;
    }
    #endregion Methods

    #region Fields //////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Gives access to the localized texts, the system root and NewPdbSecuritySystem, and both
    /// loading and saving go through it.
    /// </summary>
    private SecuritySystemHelper securitySystemHelper;
    private UserManagerConfig defaultUserManagerConfig = new UserManagerConfig();
    private UserPolicies defaultUserPolicies = new UserPolicies();
    private PasswordPolicies defaultPasswordPolicies = new PasswordPolicies();
    #endregion Fields
  }
}
