using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using RaldeRen.ServicesManagement;
using Yarp.ReverseProxy.Configuration;

namespace RaldeRen.ReverseProxy.Configuration
{
    /// <summary>
    /// Class WebProjectConfigProvider.
    /// Implements the <see cref="Yarp.ReverseProxy.Configuration.IProxyConfigProvider" />
    /// </summary>
    /// <seealso cref="Yarp.ReverseProxy.Configuration.IProxyConfigProvider" />
    public class WebProjectConfigProvider : IProxyConfigProvider
    {
        /// <summary>
        /// The web project controller
        /// </summary>
        private readonly IWebProjectInfoCollection webProjectController;
        /// <summary>
        /// The configuration
        /// </summary>
        private volatile InMemoryConfig config;
        /// <summary>
        /// Gets the web socket proxies.
        /// </summary>
        /// <value>The web socket proxies.</value>
        public IEnumerable<WebSocketProxyConfiguration> WebSocketProxies => webSocketProxies;
        /// <summary>
        /// The web socket proxies
        /// </summary>
        private readonly List<WebSocketProxyConfiguration> webSocketProxies = new List<WebSocketProxyConfiguration>();
        /// <summary>
        /// Initializes a new instance of the <see cref="WebProjectConfigProvider" /> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="webProjectController">The web project controller.</param>
        public WebProjectConfigProvider(IConfiguration configuration, IWebProjectInfoCollection webProjectController)
        {
            // Socket proxies are bound once from configuration when the provider is built; later
            // configuration changes are not picked up by Update.
            configuration.GetSection("WebSocketProxies").Bind(webSocketProxies);
            this.webProjectController = webProjectController;
        }
        /// <summary>
        /// Returns a snapshot of the current in-memory data as an immutable <see cref="Yarp.ReverseProxy.Configuration.IProxyConfig" />.
        /// </summary>
        /// <returns>The <see cref="IProxyConfig" />.</returns>
        public IProxyConfig GetConfig() => GetConfigAsync().Result;
        /// <summary>
        /// Returns a snapshot of the current in-memory data as an immutable <see cref="Yarp.ReverseProxy.Configuration.IProxyConfig" />.
        /// </summary>
        /// <returns>Task&lt;IProxyConfig&gt;.</returns>
        public async Task<IProxyConfig> GetConfigAsync()
        {
            // The first call builds the snapshot lazily. Two concurrent first calls can both run
            // Update; the later assignment wins and signals the snapshot built by the earlier one.
            if (config == null)
                await Update();
            return config;
        }
        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task Update()
        {
            // The previous snapshot is taken in the same step that publishes the new one, so the
            // snapshot actually replaced is signalled, and only after the new one is published;
            // the gateway reacts to the signal by calling GetConfig again and must see the new
            // snapshot, not the old one.
            var webProjectInfos = await webProjectController.GetInfosAsync().ConfigureAwait(false);
            // The sequence is materialized once so the routes and clusters below come from the
            // same pass and stay paired by index.
            var dynamicProxies = CreateDestinationProxies(webProjectInfos).ToArray();

            var oldConfig = Interlocked.Exchange(ref config, new InMemoryConfig(dynamicProxies.Select(dp => dp.Item1).ToArray(), dynamicProxies.Select(dp => dp.Item2).ToArray()));
            // Cancelling the old snapshot's token is the change notification. On the first build
            // there is no previous snapshot, so nothing is signalled.
            oldConfig?.SignalChange();
        }
        /// <summary>
        /// Creates the destination proxies.
        /// </summary>
        /// <param name="webProjectInfos">The web project infos.</param>
        /// <returns>IEnumerable&lt;ValueTuple&lt;RouteConfig, ClusterConfig&gt;&gt;.</returns>
        private IEnumerable<(RouteConfig, ClusterConfig)> CreateDestinationProxies(IEnumerable<IWebProjectInfo> webProjectInfos)
        {
            // Project routes come first, then the configured socket routes. Route and cluster ids
            // are the project key or the proxy name, so a key equal to a proxy name yields
            // duplicate ids in one snapshot.
            foreach (var projectInfo in webProjectInfos)
                yield return CreateDestinationProxy(projectInfo);
            foreach (var webSocketProxy in WebSocketProxies)
                yield return CreateWebSocketProxy(webSocketProxy);
        }
        /// <summary>
        /// Creates the destination proxy.
        /// </summary>
        /// <param name="projectInfo">The project information.</param>
        /// <returns>ValueTuple&lt;RouteConfig, ClusterConfig&gt;.</returns>
        private static (RouteConfig, ClusterConfig) CreateDestinationProxy(IWebProjectInfo projectInfo)
        {
            // The project path is both the match prefix and the prefix removed, so a request to
            // Path + "/a/b" reaches the destination as "/a/b".
            var routeConfig = new RouteConfig()
            {
                RouteId = projectInfo.Key,
                ClusterId = projectInfo.Key,
                Match = new RouteMatch()
                {
                    Path = projectInfo.Path + "/{**catchall}",
                },
                Transforms = PathRemovePrefixTransform(projectInfo.Path).ToList()
            };
            // Each project gets its own cluster with one destination, keyed the same as its route
            // so the route resolves to it.
            var clusterConfig = new ClusterConfig()
            {
                ClusterId = projectInfo.Key,
                Destinations = GetProjectDestination(projectInfo.Destination),
            };
            return (routeConfig, clusterConfig);
        }
        /// <summary>
        /// Creates the web socket proxy.
        /// </summary>
        /// <param name="webSocketProxy">The web socket proxy.</param>
        /// <returns>ValueTuple&lt;RouteConfig, ClusterConfig&gt;.</returns>
        private static (RouteConfig, ClusterConfig) CreateWebSocketProxy(WebSocketProxyConfiguration webSocketProxy)
        {
            // Without an explicit path the prefix is derived from the name, e.g. name "events"
            // gives the match "/api/events/{**catchall}" and strips "/api/events" before
            // forwarding.
            var path = string.IsNullOrEmpty(webSocketProxy.Path) ? "/api/" + webSocketProxy.Name : webSocketProxy.Path;
            var routeConfig = new RouteConfig()
            {
                RouteId = webSocketProxy.Name,
                ClusterId = webSocketProxy.Name,
                Match = new RouteMatch()
                {
                    Path = path + "/{**catchall}",
                },
                Transforms = PathRemovePrefixTransform(path).ToList().AsReadOnly()
            };
            var clusterConfig = new ClusterConfig()
            {
                ClusterId = webSocketProxy.Name,
                Destinations = GetWebSocketDestination(webSocketProxy.Port, webSocketProxy.Host),
            };
            return (routeConfig, clusterConfig);
        }
        /// <summary>
        /// Paths the remove prefix transform.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>IEnumerable&lt;IReadOnlyDictionary&lt;System.String, System.String&gt;&gt;.</returns>
        private static IEnumerable<IReadOnlyDictionary<string, string>> PathRemovePrefixTransform(string name)
        {
            // This is a single transform entry; the gateway reads the key as the transform name
            // and the value as the prefix to strip.
            yield return new Dictionary<string, string>()
            {
                { "PathRemovePrefix",  name }
            }.AsReadOnly();
        }
        /// <summary>
        /// Gets the web socket destination.
        /// </summary>
        /// <param name="webSocketPort">The web socket port.</param>
        /// <param name="host">The host.</param>
        /// <returns>IReadOnlyDictionary&lt;System.String, DestinationConfig&gt;.</returns>
        private static IReadOnlyDictionary<string, DestinationConfig> GetWebSocketDestination(int webSocketPort, string host)
        {
            var webSocketHost = string.IsNullOrEmpty(host)? "localhost": host;
            return new Dictionary<string, DestinationConfig>()
            {
                { "WebSocket", new DestinationConfig()
                    {
                        Address = $"ws://{webSocketHost}:{webSocketPort}",
                    }
                }
            }.AsReadOnly();
        }
        /// <summary>
        /// Gets the project destination.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>IReadOnlyDictionary&lt;System.String, DestinationConfig&gt;.</returns>
        private static IReadOnlyDictionary<string, DestinationConfig> GetProjectDestination(string address)
        {
            return new Dictionary<string, DestinationConfig>()
            {
                { "project", new DestinationConfig()
                    {
                        Address = address,
                    }
                }
            }.AsReadOnly();
        }
        /// <summary>
        /// Class InMemoryConfig.
        /// Implements the <see cref="Yarp.ReverseProxy.Configuration.IProxyConfig" />
        /// </summary>
        /// <seealso cref="Yarp.ReverseProxy.Configuration.IProxyConfig" />
        private class InMemoryConfig : IProxyConfig
        {
            /// <summary>
            /// The cts
            /// </summary>
            private readonly CancellationTokenSource _cts = new();
            /// <summary>
            /// Initializes a new instance of the <see cref="InMemoryConfig" /> class.
            /// </summary>
            /// <param name="routes">The routes.</param>
            /// <param name="clusters">The clusters.</param>
            public InMemoryConfig(IReadOnlyList<RouteConfig> routes, IReadOnlyList<ClusterConfig> clusters)
            {
                Routes = routes;
                Clusters = clusters;
                // The change token wraps this snapshot's own token source, so only SignalChange on
                // this instance fires it.
                ChangeToken = new CancellationChangeToken(_cts.Token);
            }
            /// <summary>
            /// Gets the top level routes that will be matched and proxied.
            /// </summary>
            /// <value>The routes.</value>
            public IReadOnlyList<RouteConfig> Routes { get; }

            /// <summary>
            /// Gets the clusters that the <see cref="P:Yarp.ReverseProxy.Configuration.IProxyConfig.Routes" /> can proxy to.
            /// </summary>
            /// <value>The clusters.</value>
            public IReadOnlyList<ClusterConfig> Clusters { get; }
            /// <summary>
            /// Gets a token that can be used to detect config changes and clean up resources.
            /// </summary>
            /// <value>The change token.</value>
            public IChangeToken ChangeToken { get; }
            /// <summary>
            /// Signals the change.
            /// </summary>
            internal void SignalChange()
            {
                // Cancellation is one-shot, so each snapshot can announce exactly one change;
                // every Update therefore creates a fresh snapshot with its own token source.
                _cts.Cancel();
            }
        }
    }
}
