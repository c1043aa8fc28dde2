/*
 * Holds the designer's start-up switches as user-scoped application settings, with one shared
 * synchronized instance reached through Default. Each property reads and writes the settings
 * indexer under its own name. When no stored value exists, the string in DefaultSettingValue is
 * converted to the property's type. The class is internal, so only this assembly and Net48.Tests
 * can use it.
 */
using System.Configuration;

namespace EASY.UI.Designer.Properties
{
    /// <summary>
    /// The designer's start-up settings (splash window, wizard, licence check).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance for use from several threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// User scope lets each user change and save the value; the indexer returns object, so the
        /// getter casts it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ForceToTop
        {
            // nameof keeps the key equal to the property name, so renaming the property makes a
            // new setting.
            get => (bool)this[nameof(ForceToTop)];
            set => this[nameof(ForceToTop)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SingleInstance
        {
            get => (bool)this[nameof(SingleInstance)];
            set => this[nameof(SingleInstance)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowWizard
        {
            get => (bool)this[nameof(ShowWizard)];
            set => this[nameof(ShowWizard)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CloseProjectConfiguratorAfterStartingIDE
        {
            get => (bool)this[nameof(CloseProjectConfiguratorAfterStartingIDE)];
            set => this[nameof(CloseProjectConfiguratorAfterStartingIDE)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UsePackageManager
        {
            get => (bool)this[nameof(UsePackageManager)];
            set => this[nameof(UsePackageManager)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool InitSystemManager
        {
            get => (bool)this[nameof(InitSystemManager)];
            set => this[nameof(InitSystemManager)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CheckLicense
        {
            get => (bool)this[nameof(CheckLicense)];
            set => this[nameof(CheckLicense)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsDemoModeAllowed
        {
            get => (bool)this[nameof(IsDemoModeAllowed)];
            set => this[nameof(IsDemoModeAllowed)] = value;
        }

        /// <summary>
        /// With ForceToTop, the only boolean here that defaults to False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsInternalTest
        {
            get => (bool)this[nameof(IsInternalTest)];
            set => this[nameof(IsInternalTest)] = value;
        }

        /// <summary>
        /// The only text setting; the others are booleans.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string InternalTestDescription
        {
            get => (string)this[nameof(InternalTestDescription)];
            set => this[nameof(InternalTestDescription)] = value;
        }
    }
}
