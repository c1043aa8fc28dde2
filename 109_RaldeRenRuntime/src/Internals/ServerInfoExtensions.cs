/*
 * Converts server module data for diagnostics and for remote status reporting.
 */
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.Runtime.Internals;

internal static class ServerInfoExtensions
{
	internal static DiagnosticServerModuleInfo ToDiagnosticServerModuleInfo(this IServerModule runtimeService)
	{
		if (runtimeService == null)
		{
			return null;
		}

		// StatusText blocks on GetStatusAsync until the status arrives.
		return new DiagnosticServerModuleInfo()
		{
			Name = runtimeService.Name,
			Description = runtimeService.Description,
			Version = runtimeService.Version,
			StatusText = runtimeService.GetStatusAsync().Result.Status.ToString()
		};
	}

	internal static RemServerStatus ToRemoteStatus(this RemServerRuntimeStatus status)
	{
		// Maps by numeric value, not by name.
		return (RemServerStatus)status;
	}
}
