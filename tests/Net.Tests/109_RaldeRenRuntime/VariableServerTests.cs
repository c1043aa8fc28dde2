/*
 * Exercises the runtime's variable server on a project built in memory, whose internal channel
 * holds one Int32 variable. The shared helper builds and starts that project, and because it is
 * internal, other tests in the assembly can use it too. Each test that uses the helper calls
 * ExitAsync on the variable server in a finally, so a failed assertion still shuts the server
 * down. Waits for notifications and for asynchronous operations race the awaited task against a
 * ten-second delay and assert that the task won, so a lost callback fails the test instead of
 * hanging it. The unit test builds its own project and enters it through a ServerAdapter, and the
 * update-cycle test drives UpdateCycleThread directly.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class VariableServerTests
    {
        /// <summary>
        /// The language and variable servers of a project whose internal channel holds the Int32 variable
        /// <paramref name="name"/>, created, initialized and activated as the runtime does.
        /// </summary>
        internal static async Task<(InterfaceObjectDictionary objects, VariableServer variableServer)> StartWithInternalInt32VariableAsync(string name)
        {
            // The project holds only a variable system and a language system, and the variable's
            // GroupName refers to the Default group added below.
            var projectFile = new ProjectFile();
            var variableSystem = new VariableSystem();
            projectFile.Systems.Add(variableSystem);
            projectFile.Systems.Add(new LanguageSystem());
            variableSystem.VariableGroups.Add(new VariableGroup { Name = "Default", ActivationMode = VariableGroupActivationMode.Always });
            var channel = new Channel { Name = "Internal", ChannelType = ChannelType.Intern };
            variableSystem.Channels.Add(channel);
            channel.Variables.Add(name, new Variable { Name = name, DataType = VariableDataType.Int32, GroupName = "Default" });

            // Both servers are created on this one dictionary, and tests later fetch
            // IVariableServer and IVariableConnectionManager from it with GetObject.
            var objects = new InterfaceObjectDictionary(null);
            var languageServer = new RaldeRen.Runtime.LanguageServer.LanguageServer();
            var variableServer = new VariableServer();
            // Both servers are created before either is initialized, and the language server is
            // initialized before the variable server.
            await languageServer.CreateAsync(objects, null, projectFile, CancellationToken.None);
            await variableServer.CreateAsync(objects, null, projectFile, CancellationToken.None);
            await languageServer.InitializeAsync(CancellationToken.None);
            // Asserting Started and then Running here makes a failed start fail inside the helper
            // rather than surface later as an unrelated assertion in a test.
            Assert.Equal(RemServerRuntimeStatus.Started, (await variableServer.InitializeAsync(CancellationToken.None)).Status);
            Assert.Equal(RemServerRuntimeStatus.Running, (await variableServer.ActivateAsync(CancellationToken.None)).Status);
            return (objects, variableServer);
        }

        /// <summary>
        /// A viewer registers a change handler and attaches to the variable's handle, a second
        /// client writes 42, and the viewer both reads 42 by name and receives a notification
        /// carrying 42; a name that does not exist reads back with VariableNotFound.
        /// </summary>
        [Fact]
        public async Task ClientWritesReadsAndIsNotifiedOfAProjectVariable()
        {
            var (objects, variableServer) = await StartWithInternalInt32VariableAsync("Level");
            try
            {
                var server = objects.GetObject<IVariableServer>();
                var viewer = new RemClientInformation { ClientId = Guid.NewGuid() };
                var changes = new TaskCompletionSource<RemVariableValueChange[]>(TaskCreationOptions.RunContinuationsAsynchronously);
                // TrySetResult rather than SetResult, because the handler can be called more than
                // once and only the first batch of changes is kept.
                await server.RegisterChangeHandlerAsync(viewer.ClientId, c => changes.TrySetResult(c));
                var handle = server.GetVariableHandles("Level").Single();
                Assert.True((await server.AttachAsync(viewer.ClientId, new[] { handle })).Succeeded);

                var writer = new RemClientInformation { ClientId = Guid.NewGuid() };
                var written = await server.WriteAsync(writer, new[] { new RemValueHandle { VariableHandle = handle, Value = 42 } }, true);
                Assert.True(written.Succeeded);

                var read = await server.ReadAsync(viewer, new[] { "Level" }, false, true);
                Assert.Equal(42, read.VariableValues.Single().Value);
                // If no notification arrives within ten seconds, WhenAny returns the delay task
                // and Assert.Same fails.
                Assert.Same(changes.Task, await Task.WhenAny(changes.Task, Task.Delay(10000)));
                // A notification is an array, so the entry for this handle is picked out and other
                // entries in the same batch do not matter.
                Assert.Equal(42, changes.Task.Result.Single(c => c.VariableHandle == handle).Value);
                Assert.Equal(RemVariableValueErrorCode.VariableNotFound, (await server.ReadAsync(viewer, new[] { "Missing" }, false, true)).VariableValues.Single().ErrorCode);
            }
            finally
            {
                await variableServer.ExitAsync();
            }
        }

        // A client asks by handle for the decimal places ("DecPoint") of a variable shown in the unit class
        // "Temperature", whose unit has 2 decimal places: the answer is 2, not the unit class's id.
        [Fact]
        public async Task The_decimal_point_property_of_a_variable_is_its_display_units_decimal_places()
        {
            // A ProjectSystem with server and client configuration is added next to the variable
            // and language systems because this project is entered through a ServerAdapter, not
            // the helper.
            var projectFile = new ProjectFile();
            projectFile.Systems.Add(new ProjectSystem { ServerConfig = new ServerConfig(), ClientConfig = new ClientConfig() });
            var variableSystem = new VariableSystem();
            projectFile.Systems.Add(variableSystem);
            projectFile.Systems.Add(new LanguageSystem());
            var unitClass = new UnitClass { Name = "Temperature" };
            // The unit's DecimalPoint of 2 is the number the DecPoint query must return.
            unitClass.Units.Add(new Unit { SwitchId = 0, DecimalPoint = 2, UnitText = "°C", X1 = 0, X2 = 100, Y1 = 0, Y2 = 100 });
            variableSystem.UnitClasses.Add(unitClass);
            variableSystem.VariableGroups.Add(new VariableGroup { Name = "Default", ActivationMode = VariableGroupActivationMode.Always });
            var channel = new Channel { Name = "Internal", ChannelType = ChannelType.Intern };
            variableSystem.Channels.Add(channel);
            // UnitClassDisplayName links the variable to the unit class through the name
            // Temperature.
            channel.Variables.Add("Level", new Variable { Name = "Level", DataType = VariableDataType.Int32, GroupName = "Default", UnitClassDisplayName = "Temperature" });

            var adapter = new ServerAdapter();
            // A GUID-suffixed directory under the temp path keeps separate runs apart.
            var directory = Path.Combine(Path.GetTempPath(), "rt109-units-" + Guid.NewGuid().ToString("N"));
            await adapter.EnterSingleProject(projectFile, new RuntimeObjectFile(Path.Combine(directory, "Plant.rt")), directory);
            try
            {
                var client = new RemClientInformation { ClientId = Guid.NewGuid() };
                var handle = Assert.Single(await adapter.GetVariableHandlesAsync(client, new[] { "Level" }));

                // GetPropertiesAsync returns one value per handle for the named property, so with
                // one handle Single yields the decimal places, 2.
                Assert.Equal(2, Assert.Single(await adapter.GetPropertiesAsync(client, new[] { handle }, "DecPoint")));
            }
            finally
            {
                // Disposing the adapter in finally releases the project even when an assertion
                // fails.
                adapter.Dispose();
            }
        }

        // Two internal clients watch one variable and one of them lets go; the other is still told of a write.
        [Fact]
        public async Task AnInternalClientIsStillNotifiedAfterAnotherReleasesTheSameVariable()
        {
            var (objects, variableServer) = await StartWithInternalInt32VariableAsync("Level");
            try
            {
                var connections = objects.GetObject<IVariableConnectionManager>();
                var staying = new ValueCallback();
                var leaving = new ValueCallback();
                // Both callbacks are connected before one is released, so the release happens
                // while the variable still has another connection.
                await connections.AddConnectionAsync("Level", staying);
                await connections.AddConnectionAsync("Level", leaving);
                await connections.ReleaseConnectionAsync("Level", leaving);

                // The write goes through the connection manager with RemChangeSources.System, not
                // through a client write.
                await connections.SetValueAsync("Level", 42, RemChangeSources.System);

                Assert.Same(staying.Changed.Task, await Task.WhenAny(staying.Changed.Task, Task.Delay(10000)));
            }
            finally
            {
                await variableServer.ExitAsync();
            }
        }

        // A project without a variable system: creating the variable server reports the missing configuration.
        [Fact]
        public async Task CreatingTheVariableServerWithoutItsSystemReportsNoConfiguration()
        {
            // A ProjectFile with no systems at all, and only CreateAsync is called, with no
            // initialize or activate.
            var created = await new VariableServer().CreateAsync(new InterfaceObjectDictionary(null), null, new ProjectFile(), CancellationToken.None);

            Assert.Equal(RemServerRuntimeStatus.ErrorNoConfiguration, created.Status);
        }

        // An asynchronous read of a variable on the internal channel, which no channel read takes, ends with its value.
        [Fact]
        public async Task AnAsynchronousReadThatNoChannelTakesEnds()
        {
            var (_, variableServer) = await StartWithInternalInt32VariableAsync("Level");
            try
            {
                // The result collection is built for the one name from the server's ChannelManager
                // and run by AsyncDriverOperationCollection.RunAsync; the returned task must
                // complete by itself.
                var read = new AsyncDriverOperationCollection().RunAsync(RemVariableValueResultCollection.Create(variableServer.ChannelManager, new[] { "Level" }, false));

                Assert.Same(read, await Task.WhenAny(read, Task.Delay(10000)));
                Assert.Single(read.Result.VariableValues);
            }
            finally
            {
                await variableServer.ExitAsync();
            }
        }

        // Completes when the variable is reported to hold 42.
        private class ValueCallback : IValueChangeCallback
        {
            public TaskCompletionSource<bool> Changed { get; } = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            public Task OnValueChangedAsync(RemVariableValueChange variableValueChange, object previousValue)
            {
                // Equals(object, object) compares the boxed value with a boxed int 42, so any
                // other value, or 42 boxed as another numeric type, leaves the task open.
                if (Equals(variableValueChange.Value, 42))
                {
                    // TrySetResult tolerates repeated notifications of 42.
                    Changed.TrySetResult(true);
                }
                return Task.CompletedTask;
            }
        }

        // The update cycle is cancelled (a forced stop) while its enter step still runs; stopping it must not hang.
        [Fact]
        public async Task StoppingAnUpdateCycleCancelledBeforeItsLoopDoesNotHang()
        {
            _ = new VariableServer();
            var entered = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The cyclic step completes at once, so only the enter step below shapes what the
            // cycle does.
            var cycle = new UpdateCycleThread(100, null, null) { CyclicFunc = (rate, token) => Task.CompletedTask };
            // The enter step cancels its own cycle before returning, so the cancel lands before
            // the loop starts, and then it signals the test that this point was reached.
            cycle.EnterCycleFunc = token =>
            {
                cycle.Cancel();
                entered.TrySetResult(true);
                return Task.CompletedTask;
            };
            cycle.Start();
            Assert.Same(entered.Task, await Task.WhenAny(entered.Task, Task.Delay(10000)));

            // StopAsync(false) has ten seconds to finish, and its result is expected to be false.
            var stopped = cycle.StopAsync(false);
            Assert.Same(stopped, await Task.WhenAny(stopped, Task.Delay(10000)));
            Assert.False(await stopped);
        }
    }
}
