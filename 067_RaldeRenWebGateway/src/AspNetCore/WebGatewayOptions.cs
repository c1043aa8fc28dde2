using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Handler;
using RaldeRen.WebGateway.Serialization;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway.AspNetCore
{
    public class WebGatewayOptions
    {
        public int Port { get; set; }
        public string? LocalIp { get; set; }
        public TimeSpan? CommunicationTimeout { get; set; }
        public TimeSpan? PingInterval { get; set; }
        public int? ServerManagerPort { get; set; }
        public Func<IJsonSerializer, WebGatewayServiceConfig, Action<ICommand>, string, Func<Task>, Func<Task>, Task<ICommandHandler>>? CommandHandlerFactory { get; set; }
    }

    public class WebGatewayOptionsBinder : IConfigureOptions<WebGatewayOptions>
    {
        private readonly IConfiguration configuration;

        public WebGatewayOptionsBinder(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public void Configure(WebGatewayOptions options)
        {
            // An explicit CommunicationTimeout wins; the dynamic key is read only when it is
            // absent.
            var timeout = configuration["CommunicationTimeout"];

            // fall back to the possibly dynamic setting (provider is only set, if the developer wants to use dynamic settings..)
            var dynamicTimeout = configuration["CommunicationTimeoutTimeSpan"];

            timeout ??= dynamicTimeout;

            // Accepts plain integer text as seconds first, then TimeSpan text such as "00:01:30";
            // anything else leaves the timeout unset.
            if (int.TryParse(timeout, out var seconds))
            {
                options.CommunicationTimeout = TimeSpan.FromSeconds(seconds);
            }
            else if (TimeSpan.TryParse(timeout, out var timeSpan))
            {
                options.CommunicationTimeout = timeSpan;
            }
        }
    }
}
