// Companion namespaces the Server Manager imports (OEM user authentication, extensibility).
namespace RaldeRen.ServerManager.OemUserAuthentication.Shared { }
namespace RaldeRen.Extensibility.OemDeviceInfo { }
