/*
 * Starts the runtime host by building it from the command-line arguments and configuring it with a
 * SQLite client factory and a list of server modules. It then runs the host asynchronously.
 */
using RaldeRen.Runtime.Database;

namespace RaldeRen.RuntimeHost
{
    internal static class Program
    {
        #region Methods

        /// <summary>
        /// Main returns the RunAsync task, so the process lives until that task completes. Five
        /// modules are added with a second type argument paired to their server, and the module
        /// list is updated from the application configuration after every Add call.
        /// </summary>
        private static System.Threading.Tasks.Task Main(string[] args) => RuntimeHostCps.Create(args)
            .Configure(configuration => configuration.UsingSqlClientFactory<SQLiteClientFactory>().UsingServerModules(modules => modules
                .Add<Runtime.StorageServer.StorageServer>(true)
                .Add<Runtime.VariableServer.VariableServer>()
                .Add<Runtime.LanguageServer.LanguageServer>()
                .Add<Runtime.AlarmServer.AlarmServer, Runtime.StorageHandler.AlarmsFileStorageHandler>()
                .Add<Runtime.LoggingServer.LoggingServer, Runtime.StorageHandler.LoggingFileStorageHandler>()
                .Add<Runtime.RecipeServer.RecipeServer, Runtime.StorageHandler.RecipeXmlFileStorageHandler>()
                .Add<Runtime.TrendServer.TrendServer, Runtime.StorageHandler.TrendDataFileStorageHandler>()
                .Add<Runtime.UserManagerServer.UserManagerServer, Runtime.UserManagerServer.UserManagerHistoricalFileManager>()
                .UpdateFromAppConfig())).RunAsync();

        #endregion
    }
}
