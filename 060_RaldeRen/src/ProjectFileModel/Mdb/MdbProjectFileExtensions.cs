using System;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Versioning;
using System.Threading.Tasks;

using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectFileModel.Mdb;

/// <summary>
///     Provides methods for the aquisition of project informations from ralderen mdb projects.
/// </summary>
public static class MdbProjectFileExtensions
{
    /// <summary>
    /// Bit flags of the config/vwemanager entry; 0b1000 is not read.
    /// </summary>
    private const int VarDialogDisabled = 0b01;
    private const int ExitDisabled = 0b010;

    private const int ConfigDisabled = 0b0100;

    private const int OpcUaEnabled = 0b10000;

    /// <summary>
    ///     Gets the mdb project file info.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    [SupportedOSPlatform("windows")]
    internal static ProjectFileInfo GetMdbProjectFileInfo(this FileInfo projectFile)
    {
        if (Environment.OSVersion.IsCrossPlatform())
        {
            throw new NotSupportedException($@"Standard Server ProjectFiles are not supported on '{Environment.OSVersion.Platform}'");
        }

        using var dbConnection = projectFile.OpenNewDbConnection();
        return new ProjectFileInfo
        {
            ProjectName = projectFile.GetSimpleName(),
            Directory = projectFile.DirectoryName,
            Type = ProjectFileType.Mdb,
            ProjectType = dbConnection.GetGlobalValue("ProjectType"),
            RaldeRenVersion = dbConnection.GetGlobalValue("MelveLorVersion"),
            UIType = dbConnection.GetGlobalValue("UIType"),
            DesignerType = dbConnection.GetGlobalValue("DesignerType"),
            RuntimeHandling = dbConnection.GetRuntimeHandling(),
            DBVersion = dbConnection.GetDBVersion(),
            RunSingleAsClientServer = dbConnection.GetIntValue("ClientConfig", "RunSingleAsClientServer").GetValueOrDefault() != 0
        };
    }

    public static string OleDbProviderName
    {
        get
        {
            // A 64-bit process uses the ACE provider; the Jet 4.0 provider is only available to
            // 32-bit processes.
            return Environment.Is64BitProcess ? "Microsoft.ACE.OLEDB.12.0" : "Microsoft.Jet.OLEDB.4.0";
        }
    }

    /// <summary>
    ///     Opens a new database connection to the specified mdb project file.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    [SupportedOSPlatform("windows")]
    public static OleDbConnection OpenNewDbConnection(this FileInfo projectFile)
    {
        if (Environment.OSVersion.IsCrossPlatform())
        {
            throw new NotSupportedException($@"Standard Server ProjectFiles are not supported on '{Environment.OSVersion.Platform}'");
        }

        if (!projectFile.Exists)
        {
            throw new FileNotFoundException($"File '{projectFile.FullName}' does not exist");
        }

        OleDbConnection connection = new OleDbConnection($"Provider={OleDbProviderName};Data source={projectFile.FullName}");
        // The caller owns the opened connection and must dispose it.
        connection.Open();

        return connection;
    }

    /// <summary>
    ///     Opens a new database connection to the specified mdb project file.
    /// </summary>
    /// <param name="projectFile">The project file.</param>
    [SupportedOSPlatform("windows")]
    public static async Task<OleDbConnection> CreateDbConnectionOpenAsync(this FileInfo projectFile)
    {
        if (!projectFile.Exists)
        {
            throw new FileNotFoundException($"File '{projectFile.FullName}' does not exist");
        }

        if (Environment.OSVersion.IsCrossPlatform())
        {
            throw new NotSupportedException($@"Standard Server ProjectFiles are not supported on '{Environment.OSVersion.Platform}'");
        }

        // This variant opens the database read-only, unlike OpenNewDbConnection.
        OleDbConnection connection = new OleDbConnection($"Provider={OleDbProviderName};Data source={projectFile.FullName};Mode=Read");
        await connection.OpenAsync().ConfigureAwait(false);
        return connection;
    }

    /// <summary>
    /// Gets the enum value.
    /// </summary>
    /// <param name="oleDbConnection"> The ole DB connection. </param>
    /// <param name="sectionName"> Name of the section. </param>
    /// <param name="entryName"> Name of the entry. </param>
    /// <typeparam name="T">The type of the <see cref="Enum" />.</typeparam>
    /// <returns></returns>
    [SupportedOSPlatform("windows")]
    public static T? GetEnumValue<T>(this OleDbConnection oleDbConnection, string sectionName, string entryName)
        where T : struct
    {
        string? result = oleDbConnection.GetValue(sectionName, entryName);
        if (result == null)
        {
            return null;
        }

        // Numeric text is cast straight to T without checking that T is an enum or that the value
        // is defined.
        if (int.TryParse(result, out int intResult))
        {
            return (T)(object)intResult;
        }

        if (Enum.TryParse(result, out T enumResult))
        {
            return enumResult;
        }

        return null;
    }

