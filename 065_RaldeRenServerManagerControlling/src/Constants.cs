using System;

namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Contains valid handling settings for the application host
/// </summary>
public enum ProjectHostHandling
{
    /// <summary>
    /// Invalid project host handling.
    /// </summary>
    None = 0,

    /// <summary>
    /// Project host handling of a self-contained single application.
    /// Project will run with its UIRuntime and all other services in the UIProcess.
    /// </summary>
    SingleApp = 1,

    /// <summary>
    /// Project host handling of a client application. Project requires access to
    /// another server and will run with its UIRuntime in the UIProcess.
    /// </summary>
    ClientApp = 2,

    /// <summary>
    /// Project host handling the runtime service of other projects on the
    /// server host.
    /// </summary>
    ProjectServer = 3,

    /// <summary>
    /// Project host handling the runtime service of browser clients through
    /// server side HTML pages.
    /// </summary>
    WebSite = 4,

    /// <summary>
    /// Project host handling the runtime service of web app clients having
    /// an additional web application/service(UIRuntime) running with the
    /// browser client.
    /// </summary>
    WebApp = 5,
}


/// <summary>
/// Specifies the project type valid for project hosts.
/// </summary>
public enum ProjectType
{
    /// <summary>
    /// The project runs standalone and does not communicate with other projects.
    /// </summary>
    Single = 0,

    /// <summary>
    /// The project as a client uses an Activation server.
    /// </summary>
    Client = 1,

    /// <summary>
    /// A project host project that provides the access service to others.
    /// </summary>
    Server = 2,

    /// <summary>
    /// Unknown project type.
    /// </summary>
    Unknown = 3,

    /// <summary>
    /// A shell project that groups other projects to a configuration.
    /// </summary>
    Group = 4,

    /// <summary>
    /// A project containing its own shell to be hosted by a ProjectShell.
    /// </summary>
    SingleShell = 5,

    /// <summary>
    /// Dynamic loaded plugin project.
    /// </summary>
    PlugIn = 6,

    /// <summary>
    /// Preinstalled plug-in project only loaded from local installation 
    /// directory .\SystemPlugins
    /// </summary>
    SystemPlugIn = 7,

    /// <summary>
    /// Configuration plugin loaded in application global UI process.
    /// </summary>
    PlugInConfiguration = 8,

    File,

    Unspecified,

    Device,
}


/// <summary>
/// Provides the valid project runtime states.
/// </summary>
public enum RuntimeStatus
{
    /// <summary>
    /// Common state for not running instances.
    /// </summary>
    Unloaded = 0,

    /// <summary>
    /// After loading the runtime instance and the configuration.
    /// </summary>
    Loaded,

    /// <summary>
    /// During loading the runtime, but before the runtime service is available.
    /// </summary>
    Starting,

    /// <summary>
    /// The runtime service is up and accepts connecting clients.
    /// </summary>
    Running,

    /// <summary>
    /// The runtime is stopped (in phase to exit).
    /// </summary>
    Stopped,

    /// <summary>
    /// The runtime instance is going to exit (properties are not accessible).
    /// </summary>
    OnExit,

    /// <summary>
    /// Loading the runtime instance or configuration failed.
    /// </summary>
    ErrorOnLoading,

    /// <summary>
    /// The runtime initialization including the diagnostic service
    /// is not completed after 20 seconds (is a hard error).
    /// </summary>
    RunningWithTimeout,

    /// <summary>
    /// A fatal error occurred during start of an instance.
    /// </summary>
    RunningWithError,

    /// <summary>
    /// Aborting the service/user-interface process without diagnostic service available.
    /// </summary>
    ErrorOnStarting,

    /// <summary>
    /// Watchdog error, occurring after restart on shutdown.
    /// </summary>
    ErrorWatchDog,

    /// <summary>
    /// Unhandled exception notified by the runtime constants service.
    /// </summary>
    ErrorUnhandledException,

    /// <summary>
    /// Communication or process could not be established.
    /// </summary>
    ErrorFatal,

    /// <summary>
    /// Project or configuration file does not exist or cannot be opened.
    /// </summary>
    ErrorDoesNotExist,

    /// <summary>
    /// No runtime configuration available.
    /// </summary>
    ErrorNoConfiguration,

    /// <summary>
    /// Connection to the host process was lost. This usually happens
    /// when the host process does not answer a ping from the runtime process.
    /// </summary>
    ErrorHostConnectionLost,

    /// <summary>
    /// No valid license available.
    /// </summary>
    ErrorNoLicense,

    /// <summary>
    /// No valid runtime to start.
    /// </summary>
    ErrorNoRuntime,

    /// <summary>
    /// Runtime power down, since the destination has not started instantly.
    /// </summary>
    ErrorPowerDown,

    Stopping,

    NotResponding,

    Unknown,

    Undefined,
}


/// <summary>
/// Provides the success states of the &lt;em&gt;RegisterProjectAsync&lt;/em&gt; method
/// on the &lt;see cref="ServerManagerControl"/&gt; instance.
/// </summary>
public enum RegisterProjectSuccess
{
    /// <summary>
    /// Registration succeeded.
    /// </summary>
    Succeeded = 0,

