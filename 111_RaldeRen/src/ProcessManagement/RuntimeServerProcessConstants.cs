/*
 * Holds the assembly names of the server, web gateway, client and shared runtime parts as const
 * strings. The compiler copies these values into every calling assembly.
 */
namespace RaldeRen.ProcessManagement
{
    public static class RuntimeServerProcessConstants
    {
        public const string MdbRuntimeAssemblyName = "SybeRen.Server.Mdb";
        public const string RuntimeAssemblyName = "SybeRen.Server";
        public const string WebGatewayHandlerAssemblyName = "SybeRen.WebGateway";
        public const string ClientCoreAssemblyName = "SybeRen.Core.WPF";
        public const string ClientSystemAssemblyName = "SybeRen.System.WPF";
        public const string ClientViewAssemblyName = "SybeRen.View.WPF";
        public const string RuntimeSharedAssemblyName = "SybeRen.Runtime.Shared";
    }
}
