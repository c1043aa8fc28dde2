/*
 * Provides one shared runtime client per provider instance, starting it on first use. An async
 * lock serializes GetOrStartAsync, so concurrent callers cannot start the client twice. Later
 * callers receive the running instance. The project name comes from the
 * "RaldeRen:ServerProjectName" configuration key. A static map, shared by every provider, resolves
 * clients by web client ID.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Configuration;

using RaldeRen.Async;
using RaldeRen.Communication;
using System.Collections.Concurrent;

namespace RaldeRen.Runtime.System.AspNetCore
{
	internal class RuntimeSystemProvider : IRuntimeSystemProvider
	{
		private readonly string projectName;
		private readonly AsyncLock instanceLock = new AsyncLock();

		private readonly ServerRuntimeClient runtimeClient = new ServerRuntimeClient();
		internal static readonly ConcurrentDictionary<string, IServerRuntimeClient> ServerRuntimeClientsByGuid =
			new ConcurrentDictionary<string, IServerRuntimeClient>();

		public RuntimeSystemProvider(IConfiguration configuration)
		{
			this.projectName = configuration["RaldeRen:ServerProjectName"];
		}

		public async Task<IServerRuntimeClient> GetOrStartAsync(CancellationToken cancellationToken = default)
		{
			// The check on IsRunning happens inside the lock, so a second caller waits for the
			// first start to finish rather than starting the client again.
			using (await instanceLock.LockAsync().ConfigureAwait(false))
			{
				if (runtimeClient.IsRunning)
				{
					return runtimeClient;
				}
				await runtimeClient.StartAsync(projectName, "7.3", cancellationToken, false, null, Constants.DefaultTcpPort).ConfigureAwait(false);
				return runtimeClient;
			}
		}

		/// <summary>
		/// A null or empty ID returns false before the lookup, because ConcurrentDictionary throws
		/// on a null key.
		/// </summary>
		public bool TryGetByWebClientId(string webClientId, out IServerRuntimeClient runtimeClient)
		{
			if (String.IsNullOrEmpty(webClientId))
			{
				runtimeClient = null;
				return false;
			}
			return ServerRuntimeClientsByGuid.TryGetValue(webClientId, out runtimeClient);
		}
	}
}
