/*
 * Finds extension assemblies on disk, composes them with MEF and drives their lifecycle. The
 * constructor resolves the extensions folder and builds a catalog from its subfolders. It then
 * exports the container, the configuration provider, the alarm-handling service and any caller
 * registrations before filling Extensions through an ImportMany. InitializeAsync, StartAsync,
 * StopAsync and ExitAsync each run the matching call on all extensions concurrently and trace the
 * outcome. The extensions folder and trace source are static, shared by every instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using RaldeRen.Extensions;
using RaldeRen.Runtime.Shared;
using System.Configuration;
using RaldeRen.RuntimeManagement;
using RaldeRen.ProjectServerExtension.Provider;

namespace RaldeRen.ProjectServerExtension.Runtime
{
    public class ExtensionManager
    {
        public class ContainerRegistration
        {
            private readonly CompositionContainer container;

            internal ContainerRegistration(CompositionContainer container)
            {
                this.container = container;
            }

            public void Register<T>(T instance)
            {
                // The export contract is typeof(T), so call Register<IService>(impl) with the
                // interface as T. If T is inferred as the concrete type, the instance is exported
                // under that type and imports of the interface do not see it.
                AttributedModelServices.ComposeExportedValue(container, instance);
                TraceSource.TraceInformation(ExtensionManagerTraceGroups.Initialize, $"Registered interface {typeof(T).Name} implemented by {instance.GetType().Name}");
            }
        }

        public static ExtensionManagerTraceSource TraceSource { get; } = new ExtensionManagerTraceSource();

        private readonly CompositionContainer compositionContainer;

        /// <summary>
        /// Built on the Project special folder's environment value, one level up, then into
        /// RuntimeExtensions. GetExtensionsDir turns it into an absolute path with the folder
        /// values from the configuration.
        /// </summary>
        public static string ExtensionsRelativePath { get; } = Path.Combine(DirectoryUtil.ToEnvironmentValue(DirectoryUtil.SpecialFolder.Project), "..", "RuntimeExtensions");

        /// <summary>
        /// Static, so once GetExtensionsDir fills it, later calls and every ExtensionManager
        /// instance reuse the same folder.
        /// </summary>
        public static string ExtensionsDir { get; set; } = null;

        public static string GetExtensionsDir(RemSpecialFolderValue[] environmentFolderValues)
        {
            // An explicitly set folder that exists is returned as its full path.
            if (ExtensionsDir != null)
            {
                var info = new DirectoryInfo(ExtensionsDir);
                if (info.Exists)
                    return info.FullName;
            }

            // ??= assigns only when ExtensionsDir is null, so a set but missing folder is returned
            // unchanged: "C:\\Ext" that does not exist comes back as "C:\\Ext". When it is null,
            // the RuntimeExtensionsDir app setting wins over the resolved relative path, and the
            // result is cached.
            return ExtensionsDir ??= ConfigurationManager.AppSettings["RuntimeExtensionsDir"] ?? DirectoryUtil.GetAbsolutePath(DirectoryUtil.ToPathProperties(environmentFolderValues), ExtensionsRelativePath);
        }

        public ExtensionManager(IConfigurationProvider config, IExtendedAlarmHandling extendedAlarmHandling, Action<ContainerRegistration> registerRuntimeInterfaces = null)
        {
            // With a null config, GetExtensionsDir receives null folder values.
            var extensionsDirCatalog = GetAssemblyCatalogsInDirectory(GetExtensionsDir(config?.GetProjectPathProperties()));
            compositionContainer = new CompositionContainer(new AggregateCatalog(extensionsDirCatalog));

            // The container, config and alarm handling are exported before imports are satisfied,
            // so extensions can import them when they are created.
            AttributedModelServices.ComposeExportedValue(compositionContainer, compositionContainer);
            AttributedModelServices.ComposeExportedValue(compositionContainer, config);
            AttributedModelServices.ComposeExportedValue(compositionContainer, extendedAlarmHandling);
            // Optional hook for the host to export more runtime interfaces. It runs here so its
            // exports exist before SatisfyImportsOnce creates the extensions.
            registerRuntimeInterfaces?.Invoke(new ContainerRegistration(compositionContainer));


            // Creates the extensions and fills Extensions, so composition failures throw from the
            // constructor.
            AttributedModelServices.SatisfyImportsOnce(compositionContainer, this);

            TraceSource.TraceInformation(ExtensionManagerTraceGroups.Initialize, "Extension Manager created.");
        }

        private AggregateCatalog GetAssemblyCatalogsInDirectory(string extensionsDir, string searchPattern = null)
        {
            var result = new AggregateCatalog();

            // Only immediate subfolders are scanned, each as its own DirectoryCatalog of
            // *.Extension.dll files, so DLLs placed directly in the extensions folder are not
            // loaded. A missing folder makes EnumerateDirectories throw
            // DirectoryNotFoundException.
            foreach (var aiDirPath in Directory.EnumerateDirectories(extensionsDir, searchPattern ?? "*", SearchOption.TopDirectoryOnly)
                                               .ToArray())
            {
                new DirectoryInfo(aiDirPath);
                TraceSource.TraceInformation(ExtensionManagerTraceGroups.Initialize, $"Loading extensions from '{aiDirPath}'.");
                result.Catalogs.Add(new DirectoryCatalog(aiDirPath, "*.Extension.dll"));
            }

            return result;
        }

        [ImportMany]
        public IEnumerable<IExtension> Extensions { get; private set; }

        /// <summary>
        /// Returns the first extension assignable to T in import order, or null when none is.
        /// </summary>
        public T GetExtension<T>() where T : IExtension => (T)Extensions.FirstOrDefault(t => t is T);

        public async Task InitializeAsync(CancellationToken cancellation = default)
        {
            using (TraceSource.GetMethodDurationTracker(ExtensionManagerTraceGroups.Initialize, nameof(InitializeAsync)))
            {
                try
                {
                    // All extensions run concurrently. A call that throws synchronously, like
                    // ProjectServerExtension's cancellation check, throws while WhenAll enumerates
                    // its input and lands in the same catches.
                    await Task.WhenAll(Extensions.Select(ei => ei.InitializeAsync(cancellation))).ConfigureAwait(false);
                    TraceSource.TraceInformation(ExtensionManagerTraceGroups.Initialize, "Extension Manager initialized. Loaded Extensions: " + Extensions.Select(e => e.GetType()).ArrayToString(", ", s => s.Name));
                }
                catch (OperationCanceledException)
                {
                    TraceSource.TraceError(ExtensionManagerTraceGroups.Initialize, "Initialise Extensions was aborted.");
                    // Cancellation is rethrown during initialize and start, but any other failure
                    // is only traced, so the caller carries on as if the step succeeded.
                    throw;
                }
                catch (Exception e)
                {
                    // Awaiting WhenAll rethrows only the first failed task's exception, so
                    // failures of other extensions are not traced here.
                    TraceSource.Write(e);
                }
            }
        }

        public async Task StartAsync(CancellationToken cancellation = default)
        {
            using (TraceSource.GetMethodDurationTracker(ExtensionManagerTraceGroups.Start, nameof(StartAsync)))
            {
                try
                {
                    await Task.WhenAll(Extensions.Select(ei => ei.StartAsync(cancellation))).ConfigureAwait(false);
                    TraceSource.TraceInformation(ExtensionManagerTraceGroups.Start, "Extensions started.");
                }
                catch (OperationCanceledException)
                {
                    TraceSource.TraceError(ExtensionManagerTraceGroups.Start, "Start Extensions was aborted.");
                    throw;
                }
                catch (Exception e)
                {
                    TraceSource.Write(e);
                }
            }
        }

        public async Task StopAsync(CancellationToken cancellation = default)
        {
            using (TraceSource.GetMethodDurationTracker(ExtensionManagerTraceGroups.Stop, nameof(StopAsync)))
            {
                try
                {
                    await Task.WhenAll(Extensions.Select(ei => ei.StopAsync(cancellation))).ConfigureAwait(false);
                    TraceSource.TraceInformation(ExtensionManagerTraceGroups.Stop, "Extensions stopped.");
                }
                catch (OperationCanceledException)
                {
                    // Stop and exit trace cancellation without rethrowing, so shutdown goes on
                    // past an aborted step.
                    TraceSource.TraceError(ExtensionManagerTraceGroups.Stop, "Stop Extensions was aborted.");
                }
                catch (Exception e)
                {
                    TraceSource.Write(e);
                }
            }
        }

        public async Task ExitAsync(CancellationToken cancellation = default)
        {
            using (TraceSource.GetMethodDurationTracker(ExtensionManagerTraceGroups.Exit, nameof(ExitAsync)))
            {
                try
                {
                    await Task.WhenAll(Extensions.Select(ei => ei.ExitAsync(cancellation))).ConfigureAwait(false);
                    TraceSource.TraceInformation(ExtensionManagerTraceGroups.Exit, "Extension Manager exit.");
                }
                catch (OperationCanceledException)
                {
                    TraceSource.TraceError(ExtensionManagerTraceGroups.Exit, "Exit Extensions was aborted.");
                }
                catch (Exception e)
                {
                    TraceSource.Write(e);
                }
            }
        }
    }
}
