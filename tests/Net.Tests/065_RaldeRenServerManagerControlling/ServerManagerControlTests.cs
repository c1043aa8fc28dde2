/*
 * Hosts the Server Manager core in the test process through ServerManagerSite and runs client
 * programs against it by calling their entry points through reflection, with console input and
 * output captured by Run. For the demo program, AnswerForRuntimeAsync stands in for the runtime.
 * It waits until the manager gives the registered project a runtime id, connects a local channel
 * client under that id, serves RuntimeAnswer through a runtime-control stub and reports Running. A
 * stop then reports Stopped and ProjectHasExit. Each test creates the manager before any client
 * runs, since the clients connect to it.
 */
using RaldeRen.Communication;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling;
using Net.Tests.ServerManager;
using Xunit;

namespace Net.Tests.ServerManagerControlling
{
    /// <summary>
    /// A hosted Server Manager core is the process's one channel-manager host (the in-proc
    /// transport finds it as a singleton), so these tests run alone, not beside other hosts.
    /// </summary>
    [CollectionDefinition("ServerManagerHost", DisableParallelization = true)]
    public class ServerManagerHostCollection { }

    /// <summary>
    /// The Server Manager clients (065 control SDK with its demo program, 038 RegisterProject) against
    /// the Server Manager core (111) hosted in the test process, as the Server Manager program hosts
    /// it. stubs/ProjectServer is the runtime process it starts; the test answers for that runtime on
    /// the channel (status reports and its runtime-control service), as the runtime host does.
    /// </summary>
    [Collection("ServerManagerHost")]
    public class ServerManagerControlTests : IDisposable
    {
        /// <summary>
        /// The site owns the temporary root and the hosted manager; Dispose removes both after each
        /// test.
        /// </summary>
        private readonly ServerManagerSite site = new ServerManagerSite("smcontrol-");

        private string root => site.Root;

        public void Dispose() => site.Dispose();

        private ServerProjectManager CreateManager() => site.CreateManager();

        private string CreateServerProject(string name, string version) => site.CreateServerProject(name, version);

        /// <summary>
        /// The runtime's side of the channel: it reports Running and obeys a stop; its host's end, which the Server Manager
        /// reports, is reported for it (no runtime process runs here).
        /// </summary>
        private sealed class RuntimeAnswer : IRuntimeControlExecution
        {
            private readonly ServerProjectManager manager;
            private readonly Guid runtimeId;
            /// <summary>
            /// Written on the thread on which the channel delivers the stop and read by the test
            /// afterwards, hence volatile.
            /// </summary>
            public volatile bool StopReceived;

            public RuntimeAnswer(ServerProjectManager manager, Guid runtimeId)
            {
                this.manager = manager;
                this.runtimeId = runtimeId;
            }

            /// <summary>
            /// Any start request is accepted.
            /// </summary>
            public bool InitiateStartBy(ClientInfo client, RaldeRen.RuntimeManagement.ProjectShutdownMode mode) => true;

            public bool InitiateStopBy(ClientInfo client, bool forceShutdown)
            {
                StopReceived = true;
                // No runtime process exists here, so the answer reports the process's end itself:
                // Stopped first, then ProjectHasExit, the final status the demo test checks.
                manager.SetProjectStatus(runtimeId, new RemServerProjectStatus { Status = RemServerRuntimeStatus.Stopped });
                manager.SetProjectStatus(runtimeId, new RemServerProjectStatus { Status = RemServerRuntimeStatus.ProjectHasExit });
                return true;
            }
        }

        private static async Task<RuntimeAnswer> AnswerForRuntimeAsync(ServerProjectManager manager, string projectName, CancellationToken ct)
        {
            // Looks the project up anew on each call so the loop sees the runtime id once
            // assigned; Single throws if the name is missing or appears twice.
            RemServerRuntimeProject Project() => manager.GetServerProjects().Single(p => p.ProjectName == projectName);
            // The id stays Guid.Empty until the manager starts the runtime; polling every 100 ms
            // ends with a cancellation exception once ct expires.
            while (Project().RuntimeId == Guid.Empty)
                await Task.Delay(100, ct);
            Guid runtimeId = Project().RuntimeId;
            var answer = new RuntimeAnswer(manager, runtimeId);
            // The client connects under the runtime id, the same id the manager's project entry
            // holds.
            var channel = new LocalChannelClient(runtimeId, CommunicationSettings.Default, "runtime");
            await channel.ConnectAsync(ct);
            new RuntimeControlStub(answer).Initialize(channel);
            // Running is reported only after the stub is initialized, so a stop sent as soon as a
            // client sees Running finds the answer in place.
            manager.SetProjectStatus(runtimeId, new RemServerProjectStatus { Status = RemServerRuntimeStatus.Running });
            return answer;
        }

