/*
 * Non-generic entry point that builds a TService proxy via ProxyBuilder<TService>.
 */
namespace RaldeRen.Communication.NetCommands.Builder;

public static class ProxyBuilder
{
    public static TService CreateProxy<TService>(string name = null)
    {
        return new ProxyBuilder<TService>().CreateProxy(name);
    }
}
