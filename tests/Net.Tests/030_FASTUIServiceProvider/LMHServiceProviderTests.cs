using FAST.UI.Communication.CallBacks;
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.Logging;
using FAST.UI.Service.Provider;
using FAST.UI.Service.Provider.Contracts;
using Net.Tests.FASTUICommunicationCallBacks;
using System.Collections.Concurrent;
using Xunit;

namespace Net.Tests.FASTUIServiceProvider
{
    [Collection("FastFrameComLib")]
    public class LMHServiceProviderTests
    {
        /// <summary>
        /// LMH job: a component registered with the native frame reaches the LMH provider as the
        /// function view, which builds the application view and publishes it through LMHChanged.
        /// </summary>
        [Fact]
        public void RegisteredModuleIsPublishedInTheFunctionView()
        {
            var logger = new Logger(new FileHandling());
            var lmh = new LMHServiceProvider(logger) { LMHServiceActive = true };
            var published = new BlockingCollection<LMHChangedEventArgs>();
            lmh.LMHChanged += (s, e) => published.Add(e);
            var (lem, _) = ProviderRecorder.Create<ILEMServiceProvider>();
            var (llm, _) = ProviderRecorder.Create<ILLMServiceProvider>();
            var (lam, _) = ProviderRecorder.Create<ILAMServiceProvider>();
            ICallBackService service = new CallBackService(logger,
                new CallBackLEMService(logger, lem), new CallBackLMHService(logger, lmh),
                new CallBackLLMService(logger, llm), new CallBackLAMService(logger, lam));

            service.InitLMHCallBackService();
            IntPtr instanceId = CallBackServiceTests.RegisterTestComponent("Conveyor1");
            try
            {
                LMHChangedEventArgs args = null;
                while (published.TryTake(out var next, 5000))
                {
                    args = next;
                    if (args.LMHFunctionView.Components.Any(c => c.Name == "Conveyor1"))
                        break;
                }
                Assert.NotNull(args);
                var component = args.LMHFunctionView.Components.Single(c => c.Name == "Conveyor1");
                Assert.Equal($"0x{(long)instanceId:x}", component.InstanceID);
                Assert.NotNull(args.LMHFunctionView.ApplicationView);
            }
            finally
            {
                CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                service.UnRegisterLMHCallBacks();
                service.CloseCallBackInterface();
                service.CloseLoggingCallBackInterface();
            }
        }
    }
}
