/*
 * Holds the wizard's per-user settings through ApplicationSettingsBase. Each property reads and
 * writes the base indexer under its own name, so the property name is the storage key, and
 * renaming one leaves values saved under the old key unread. All access goes through the one
 * Default instance, marked by Synchronized so its indexer locks across threads. Values start from
 * the DefaultSettingValue strings, which the base converts to each property's type. Set values
 * persist only after Save, inherited from ApplicationSettingsBase, is called.
 */
using System.Configuration;

namespace EASY.UI.Wizard.ProjectService.Properties
{
    /// <summary>
    /// The wizard's user settings (the settings the project service reads and keeps between runs).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks the instance so that indexer access takes a lock. It is declared to
        /// return SettingsBase, hence the cast back.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Default is created once by the static initializer, so every caller shares it and a value
        /// set anywhere is seen by all callers.
        /// </summary>
        public static Settings Default => defaultInstance;

        /// <summary>
        /// UserScopedSetting keeps one value per user profile. The getter unboxes the indexer's
        /// object, which holds a bool because the base converts the default text "False" to the
        /// property type.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ActivateLogger
        {
            get => (bool)this[nameof(ActivateLogger)];
            set => this[nameof(ActivateLogger)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("EASYUIDesigner")]
        public string NameSpace
        {
            get => (string)this[nameof(NameSpace)];
            set => this[nameof(NameSpace)] = value;
        }

        /// <summary>
        /// SelectedVersion and the template IDs below are plain strings. This class does not check
        /// them against any list, so whatever was saved comes back unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SelectedVersion
        {
            get => (string)this[nameof(SelectedVersion)];
            set => this[nameof(SelectedVersion)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SolutionTemplateID
        {
            get => (string)this[nameof(SolutionTemplateID)];
            set => this[nameof(SolutionTemplateID)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProjectTemplateID
        {
            get => (string)this[nameof(ProjectTemplateID)];
            set => this[nameof(ProjectTemplateID)] = value;
        }

        /// <summary>
        /// The Create and Open settings below only store names and paths as strings. No validation
        /// of them happens in this class.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CreateSolutionPath
        {
            get => (string)this[nameof(CreateSolutionPath)];
            set => this[nameof(CreateSolutionPath)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CreateSolutionName
        {
            get => (string)this[nameof(CreateSolutionName)];
            set => this[nameof(CreateSolutionName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CreateProjectPath
        {
            get => (string)this[nameof(CreateProjectPath)];
            set => this[nameof(CreateProjectPath)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CreateProjectName
        {
            get => (string)this[nameof(CreateProjectName)];
            set => this[nameof(CreateProjectName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AddExistingProjectFullName
        {
            get => (string)this[nameof(AddExistingProjectFullName)];
            set => this[nameof(AddExistingProjectFullName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OpenSolutionFullName
        {
            get => (string)this[nameof(OpenSolutionFullName)];
            set => this[nameof(OpenSolutionFullName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ServerProjectName
        {
            get => (string)this[nameof(ServerProjectName)];
            set => this[nameof(ServerProjectName)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ServerComputerName
        {
            get => (string)this[nameof(ServerComputerName)];
            set => this[nameof(ServerComputerName)] = value;
        }

        /// <summary>
        /// The default text "1" becomes the int 1, so ProjectsCount starts at one until it is set.
        /// The (int) cast unboxes the stored value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int ProjectsCount
        {
            get => (int)this[nameof(ProjectsCount)];
            set => this[nameof(ProjectsCount)] = value;
        }

        /// <summary>
        /// Starts at 100, converted from its default string the same way as ProjectsCount.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ProcessDataCount
        {
            get => (int)this[nameof(ProcessDataCount)];
            set => this[nameof(ProcessDataCount)] = value;
        }

        /// <summary>
        /// Starts false, converted from the text "False" like ActivateLogger.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsTextRefIDSeparatedByComPath
        {
            get => (bool)this[nameof(IsTextRefIDSeparatedByComPath)];
            set => this[nameof(IsTextRefIDSeparatedByComPath)] = value;
        }

        /// <summary>
        /// The folder the mock files (LANROVEL.*) are copied from into a new solution; empty means
        /// &lt;common application data&gt;/Lanrovel/LanrovelFiles of this machine.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MocFilesFolder
        {
            get => (string)this[nameof(MocFilesFolder)];
            set => this[nameof(MocFilesFolder)] = value;
        }
    }
}
