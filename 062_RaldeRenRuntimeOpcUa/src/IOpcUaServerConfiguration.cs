/*
 * Declares asynchronous getters and setters, in pairs, for the whole server configuration and for
 * its common attributes. It also declares a lookup of endpoint addresses as strings and a bool
 * check of whether the current configuration is active.
 */
using System.Threading.Tasks;
using RaldeRen.Runtime.OpcUa.Configuration;

namespace RaldeRen.Runtime.OpcUa
{
    public interface IOpcUaServerConfiguration
    {
        Task<OpcUaServerConfiguration> GetOpcUaServerConfigurationAsync();
        Task<string[]> GetEndpointAddressesAsync();
        Task<bool> IsCurrentConfigurationActiveAsync();
        Task SetOpcUaServerConfigurationAsync(OpcUaServerConfiguration configuration);
        Task<RemCommonServerAttributes> GetCommonServerAttributesAsync();
        Task SaveCommonServerAttributesAsync(RemCommonServerAttributes commonServerAttributes);
    }
}
