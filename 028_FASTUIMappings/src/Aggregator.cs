/*
 * Builds and starts a .NET generic host that wires up the UI's logging, file, JSON, array, SQLite,
 * file-watcher, OPC UA, logbook and callback services as singletons, and hands back a provider for
 * resolving them. CreateHostBuilder registers the services and stores a scope-based provider in
 * the static ServiceProvider field. It then initialises the log file through the singleton logger
 * and starts the host so that the hosted Worker runs. After this call, code reads services from
 * the returned provider or from the static field.
 */
using FAST.UI.Communication.CallBacks;
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.Communication.FileSystemWatcher;
using FAST.UI.Communication.FileSystemWatcher.Contracts;
using FAST.UI.Communication.OPCUA;
using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.Logbook;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logging;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider;
using FAST.UI.Service.Provider.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;

namespace FAST.UI.Mappings
{
    public static class Aggregator
    {
        /// <summary>
        /// Null until CreateHostBuilder runs; after that it holds the provider of the scope created
        /// in GetServices.
        /// </summary>
        public static IServiceProvider ServiceProvider;

        public static IServiceProvider CreateHostBuilder()
        {
            // CreateDefaultBuilder adds the default configuration and logging sources. Each
            // singleton registered below is created once, on first resolution, and shared by
            // everything resolved from this host, the scoped provider included.
            var host = Host.CreateDefaultBuilder()
            .ConfigureServices((context, services) =>
            {
                services.AddHostedService<Worker>();
                services.AddSingleton<ILogger, Logger>();
                services.AddSingleton<IFileHandling, FileHandling>();
                services.AddSingleton<IJsonHandling, JsonHandling>();
                services.AddSingleton<IArrayHandling, ArrayHandling>();
                services.AddSingleton<ISQLiteHandling, SQLiteHandling>();
                services.AddSingleton<IFileWatcherService, FileWatcherService>();
                services.AddSingleton<IOPCUAService, OPCUAService>();
                services.AddSingleton<ILogbookItemParser, LogbookItemParser>();
                services.AddSingleton<ILMHServiceProvider, LMHServiceProvider>();
                services.AddSingleton<ILLMServiceProvider, LLMServiceProvider>();
                services.AddSingleton<ILXDServiceProvider, LXDServiceProvider>();
                services.AddSingleton<ILEMServiceProvider, LEMServiceProvider>();
                services.AddSingleton<ILAMServiceProvider, LAMServiceProvider>();
                // Resolving ILCHServiceProvider yields a NORLEVIKServiceProvider instance.
                services.AddSingleton<ILCHServiceProvider, NORLEVIKServiceProvider>();
                services.AddSingleton<ILogbookService, LogbookService>();
                services.AddSingleton<ILXDService, LXDService>();
                services.AddSingleton<ILogbookReader, LogbookReader>();
                services.AddSingleton<IErrorDescriptionProvider, ErrorDescriptionProvider>();
                services.AddSingleton<ILogbookItemParser, LogbookItemParser>();
                services.AddSingleton<ICallBackLLMService, CallBackLLMService>();
                services.AddSingleton<ICallBackLMHService, CallBackLMHService>();
                services.AddSingleton<ICallBackLEMService, CallBackLEMService>();
                services.AddSingleton<ICallBackLAMService, CallBackLAMService>();
                services.AddSingleton<ICallBackService, CallBackService>();
            })
            .Build();

            ServiceProvider = GetServices(host.Services);

            // GetRequiredService throws if ILogger is not registered rather than returning null.
            // The log file is initialised before the host starts, so the Worker's startup message
            // reaches a logger whose file is ready.
            var logger = ServiceProvider.GetRequiredService<ILogger>();
            logger?.InitLogFile();

            // The returned task is not awaited: the method returns the provider while the host
            // keeps running and starts the hosted Worker.
            host.RunAsync();
            return ServiceProvider;
        }

        /// <summary>
        /// Resolving singletons through the new scope returns the same instances as the root
        /// provider; only scoped registrations would be tied to this scope.
        /// </summary>
        static IServiceProvider GetServices(IServiceProvider services)
        {
            IServiceScope serviceScope = services.CreateScope();
            IServiceProvider provider = serviceScope.ServiceProvider;
            return provider;
        }
    }
}
