/*
 * Enumerates the two endpoint transports; OpcTcp is zero and therefore the default.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    public enum OpcUaEndpointType
    {
        OpcTcp,
        Https
    }
}
