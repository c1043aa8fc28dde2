namespace Lanrovel.Setup.Frame.Contracts
{
    using System.Collections.Generic;

    /// <summary>
    /// Severity of a setup log message.
    /// </summary>
    public enum LogLevelType
    {
        Info,
        Success,
        Warning,
        Error,
        Fatal
    }

    /// <summary>
    /// State of the setup controller.
    /// </summary>
    public enum ControllerState
    {
        Initializing,
        Ready,
        Busy,
        Done
    }

    /// <summary>
    /// Installation state of a setup package on this machine.
    /// </summary>
    public enum PackageStateType
    {
        Unknown,
        Absent,
        Present
    }

    /// <summary>
    /// What setup is asked to do with a package.
    /// </summary>
    public enum RequestStateType
    {
        None,
        Install,
        Repair,
        Uninstall
    }

    /// <summary>
    /// What setup is asked to do with a feature of a package.
    /// </summary>
    public enum FeatureStateType
    {
        None,
        Install,
        Uninstall
    }

    /// <summary>
    /// A plug-in of the setup frame; the frame calls its steps in order of <see cref="Priority"/>.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }

        int Priority { get; }

        void OnStep1PreInitialize(ISetupConfig config);

        void OnStep2Initialized(ISetupConfig config);

        void OnStep3LicenseChange(ISetupConfig config);

        void OnStep4PlanningComplete(ISetupConfig config);

        void OnStep5StartInstall(ISetupConfig config);

        void OnStep6InstallationDone(ISetupConfig config, bool success);

        void OnStep7HiddenRemoval(ISetupConfig config);
    }

    /// <summary>
    /// What the setup frame hands to its plug-ins.
    /// </summary>
    public interface ISetupConfig
    {
        ISetupContent Content { get; }

        void LogMsg(IPlugin plugin, string message, LogLevelType level, params object[] args);
    }

    /// <summary>
    /// The content of a setup: its titles and packages.
    /// </summary>
    public interface ISetupContent
    {
        string SetupApplicationTitle { get; }

        string SetupShortTitle { get; }

        IEnumerable<ISetupPackage> Packages { get; }
    }

    /// <summary>
    /// A package of a setup.
    /// </summary>
    public interface ISetupPackage
    {
        PackageStateType CurrentState { get; }

        RequestStateType RequestedState { get; set; }

        IEnumerable<ISetupFeature> Features { get; }
    }

    /// <summary>
    /// A feature of a setup package.
    /// </summary>
    public interface ISetupFeature
    {
        FeatureStateType RequestedState { get; set; }
    }

    /// <summary>
    /// The texts and links of a setup.
    /// </summary>
    public interface ISetupMessages
    {
        string ProductTitle { get; }

        string LicenseAgreementUrl { get; }

        string LicenseTerms { get; }

        string ContractsUrl { get; }

        string PrivacyLinkUrl { get; }

        string ImprintUrl { get; }
    }

    /// <summary>
    /// Drives the setup engine for the frame's pages.
    /// </summary>
    public interface ISetupController
    {
        ControllerState State { get; }

        ISetupMessages Messages { get; }

        ISetupContent Content { get; }

        bool IsRebootApproved { get; }

        void Log(string message, LogLevelType level);

        void SetLicenseTermsAccepted(bool accepted);

        void InstallNow();

        void ApproveReboot(bool approved);
    }

    /// <summary>
    /// A version as shown to the user.
    /// </summary>
    public class DisplayVersion
    {
        public DisplayVersion(string middle)
        {
            this.Middle = middle;
        }

        /// <summary>
        /// Gets the version in its middle length form, for example "2.4.5".
        /// </summary>
        public string Middle { get; }
    }

    /// <summary>
    /// Gives the display version of a setup.
    /// </summary>
    public interface IVersionHelper
    {
        DisplayVersion GetDisplayVersion(ISetupController controller);
    }
}
