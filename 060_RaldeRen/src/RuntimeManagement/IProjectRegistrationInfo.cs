/*
 * Describes one project registration. Name, type, runtime version and location can only be read,
 * while directory, load mode, autostart and shutdown mode can also be set.
 */
namespace RaldeRen.RuntimeManagement;

public interface IProjectRegistrationInfo
{
    string ProjectName { get; }

    string ProjectType { get; }

    string RuntimeVersion { get; }

    string ProjectDirectory { get; set; }

    string LocationName { get; }

    RemLoadServerRuntime LoadAs { get; set; }

    bool AutostartEnabled { get; set; }

    ProjectShutdownMode ShutdownMode { get; set; }
}
