using System.Reflection;

// The runtime contracts carry the runtime version: a client finds the runtime's IServerAdapter channel, whose address
// holds this assembly's major.minor, as version 7.3 (ServerAdapterFactory.Version73).
[assembly: AssemblyVersion("7.3.0.0")]
