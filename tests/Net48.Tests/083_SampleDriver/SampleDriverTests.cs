/*
 * Loads the sample driver through the native-runtime bridge and checks item initialisation,
 * synchronous reads and writes, cyclic results, diagnostics and the diagnostics dialog against
 * live timing. Each test gets a fresh bridge: the constructor initialises it with the driver file
 * and a configuration, and Dispose calls Exit. The helpers keep the bridge's call order: AddItems
 * sets each item's Result and ServerHandle, StartCommunication follows, and activation is
 * bracketed by BeginActivation and EndActivation. Results are polled through GetResults, and every
 * wait ends on a deadline rather than hanging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RaldeRen.Driver;
using RaldeRen.Driver.Tools;
using Xunit;

namespace Net48.Tests.SampleDriver
{
    /// <summary>
    /// The runtime's part: the sample driver (Sample.dll) is loaded and driven through the
    /// native-runtime bridge (CVWNDriver), as the runtime kernel does.
    /// </summary>
    public class SampleDriverTests : IDisposable
    {
        private readonly CVWNDriver bridge = new CVWNDriver();

        public SampleDriverTests()
        {
            string driverFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.dll");
            // Init and PutConfig both report success as a bool, so a failure in either one fails
            // the test before its body runs.
            Assert.True(bridge.Init(driverFile, "Channel1", 1033));
            Assert.True(bridge.PutConfig("<Global ShowDiagnosticDialog=\"false\"/>"));
        }

        public void Dispose()
        {
            bridge.Exit();
        }

        private static InitItemEmpty Variable(int clientHandle, string address)
        {
            // Items made here always request a double (VT_R8) with an empty track type. Tests that
            // need other types build InitItemEmpty themselves.
            return new InitItemEmpty { ClientHandle = clientHandle, Address = address, OPCType = OPCDataTypes.VT_R8, TrackType = "" };
        }

        private void AddGroup(int updateRate, params IInitItem[] variables)
        {
            Assert.True(bridge.AddItems(new IItemGroup[] { new CItemGroup("Group1", updateRate, true, variables) }));
        }

        private void Activate(bool active, params IInitItem[] variables)
        {
            // Per-item ActivateItem calls return nothing to check; only EndActivation reports
            // whether the batch was accepted.
            bridge.BeginActivation();
            foreach (IInitItem variable in variables)
            {
                bridge.ActivateItem(variable.ServerHandle, active);
            }
            Assert.True(bridge.EndActivation());
        }

        private List<IReadDataSingle> Collect(int milliseconds)
        {
            // Polls every 50 ms until the deadline and keeps only single-value read results. The
            // loop can run past the requested time by up to one sleep.
            var results = new List<IReadDataSingle>();
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
                results.AddRange(bridge.GetResults().OfType<IReadDataSingle>());
            }
            return results;
        }

        // The line starts its cycle within a second of the start; waits until the variable was read n times.
        private void WaitForReads(IInitItem variable, int n)
        {
            // Gives up after 10 seconds without failing, so a driver that never reads shows up in
            // the caller's later assertions instead.
            var end = DateTime.UtcNow.AddSeconds(10);
            while (bridge.GetDriverDiagnostics().GetAccessInfo(variable.ServerHandle).ReadPositive < n && DateTime.UtcNow < end)
            {
                Thread.Sleep(20);
            }
        }

        private static double[] ValuesOf(IEnumerable<IReadDataSingle> results, IInitItem variable)
        {
            // The unboxing cast requires Value to hold a double; a value boxed as any other type
            // throws InvalidCastException.
            return results.Where(r => r.ClientHandle.Item == variable.ClientHandle).Select(r => (double)r.Value).ToArray();
        }

        [Fact]
        public void ActivateReadWriteReadBackDeactivate()
        {
            var sine = Variable(1, "Sinus1");
            var period = Variable(2, "Sinus1.Period");
            AddGroup(100, sine, period);
            Assert.Equal(InitSuccess.Success, sine.Result);
            Assert.Equal(InitSuccess.Success, period.Result);
            Assert.True(bridge.StartCommunication());

            var write = new CWriteDataSingle(period.ServerHandle, 2000.0);
            Assert.True(bridge.SyncWrite(write));
            Assert.Equal(DataQualities.Good, write.Quality.Data);
            var read = new CReadDataSingle(period.ServerHandle);
            Assert.True(bridge.SyncRead(read));
            Assert.Equal(DataQualities.Good, read.Quality.Data);
            Assert.Equal(2000u, read.Value);

            Activate(true, sine, period);
            WaitForReads(sine, 1);
            var results = Collect(1500);
            double[] sineValues = ValuesOf(results, sine);
            // At least five distinct sine values show that the value changes between cycles
            // instead of repeating one sample.
            Assert.True(sineValues.Distinct().Count() >= 5, "the sine moves");
            Assert.All(sineValues, v => Assert.InRange(v, -1.0, 1.0));
            Assert.Contains(results, r => r.ClientHandle.Item == period.ClientHandle && Convert.ToDouble(r.Value) == 2000.0);
            Assert.All(results, r => Assert.Equal(DataQualities.Good, r.Quality.Data));

            Activate(false, sine, period);
            // The pause lets cycles already under way finish, and the GetResults call discards
            // whatever they queued. After that, the 400 ms window must stay empty.
            Thread.Sleep(200);
            bridge.GetResults();
            Assert.Empty(Collect(400));
        }

        [Fact]
        public void UnknownAddressIsReportedBadAndLogged()
        {
            var sine = Variable(1, "Sinus1");
            var unknownObject = Variable(2, "Nothing1");
            var unknownParameter = Variable(3, "Sinus1.Nope");
            // An unknown object and an unknown parameter of a known object must each be rejected
            // per item, without failing the valid item in the same group.
            AddGroup(100, sine, unknownObject, unknownParameter);

            Assert.Equal(InitSuccess.Success, sine.Result);
            Assert.Equal(InitSuccess.BadAddress, unknownObject.Result);
            Assert.Equal(InitSuccess.BadAddress, unknownParameter.Result);
            // Only the unknown object is checked in the event log, and its warning text must match
            // exactly.
            Assert.Contains(bridge.EventLog.Entries,
                e => e.Key == EventCategory.Warning && e.Value == "Item id error, unknown address: Nothing1");
        }

        [Fact]
        public void DiagnosticsDataAndDialog()
        {
            var sine = Variable(1, "Sinus1");
            AddGroup(100, sine);
            Assert.True(bridge.StartCommunication());
            Activate(true, sine);
            WaitForReads(sine, 3);

            var diagnostics = bridge.GetDriverDiagnostics();
            Assert.Equal(new[] { "Group1" }, diagnostics.GetGroupNames());
            var access = diagnostics.GetAccessInfo(sine.ServerHandle);
            Assert.True(access.IsActiveItem);
            Assert.True(access.ReadPositive > 0);
            // CountRead equal to ReadPositive means every read so far succeeded.
            Assert.Equal(access.CountRead, access.ReadPositive);

            Assert.True(bridge.ShowDiagnostic());
            // Single fails if no open form, or more than one, has a title starting with
            // Diagnostics.
            Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.Text.StartsWith("Diagnostics"));
            // The list box is read through Invoke so that the access runs on the thread that
            // created the dialog, as Windows Forms requires.
            string[] lines = (string[])dialog.Invoke(new Func<string[]>(() =>
                dialog.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray()));
            Assert.Single(lines);
            Assert.StartsWith("Sinus1 Read: ", lines[0]);

            bridge.Exit();
            // Exit must close the dialog; the dialog is accepted either disposed or merely hidden.
            Assert.True(dialog.IsDisposed || !dialog.Visible);
        }

        [Fact]
        public void SineKeepsItsPhaseOverPeriods()
        {
            const double period = 600;
            var sine = Variable(1, "Sinus1");
            var sinePeriod = Variable(2, "Sinus1.Period");
            AddGroup(70, sine, sinePeriod);
            Assert.True(bridge.StartCommunication());
            Assert.True(bridge.SyncWrite(new CWriteDataSingle(sinePeriod.ServerHandle, period)));
            Activate(true, sine);
            WaitForReads(sine, 1);
            var samples = Collect(1500).Where(r => r.ClientHandle.Item == sine.ClientHandle).ToList();
            Assert.True(samples.Count > 10);

            // One start time must fit every sample: value = sin(2*pi*(timestamp - start)/period).
            double first = (double)samples[0].Value;
            double bestError = double.MaxValue;
            // A sine reaches each value twice per period, so the first sample fixes two candidate
            // phases. For example, first = 0.5 gives pi/6 and 5pi/6, which with period 600 put the
            // start 50 ms and 250 ms before the first timestamp.
            foreach (double phase in new[] { Math.Asin(first), Math.PI - Math.Asin(first) })
            {
                DateTime start = samples[0].TimeStamp.AddMilliseconds(-phase / (2 * Math.PI) * period);
                // A candidate's error is its worst deviation over all samples. The better
                // candidate must stay within 0.1, so a phase jump anywhere in the window fails the
                // test.
                double error = samples.Max(s => Math.Abs((double)s.Value
                    - Math.Sin(2 * Math.PI * (s.TimeStamp - start).TotalMilliseconds / period)));
                bestError = Math.Min(bestError, error);
            }
            Assert.InRange(bestError, 0.0, 0.1);
        }

        [Fact]
        public void PendingResultsTakeAWrittenValue()
        {
            var sine = Variable(1, "Sinus1");
            AddGroup(50, sine);
            Assert.True(bridge.StartCommunication());
            Activate(true, sine);
            WaitForReads(sine, 3);

            // Results not yet fetched take the written value; only a read after the write may
            // bring a new sine value.
            DateTime writeTime = DateTime.Now;
            // 42 lies outside the sine's range of -1 to 1, so it cannot be confused with a sampled
            // value.
            Assert.True(bridge.SyncWrite(new CWriteDataSingle(sine.ServerHandle, 42.0)));
            var results = bridge.GetResults().OfType<IReadDataSingle>().Where(r => r.ClientHandle.Item == sine.ClientHandle).ToList();
            Assert.Contains(results, r => (double)r.Value == 42.0);
            Assert.All(results, r => Assert.True((double)r.Value == 42.0 || r.TimeStamp >= writeTime));
        }

        [Fact]
        public void ItemsAddedLaterJoinTheirGroup()
        {
            AddGroup(100, Variable(1, "Sinus1"));
            // Sending Group1 again adds its items to the existing group instead of creating a
            // duplicate; Group2 is a new group.
            Assert.True(bridge.AddItems(new IItemGroup[] {
                new CItemGroup("Group1", 100, true, new IInitItem[] { Variable(2, "Sinus1.Period"), Variable(3, "Sawtooth1") }),
                new CItemGroup("Group2", 100, true, new IInitItem[] { Variable(4, "Rectangle1") }) }));
            var diagnostics = bridge.GetDriverDiagnostics();
            Assert.Equal(new[] { "Group1", "Group2" }, diagnostics.GetGroupNames());
            // The count is three: one item from the first call plus two from the second.
            Assert.Equal(3, diagnostics.GetGroupItems("Group1").Count());
        }

        [Fact]
        public void RollightFillingOnAWrittenByteStaysReadable()
        {
            var light = new InitItemEmpty { ClientHandle = 1, Address = "Rollight1", OPCType = OPCDataTypes.VT_UI1, TrackType = "" };
            var style = new InitItemEmpty { ClientHandle = 2, Address = "Rollight1.RollightStyle", OPCType = OPCDataTypes.VT_I4, TrackType = "" };
            AddGroup(50, light, style);
            Assert.True(bridge.StartCommunication());
            Activate(true, light);
            Assert.True(bridge.SyncWrite(new CWriteDataSingle(style.ServerHandle, 3)));   // fill from bit 0
            var read = new CReadDataSingle(light.ServerHandle);
            var end = DateTime.UtcNow.AddSeconds(5);
            // Polls every 5 ms for up to 5 s until the byte becomes nonzero. SyncRead's return
            // value is ignored in this loop; only the final value is checked.
            do { Thread.Sleep(5); bridge.SyncRead(read); } while (Convert.ToInt32(read.Value) == 0 && DateTime.UtcNow < end);
            // A value from 1 to 31 means filling has begun and has set no bits above bit 4.
            Assert.InRange(Convert.ToInt32(read.Value), 1, 31);

            // The next steps add bits 1..6 to 200, past 255, before bit 7 sets all ones.
            Assert.True(bridge.SyncWrite(new CWriteDataSingle(light.ServerHandle, (byte)200)));
            // For one second, every read must succeed with good quality while the filling runs
            // past the written value.
            for (end = DateTime.UtcNow.AddSeconds(1); DateTime.UtcNow < end; Thread.Sleep(10))
            {
                read = new CReadDataSingle(light.ServerHandle);
                Assert.True(bridge.SyncRead(read));
                Assert.Equal(DataQualities.Good, read.Quality.Data);
            }
        }

        [Fact]
        public void Structure20MembersCarryTheirUpdateTime()
        {
            var member = new InitItemEmpty { ClientHandle = 1, Address = "Structure201.Member11", OPCType = OPCDataTypes.VT_BOOL, TrackType = "" };
            AddGroup(50, member);
            // The start time is taken before communication starts and, with one second of slack,
            // forms the lower bound for the timestamp.
            DateTime start = DateTime.Now;
            Assert.True(bridge.StartCommunication());
            Activate(true, member);
            WaitForReads(member, 2);
            var read = new CReadDataSingle(member.ServerHandle);
            Assert.True(bridge.SyncRead(read));
            // A timestamp inside this window shows that the member carries its real update time
            // rather than a default value.
            Assert.InRange(read.TimeStamp, start.AddSeconds(-1), DateTime.Now.AddSeconds(1));
        }
    }
}
