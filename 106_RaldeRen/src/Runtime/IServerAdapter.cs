namespace RaldeRen.Runtime
{
	/// <summary>
	/// The remote interface of a project server: every per-system adapter in one, so that a client
	/// holding the proxy (or the in-process adapter) can cast it to the adapter it needs.
	/// </summary>
	public interface IServerAdapter : IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase
	{
	}
}
