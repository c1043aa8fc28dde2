/*
 * Control surface for the gateway process, plus its status values. Callers read the status, the
 * configuration and the open connections, subscribe to connection and status events, and call
 * Shutdown. Members marked Obsolete with true give a compile error at any call site. So code
 * cannot call StartAsync or StopAsync, or subscribe to CurrentConfigurationChanged.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway.Services
{
    public interface IWebGatewayControl
    {
        [Obsolete("The WebGateway does not need to be started manually.", true)]
        Task StartAsync(RemWebGatewayConfiguration config);
        [Obsolete("To stop the WebGateway, the process must be terminated.", true)]
        Task StopAsync();
        void Shutdown();
        WebGatewayServiceStatus GetStatus();
        RemWebGatewayConfiguration GetCurrentConfiguration();
        [Obsolete]
        Task<RemWebGatewayConfiguration> LoadConfiguration();
        [Obsolete]
        Task SaveConfiguration(RemWebGatewayConfiguration config);
        WebGatewayConnectionInfo[] GetConnectionInfos();

        event EventHandler<ConnectionInfoEventArgs> ConnectionOpened;
        event EventHandler<ConnectionInfoEventArgs> ConnectionClosed;
        event EventHandler<WebGatewayStatusEventArgs> StatusChanged;
        [Obsolete("", true)]
        event EventHandler<ConfigurationEventArgs> CurrentConfigurationChanged;
    }

    public enum WebGatewayServiceStatus
    {
        NotRunning,
        Starting,
        Started,
        /// <summary>
        /// This alias has the same value as Started (2), so Error becomes 3, and a switch cannot
        /// list Started and ConfiguredAndStarted as separate cases.
        /// </summary>
        ConfiguredAndStarted = Started,
        Error
    }
}
