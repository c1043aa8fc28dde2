using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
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
            var adapter = new ServerAdapter();
            try
            {
                // The host's own client, as the channel hands it out.
                var hostClient = (ClientInfo)Activator.CreateInstance(typeof(ClientInfo), true);

                await adapter.DiagnosticStartAsync(hostClient, ProjectShutdownMode.ShutDownAfterLastClientOffline);

                Assert.Equal(RemServerRuntimeStatus.Running, adapter.RuntimeStatus);
                Assert.True(NativeProject.Get(string.Empty).IsRunning);

                var stopped = new ManualResetEventSlim();
                adapter.ShutdownCompleted += (sender, e) => stopped.Set();
                Assert.True(((IRuntimeControlExecution)adapter).InitiateStopBy(hostClient, false));

                Assert.True(stopped.Wait(TimeSpan.FromSeconds(10)));
                Assert.False(NativeProject.Get(string.Empty).IsRunning);
            }
            finally
            {
                adapter.Dispose();
            }
        }

        [Fact]
        public void RecipeMemberErrorKeepsTheServersReason()
        {
            var toMemberError = typeof(ServerAdapter).Assembly.GetType("RaldeRen.Runtime.CommunicatorExtensions.CommunicatorExtensions").GetMethod("ToRecipeMemberErrorCode");

            Assert.Equal(RemRecipeMemberErrorCode.RE_LIMITVIOLATION, toMemberError.Invoke(null, new object[] { 0xFFFFFFF3u }));
            Assert.Equal(RemRecipeMemberErrorCode.MemberNotFound, toMemberError.Invoke(null, new object[] { 0xFFFFFFF5u }));
        }
    }
}
