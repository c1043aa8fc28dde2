using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Net.Tests.FASTUIMappings
{
    public class AggregatorTests
    {
        /// <summary>
        /// A runtime module (020 LEMService, 023, 025/026) builds the host when no shared provider exists yet and
        /// resolves its services from it; each contract is one shared instance.
        /// </summary>
        [Fact]
        public void BuildsTheHostAndResolvesTheServicesOfTheRuntimeModules()
        {
            var provider = Aggregator.ServiceProvider ?? Aggregator.CreateHostBuilder();

            Assert.Same(provider, Aggregator.ServiceProvider);
            Assert.NotNull(provider.GetRequiredService<ILogger>());
            Assert.NotNull(provider.GetRequiredService<IJsonHandling>());
            Assert.NotNull(provider.GetRequiredService<IFileHandling>());
            Assert.NotNull(provider.GetRequiredService<ICallBackService>());
            Assert.NotNull(provider.GetRequiredService<ILMHServiceProvider>());
            Assert.NotNull(provider.GetRequiredService<ILLMServiceProvider>());
            Assert.NotNull(provider.GetRequiredService<ILXDService>());
            var logbookService = provider.GetRequiredService<ILogbookService>();
            Assert.Same(provider.GetRequiredService<ILEMServiceProvider>(), provider.GetRequiredService<ILEMServiceProvider>());
            Assert.Same(provider.GetRequiredService<ILXDService>(), logbookService.LXDService);
        }
    }
}
