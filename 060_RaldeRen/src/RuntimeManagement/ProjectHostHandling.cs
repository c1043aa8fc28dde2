namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Flags can be combined; for example StopDisabled | ConfigurationDisabled is 6. Default is 0,
/// meaning no restrictions.
/// </summary>
[System.Flags]
public enum RemServerManagerRuntimeHandling
{
    Default = 0,

    ServerDiagnosticDisabled = 1,

    StopDisabled = 2,

    ConfigurationDisabled = 4,

    ServerViewerOnly = 8,

    OpcUaVisible = 16
}

/// <summary>
/// The values are implicit ordinals, so inserting a member shifts every value after it.
/// </summary>
public enum ProjectHostHandling
{
    None,

    SingleApp,

    ClientApp,

    ProjectServer,

    WebSite,

    WebApp
}
