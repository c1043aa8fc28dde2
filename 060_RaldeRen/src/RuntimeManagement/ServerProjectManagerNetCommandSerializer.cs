/*
 * Registers the types used by ServerProjectManagerProxy and RuntimeServerManagerProxy: load, start
 * and status records, client information, runtime project descriptions with their change
 * arguments, and the enums they use.
 */
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement
{
	#region ServerProjectManagerNetCommandSerializer
	/// <summary>
	/// Represents the ServerProjectManagerNetCommandSerializer.
	/// </summary>
	public class ServerProjectManagerNetCommandSerializer : AsyncNetCommandSerializer
	{
		protected override void OnAddInterfaceTypes(KnownTypeCache typeCache)
		{
			typeCache.AddType<RemStartServerSuccess>();
			typeCache.AddType<RemLoadProjectInformation>();
			typeCache.AddType<RemProjectStartInfo>();
			typeCache.AddType<RemServerRuntimeStatus>();
			typeCache.AddType<RemClientInformation>();
			typeCache.AddType<RemServerRuntimeProject>();
			typeCache.AddType<RemServerRuntimeProjectChangedEventArgs>();
			typeCache.AddType<RemClientAccessMode>();
			typeCache.AddType<RemLoadServerRuntime>();
			typeCache.AddType<RemServerProjectInfo>();
			typeCache.AddType<RemServerProjectStatus>();
			typeCache.AddType<ProjectFileType>();
			typeCache.AddType<ProjectShutdownMode>();
			// Plain EventArgs is registered because ShutdownRequested in ServerProjectManagerProxy
			// is typed EventHandler<EventArgs>.
			typeCache.AddType<EventArgs>();
			typeCache.AddType<RemServerManagerRuntimeHandling>();
			typeCache.AddType<ProjectHostHandling>();
		}
	}
	#endregion
}
