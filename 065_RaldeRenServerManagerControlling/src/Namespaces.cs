// Namespaces imported by RuntimeControl.cs, ProjectConfiguration.cs and ServerManagerControl.cs;
// no type of theirs is used by this library.
namespace RaldeRen.Application { }
namespace RaldeRen.Localization { }
namespace RaldeRen.ServerManager.Controlling.TraceGroups { }
