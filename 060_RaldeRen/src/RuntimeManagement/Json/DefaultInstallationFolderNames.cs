/*
 * Maps each application to the name of its installation folder, with one subclass for Unix layouts
 * using lowercase dotted names and one for Windows using capitalized names. Callers index an
 * instance by application, and the indexer forwards to the subclass override, so the choice of
 * subclass alone decides the naming. Applications a subclass does not list yield an empty string
 * rather than an exception, so callers must treat empty as no folder.
 */
namespace RaldeRen.RuntimeManagement.Json;

public abstract class DefaultInstallationFolderNames
{
  /// <summary>
  /// A plain lookup with no caching: for example, WebGatewayHandler gives webgateway with the Unix
  /// mapping, but with the Windows mapping it shares the WebGateway folder with the gateway itself.
  /// </summary>
  public string this[RaldeRenApplications app] => this.OnGetAppFolder(app);

  public abstract string SybeRen { get; }

  protected abstract string OnGetAppFolder(RaldeRenApplications app);
}

public class UnixFolderNames : DefaultInstallationFolderNames
{
  /// <summary>
  /// Most of the apllication folder in linux are in lowercase.  
  /// For any other application, an empty string is returned.
  /// </summary>
  protected override string OnGetAppFolder(RaldeRenApplications app) => app switch
  {
    RaldeRenApplications.ServerManager => "server.manager",
    RaldeRenApplications.ProjectServer or RaldeRenApplications.ProjectServer73 => "project.server",
    RaldeRenApplications.OpcUaServer or RaldeRenApplications.OpcUaServerLink => "opcua.server",
    RaldeRenApplications.WebGateway => "webgateway.server",
    RaldeRenApplications.WebGatewayHandler => "webgateway",
    RaldeRenApplications.WebServer => "web.server",
    RaldeRenApplications.WebServices => "web.services",
    _ => string.Empty,
  };

  public override string SybeRen => "syberen";
}

public class WindowsFolderNames : DefaultInstallationFolderNames
{
  public const string TorrerelRoot = "TORREREL GmbH";
  public const string Runtime = "Runtime";

  public override string SybeRen => "RaldeRen 7";

  /// <summary>
  /// ProjectServer73 and ProjectServerMdb both resolve to the shared Runtime constant, so their
  /// folder names always agree.
  /// </summary>
  protected override string OnGetAppFolder(RaldeRenApplications app) => app switch
  {
    RaldeRenApplications.ServerManager => "ServerManager",
    RaldeRenApplications.ServerManagerUi => "ServerManagerUI",
    RaldeRenApplications.ProjectServer => "CrossPlatformServer",
    RaldeRenApplications.ProjectServer73 or RaldeRenApplications.ProjectServerMdb => Runtime,
    RaldeRenApplications.OpcUaServer or RaldeRenApplications.OpcUaServerLink => "OpcUaServer",
    RaldeRenApplications.WebGateway or RaldeRenApplications.WebGatewayHandler => "WebGateway",
    RaldeRenApplications.WebServer => "WebServer",
    RaldeRenApplications.WebServices => "WebServices",
    _ => string.Empty,
  };
}
