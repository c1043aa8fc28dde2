/*
 * Holds one provider created with the source, and Build returns that same instance each time, so
 * GetProvider and the configuration share it.
 */
using Microsoft.Extensions.Configuration;

namespace RaldeRen.WebGateway.AspNetCore
{
    class DynamicConfigurationSource : IConfigurationSource
    {
        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            return provider;
        }

        public DynamicConfigurationProvider GetProvider() => provider;
        private readonly DynamicConfigurationProvider provider = new();
    }
}
