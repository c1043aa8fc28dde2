/*
 * Each runtime test creates a ServerAdapter, starts the project through DiagnosticStartAsync for a
 * ClientInfo built with its non-public constructor, and stops it again through
 * IRuntimeControlExecution, waiting on ShutdownCompleted. The first test checks both the adapter's
 * RuntimeStatus and the native project's IsRunning before and after the stop. The second test
 * reaches the adapter's private communicator collection by reflection, feeds it a read result
 * built in unmanaged memory, and checks the AsyncReadEvent it raises. The last two tests call
 * conversion methods of CommunicatorExtensions by reflection and check which enum member a given
 * native code maps to.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server;
using RaldeRen.Server.Native;
using Xunit;

namespace Net48.Tests.MdbRuntime
{
    /// <summary>
    /// The runtime host's part (RuntimeHostStd): it creates the MDB project runtime's
    /// ServerAdapter, starts the project as its autostart does, and the Server Manager stops it
    /// through IRuntimeControlExecution. The native runtime COM server is the stand-in
    /// (stubs/RaldeRen.Server.Native), found through the CLSID setting in App.config.
    /// </summary>
    public class MdbRuntimeTests
    {
        [Fact]
        public async Task HostStartsAndStopsTheProjectInTheNativeRuntime()
        {
            // Created outside the try so the finally always has an instance to dispose, even when
            // the start throws.
            var adapter = new ServerAdapter();
            try
            {
                // The host's own client, as the channel hands it out.
                var hostClient = (ClientInfo)Activator.CreateInstance(typeof(ClientInfo), true);

                // Awaiting the start lets the status be asserted at once, without polling.
                await adapter.DiagnosticStartAsync(hostClient, ProjectShutdownMode.ShutDownAfterLastClientOffline);

                Assert.Equal(RemServerRuntimeStatus.Running, adapter.RuntimeStatus);
                // Asks the native side directly, so this does not depend only on the adapter's own
                // view of the status.
                Assert.True(NativeProject.Get(string.Empty).IsRunning);

                // The handler is attached before the stop is initiated, so a completion raised
                // during InitiateStopBy is not missed.
                var stopped = new ManualResetEventSlim();
                adapter.ShutdownCompleted += (sender, e) => stopped.Set();
                // InitiateStopBy is reached through the interface cast; its true result only says
                // the stop was accepted, and completion is awaited separately below.
                Assert.True(((IRuntimeControlExecution)adapter).InitiateStopBy(hostClient, false));

                // The stop finishes asynchronously; the 10-second timeout makes a stop that never
                // completes fail the test instead of hanging it.
                Assert.True(stopped.Wait(TimeSpan.FromSeconds(10)));
                Assert.False(NativeProject.Get(string.Empty).IsRunning);
            }
            finally
            {
                adapter.Dispose();
            }
        }

        [Fact]
        public async Task AsyncReadResultCarriesItsRequestsTicketAndValues()
        {
            var adapter = new ServerAdapter();
            // Declared before the try because the finally passes the same client to
            // InitiateStopBy.
            var hostClient = (ClientInfo)Activator.CreateInstance(typeof(ClientInfo), true);
            try
            {
                await adapter.DiagnosticStartAsync(hostClient, ProjectShutdownMode.ShutDownAfterLastClientOffline);
                // The running session's communicator, which the native server calls back.
                var communicators = typeof(ServerAdapter).GetField("communicators", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(adapter);
                // Passing the same client as the start returns the communicator that belongs to
                // the running session.
                var communicator = (Communicator)communicators.GetType().GetMethod("GetOrAddDiagnosticCommunicator", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(communicators, new object[] { hostClient });
                RemAsyncReadEventArgs result = null;
                var arrived = new ManualResetEventSlim();
                // The result is stored before the event is set, so it is visible once Wait
                // returns.
                communicator.AsyncReadEvent += (sender, e) => { result = e; arrived.Set(); };

                // The native server's answer to read request 7: handle 3 holds 42, quality good.
                var handle = Marshal.AllocCoTaskMem(4); Marshal.WriteInt32(handle, 3);
                // Writes 42 into the buffer as a COM VARIANT, the form in which the native server
                // hands values back.
                var value = Marshal.AllocCoTaskMem(16); Marshal.GetNativeVariantForObject(42, value);
                var quality = Marshal.AllocCoTaskMem(2); Marshal.WriteInt16(quality, (short)NativeProject.QualityGood);
                // The timestamp is a 64-bit UTC FILETIME.
                var timestamp = Marshal.AllocCoTaskMem(8); Marshal.WriteInt64(timestamp, DateTime.UtcNow.ToFileTimeUtc());
                // An item error of 0 is what leads to result.Success being true below.
                var error = Marshal.AllocCoTaskMem(4); Marshal.WriteInt32(error, 0);
                // The request number 7 goes in as the last argument and must come back as
                // result.Ticket; the same handle buffer fills both handle positions.
                communicator.OnReadItemsResult(0, 1, handle, handle, value, quality, timestamp, error, 7);

                Assert.True(arrived.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(7, result.Ticket);
                Assert.True(result.Success);
                Assert.Equal(42, result.VariableValues[0].Value);
            }
            finally
            {
                // The stop runs in the finally, and its result and timeout are ignored, so the
                // native project is shut down even after a failed assertion.
                var stopped = new ManualResetEventSlim();
                adapter.ShutdownCompleted += (sender, e) => stopped.Set();
                ((IRuntimeControlExecution)adapter).InitiateStopBy(hostClient, false);
                stopped.Wait(TimeSpan.FromSeconds(10));
                adapter.Dispose();
            }
        }

        [Fact]
        public void RecipeMemberErrorKeepsTheServersReason()
        {
            // GetMethod with only a name finds public methods, and Invoke with a null target
            // requires a static one.
            var toMemberError = typeof(ServerAdapter).Assembly.GetType("RaldeRen.Runtime.CommunicatorExtensions.CommunicatorExtensions").GetMethod("ToRecipeMemberErrorCode");

            // Invoke returns the enum boxed, and Assert.Equal compares it with Equals against the
            // expected member.
            Assert.Equal(RemRecipeMemberErrorCode.RE_LIMITVIOLATION, toMemberError.Invoke(null, new object[] { 0xFFFFFFF3u }));
            Assert.Equal(RemRecipeMemberErrorCode.MemberNotFound, toMemberError.Invoke(null, new object[] { 0xFFFFFFF5u }));
        }

        [Fact]
        public void RecipeSavedWithErrorsIsReportedWithMemberErrors()
        {
            var toSaveSuccess = typeof(ServerAdapter).Assembly.GetType("RaldeRen.Runtime.CommunicatorExtensions.CommunicatorExtensions").GetMethod("ToSaveRecipeSuccess");

            Assert.Equal(RemRecipeActionSuccess.HasMemberErrors, toSaveSuccess.Invoke(null, new object[] { 11u }));
        }
    }
}
