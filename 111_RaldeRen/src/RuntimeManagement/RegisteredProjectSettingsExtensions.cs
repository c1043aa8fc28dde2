/*
 * Maps project registrations between the settings, registry-backed and remote shapes, and reads
 * and writes their properties under a project's registry key. Loading goes through
 * TryGetProjectRegistration, which opens the key, fills a new ProjectRegistration via
 * LoadProperties and turns exceptions into trace output. GetValidProjectRegistrations builds on it
 * to enumerate non-group projects. Saving writes each property, mostly naming values after the
 * property itself through expression helpers, then clears the dirty flag. The registry methods are
 * Windows-only.
 */
namespace RaldeRen.RuntimeManagement;

using System.Linq.Expressions;
using System.Runtime.Versioning;
using RaldeRen.Diagnostics;
using RaldeRen.IniFile;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;

/// <summary>Extension class for <see cref="RegisteredProjectSettings"/></summary>
public static partial class RegisteredProjectSettingsExtensions
{
    /// <summary>
    /// All three key builders accept null and pass null name and version parts on to
    /// RegisteredProjectSettings.CreateKey, so file info, registrations and remote registrations
    /// share one key format.
    /// </summary>
    internal static string CreateKey(this ProjectFileInfo? projectFileInfo)
    {
        return RegisteredProjectSettings.CreateKey(projectFileInfo?.ProjectName, projectFileInfo?.RaldeRenVersion);
    }

    internal static string CreateKey(this ProjectRegistration? projectRegistration)
    {
        return RegisteredProjectSettings.CreateKey(projectRegistration?.ProjectName, projectRegistration?.RuntimeVersion);
    }

    internal static string CreateKey(this RemProjectRegistration? projectRegistration)
    {
        return RegisteredProjectSettings.CreateKey(projectRegistration?.ProjectName, projectRegistration?.RuntimeVersion);
    }

    /// <summary>
    /// RunSingleAsClientServer becomes null when the settings report no value, so an unset option
    /// is not turned into false; ProjectType is copied as its string form.
    /// </summary>
    public static ProjectRegistration ToProjectRegistration(this RegisteredProjectSettings projectSettings)
    {
        return new ProjectRegistration
        {
            ProjectDirectory = projectSettings.ProjectDirectory,
            AutostartEnabled = projectSettings.AutostartEnabled,
            LoadAs = projectSettings.LoadAs,
            RunSingleAsClientServer = projectSettings.RunSingleAsClientServerHasValue ? projectSettings.RunSingleAsClientServer : null,
            ShutdownMode = projectSettings.ShutdownMode,
            ProjectName = projectSettings.ProjectName,
            RuntimeVersion = projectSettings.RuntimeVersion,
            ExecutablePath = projectSettings.ExecutablePath,
            HttpPort = projectSettings.HttpPort,
            FileType = projectSettings.FileType,
            ProjectType = projectSettings.ProjectType.ToString(),
            UIType = projectSettings.UserInterfaceType,
            DesignerType = projectSettings.DesignerType
        };
    }

    public static ProjectRegistration ToProjectRegistration(this RemProjectRegistration projectRegistration)
    {
        return new ProjectRegistration
        {
            AutostartEnabled = projectRegistration.AutostartEnabled,
            RuntimeVersion = projectRegistration.RuntimeVersion,
            ProjectDirectory = projectRegistration.ProjectDirectory,
            ExecutablePath = projectRegistration.ExecutablePath,
            HttpPort = projectRegistration.HttpPort,
            LoadAs = projectRegistration.LoadAs,
            ProjectName = projectRegistration.ProjectName,
            RunSingleAsClientServer = projectRegistration.RunSingleAsClientServer,
            ShutdownMode = projectRegistration.ShutdownMode,
            UIType = projectRegistration.UserInterfaceType,
            ProjectType = projectRegistration.ProjectType
        };
    }

    public static ProjectRegistrationChangeCause ToProjectRegistrationChangeCause(
        this RegisterProjectSuccess registerProjectSuccess)
    {
        // Every success value that leaves the project registered, from AlreadyRegistered to
        // ProjectRestartRequired, counts as Changed; a value outside the listed ones throws
        // ArgumentOutOfRangeException.
        return registerProjectSuccess switch
        {
            RegisterProjectSuccess.Succeeded => ProjectRegistrationChangeCause.Added,
            RegisterProjectSuccess.AlreadyRegistered or RegisterProjectSuccess.RegistrationChanged or RegisterProjectSuccess.Unchanged_PreferdValuesNotChanged or RegisterProjectSuccess.Overwritten or RegisterProjectSuccess.ProjectRestartRequired => ProjectRegistrationChangeCause.Changed,
            RegisterProjectSuccess.Unregistered => ProjectRegistrationChangeCause.Removed,
            _ => throw new ArgumentOutOfRangeException(nameof(registerProjectSuccess), registerProjectSuccess, null)
        };
    }

