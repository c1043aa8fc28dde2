namespace EASY.UI.Designer.Interfaces
{
    using Catel.Services;

    /// <summary>
    /// The start-up work behind the splash window: temp folder, system manager, packages, licence, IDE.
    /// </summary>
    public interface IEASYUISplashWindowModel
    {
        /// <summary>
        /// Deletes the designer's temp folder under ProgramData; true when it is gone.
        /// </summary>
        bool DeleteProgramDataTempFolder();

        void InitSystemManager(string directory);

        /// <summary>
        /// Checks and installs the packages; the text shown as status.
        /// </summary>
        string CheckPackageManager();

        /// <summary>
        /// Checks the installed licence; the licence message, and whether a licence was found.
        /// </summary>
        string CheckLicense(out bool hasLicense, ILanguageService languageService);

        /// <summary>
        /// Starts the IDE with the project (none when empty, the wizard's project when null); true when it started.
        /// </summary>
        bool StartIDE(string projectFile = null);
    }
}
