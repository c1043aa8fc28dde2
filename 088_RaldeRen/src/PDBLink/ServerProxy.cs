/*
 * Gives clients access to a server's runtime objects, either inside the same process or through a
 * network channel. The in-process proxy loads a server adapter and enters the project through the
 * MDB or the local adapter interface. Where the local adapter is available, it returns runtime
 * objects from that adapter directly. The remote proxy keeps one connected channel client, which
 * it creates on first use. It builds command proxies and stubs through ProxyStubFactory and names
 * them, optionally prefixed with the server project id. It also keeps registered stubs so they can
 * be exited when the object is unregistered. Remote object names are found by matching channel
 * URIs against a pattern built from a placeholder service URI.
 */
using JetBrains.Annotations;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using RaldeRen;
using RaldeRen.Communication;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.ProjectFileModel;
using System.Text;
using System.Text.RegularExpressions;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using System.Collections.Concurrent;

namespace RaldeRen.PDBLink
{
    class ServerProxyInProc : ServerProxy, IDisposable
    {
        private Guid? runtimeGuid;
        /// <summary>
        /// OnDisposing is not involved here: Dispose exits this stub and sets the field to null.
        /// </summary>
        private ServerProjectDiagnosticsStub serverProjectDiagnosticsStub;
        private IServerAdapter server;
        /// <summary>
        /// Guards the server field between the write in OnCreateRuntimeConnectionAsync and the
        /// reads through the Server property.
        /// </summary>
        private readonly object serverLock = new object();

        /// <summary>
        /// The runtime object file given here is passed to EnterSingleProject when the project is
        /// not an MDB project.
        /// </summary>
        internal ServerProxyInProc(ClientSettings settings, ServerProjectConfig serverConfig, ProjectFile projectFile, RuntimeObjectFile runtimeObjectFile)
            : base(settings, serverConfig)
        {
            this.ProjectFile = projectFile;
            this.RuntimeObjectFile = runtimeObjectFile;
        }

        /// <summary>
        /// With this constructor, EnterSingleProject receives a null RuntimeObjectFile.
        /// </summary>
        internal ServerProxyInProc(ClientSettings settings, ServerProjectConfig serverConfig, ProjectFile projectFile)
            : base(settings, serverConfig)
        {
            this.ProjectFile = projectFile;
            this.RuntimeObjectFile = null;
        }

        internal ProjectFile ProjectFile { get; set; }
        internal RuntimeObjectFile RuntimeObjectFile { get; set; }

        /// <summary>
        /// Disposes the adapter first and then exits the diagnostics stub. The stub is moved into a
        /// local and the field is nulled before Exit, so a repeated Dispose finds null and does not
        /// exit it twice.
        /// </summary>
        public void Dispose()
        {
            this.Server.TryDispose();

            var diagnosticsStub = this.serverProjectDiagnosticsStub;
            this.serverProjectDiagnosticsStub = null;
            diagnosticsStub?.Exit();
        }

        /// <summary>
        /// The adapter is loaded from the project and system assembly directories. When that
        /// returns null, the GAC is tried. The assignment is made under serverLock so that it is
        /// synchronized with the Server getter.
        /// </summary>
        protected override async Task<bool> OnCreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy,
                                                                           CancellationToken ct)
        {
            lock (this.serverLock)
            {
                this.server = ServerAdapterFactory.LoadServer(this.Settings.ProjectFileType, this.Settings.ProjectDirectory, this.Settings.SystemAssemblyDirectory)
                    ??
                    ServerAdapterFactory.LoadServerFromGAC(this.Settings.ProjectFileType);
            }

            // An MDB project that is not yet registered waits for the manager's registration task,
            // which can be cancelled through ct, before the project is entered.
            if (!this.Settings.IsRegistered && this.Settings.ProjectFileType == ProjectFileType.Mdb)
            {
                await localServerManagerProxy.RegisterProjectTask.WithCancellation(ct);
            }
            if (this.Settings.ProjectFileType == ProjectFileType.Mdb)
            {
                if (this.Server is IMdbServerAdapter mdbServer)
                {
                    // Convert.ToInt32 rounds the double to a whole number, so a 30 s timeout
                    // becomes 30000. A value above int.MaxValue (about 24.8 days) throws
                    // OverflowException.
                    int timeout = Convert.ToInt32(this.Configuration.ConnectionTimeout.TotalMilliseconds);
                    mdbServer.EnterProject(this.ProjectFile.Name, this.ProjectFile.Directory, this.ProjectFile.GetDataDirectory(), timeout);
                }
                else
                {
                    // A null adapter fails the type pattern too, so it also ends up here. The
                    // exception goes to the caller instead of a false result.
                    throw new TypeLoadException("Enter Server FAILED! Cannot create Runtime Adapter for Server with MDB ProjectFile");
                }
            }
            else
            {
                if (this.Server is ILocalServerAdapter localServer)
                {
                    await localServer.EnterSingleProject(this.ProjectFile, this.RuntimeObjectFile, this.Settings.SystemAssemblyDirectory).ConfigureAwait(false);
                }
                else
                {
                    throw new TypeLoadException("Enter Server FAILED! Cannot create Runtime Adapter for Server");
                }
            }
            // Failures come out as exceptions, so the method returns true whenever it completes.
            return true;
        }