    /// <summary>
    ///     Gets the int value.
    /// </summary>
    /// <param name="oleDbConnection"> The ole DB connection. </param>
    /// <param name="sectionName"> Name of the section. </param>
    /// <param name="entryName"> Name of the entry. </param>
    [SupportedOSPlatform("windows")]
    public static int? GetIntValue(this OleDbConnection oleDbConnection, string sectionName, string entryName)
    {
        string? result = oleDbConnection.GetValue(sectionName, entryName);
        if (result == null)
        {
            return null;
        }

        if (int.TryParse(result, out int intResult))
        {
            return intResult;
        }
        return null;
    }

    /// <summary>
    ///     Gets the value.
    /// </summary>
    /// <param name="oleDbConnection"> The ole DB connection. </param>
    /// <param name="sectionName"> Name of the section. </param>
    /// <param name="entryName"> Name of the entry. </param>
    /// <param name="defaultValue"> The default value. </param>
    [SupportedOSPlatform("windows")]
    public static string? GetValue(this OleDbConnection oleDbConnection, string sectionName, string entryName,
                                  string? defaultValue = null)
    {
        var result = defaultValue;
        // Placeholders are positional in OleDb, so section must be added before entry; the
        // parameter names are not matched.
        using var command = new OleDbCommand(
                           "SELECT [TcfgSystem.Value] FROM TcfgSystem WHERE " +
                           "[TcfgSystem.Section]=? AND " +
                           "[TcfgSystem.Entry]=?", oleDbConnection);
        command.Parameters.AddWithValue("@section", (object?)sectionName ?? string.Empty);
        command.Parameters.AddWithValue("@entry", (object?)entryName ?? string.Empty);
        using var reader = command.ExecuteReader();
        if (reader?.HasRows == true)
        {
            // Only the first matching row is used; with no row the default value is returned.
            foreach (DbDataRecord record in reader)
            {
                // GetString throws if the stored value is not a string, e.g. DBNull.
                result = record.GetString(record.GetOrdinal("TcfgSystem.Value"));
                break;
            }
        }

        return result;
    }

    /// <summary>
    ///     Gets the global value.
    /// </summary>
    /// <param name="oleDbConnection"> The ole DB connection. </param>
    /// <param name="entryName"> Name of the entry. </param>
    /// <param name="defaultValue"> The default value. </param>
    [SupportedOSPlatform("windows")]
    public static string? GetGlobalValue(this OleDbConnection oleDbConnection, string entryName, string? defaultValue = null)
    {
        return oleDbConnection.GetValue("Global", entryName, defaultValue);
    }

    /// <summary>
    /// Gets the db version.
    /// </summary>
    /// <param name="oleDbConnection">The ole DB connection.</param>
    [SupportedOSPlatform("windows")]
    public static Version GetDBVersion(this OleDbConnection oleDbConnection)
    {
        string? dbVersion = oleDbConnection.GetGlobalValue("DBVersion");
        if (!string.IsNullOrEmpty(dbVersion) && Version.TryParse(dbVersion, out var result))
        {
            return result;
        }

        return new Version();
    }

    /// <summary>
    /// Gets the server manager runtime handling.
    /// </summary>
    /// <param name="oleDbConnection"> The ole DB connection. </param>
    [SupportedOSPlatform("windows")]
    public static RemServerManagerRuntimeHandling GetRuntimeHandling(this OleDbConnection oleDbConnection)
    {
        // The section is "config", entry "vwemanager"; the value is a bit mask, e.g. 0b10110 gives
        // StopDisabled, ConfigurationDisabled and OpcUaVisible.
        int? result = oleDbConnection.GetIntValue("config", "vwemanager");

        // The VwEManager section entry is not available for old projects
        if (!result.HasValue)
        {
            return RemServerManagerRuntimeHandling.Default;
        }

        RemServerManagerRuntimeHandling final = RemServerManagerRuntimeHandling.Default;

        if ((result.Value & ConfigDisabled) == ConfigDisabled)
        {
            final |= RemServerManagerRuntimeHandling.ConfigurationDisabled;
        }

        if ((result.Value & ExitDisabled) == ExitDisabled)
        {
            final |= RemServerManagerRuntimeHandling.StopDisabled;
        }

        if ((result.Value & ConfigDisabled) == ConfigDisabled)
        {
            final |= RemServerManagerRuntimeHandling.ConfigurationDisabled;
        }

        if ((result.Value & OpcUaEnabled) == OpcUaEnabled)
        {
            final |= RemServerManagerRuntimeHandling.OpcUaVisible;
        }

        return final;
    }
}
