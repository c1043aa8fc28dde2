/*
 * Supplies server runtime clients: GetOrStartAsync awaits one with optional cancellation, and
 * TryGetByWebClientId looks one up by web client id using the Try/out pattern.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Runtime.System;

namespace RaldeRen.Runtime.System.AspNetCore
{
  public interface IRuntimeSystemProvider
  {
    Task<IServerRuntimeClient> GetOrStartAsync(CancellationToken cancellationToken = default(CancellationToken));
    bool TryGetByWebClientId(string webClientId, out IServerRuntimeClient runtimeClient);
  }
}
