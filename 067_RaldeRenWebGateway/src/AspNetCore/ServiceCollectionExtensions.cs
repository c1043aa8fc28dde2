/*
 * Registers the gateway service as a singleton, its middleware as transient, and the options
 * pipeline. The server variant also adds the dynamic configuration provider and the hosted service
 * that connects to the Server Manager.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway.AspNetCore
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddWebGatewayMiddleware(
            this IServiceCollection services,
            IConfiguration configuration,
            Action<WebGatewayOptions>? configureOptions = null)
        {
            services.AddSingleton<WebGatewayService>();
            services.AddTransient<WebGatewayMiddleware>();

            // Options steps run in registration order: the binder parses the timeout first,
            // configuration binding follows, and configureOptions runs last as a post-configure
            // step.
            services.ConfigureOptions<WebGatewayOptionsBinder>();
            services.Configure<WebGatewayOptions>(configuration);
            if (configureOptions != null)
                services.PostConfigure(configureOptions);

            return services;
        }

        public static IServiceCollection AddWebGatewayServer(
            this IServiceCollection services,
            IConfigurationManager configurationManager,
            Action<WebGatewayOptions>? configureOptions = null)
        {
            configurationManager.AddDynamicConfigurationProvider(services);

            services.AddWebGatewayMiddleware(configurationManager, configureOptions);
            services.AddHostedService<HostedWebGatewayServerService>();

            return services;
        }
    }
}
