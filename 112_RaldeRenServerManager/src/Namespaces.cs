// Namespaces the Server Manager's files import that hold no type it uses in this build.
namespace RaldeRen.Messaging { }
namespace RaldeRen.Messaging.NamedPipeTransport.ClientServer { }
namespace RaldeRen.Messaging.ServerConfiguring { }
namespace RaldeRen.Server.Management { }
namespace RaldeRen.ServerManagement.PowerFail { }
namespace RaldeRen.ServerManager.Services { }
namespace RaldeRen.Services { }
namespace RaldeRen.Services.ServerManagement.PowerFail { }
namespace RaldeRen.ServerManager.OemUserAuthentication.Shared { }
namespace RaldeRen.Extensibility.OemDeviceInfo { }
namespace RaldeRen.ServerManager.OemDeviceInfo.Shared { }
