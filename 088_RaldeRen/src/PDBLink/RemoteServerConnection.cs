/*
 * Manages a client's link to a server, through either a local or a TCP channel client, and the
 * runtime project loaded on that server. The steps must run in order: InitializeServerManagerAsync
 * connects the channel and creates ServerProjectManager, and only then can
 * LoadProjectWithFullResultAsync load the project. A successful load stores the runtime adapter in
 * ServiceClientProxy, which NetCommandServiceClient reads back through a cast, and subscribes to
 * that client's disconnect and reconnect events. Those events clear the proxy and are passed on as
 * this class's Disconnected and Reconnected events, and Dispose takes the same objects down in
 * reverse order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.PDBLink
{
	public static class ServerConfigExtensions
	{
		/// <summary>
		/// Returns true only when the config is a RedundancyServerProjectConfig with a non-empty
		/// SlaveServerMachine; a plain ServerProjectConfig gives false.
		/// </summary>
		public static bool IsRedundancyEnabled(this ServerProjectConfig serverProjectConfiguration)
		{
			var redServerConfig = serverProjectConfiguration as RedundancyServerProjectConfig;

			return redServerConfig != null && !String.IsNullOrEmpty(redServerConfig.SlaveServerMachine);
		}

		public static CommunicationSettings GetCommunicationSettings(this ServerProjectConfig serverConfig)
		{
			// Only the two timeouts are taken from the project config; every other setting keeps
			// its Default value.
			CommunicationSettings settings = CommunicationSettings.Default;
			settings.ConnectTimeout = serverConfig.ConnectionTimeout;
			settings.SendCommandTimeout = serverConfig.Timeout;
			return settings;
		}
	}

	/// <summary>
	/// Project independent connection to server components.
	/// </summary>
	public class RemoteServerConnection : IDisposable
	{
		private readonly TimeSpan connectTimeout;
		/// <summary>
		/// Set only by the constructor that builds its own channel client, so Dispose disconnects
		/// only a client this instance created and leaves a passed-in one connected.
		/// </summary>
		private readonly bool clientCreated;
		public AsyncChannelClient Client { get; private set; }
		public ServerProjectManagerProxy ServerProjectManager { get; private set; }
		public IServerAdapter ServiceClientProxy { get; private set; }
		public string ServerProjectVersion { get; private set; }
		public string ServerProjectName { get; private set; }

		public string ServerMachine { get; private set; }
		public int ServerPort { get; private set; }

		#region Constructors

		/// <summary>
		/// Uses an existing channel client.
		/// </summary>
		public RemoteServerConnection(AsyncChannelClient channelClient, TimeSpan connectTimeout,
			string serverProjectName, string serverProjectVersion)
		{
			ServerProjectName = serverProjectName;
			ServerProjectVersion = serverProjectVersion;
			this.Client = channelClient;
			this.connectTimeout = connectTimeout;
		}

		/// <summary>
		/// Only this constructor sets ServerMachine and ServerPort; the other leaves them null and
		/// 0.
		/// </summary>
		public RemoteServerConnection(Guid guid, string serverMachine, int serverPort, CommunicationSettings settings,
			string clientProjectName, string serverProjectName, string serverProjectVersion) :
				this(createAsyncChannelClient(guid, serverMachine, serverPort, settings, clientProjectName),
				settings.ConnectTimeout, serverProjectName, serverProjectVersion)
		{
			clientCreated = true;
			this.ServerMachine = serverMachine;
			this.ServerPort = serverPort;
		}		

		private static AsyncChannelClient createAsyncChannelClient(
			Guid guid, string serverMachine, int serverPort,  CommunicationSettings settings, string clientProjectName)
		{
			settings.OrderedRequests = true; // process requests in the order they have been sent (in order, not one after each other)
			// A null or empty machine name selects the in-process local channel and ignores
			// serverPort.
			if (string.IsNullOrEmpty(serverMachine))
			{
				return new LocalChannelClient(guid, settings, clientProjectName);
			}
			return new TcpChannelClient(guid, serverMachine, serverPort, settings, clientProjectName);
		}
		#endregion

		#region Init

		public async Task InitializeServerManagerAsync(string clientInfoUri, CancellationToken ct)
		{
			// An already connected, shared client is neither reconnected nor given a new client
			// info URI.
			if (!Client.IsConnected)
			{
				await Client.ConnectAsync(ct).ConfigureAwait(false);
				await Client.SetClientInfoUriAsync(clientInfoUri, ct).ConfigureAwait(false);
			}

			ServerProjectManager = new ServerProjectManagerProxy();
			// Must complete before any LoadProject call, which dereferences ServerProjectManager.
			await ServerProjectManager.InitializeAsync(Client, connectTimeout).AsTask().ConfigureAwait(false);
			ServerProjectManager.ServerReconnected += OnReconnected;
		}

		#endregion

		#region Handle load project on server

		public Task<RemServerRuntimeStatus> LoadProjectAsync(RemClientInformation clientInfo)
		{
			return LoadProjectAsync(clientInfo, CancellationToken.None);
		}

		public async Task<RemServerRuntimeStatus> LoadProjectAsync(RemClientInformation clientInfo, CancellationToken ct)
		{
			return (await LoadProjectWithFullResultAsync(clientInfo, ct).ConfigureAwait(false)).Status;
		}

		public async Task<RemLoadProjectInformation> LoadProjectWithFullResultAsync(RemClientInformation clientInfo, CancellationToken ct)
		{
			RemLoadProjectInformation loadProjectInfo = await ServerProjectManager.LoadProjectAsync(clientInfo, this.ServerProjectVersion, this.ServerProjectName).ConfigureAwait(false);

			// If cancellation came while the server was loading, a project that reached exactly
			// Loaded is unloaded again before the throw, so the server does not keep a runtime
			// that nobody uses.
			if (ct.IsCancellationRequested && loadProjectInfo.Status == RemServerRuntimeStatus.Loaded)
			{
				ServerProjectManager.UnloadProject(clientInfo, loadProjectInfo.RuntimeId.ToString());
			}

			ct.ThrowIfCancellationRequested();

			// ServiceClientProxy is assigned before the handlers are attached, because
			// NetCommandServiceClient is that same proxy cast and would be null otherwise.
			if (loadProjectInfo.Status.LoadSucceeded())
			{
				this.ServerProjectId = loadProjectInfo.RuntimeId;
				this.ServiceClientProxy = ServerAdapterFactory.FindRemoteServerAdapter(Client, loadProjectInfo.RuntimeId);
				this.NetCommandServiceClient.Disconnected += OnDisconnected;
				this.NetCommandServiceClient.ServerDisconnected += OnRuntimeServerDisconnected;
				this.NetCommandServiceClient.ServerReconnected += OnServerReconnected;
				await this.NetCommandServiceClient.InitializeAsync(Client, ct).ConfigureAwait(false);
			}

			return loadProjectInfo;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Raises Reconnected only while IsConnected is false.
		/// </summary>
		protected virtual void OnServerReconnected(object sender, EventArgs e)
		{
			//if the runtime server was not restarted we can reconnect
			if (!IsConnected)
				FireReconnectedEvent();
		}

		protected virtual void OnReconnected(object sender, EventArgs e)
		{
			// If the server restarts the project on the server has been unloaded.
			// In this case the existing serverproxy is not usable (it will get ServerRestartedException).
			// We therefore wait for the ServerDisconnected event which is fired after the restart

			FireReconnectedEvent();
		}

		protected virtual void OnRuntimeServerDisconnected(object sender, EventArgs e)
		{
			// Clears the proxy first, so handlers of both events already see IsConnected as false.
			ClearRuntimeProxy();
			RuntimeServerDisconnected?.Invoke(this, EventArgs.Empty);
			FireDisconnectedEvent();
		}

		protected virtual void OnDisconnected(object sender, EventArgs e)
		{
			ClearRuntimeProxy();
			FireDisconnectedEvent();
		}

		protected void FireDisconnectedEvent()
		{
			if (Disconnected != null)
			{
				Disconnected.Invoke(this, EventArgs.Empty);
			}
		}

		protected void FireReconnectedEvent()
		{
			if (Reconnected != null)
			{
				Reconnected.Invoke(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Events

		public event EventHandler<EventArgs> Disconnected;

		public event EventHandler<EventArgs> Reconnected;

		internal event EventHandler<EventArgs> RuntimeServerDisconnected;

		#endregion

		#region Properties 

		/// <summary>
		/// Reports the server manager's channel, while IsConnected below reports the runtime proxy
		/// and the channel client.
		/// </summary>
		public bool IsAvailable => ServerProjectManager?.IsConnected == true && ServerProjectManager.Channel?.Client?.IsConnected == true;

		public bool IsConnected => NetCommandServiceClient?.IsConnected == true && Client?.IsConnected == true;

		public Guid ServerProjectId { get; private set; }

		#endregion

		#region Private Helpers

		protected void ClearRuntimeProxy()
		{
			// The null check makes repeated calls, such as Dispose after a disconnect event, do
			// nothing; subscribers are told through CurrentServerProxyDisposing before the proxy
			// is disposed.
			if (ServiceClientProxy != null)
			{
				NetCommandServiceClient.Disconnected -= OnDisconnected;
				NetCommandServiceClient.ServerDisconnected -= OnRuntimeServerDisconnected;
				NetCommandServiceClient.ServerReconnected -= OnServerReconnected;

				this.FireDisposingCurrentServerProxy();

				ServiceClientProxy.TryDispose();
				ServiceClientProxy = null;
			}
		}

		private void FireDisposingCurrentServerProxy()
		{
			CurrentServerProxyDisposing?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler<EventArgs> CurrentServerProxyDisposing;

		#endregion

		/// <summary>
		/// disconnects from the server
		/// </summary>
		public void Dispose()
		{
			ClearRuntimeProxy();

			var serverProjectManager = this.ServerProjectManager;
			if (serverProjectManager != null)
			{
				serverProjectManager.ServerReconnected -= OnReconnected;
				// Exceptions from Exit are swallowed so the channel client below is still
				// disconnected.
				try
				{
					serverProjectManager.Exit();
				}
				catch
				{
				}
			}
			ServerProjectManager = null;

			if (clientCreated)
			{
				//Calls can throw exceptions in case of a network error
				this.Client?.Disconnect();
			}
			Client = null;
		}

		/// <summary>
		/// Returns null whenever ServiceClientProxy is null, so the ?. in IsConnected turns that
		/// into false.
		/// </summary>
		public Communication.NetCommand.INetCommandServiceClient NetCommandServiceClient
			=> (Communication.NetCommand.INetCommandServiceClient)this.ServiceClientProxy;
	}
}
