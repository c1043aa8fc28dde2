/*
 * Builds a generic host that registers a background worker and singleton logging, file, JSON,
 * array and SQLite services, then keeps a scoped provider from it in a static field. The shared
 * logger gets its file name and folder and is initialized before the host starts, so later callers
 * resolve an already configured logger.
 */
using System;
using System.IO;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.Logging.Contracts;
using FAST.UI.Logging;

namespace EASY.UI.Mappings
{
    public static class Aggregator
    {
        public static IServiceProvider ServiceProvider;
        private const string NameOfLogFile = "EASY_UI_Designer_Debug";
        private const string FolderOfLogFile = "Lanrovel\\EASYUIDesigner\\Logs";
        public static IServiceProvider CreateHostBuilder()
        {
            IHost host = Host.CreateDefaultBuilder()
            .ConfigureServices((context, services) =>
            {
                services.AddHostedService<Worker>();
                services.AddSingleton<ILogger, Logger>();
                services.AddSingleton<IFileHandling, FileHandling>();
                services.AddSingleton<IJsonHandling, JsonHandling>();
                services.AddSingleton<IArrayHandling, ArrayHandling>();
                services.AddSingleton<ISQLiteHandling, SQLiteHandling>();
            })
            .Build();
            ServiceProvider = GetServices(host.Services);

            var lm = ServiceProvider.GetRequiredService<ILogger>();
            lm.FileName = NameOfLogFile;
            // The common application data folder plus the log folder, with a separator on each
            // side, so the logger gets a directory path that ends in a separator.
            lm.FilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + $"{Path.DirectorySeparatorChar}{FolderOfLogFile}{Path.DirectorySeparatorChar}";
            lm.InitLogFile(true);
            lm.Init();
            lm.Log("CreateHostBuilder ctor after");
            lm.Log("CreateHostBuilder RunAsync before");
            // The returned task is not awaited, so the host starts the worker and keeps running
            // while this method returns the provider.
            host.RunAsync();
            lm.Log("CreateHostBuilder RunAsync after");
            return ServiceProvider;
        }

        private static IServiceProvider GetServices(IServiceProvider services)
        {
            return services.CreateScope().ServiceProvider;
        }
    }
}
