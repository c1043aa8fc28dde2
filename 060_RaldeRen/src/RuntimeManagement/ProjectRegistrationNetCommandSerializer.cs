using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.RuntimeManagement
{
	#region ProjectRegistrationNetCommandSerializer
	/// <summary>
	/// Represents the ProjectRegistrationNetCommandSerializer.
	/// </summary>
	public class ProjectRegistrationNetCommandSerializer : AsyncNetCommandSerializer
	{
		/// <summary>
		/// This method is called to add all interface types to the <see cref="TypeCache"/>.
		/// </summary>
		/// <param name="typeCache">The type cache.</param>
		protected override void OnAddInterfaceTypes(KnownTypeCache typeCache)
		{
			// Every type carried in a project registration message, including enums and the
			// interface, is registered here so the serializer can resolve it on both ends.
			typeCache.AddType<RegisterProjectSuccess>();
			typeCache.AddType<RemRegisteredProjectConfiguration>();
			typeCache.AddType<RemProjectRegistration>();
			typeCache.AddType<UnregisterProjectSuccess>();
			typeCache.AddType<RemLoadServerRuntime>();
			typeCache.AddType<ProjectRegistrationChangedEventArgs>();
			typeCache.AddType<ProjectRegistrationChangeCause>();
			// Enum types sent as values are registered as well, not only the classes that hold
			// them.
			typeCache.AddType<ProjectFileType>();
			typeCache.AddType<ProjectShutdownMode>();
			typeCache.AddType<IProjectRegistrationInfo>();
			typeCache.AddType<ProjectHostHandling>();
		}
	}
	#endregion
}
