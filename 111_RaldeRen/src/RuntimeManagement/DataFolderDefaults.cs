using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Utility methods to provide RaldeRen 7 auxiliary folders.
/// </summary>
internal static class DataFolderDefaults
{
    /// <summary>
    /// Gets the directory that contains global data of an RaldeRen installation.
    /// Default location is common app data/TORREREL GmbH/SybeRen/Runtime.
    /// </summary>
    /// <param name="raldeRenRootDirectory">The ralderen root directory.</param>
    public static string GetCommonDataDirectory(string raldeRenRootDirectory)
    {
        string commonAppDataDir;
        try
        {
            commonAppDataDir = Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData
            );
        }
        catch (PlatformNotSupportedException)
        {
            // Without a common application data folder, data is kept under the installation root
            // instead.
            return Path.Combine(raldeRenRootDirectory, "data");
        }

        var os = Environment.OSVersion;
        if (os.IsCrossPlatform())
        {
            // Cross-platform layout drops the company folder and uses "data" where Windows uses
            // "Runtime".
            return Path.Combine(commonAppDataDir, RaldeRen.Runtime.Shared.DirectoryUtil.FolderNames.SybeRen, "data");
        }

        return Path.Combine(
            commonAppDataDir,
            "TORREREL GmbH",
            RaldeRen.Runtime.Shared.DirectoryUtil.FolderNames.SybeRen,
            "Runtime"
        );
    }

    /// <summary>
    /// Gets the directory that contains the certificate store of an RaldeRen installation.
    /// Default location is the data directory.
    /// </summary>
    /// <param name="commonDataDirectory">The data directory.</param>
    public static string GetCertificateStoreDirectory(string commonDataDirectory)
    {
        // On Linux we use a certificate structure that is compatible with the webserver.
        var os = Environment.OSVersion;
        if (os.IsCrossPlatform())
        {
            // Goes up one level from the data folder, so cert, log and license sit beside data as
            // siblings on Linux.
            return Path.Combine(commonDataDirectory, "..", "cert");
        }

        // On Windows certificates share the data folder itself.
        return commonDataDirectory;
    }

    /// <summary>
    /// Gets the directory that contains logs of an RaldeRen installation.
    /// Default location is [data directory]/Logs.
    /// </summary>
    /// <param name="commonDataDirectory">The data directory.</param>
    public static string GetCommonLoggingDirectory(string commonDataDirectory)
    {
        var os = Environment.OSVersion;
        if (os.IsCrossPlatform())
        {
            return Path.Combine(commonDataDirectory, "..", "log");
        }

        return Path.Combine(commonDataDirectory, "Logs");
    }

    /// <summary>
    /// Gets the directory that contains license file of an RaldeRen installation.
    /// Default location is [common program files (x86)]/TORREREL GmbH/License.
    /// </summary>
    /// <param name="commonDataDirectory">The data directory.</param>
    public static string GetLicenseDirectory(string commonDataDirectory)
    {
        var os = Environment.OSVersion;
        if (os.IsCrossPlatform())
        {
            return Path.Combine(commonDataDirectory, "..", "license");
        }

        // The Windows license folder does not depend on the data folder; it always sits under
        // common program files (x86).
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), "TORREREL GmbH", "License");
    }
}
