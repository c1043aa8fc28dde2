/*
 * Exercises the LMH service provider through the native frame and by direct calls, and follows the
 * path by which its log entries reach the LEM provider. The frame tests build a CallBackService
 * from one or two real providers plus recorder stubs, register a test component and collect
 * published events in a blocking queue. The middle test feeds hand-written function views straight
 * to LMHChangedFunction and reads the event args it raises. Each frame test unregisters its
 * component and closes the callback interfaces in a finally block.
 */
using FAST.UI.Communication.CallBacks;
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.LEM.Contracts;
using FAST.UI.Logging;
using FAST.UI.Runtime;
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

            // Only the LMH callbacks are initialised here; the LEM, LLM and LAM providers are
            // recorder stubs.
            service.InitLMHCallBackService();
            IntPtr instanceId = CallBackServiceTests.RegisterTestComponent("Conveyor1");
            try
            {
                LMHChangedEventArgs args = null;
                // Publishes are taken until one lists Conveyor1, or until 5 seconds pass with
                // none. args then holds the last publish seen, so the NotNull check fails only if
                // nothing was published at all.
                while (published.TryTake(out var next, 5000))
                {
                    args = next;
                    if (args.LMHFunctionView.Components.Any(c => c.Name == "Conveyor1"))
                        break;
                }
                Assert.NotNull(args);
                var component = args.LMHFunctionView.Components.Single(c => c.Name == "Conveyor1");
                // The function view reports the instance handle as 0x followed by lower-case hex,
                // the same format built here.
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
    

        /// <summary>
        /// LMH job: a module the controller reports inactive is left out of the application view and
        /// comes back once a later function view reports it active again.
        /// </summary>
        [Fact]
        public void ModuleActiveAgainReturnsToTheApplicationView()
        {
            // Builds a function view with one component, Axis1, whose Active flag is the argument.
            // Its application view places Axis1 under Device.
            string FunctionView(int active) => "<LanrovelXmlDocument><Components><Component><Name>Axis1</Name><InstancePath>Device.Axis1</InstancePath>" +
                $"<InstanceID>0x1001</InstanceID><Active>{active}</Active></Component></Components><ApplicationView><Component><Name>Device</Name>" +
                "<InstanceID>0x0</InstanceID><Component><Name>Axis1</Name><InstanceID>0x1001</InstanceID></Component></Component></ApplicationView><CommunicationView /></LanrovelXmlDocument>";
            var lmh = new LMHServiceProvider(new Logger(new FileHandling())) { LMHServiceActive = true };
            LMHChangedEventArgs published = null;
            lmh.LMHChanged += (s, e) => published = e;

            // No frame is involved here. The test relies on LMHChangedFunction raising LMHChanged
            // before it returns, so published is already set on the next line.
            Assert.True(lmh.LMHChangedFunction(FunctionView(0)));
            // With Active 0, Axis1 is dropped and Device is left with no child components.
            Assert.Empty(published.LMHFunctionView.ApplicationView.Component.Component);

            Assert.True(lmh.LMHChangedFunction(FunctionView(1)));
            // With Active 1, the same document puts Axis1 back as Device's only child, so a
            // removal does not carry over to later calls.
            Assert.Equal("Axis1", Assert.Single(published.LMHFunctionView.ApplicationView.Component.Component).Name);
        }

        /// <summary>
        /// LEM logging job: a log entry the LMH provider creates for a component reaches the frame
        /// with the given event and severity and is published as its current alarm; with clearing,
        /// the frame clears it again.
        /// </summary>
        [Fact]
        public async Task LogEntryReachesTheFrameWithItsEventAndIsClearedOnRequest()
        {
            var logger = new Logger(new FileHandling());
            // Only the LEM side is marked active and has its callbacks initialised; this LMH
            // provider is used only to create log entries.
            var lmh = new LMHServiceProvider(logger);
            var lem = new LEMServiceProvider(logger, new FileHandling(), new ArrayHandling(), null, null) { LEMServiceActive = true };
            var published = new BlockingCollection<LEM.LanrovelXmlDocument>();
            // Each publish is queued as the concrete document type so the test can read its
            // components and entries directly.
            lem.LEMCurrentAlarmsChanged += (s, e) => published.Add((LEM.LanrovelXmlDocument)e.LEMCurrentAlarms);
            var (llm, _) = ProviderRecorder.Create<ILLMServiceProvider>();
            var (lam, _) = ProviderRecorder.Create<ILAMServiceProvider>();
            ICallBackService service = new CallBackService(logger,
                new CallBackLEMService(logger, lem), new CallBackLMHService(logger, lmh),
                new CallBackLLMService(logger, llm), new CallBackLAMService(logger, lam));

            service.InitLEMCallBackService();
            IntPtr instanceId = CallBackServiceTests.RegisterTestComponent("Logger1");
            string iid = $"0x{(long)instanceId:x}";
            try
            {
                // The last argument false creates the entry; the second call below passes true to
                // clear it.
                Assert.Equal(LMH_ERROR_CODES.LMH_SUCCESS, await lmh.CreateLogEntry(instanceId, LEM_EVENT_ID.FAST_UI_RUNTIME_UNIVERSE, LEM_SEVERITY.LEM_SEV_WARNING,
                    LEM_EVENT_PRIORITY.PRIORITY_INFO_NOT_USED, LEM_EVENT_TARGET_GROUP.USER_GROUP_4, LEM_EVENT_CONTROL.NO_ACK_NEEDED, false));
                Assert.True(published.TryTake(out var alarms, 5000));
                // The test expects the event to appear with id 0x0042 and the severity as the
                // enum's byte value.
                var entry = alarms.Component.Single(c => c.IID == iid).E.Single();
                Assert.Equal(("0x0042", (byte)LEM_SEVERITY.LEM_SEV_WARNING), (entry.EID, entry.S));

                Assert.Equal(LMH_ERROR_CODES.LMH_SUCCESS, await lmh.CreateLogEntry(instanceId, LEM_EVENT_ID.FAST_UI_RUNTIME_UNIVERSE, LEM_SEVERITY.LEM_SEV_WARNING,
                    LEM_EVENT_PRIORITY.PRIORITY_INFO_NOT_USED, LEM_EVENT_TARGET_GROUP.USER_GROUP_4, LEM_EVENT_CONTROL.NO_ACK_NEEDED, true));
                // The notify and the clear are each published; the last publish shows the entry cleared.
                LEM.LanrovelXmlDocument afterClear = null;
                while (published.TryTake(out var next, 5000) && (afterClear = next).Component.Any(c => c.IID == iid && c.E.Count > 0)) { }
                Assert.NotNull(afterClear);
                Assert.DoesNotContain(afterClear.Component, c => c.IID == iid && c.E.Count > 0);
            }
            finally
            {
                CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                service.UnRegisterLEMCallBacks();
                service.CloseCallBackInterface();
                service.CloseLoggingCallBackInterface();
            }
        }
    }
}
