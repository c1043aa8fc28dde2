using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Utility methods to provide RaldeRen 7 application default folders.
/// </summary>
internal static class AppFolderDefaults
{
    /// <summary>
    /// Gets the debug output directory of the project server.
    /// Only used in development environment.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    /// <returns>The project server directory.</returns>
    public static string GetProjectServerDirectory(string raldeRenRootDirectory)
    {
        // The parameter is ignored; the path comes only from the RuntimeDebugDirectory app
        // setting, so an unset key or a missing folder both yield null.
        var outputDirectory = System.Configuration.ConfigurationManager.AppSettings["RuntimeDebugDirectory"];
        if (!Directory.Exists(outputDirectory))
        {
            // Callers must handle null here, which means no debug build is present rather than an
            // error.
            return null;
        }

        return outputDirectory;
    }

    /// <summary>
    /// Gets the opc ua server directory.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    /// <returns>The opc ua server directory.</returns>
    public static string GetOpcUaServerDirectory(string raldeRenRootDirectory)
    {
        return GetExistingApplicationDir(raldeRenRootDirectory, RaldeRenApplications.OpcUaServer);
    }

    /// <summary>
    /// Gets the web gateway server directory.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    /// <returns>The web gateway server directory.</returns>
    public static string GetWebGatewayServerDirectory(string raldeRenRootDirectory)
    {
        return GetExistingApplicationDir(raldeRenRootDirectory, RaldeRenApplications.WebGateway);
    }

    /// <summary>
    /// Gets the web server directory.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    /// <returns>The web server directory.</returns>
    public static string GetWebServerDirectory(string raldeRenRootDirectory)
    {
        return GetExistingApplicationDir(raldeRenRootDirectory, RaldeRenApplications.WebServer);
    }

    /// <summary>
    /// Gets the server management user interface directory.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    public static string GetServerManagerUIDirectory(string raldeRenRootDirectory)
    {
        // If we are on a non windows system the server manager ui is not present.
        var os = Environment.OSVersion;
        // Only Windows ships this UI, so null on other platforms tells callers to skip it instead
        // of probing a folder.
        if (os.IsCrossPlatform())
        {
            return null;
        }

        return GetExistingApplicationDir(raldeRenRootDirectory, RaldeRenApplications.ServerManagerUi);
    }

    /// <summary>
    /// Gets the web runtime services directory.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    /// <returns>The web runtime services directory.</returns>
    public static string GetWebServicesDirectory(string raldeRenRootDirectory)
    {
        return GetExistingApplicationDir(raldeRenRootDirectory, RaldeRenApplications.WebServices);
    }

    /// <summary>
    /// Gets the syberen root directory.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    public static string GetSybeRenRootDirectory(string raldeRenRootDirectory)
    {
        // Check if SybeRen/ is already appended to root directory
        if (raldeRenRootDirectory.Contains(RaldeRen.Runtime.Shared.DirectoryUtil.FolderNames.SybeRen))
        {
            // Contains matches anywhere in the string, so a root such as a parent folder named
            // with the SybeRen text is also returned unchanged, and the segment is never appended
            // twice.
            return raldeRenRootDirectory;
        }

        return Path.Combine(raldeRenRootDirectory, RaldeRen.Runtime.Shared.DirectoryUtil.FolderNames.SybeRen);
    }

    /// <summary>
    /// Never returns null: falls back to a platform-specific guess even when no folder exists, so
    /// callers must check existence themselves before use.
    /// </summary>
    private static string GetExistingApplicationDir(string installationRootDirectory, RaldeRenApplications app)
    {
        var sybeRenRootDir = GetSybeRenRootDirectory(installationRootDirectory);

        // The subfolder name comes from the FolderNames lookup for the given application.
        var appDir = Path.Combine(sybeRenRootDir, RaldeRen.Runtime.Shared.DirectoryUtil.FolderNames[app]);
        if (Directory.Exists(appDir))
        {
            return appDir;
        }

        // Check for runtime directory
        var os = Environment.OSVersion;
        // On Linux all applications are expected directly in the SybeRen root, so the root itself
        // is the fallback.
        if (os.IsCrossPlatform())
        {
            return sybeRenRootDir;
        }
        else
        {
            // On Windows the fallback is a Runtime subfolder of the application folder, returned
            // without checking that it exists.
            return Path.Combine(appDir, "Runtime");
        }
    }
}
