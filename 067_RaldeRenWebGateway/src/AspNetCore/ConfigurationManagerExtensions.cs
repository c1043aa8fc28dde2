/*
 * Adds a writable configuration source to the builder and registers that same provider instance as
 * a singleton, so injected code can push values into the configuration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace RaldeRen.WebGateway.AspNetCore
{
    public static class ConfigurationManagerExtensions
    {
        public static IConfigurationBuilder AddDynamicConfigurationProvider(this IConfigurationBuilder configurationBuilder, IServiceCollection services)
        {
            var source = new DynamicConfigurationSource();
            configurationBuilder.Add(source);
            services.AddSingleton(source.GetProvider());

            return configurationBuilder;
        }
    }
}