        /// <summary>
        /// Loads the RegisterProject assembly by name and calls its static entry point with a
        /// single-element args array holding the path.
        /// </summary>
        private static void RegisterProjectMain(string path) =>
            System.Reflection.Assembly.Load("RegisterProject").EntryPoint!.Invoke(null, new object[] { new[] { path } });

        /// <summary>
        /// Swaps Console.Out and Console.In for the call and restores them in finally even if main
        /// throws; the default empty input gives end of input to any read.
        /// </summary>
        private static string Run(Action main, string input = "")
        {
            var output = new StringWriter();
            var (oldOut, oldIn) = (Console.Out, Console.In);
            Console.SetOut(output);
            Console.SetIn(new StringReader(input));
            try { main(); }
            finally { Console.SetOut(oldOut); Console.SetIn(oldIn); }
            return output.ToString();
        }

        [Fact]
        public async Task Demo_program_enables_the_gateway_and_starts_and_stops_the_registered_runtime()
        {
            var manager = CreateManager();
            manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Project1", RuntimeVersion = "7.2", ProjectDirectory = CreateServerProject("Project1", "7.2") });
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            // Not awaited here, so it polls for the runtime while the demo program runs.
            var runtime = AnswerForRuntimeAsync(manager, "Project1", cts.Token);

            var main = typeof(ServerManagerControl).Assembly.EntryPoint!;
            string output = "";
            // The entry point runs on a pool thread; if it returns a Task, that Task is waited on
            // with the 60 s token, and if it returns none the as-cast yields null and nothing is
            // waited.
            await Task.Run(() => output = Run(() => (main.Invoke(null, null) as Task)?.Wait(cts.Token)));

            Assert.True(manager.GetServerManagerConfiguration().IsWebGatewayEnabled);
            Assert.True(manager.ProjectRegistration.GetProjectConfiguration("Project1", "7.2").RunSingleAsClientServer);
            Assert.True((await runtime).StopReceived);
            // The demo writes the runtime's status to its output, and Running must appear there.
            Assert.Contains("Running", output);
            Assert.Equal(RemServerRuntimeStatus.ProjectHasExit, manager.GetServerProjects().Single(p => p.ProjectName == "Project1").Status);
        }

        [Fact]
        public async Task RegisterProject_registers_two_project_folders_that_the_control_SDK_then_sees_and_one_again()
        {
            var manager = CreateManager();
            string plant = Path.Combine(CreateServerProject("Plant", "7.2"), "Plant.vw7");
            string line = Path.Combine(CreateServerProject("Line", "7.2"), "Line.vw7");

            string first = Run(() => RegisterProjectMain(plant));
            string second = Run(() => RegisterProjectMain(line));
            // Registers the first folder again, with one empty line as console input.
            string again = Run(() => RegisterProjectMain(plant), "\n");

            Assert.Contains("Project registration successful", first);
            Assert.Contains("Project registration successful", second);
            Assert.Contains("Project registration successful", again); // the same folder a second time
            var control = new ServerManagerControl();
            // Connects with only a host name, so the control's own default port is used.
            await control.ConnectAsync("127.0.0.1");
            Assert.NotNull(await control.GetRegisteredProjectAsync("Plant", "7.2"));
            Assert.NotNull(await control.GetRegisteredProjectAsync("Line", "7.2"));
        }

        [Fact]
        public async Task Control_connects_and_loads_the_registrations_when_no_timeout_is_given()
        {
            var manager = CreateManager();
            manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Mixer", RuntimeVersion = "7.2", ProjectDirectory = CreateServerProject("Mixer", "7.2") });
            var control = new ServerManagerControl();

            // Uses port 7100 when the settings give no LocalTcpPort; default(TimeSpan) is a zero
            // timeout, the no-timeout case this test names.
            await control.ConnectAsync("127.0.0.1", CommunicationSettings.Default.LocalTcpPort ?? 7100, default(TimeSpan));

            Assert.True(control.ProjectRegistrations.Contains("Mixer", "7.2"));
            await control.DisconnectAsync();
        }

        [Fact]
        public void RegisterProject_refuses_a_path_that_does_not_exist()
        {
            var manager = CreateManager();
            string missing = Path.Combine(root, "nowhere", "Plant.vw7");

            // One empty input line is supplied to the program.
            string output = Run(() => RegisterProjectMain(missing), "\n");

            Assert.Contains("Registering project failed. Path doesn't exists: " + missing, output);
            // A refused path leaves the manager with no registrations at all.
            Assert.Empty(manager.ProjectRegistration.GetProjectConfigurations());
        }
    }
}
