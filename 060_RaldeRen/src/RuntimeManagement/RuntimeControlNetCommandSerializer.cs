/*
 * Registers the two types used on the runtime control channel, RemServerRuntimeStatus and
 * ProjectShutdownMode, in the known type cache.
 */
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.RuntimeManagement
{
	#region RuntimeControlNetCommandSerializer
	/// <summary>
	/// Represents the RuntimeControlNetCommandSerializer.
	/// </summary>
	public class RuntimeControlNetCommandSerializer : NetCommandSerializer
	{
		protected override void OnAddInterfaceTypes(KnownTypeCache typeCache)
		{
			typeCache.AddType<RemServerRuntimeStatus>();
			typeCache.AddType<ProjectShutdownMode>();
		}
	}
	#endregion
}
