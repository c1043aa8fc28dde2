/*
 * Combines every per-area adapter interface into one local server adapter, adding entry into a
 * single project and lookup of runtime objects by name.
 */
namespace RaldeRen.Runtime
{
	public interface ILocalServerAdapter : IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase
	{
    System.Threading.Tasks.Task EnterSingleProject(object projectFile, object runtimeObjectFile, string systemAssemblyDirectory);

    T GetRuntimeObject<T>(string name);
	}
}