    [SupportedOSPlatform("Windows")]
    internal static void SaveProperties(this RegisteredProjectSettings projectRegistration, Microsoft.Win32.RegistryKey? projectListKey)
    {
        // A null key is a no-op, so callers can pass the result of a key lookup that found
        // nothing.
        if (projectListKey == null)
        {
            return;
        }

        ServerProjectManager.TraceSource.WriteLine(
            DebugTraceLevel.Debug,
            RuntimeManagementTraceGroups.RegistryAccess,
            $"Saving properties of project '{projectRegistration.ProjectName}' to registry..");

        // The first four values use explicit names. The expression-based calls below take the name
        // from the property, so AutostartEnabled is stored under "AutostartEnabled", matching what
        // LoadProperties reads.
        SetRegistryValue(projectListKey, "Path", projectRegistration.ProjectDirectory);
        SetRegistryValue(projectListKey, "DesignerType", projectRegistration.DesignerType);
        SetRegistryValue(projectListKey, "ProjectType", projectRegistration.ProjectType);
        SetRegistryValue(projectListKey, "UIType", projectRegistration.UserInterfaceType);
        SetRegistryValue(projectListKey, () => projectRegistration.AutostartEnabled);
        // ShutdownMode, RunSingleAsClientServer and HttpPort go through the set-or-remove variant,
        // which hands the value to the name-based SetOrRemoveRegistryValue overload.
        SetOrRemoveRegistryValue(projectListKey, () => projectRegistration.ShutdownMode);
        SetOrRemoveRegistryValue(projectListKey, () => projectRegistration.RunSingleAsClientServer);
        SetOrRemoveRegistryValue(projectListKey, () => projectRegistration.HttpPort);
        SetRegistryValue(projectListKey, () => projectRegistration.ExecutablePath);
        SetRegistryValue(projectListKey, () => projectRegistration.FileType);
        SetRegistryValue(projectListKey, () => projectRegistration.LoadAs);
        // The dirty flag is cleared only after every write; if any write throws, the exception
        // leaves the flag set.
        projectRegistration.ClearDirtyFlag();
    }

    [SupportedOSPlatform("Windows")]
    internal static void LoadProperties(this ProjectRegistration projectRegistration, Microsoft.Win32.RegistryKey? projectListKey)
    {
        if (projectListKey == null)
        {
            return;
        }

        ServerProjectManager.TraceSource.WriteLine(
            DebugTraceLevel.Debug,
            RuntimeManagementTraceGroups.RegistryAccess,
            $"Loading properties of project '{projectRegistration.ProjectName}' from registry..");

        // String values are read without a fallback. Most other properties pass their current
        // value as the default, so a missing registry value keeps what the object already holds.
        projectRegistration.ProjectDirectory = projectListKey.GetStringValue("Path");
        projectRegistration.DesignerType = projectListKey.GetStringValue("DesignerType");
        projectRegistration.ProjectType = projectListKey.GetStringValue("ProjectType");
        projectRegistration.UIType = projectListKey.GetStringValue("UIType");
        projectRegistration.AutostartEnabled = projectListKey.GetBoolValue("AutostartEnabled", projectRegistration.AutostartEnabled);
        projectRegistration.ShutdownMode = projectListKey.GetEnumValue("ShutdownMode", projectRegistration.ShutdownMode);
        // LoadAs is the exception: it falls back to DependsOnProject rather than to the object's
        // current value.
        projectRegistration.LoadAs = projectListKey.GetEnumValue("LoadAs", RemLoadServerRuntime.DependsOnProject);

        // RunSingleAsClientServer is assigned only when the registry yields a value; otherwise the
        // property is left untouched.
        if (projectListKey.TryGetRunSingleAsClientServer(out bool runAsClientServer))
        {
            projectRegistration.RunSingleAsClientServer = runAsClientServer;
        }

        // HttpPort keeps its current value unless an integer can be read from HttpPort.
        projectRegistration.HttpPort = projectListKey.TryGetIntValue("HttpPort", out int httpPort) ? httpPort : projectRegistration.HttpPort;
        projectRegistration.ExecutablePath = projectListKey.GetStringValue("ExecutablePath", projectRegistration.ExecutablePath);
        projectRegistration.FileType = projectListKey.GetEnumValue("FileType", projectRegistration.FileType);
    }

