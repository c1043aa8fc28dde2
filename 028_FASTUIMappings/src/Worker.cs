/*
 * Hosted background service that writes one startup message through the shared singleton logger
 * and then finishes.
 */
using FAST.UI.Logging.Contracts;
using Microsoft.Extensions.Hosting;
using System.Threading;
using System.Threading.Tasks;

namespace FAST.UI.Mappings
{
    internal class Worker : BackgroundService
    {
        private readonly ILogger _logger;
        public Worker(ILogger logger)
        {
            _logger = logger;
        }
        /// <summary>
        /// Returns an already completed task, so the service ends right after logging while the
        /// host keeps running.
        /// </summary>
        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _logger.Log("Background Service of FAST.UI-Interfaces");
            return Task.CompletedTask;
        }
    }
}
