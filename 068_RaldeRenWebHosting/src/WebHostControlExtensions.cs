/*
 * Registers WebServerControl as a hosted service together with its parameters as a singleton. The
 * parameterless overload builds those parameters from the process command line and rejects a port
 * of 0 or below before delegating to the other overload.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.WebHosting
{
    public static class WebHostControlExtensions
    {
        public static IServiceCollection AddWebHostControl(this IServiceCollection services)
        {
            WebServerProcessParameters parameters = new(Environment.GetCommandLineArgs());
            // The check fails for a port of 0 or below, so the host never registers a control
            // without a usable port.
            Guard.ThrowIfArgumentInvalid(nameof(parameters.Port), () => parameters.Port <= 0, "Must be above 0");
            return AddWebHostControl(services, parameters);
        }
        public static IServiceCollection AddWebHostControl(this IServiceCollection services, IWebHostParameters parameters)
        {
            return services.AddHostedService<WebServerControl>().AddSingleton(parameters);
        }
    }
}
