using System;
using System.Threading.Tasks;
using FAST.UI.Runtime;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.FASTUIRuntimeModules
{
    [Collection("FastFrameComLib")]
    public class LLMServiceTests
    {
        /// <summary>
        /// LLM job: the runtime starts the LLM module (FAST.UI.Runtime.LLMService), which registers itself as the licence
        /// callback of the web clients; the runtime's licence value allows 5 web clients. The first two clients take the
        /// code's free seats; the third needs a licence key, which the licence manager (stand-in: no budget) refuses.
        /// </summary>
        [Fact]
        public async Task ThirdWebClientNeedsAKeyAndIsRefused()
        {
            await using var host = await RuntimeModuleHost.StartAsync();
            var module = (LLMService)Activator.CreateInstance(typeof(LLMService));
            var steps = await host.StartModuleAsync(module);
            try
            {
                Assert.Equal(RemServerRuntimeStatus.Initialized, steps[1].Status);
                var callback = host.Objects.GetObject<ILicenseValueCallback>("RaldeRen.WebClients");
                Assert.Same(module, callback);
                var id = Guid.NewGuid();
                callback.OnCallbackAttached("RaldeRen", "WebClients", id);

                bool Connect(int count) => callback.OnCheckLicense(id, new RemClientInformation { ClientId = Guid.NewGuid() }, 5, count);
                Assert.True(Connect(1));
                Assert.True(Connect(2));
                Assert.False(Connect(3));
            }
            finally
            {
                await module.ExitAsync();
            }
        }
    }
}