    [SupportedOSPlatform("Windows")]
    public static IEnumerable<ProjectRegistration> GetValidProjectRegistrations(
        this TorrerelRegistryKeys torrerelRegistryKeys,
        string[] projectNames)
    {
        // Lazily yields one registration for each project name that loads successfully and is not
        // a group project. Names that fail to load are skipped, and the failure is traced inside
        // TryGetProjectRegistration.
        foreach (string projectName in projectNames)
        {
            if (torrerelRegistryKeys.TryGetProjectRegistration(projectName, out ProjectRegistration? projectRegistration))
            {
                if (projectRegistration.ProjectType != RegisteredProjectSettings.GroupProjectTypeName)
                {
                    yield return projectRegistration;
                }
            }
        }
    }

    [SupportedOSPlatform("Windows")]
    public static bool TryGetProjectRegistration(
        this TorrerelRegistryKeys torrerelRegistryKeys,
        string projectName,
        out ProjectRegistration projectRegistration)
    {
        // On any failure the out value stays null while the method returns false, so callers must
        // check the result before using it.
        projectRegistration = null!;

        // Exceptions from opening or loading are logged at levels chosen by kind.
        // NotSupportedException and FileNotFoundException go to debug, and anything else goes to
        // error with its full text. None escape the method.
        try
        {
            using Microsoft.Win32.RegistryKey? key = torrerelRegistryKeys.GetProjectKey(projectName);

            if (key != null)
            {
                projectRegistration = new ProjectRegistration
                {
                    ProjectName = projectName,
                    RuntimeVersion = torrerelRegistryKeys.ProductVersion
                };

                projectRegistration.LoadProperties(key);
                return true;
            }
        }
        catch (NotSupportedException)
        {
            ServerProjectManager.TraceSource.WriteLine(
                DebugTraceLevel.Debug,
                RuntimeManagementTraceGroups.ProjectConfiguration,
                "Add project information from registry only - Project '{0}'({1})",
                projectName,
                torrerelRegistryKeys.ProductVersion);
        }
        catch (InvalidDataException exception)
        {
            // Could not load configuration file..
            ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeManagementTraceGroups.ProjectConfiguration, exception.Message);
        }
        catch (FileNotFoundException exception)
        {
            // Configuration file file not found..
            ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Debug, RuntimeManagementTraceGroups.ProjectConfiguration, exception.Message);
        }
        catch (Exception exception)
        {
            // Something else went wrong..
            ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.ProjectConfiguration, exception.ToString());
        }

        return false;
    }

    [SupportedOSPlatform("Windows")]
    private static void SetRegistryValue<T>(
        this Microsoft.Win32.RegistryKey key,
        Expression<Func<T>> expression)
    {
        // Only a plain member access such as () => settings.HttpPort is accepted, because its
        // member name becomes the registry value name; anything else throws ArgumentException.
        if (expression.Body is not MemberExpression memberExpression)
        {
            throw new ArgumentException("Expression must be a member expression", nameof(expression));
        }

        string name = memberExpression.Member.Name;
        // Compiling and invoking the expression reads the property's value at the moment of
        // saving.
        T value = expression.Compile().Invoke();
        SetRegistryValue(key, name, value);
    }

    [SupportedOSPlatform("Windows")]
    private static void SetOrRemoveRegistryValue<T>(
        this Microsoft.Win32.RegistryKey key,
        Expression<Func<T>> expression)
    {
        if (expression.Body is not MemberExpression memberExpression)
        {
            throw new ArgumentException("Expression must be a member expression", nameof(expression));
        }

        string name = memberExpression.Member.Name;
        T value = expression.Compile().Invoke();
        SetOrRemoveRegistryValue(key, name, value);
    }

    [SupportedOSPlatform("Windows")]
    private static void SetRegistryValue<T>(
        this Microsoft.Win32.RegistryKey key,
        string name,
        T? value)
        where T : struct
    {
        // A null value writes nothing, leaving any existing registry value as it is.
        if (value != null)
        {
            SetRegistryValue(key, name, value.Value);
        }
    }
}
