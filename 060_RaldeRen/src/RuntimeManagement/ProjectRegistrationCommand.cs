/*
 * Command codes for project registration messages. Codes 0 to 5 match those of
 * ServerProjectManagerCommand, and codes 6 to 10 cover the five IProjectRegistration members.
 */
namespace RaldeRen.RuntimeManagement;

public enum ProjectRegistrationCommand
{
    None = 0,

    Error,

    AsyncActionCompleted,

    AsyncOperationCompleted,

    AsyncOperationWithProgressCompleted,

    AsyncOperationProgress,

    RegisterProject,

    UnregisterProject,

    GetProjectConfigurations,

    GetProjectConfiguration,

    ProjectConfigurationChanged
}