    /// <summary>
    /// The project registration has changed and the registration needs to be restarted.
    /// </summary>
    RegistrationChanged,

    /// <summary>
    /// Project was not started with a previous registration.
    /// </summary>
    AlreadyRegistered,

    /// <summary>
    /// Project registration request is not valid. The project was already loaded,
    /// whereby an unregister has to be done before any other registration can be done.
    /// </summary>
    IsLoadedError,

    /// <summary>
    /// Project not registered.
    /// </summary>
    ProjectDoesNotExist,

    /// <summary>
    /// Project restart is required.
    /// </summary>
    NeedVersionToRegister,

    /// <summary>
    /// Internal failure.
    /// </summary>
    Failed,

    /// <summary>
    /// A required project restart to register again has been done.
    /// </summary>
    ProjectRestartRequired,
}


/// <summary>
/// Represents a path in the configured installation of the Server Manager.
/// </summary>
public enum SpecialFolder
{
    /// <summary>
    /// The directory for the Server Manager .config files and the project registrations.
    /// </summary>
    ServerManagerDir = 0,

    /// <summary>
    /// The directory of a specific project.
    /// </summary>
    ProjectName,

    /// <summary>
    /// The installed runtime version.
    /// </summary>
    RuntimeVersion,

    /// <summary>
    /// The runtime data directory of a project.
    /// </summary>
    ProjectDir,

    /// <summary>
    /// The runtime data directory.
    /// </summary>
    RuntimeDataDir,

    /// <summary>
    /// The archive for the project file (e.g. TORTABEX file of the Live Configuration).
    /// </summary>
    FileArchiveName,

    /// <summary>
    /// The main directory of the RaldeRen installation.
    /// </summary>
    SybeRenMainDir,

    /// <summary>
    /// Common path for storage of host, interchange data.
    /// </summary>
    ApplicationData,

    /// <summary>
    /// Personal my document directory.
    /// </summary>
    Personal,

    /// <summary>
    /// Directory containing Program context menu items for the user.
    /// </summary>
    Programs,

    /// <summary>
    /// Common path for storage of host, interchange data.
    /// </summary>
    CommonApplicationData,

    /// <summary>
    /// Windows directory. Mapped to server manager dir for lookup.
    /// </summary>
    Windows,

    /// <summary>
    /// Program files directory. Mapped to server manager dir for lookup.
    /// </summary>
    ProgramFiles,

    /// <summary>
    /// All users document directory.
    /// </summary>
    CommonDocuments,

    /// <summary>
    /// Local directory to store user data.
    /// </summary>
    LocalApplicationData,

    /// <summary>
    /// Current user documents directory. Mapped to personal for lookup.
    /// </summary>
    UserDocuments,

    /// <summary>
    /// Common directory for data for all users in the system
    /// </summary>
    CommonDataDirectory,

    /// <summary>
    /// Common logging directory for data for all users in the system
    /// </summary>
    CommonLoggingDirectory,

    /// <summary>
    /// Common certificate storage directory in the common application data folder.
    /// </summary>
    CertificateStoreDirectory,

    /// <summary>
    /// Common debug directory in the common application data folder.
    /// </summary>
    RuntimeDebugDirectory,

    /// <summary>
    /// Common license directory.
    /// </summary>
    LicenseDirectory,
    /// <summary>
    /// Misspelled alias kept so that existing callers still compile; it carries the same numeric
    /// value as CommonDataDirectory, so both names compare equal, stored or transmitted values are
    /// unchanged, and ToString on that value may return either name. Because the alias is bound to
    /// CommonDataDirectory rather than taking the next implicit value, inserting members before or
    /// after it does not shift it. New members placed after it, however, continue counting from
    /// CommonDataDirectory's value and would collide with CommonLoggingDirectory and the members
    /// that follow it, so any new member must go above this line. Without the Obsolete attribute,
    /// callers would get no warning and could keep using the misspelled name.
    /// </summary>
    [Obsolete("Use CommonDataDirectory instead.")]
    CommonDataDirectoy = CommonDataDirectory,
}


/// <summary>
/// Provides the user interface type. The value can be changed since
/// some UI types can be used in a hybrid environment, e.g. WPF as a HTML5 service.
/// </summary>
public enum UIType
{
    /// <summary>
    /// Common value for a service host project, unset or explicitly requesting no UI service.
    /// </summary>
    None = 0,

    /// <summary>
    /// Windows.Forms client UI service hosted with the server manager on the server host.
    /// </summary>
    WinForms,

    /// <summary>
    /// Windows Presentation Foundation on the server host.
    /// </summary>
    WPF,

    /// <summary>
    /// HTML5 UI service type for gateway service and web application.
    /// </summary>
    HTML5,

    Hmi,
}


/// <summary>
/// Provides the reason for a disconnect event.
/// </summary>
public enum DisconnectedCause
{
    /// <summary>
    /// Non critical disconnect request by the user.
    /// </summary>
    DisconnectByUser = 0,

    /// <summary>
    /// Fatal problems in the transportation layer.
    /// </summary>
    TransportFailure,

    /// <summary>
    /// The client runtime was closed by the host runtime.
    /// </summary>
    ClosedByHost,

    /// <summary>
    /// Global application settings are not correct or usable.
    /// </summary>
    Configuration,
}
