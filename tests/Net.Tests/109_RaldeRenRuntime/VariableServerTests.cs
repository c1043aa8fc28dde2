using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class VariableServerTests
    {
        [Fact]
        public async Task ClientWritesReadsAndIsNotifiedOfAProjectVariable()
        {
            var projectFile = new ProjectFile();
            var variableSystem = new VariableSystem();
            projectFile.Systems.Add(variableSystem);
            // The language server below is built from this same project file.
            projectFile.Systems.Add(new LanguageSystem());
            // Level joins this group through its GroupName.
            variableSystem.VariableGroups.Add(new VariableGroup { Name = "Default", ActivationMode = VariableGroupActivationMode.Always });
            var channel = new Channel { Name = "Internal", ChannelType = ChannelType.Intern };
            variableSystem.Channels.Add(channel);
            channel.Variables.Add("Level", new Variable { DataType = VariableDataType.Int32, GroupName = "Default" });

            // Both servers register in this one dictionary; the test then fetches IVariableServer
            // from it.
            var objects = new InterfaceObjectDictionary(null);
            var languageServer = new RaldeRen.Runtime.LanguageServer.LanguageServer();
            var variableServer = new VariableServer();
            // Order kept: both servers are created before either is initialized, and the language
            // server is initialized first.
            await languageServer.CreateAsync(objects, null, projectFile, CancellationToken.None);
            await variableServer.CreateAsync(objects, null, projectFile, CancellationToken.None);
            await languageServer.InitializeAsync(CancellationToken.None);
            Assert.Equal(RemServerRuntimeStatus.Started, (await variableServer.InitializeAsync(CancellationToken.None)).Status);
            Assert.Equal(RemServerRuntimeStatus.Running, (await variableServer.ActivateAsync(CancellationToken.None)).Status);
            try
            {
                var server = objects.GetObject<IVariableServer>();
                var viewer = new RemClientInformation { ClientId = Guid.NewGuid() };
                // Asynchronous continuations, so the server's callback does not run the rest of
                // the test inline on its own thread.
                var changes = new TaskCompletionSource<RemVariableValueChange[]>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Registered before attaching, so a notification sent right after the attach
                // already has a handler.
                await server.RegisterChangeHandlerAsync(viewer.ClientId, c => changes.TrySetResult(c));
                var handle = server.GetVariableHandles("Level").Single();
                Assert.True((await server.AttachAsync(viewer.ClientId, new[] { handle })).Succeeded);

                // A second client writes, so the viewer is notified of a change made by someone
                // else.
                var writer = new RemClientInformation { ClientId = Guid.NewGuid() };
                var written = await server.WriteAsync(writer, new[] { new RemValueHandle { VariableHandle = handle, Value = 42 } }, true);
                Assert.True(written.Succeeded);

                var read = await server.ReadAsync(viewer, new[] { "Level" }, false, true);
                Assert.Equal(42, read.VariableValues.Single().Value);
                // Bounded wait: a notification that never comes fails the test after 10 s instead
                // of hanging it.
                Assert.Same(changes.Task, await Task.WhenAny(changes.Task, Task.Delay(10000)));
                Assert.Equal(42, changes.Task.Result.Single(c => c.VariableHandle == handle).Value);
                // An unknown name gives a per-value error code, not an exception.
                Assert.Equal(RemVariableValueErrorCode.VariableNotFound, (await server.ReadAsync(viewer, new[] { "Missing" }, false, true)).VariableValues.Single().ErrorCode);
            }
            finally
            {
                // Exit runs even when an assert fails, so the server does not outlive the test.
                await variableServer.ExitAsync();
            }
        }

        // The update cycle is cancelled (a forced stop) while its enter step still runs; stopping it must not hang.
        [Fact]
        public async Task StoppingAnUpdateCycleCancelledBeforeItsLoopDoesNotHang()
        {
            _ = new VariableServer();
            var entered = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var cycle = new UpdateCycleThread(100, null, null) { CyclicFunc = (rate, token) => Task.CompletedTask };
            cycle.EnterCycleFunc = token =>
            {
                // Cancelling from inside the enter step makes the cancellation arrive before the
                // cyclic loop ever starts.
                cycle.Cancel();
                entered.TrySetResult(true);
                return Task.CompletedTask;
            };
            cycle.Start();
            Assert.Same(entered.Task, await Task.WhenAny(entered.Task, Task.Delay(10000)));

            var stopped = cycle.StopAsync(false);
            // A stop that hangs fails here after 10 s.
            Assert.Same(stopped, await Task.WhenAny(stopped, Task.Delay(10000)));
            Assert.False(await stopped);
        }
    }
}
