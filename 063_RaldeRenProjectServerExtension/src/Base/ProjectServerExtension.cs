/*
 * Base class for extensions found by MEF. InheritedExport exports every subclass as IExtension,
 * and the container fills the ConfigurationProvider import when the extension is composed. Each
 * public lifecycle method checks the token, then delegates to its abstract hook, and
 * OnInitializeAsync also receives the configuration.
 */
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using RaldeRen.ProjectServerExtension.Provider;

namespace RaldeRen.ProjectServerExtension.Base
{
    [InheritedExport(typeof(IExtension))]
    public abstract class ProjectServerExtension : IExtension
    {
        [Import]
        public IConfigurationProvider ConfigurationProvider { get; set; }

        protected abstract Task OnInitializeAsync(IConfigurationProvider configuration, CancellationToken cancellation);
        protected abstract Task OnExitAsync(CancellationToken cancellation);
        protected abstract Task OnStartAsync(CancellationToken cancellation);
        protected abstract Task OnStopAsync(CancellationToken cancellation);

        public Task InitializeAsync(CancellationToken cancellation)
        {
            // The method is not async, so an already cancelled token throws
            // OperationCanceledException synchronously from the call instead of returning a
            // faulted task, and the hook is never invoked.
            cancellation.ThrowIfCancellationRequested();
            return OnInitializeAsync(ConfigurationProvider, cancellation);
        }

        public Task ExitAsync(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return OnExitAsync(cancellation);
        }

        public Task StartAsync(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return OnStartAsync(cancellation);
        }

        public Task StopAsync(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return OnStopAsync(cancellation);
        }
    }
}
