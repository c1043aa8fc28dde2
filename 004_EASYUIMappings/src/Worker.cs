/*
 * Background service started by the host that writes one log line through the injected logger and
 * finishes at once, since it returns an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using FAST.UI.Logging.Contracts;

namespace EASY.UI.Mappings
{
    internal class Worker : BackgroundService
    {
        private readonly ILogger _logger;

        public Worker(ILogger logger)
        {
            _logger = logger;
        }

        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _logger.Log("Background Service of EASY.UI-Interfaces");
            return Task.CompletedTask;
        }
    }
}