        /// <summary>
        /// The in-process proxy reports itself as connected without checking anything.
        /// </summary>
        protected override bool OnGetIsConnected()
        {
            return true;
        }

        public override IServerAdapter Server
        {
            get
            {
                lock (this.serverLock)
                {
                    return this.server;
                }
            }
        }

        /// <summary>
        /// A local adapter resolves the object by name alone and ignores useServerProjectId on that
        /// path. Any other adapter, including none, falls back to the base.
        /// </summary>
        protected override T OnGetRemoteObject<T>([NotNull] string name, bool useServerProjectId)
        {
            if (this.Server is ILocalServerAdapter localServer)
            {
                return localServer.GetRuntimeObject<T>(name);
            }
            return base.OnGetRemoteObject<T>(name, useServerProjectId);
        }

        internal override void ClearRuntime()
        {
        }
    }

    internal class ServerProxyRemote : ServerProxyRemoteBase, IRemoteObject
    {
        /// <summary>
        /// One channel client is shared by every proxy and stub this instance initializes. It is
        /// created lazily and guarded by channelClientLock.
        /// </summary>
        private ChannelClient channelClient;
        private readonly object channelClientLock = new object();

        /// <summary>
        /// Maps each registered server object to its stub, so that unregistration can find the stub
        /// and exit it. Registering the same object twice makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private readonly Dictionary<object, object> stubObjects = new Dictionary<object, object>();

        internal ServerProxyRemote(ClientSettings settings, ServerProjectConfig serverConfig)
            : base(settings, serverConfig)
        {
        }

        /// <summary>
        /// Once a client exists, it is returned as is. The first call clones the base's client,
        /// connects the clone and caches it. When the base has no client, null is returned and
        /// nothing is cached, so the next call tries again.
        /// </summary>
        private ChannelClient GetChannelClientCopy()
        {
            lock (this.channelClientLock)
            {
                if (this.channelClient != null)
                {
                    return this.channelClient;
                }
                var cpi = this.OnGetChannelClient();
                if (cpi == null)
                {
                    return null;
                }
                this.channelClient = (ChannelClient)cpi.Clone();
                this.channelClient.Connect();
                return this.channelClient;
            }
        }

        /// <summary>
        /// Synchronous path. The name is set by blocking on the async naming method with Wait. The
        /// base is used when the proxy is not a command client, has no channel info, or reports
        /// that the channel (which may be null) cannot be used. Only after these checks is the
        /// proxy initialized on the shared channel.
        /// </summary>
        protected override T OnGetRemoteObject<T>([NotNull] string name, bool useServerProjectId)
        {
            var customChannel = this.GetChannelClientCopy();
            var proxy = ProxyStubFactory.CreateProxy<T>();
            if (!(proxy is INetCommandClient netCommandClient))
            {
                return base.OnGetRemoteObject<T>(name, useServerProjectId);
            }
            this.SetRemoteObjectNameAsync(proxy, name, useServerProjectId).Wait();

            if (!(proxy is INetCommandChannelInfo channelInfo) ||
                !channelInfo.IsConnectionAvailable(customChannel))
            {
                return base.OnGetRemoteObject<T>(name, useServerProjectId);
            }

            netCommandClient.Initialize(customChannel);
            return proxy;
        }

        /// <summary>
        /// With useServerProjectId, the name is the current connection's server project id, with
        /// "/name" appended when a name is given. For example, id 7 and name "Alarms" give
        /// "7/Alarms", and an empty name gives "7". Otherwise the name is used unchanged.
        /// </summary>
        private async Task SetRemoteObjectNameAsync([NotNull] object proxy, string name, bool useServerProjectId)
        {
            if (useServerProjectId)
            {
                var id = await this.ExecuteWithCurrentConnectionAsync(con => con.ServerProjectId.ToString() ?? string.Empty).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(name))
                {
                    id += "/" + name;
                }
                proxy.SetNameField(id);
            }
            else
            {
                proxy.SetNameField(name);
            }
        }

        /// <summary>
        /// Unlike the synchronous path, this never falls back to the base. The proxy is always
        /// returned, and it is initialized only when it implements INetCommandServiceClient, with
        /// whatever channel was obtained, even null.
        /// </summary>
        protected override async Task<T> OnGetRemoteObjectAsync<T>([NotNull] string name, bool useServerProjectId)
        {
            var customChannel = this.GetChannelClientCopy();
            var proxy = ProxyStubFactory.CreateProxy<T>();
            await this.SetRemoteObjectNameAsync(proxy, name, useServerProjectId).ConfigureAwait(false);
            if (proxy is INetCommandServiceClient netCommandClient)
            {
                await netCommandClient.InitializeAsync(customChannel, CancellationToken.None).ConfigureAwait(false);
            }
            return proxy;
        }

        /// <summary>
        /// Registration falls back to the base when there is no channel or when the stub is not a
        /// command client. Otherwise the stub is initialized on the shared channel and remembered
        /// under the server object.
        /// </summary>
        protected override object OnRegisterRemoteObject<T>([NotNull] T serverObject, string name)
        {
            var customChannel = this.GetChannelClientCopy();
            if (customChannel == null)
            {
                return base.OnRegisterRemoteObject(serverObject, name);
            }
            var stub = ProxyStubFactory.CreateStub<T>(serverObject, name);

            if (!(stub is INetCommandClient netCommandClient))
            {
                return base.OnRegisterRemoteObject(serverObject, name);
            }
            netCommandClient.Initialize(customChannel);
            this.stubObjects.Add(serverObject, stub);
            return stub;
        }

        /// <summary>
        /// Objects that the base registered are not in stubObjects and are handed back to the base.
        /// Stubs created here are exited and forgotten, and the method returns true.
        /// </summary>
        protected override bool OnUnregisterRemoteObject<T>([NotNull] T serverObject)
        {
            if (!this.stubObjects.ContainsKey(serverObject))
            {
                return base.OnUnregisterRemoteObject(serverObject);
            }

            if (!(this.stubObjects[serverObject] is INetCommandClient netCommandClient))
            {
                return base.OnUnregisterRemoteObject(serverObject);
            }
            netCommandClient.Exit();
            this.stubObjects.Remove(serverObject);
            return true;
        }

        /// <summary>
        /// Builds the service URI for T with a placeholder in the name position and uses it as the
        /// template for the name pattern.
        /// </summary>
        protected override string[] OnGetRemoteObjectNames<T>(bool useServerProjectId)
        {
            const string namePlaceholder = "xxxnamexxx";
            return this.OnGetRemoteObjectNames(ClientExtensions.CreateServiceUri(typeof(T), namePlaceholder).ToString(), namePlaceholder).ToArray();
        }

        private IEnumerable<string> OnGetRemoteObjectNames([NotNull] string testUriString, [NotNull] string namePlaceholder)
        {
            var character = new StringBuilder(testUriString);
            character.Replace(".", "\\.");
            character.Replace("/", "\\/");
            character.Replace(namePlaceholder + "\\/", "((?<name>.*)\\/)?");
            character.Insert(0, "^");
            character.Append("$");
            var regEx = new Regex(character.ToString(), RegexOptions.IgnoreCase);

            // This reads the base's channel client directly, not the cached clone. With no client
            // the result is empty. The query is deferred and is enumerated by the caller's
            // ToArray.
            var channelClient = this.OnGetChannelClient();
            if (channelClient == null)
            {
                return Enumerable.Empty<string>();
            }

            return from match in channelClient.GetChannelInfos().Select(channelInfo => regEx.Match(channelInfo.ChannelUri.ToString()))
                   where match.Success
                   select match.Groups["name"].Value;
        }
    }

    public static class ProxyStubFactory
    {
        /// <summary>
        /// A concrete class is created with its parameterless constructor, and name is not used.
        /// Interfaces and other non-class types are built by ProxyBuilder with the given name.
        /// </summary>
        public static T CreateProxy<T>(string name = null)
        {
            var type = typeof(T);
            if (type.IsClass && type.IsInterface == false)
            {
                var res = Activator.CreateInstance<T>();
                return res;
            }
            var proxyBuilder = new Communication.NetCommands.Builder.ProxyBuilder<T>();
            return proxyBuilder.CreateProxy(name);
        }

        /// <summary>
        /// For a concrete class, a new instance is created, serverObject is not used, and the name
        /// is set only when it is non-empty. The result of either branch is null when it does not
        /// implement INetCommandServiceServer, and callers then fall back to the base.
        /// </summary>
        public static INetCommandServiceServer CreateStub<T>([NotNull] T serverObject, string name)
        {
            var type = typeof(T);
            if (type.IsClass && type.IsInterface == false)
            {
                var res = Activator.CreateInstance<T>();
                if (!string.IsNullOrEmpty(name))
                {
                    res.SetNameField(name);
                }
                return res as INetCommandServiceServer;
            }
            var stubBuilder = new Communication.NetCommands.Builder.StubBuilder<T>();
            return stubBuilder.CreateStub(serverObject, name) as INetCommandServiceServer;
        }
    }
}
