namespace RaldeRen.Runtime
{
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Main interface for all commands on the server.
	/// </summary>
	public interface IMdbServerAdapter : IServerAdapter,
		IProjectAdapter,
		IStorageHandlerManagerAdapter,
		IVariablesAdapter,
		ILanguageAdapter,
		IAlarmAdapter,
		ITrendAdapter,
		IRecipeAdapter,
		IUserManagementAdapter,
		ILoggingAdapter,
		IAdapterProjectDataBase
	{
		/// <summary>
		/// The method is invoked when a client is connected and tries to work on the server
		/// </summary>
		/// <param name="serverProjectName">the current name of the server project</param>
		/// <param name="serverProjectDirectory">the current directory of the server project</param>
		/// <param name="runtimDataDirectory">the current directory of the runtime data</param>
		/// <param name="clientConnectionTimeout">the timeout for client connections</param>
		void EnterProject(string serverProjectName, string serverProjectDirectory, string runtimDataDirectory, int clientConnectionTimeout);
	}
}
