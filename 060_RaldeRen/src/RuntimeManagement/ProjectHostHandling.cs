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

    OpcUaVisible = 16,

    DialogUI = 32,
    SingleClient = 64,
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

    WebApp,

    Static,

    Dynamic,

    Manual,

    ManualDedicated,

    /// <summary>
    /// Flag: the project is hosted in the caller's session.
    /// </summary>
    CurrentSessionHost = 0x100,

    /// <summary>
    /// Flag: a request is passed on to the host of the service session.
    /// </summary>
    RedirectToServiceHost = 0x200,
}
