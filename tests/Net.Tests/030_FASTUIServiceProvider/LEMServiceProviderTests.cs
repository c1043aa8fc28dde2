/*
 * Drives the LEM service provider end to end through the native frame and checks how it reads a
 * device description package. The first test wires a real LEMServiceProvider into a
 * CallBackService, with recorder stubs for the other three providers. It registers a test
 * component, notifies an error for it and waits for the published current alarms. The second test
 * writes a zip package holding one broken and one valid LXD entry and loads it.
 */
using FAST.UI.Communication.CallBacks;
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.LEM.Contracts;
using FAST.UI.Logging;
using FAST.UI.Service.Provider;
using FAST.UI.Service.Provider.Contracts;
using Net.Tests.FASTUICommunicationCallBacks;
using System.Collections.Concurrent;
using Xunit;

namespace Net.Tests.FASTUIServiceProvider
{
    /// <summary>
    /// Tests in this collection share the native frame library, and xUnit runs the tests of one
    /// collection one after another.
    /// </summary>
    [Collection("FastFrameComLib")]
    public class LEMServiceProviderTests
    {
        /// <summary>
        /// LEM job: an error notified through the native frame reaches the LEM provider, which
        /// publishes it as a current alarm; the provider's reset request clears it.
        /// </summary>
        [Fact]
        public void NotifiedErrorIsPublishedAndResetClearsIt()
        {
            var logger = new Logger(new FileHandling());
            var lem = new LEMServiceProvider(logger, new FileHandling(), new ArrayHandling(), null, null) { LEMServiceActive = true };
            // Alarm publishes are queued so the test thread can wait for them with a timeout
            // instead of racing the callback.
            var published = new BlockingCollection<ILEM>();
            lem.LEMCurrentAlarmsChanged += (s, e) => published.Add(e.LEMCurrentAlarms);
            var (lmh, _) = ProviderRecorder.Create<ILMHServiceProvider>();
            var (llm, _) = ProviderRecorder.Create<ILLMServiceProvider>();
            var (lam, _) = ProviderRecorder.Create<ILAMServiceProvider>();
            ICallBackService service = new CallBackService(logger,
                new CallBackLEMService(logger, lem), new CallBackLMHService(logger, lmh),
                new CallBackLLMService(logger, llm), new CallBackLAMService(logger, lam));

            service.InitLEMCallBackService();
            IntPtr instanceId = CallBackServiceTests.RegisterTestComponent("Pump1");
            string iid = $"0x{(long)instanceId:x}";
            try
            {
                Assert.Equal(0, CallBackServiceTests.NotifyErrorOf(instanceId, 0x51));
                LEM.LanrovelXmlDocument alarms = null;
                // Earlier publishes may not yet list the component, so they are skipped until one
                // does. If 5 seconds pass with nothing new, alarms keeps the last document taken,
                // or null, and the next assert fails.
                while (published.TryTake(out var next, 5000))
                {
                    alarms = (LEM.LanrovelXmlDocument)next;
                    if (alarms?.Component.Any(c => c.IID == iid) == true)
                        break;
                }
                // The IID is lower-case hex without padding, while the error id is expected as
                // four hex digits: the notified 0x51 must read 0x0051.
                Assert.Equal("0x0051", alarms.Component.Single(c => c.IID == iid).E.Single().EID);

                Assert.Equal(0, lem.RequestResetCurrentAlarms());
                Assert.True(published.TryTake(out var afterReset, 5000));
                Assert.DoesNotContain(((LEM.LanrovelXmlDocument)afterReset).Component, c => c.IID == iid && c.E.Count > 0);
            }
            finally
            {
                // The component is unregistered while the callbacks are still registered. Then the
                // callbacks and both interfaces are closed, even when an assert has failed.
                CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                service.UnRegisterLEMCallBacks();
                service.CloseCallBackInterface();
                service.CloseLoggingCallBackInterface();
            }
        }

        /// <summary>
        /// LEM start-up reads the device description package: an entry that is not an LXD document
        /// is skipped and the package's English LXD is still loaded for the error texts.
        /// </summary>
        [Fact]
        public void UnreadableLXDEntryOfThePackageIsSkipped()
        {
            string package = Path.GetTempFileName();
            try
            {
                using (var zip = System.IO.Compression.ZipFile.Open(package, System.IO.Compression.ZipArchiveMode.Update))
                {
                    // This entry stops mid-tag and cannot parse; the provider has to skip it and
                    // go on to the next entry.
                    using (var writer = new StreamWriter(zip.CreateEntry("Broken.LXD").Open()))
                        writer.Write("truncated <LanrovelXml");
                    using (var writer = new StreamWriter(zip.CreateEntry("Device.LXD").Open()))
                        writer.Write("<LanrovelXmlDocument Lang=\"en-US\"><Device /></LanrovelXmlDocument>");
                }
                var lxd = new LXDServiceProvider(new Logger(new FileHandling()));
                lxd.InitLXDList();

                lxd.ExtractLDPAndFillLXDList(package, lxd.LXD);

                // Only the valid entry ends up in XElementList, and its single child is the Device
                // element.
                Assert.Equal("Device", Assert.Single(lxd.XElementList).Elements().Single().Name.LocalName);
            }
            finally
            {
                File.Delete(package);
            }
        }
    }
}
