// Namespaces that files of this assembly import but whose types now stand elsewhere
// (060, 106) or that never held a type the files use: declared here so the imports resolve.
namespace RaldeRen.Tools { }
namespace RaldeRen.Resources { }
namespace RaldeRen.Interop.Win32 { }
namespace RaldeRen.Runtime.Adapters { }
namespace RaldeRen.RuntimeManagement.RemRemoteServices { }
namespace RaldeRen.Runtime.System.VariableValues { }
namespace RaldeRen.Runtime.System.SymbolTable { }
namespace RaldeRen.Runtime.System.Shared { }
namespace RaldeRen.Runtime.System.NetCommands { }
namespace RaldeRen.Runtime.System.Remote.Filter.Extensions { }
