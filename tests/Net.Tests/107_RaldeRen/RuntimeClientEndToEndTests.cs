using System.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using RaldeRen.RuntimeManagement;
using Xunit;
using Host = Net.Tests.RuntimeHost.RuntimeHostStartTests;
using Pfm = RaldeRen.ProjectFileModel;

namespace Net.Tests.RaldeRenRuntimeClient
{
    /// <summary>
    /// The runtime client's jobs against a project runtime (108 on 109) that the Server Manager (032) started.
    /// </summary>
    public class RuntimeClientEndToEndTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt107-" + Guid.NewGuid().ToString("N"));
        private readonly int port = Host.FreePort();
        private Process? manager;

        public void Dispose() => Host.CleanUp(root, manager);

        [Fact]
        public async Task A_client_connects_to_the_running_project_uses_variables_alarms_language_and_disconnects()
        {
            await StartProjectAsync();

            var client = new ServerRuntimeClient();
            var start = await client.StartAsync("Plant", "7.3", serverName: "127.0.0.1", serverPort: port);
            Assert.True(start.StartProjectSucceeded(), $"{start?.Success} {start?.Status}");
            Assert.Equal(RemServerRuntimeStatus.Running, start.Status);

            // Variable: read, subscribe, write, see the change.
            var level = await client.VariableManager.GetVariableAsync("Level");
            Assert.NotNull(level);
            var seen = new List<object>();
            level.Changed += (s, e) => { lock (seen) seen.Add(e.Value); };
            Assert.True(await level.AttachAsync());
            Assert.True(await client.VariableManager.SetRawValueAsync("Level", 3));
            Assert.True(Host.WaitFor(() => { lock (seen) return seen.Contains(3); }, TimeSpan.FromSeconds(5)), "no change seen");
            Assert.Equal(3, await client.VariableManager.GetRawValueAsync("Level"));

            // The cyclic trend archive "Kiln" (500 ms, no storage settings of its own) records the value each cycle
            // into the project's data folder, beside the alarm archive.
            string data = Path.Combine(root, "projects", "Plant", "Data");
            Assert.True(Host.WaitFor(() => StoredSamples(Path.Combine(data, "Kiln"), 3) >= 2, TimeSpan.FromSeconds(5)), "no cyclic samples stored");
            Assert.True(Directory.Exists(Path.Combine(data, "Alarms")));

            // Alarm: the value 3 raised the numeric alarm "High"; acknowledge it.
            var active = Array.Empty<RaldeRen.Runtime.System.Alarm.AlarmItem>();
            for (var i = 0; i < 50 && active.Length == 0; i++)
            {
                active = await client.AlarmManager.GetActiveAlarmsAsync();
                if (active.Length == 0) await Task.Delay(100);
            }
            var alarm = Assert.Single(active);
            Assert.True(await client.AlarmManager.AcknowledgeAlarmAsync(alarm.ID));

            // Language.
            Assert.True(await client.LanguageManager.ChangeLanguageAsync(1031));
            Assert.Equal(1031, client.LanguageManager.CurrentLcid);

            // Log-on with a code: the project runs no user manager, so the call is reported as failed.
            Assert.Equal(RemLogOnVerifySuccess.MethodCallFailed, (await client.UserManager.LogOnWithCodeAsync("1234", "secret")).Result);

            await client.StopAsync();
            Assert.False(client.IsRunning);
        }

        [Fact]
        public async Task A_client_that_lost_its_runtime_is_suspended_and_resumes_when_the_project_runs_again()
        {
            await StartProjectAsync();
            var client = new ServerRuntimeClient();
            var states = new List<ConnectionState>();
            client.ConnectionStateChanged += (s, e) => { lock (states) states.Add(e.State); };
            Assert.True((await client.StartAsync("Plant", "7.3", serverName: "127.0.0.1", serverPort: port)).StartProjectSucceeded());

            // The project is stopped and its runtime ends: the client is suspended.
            var control = new RaldeRen.ServerManager.Controlling.ServerManagerControl();
            await control.ConnectAsync("127.0.0.1", port);
            var runtimeControl = await (await control.GetRegisteredProjectAsync("Plant", "7.3")).GetRuntimeControlAsync();
            using (var stopTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                try { await runtimeControl.StopAsync(stopTimeout.Token, true); } catch (OperationCanceledException) { }
            Assert.True(Host.WaitFor(() => Host.RuntimeProcesses(root).Length == 0, TimeSpan.FromSeconds(10)), "the runtime did not end");
            Assert.True(Host.WaitFor(() => { lock (states) return states.Contains(ConnectionState.Lost); }, TimeSpan.FromSeconds(10)), "no lost connection seen");

            // The project runs again; the same start resumes the client.
            runtimeControl = await (await control.GetRegisteredProjectAsync("Plant", "7.3")).GetRuntimeControlAsync();
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            Assert.Equal(RaldeRen.ServerManager.Controlling.RuntimeStatus.Running, await runtimeControl.StartAsync(timeout.Token));
            await control.DisconnectAsync();
            Assert.True((await client.StartAsync("Plant", "7.3", serverName: "127.0.0.1", serverPort: port)).StartProjectSucceeded());
            lock (states)
                Assert.Equal(ConnectionState.Reconnected, states.Last());
            Assert.Equal(0, await client.VariableManager.GetRawValueAsync("Level", true));
            await client.StopAsync();
        }

        [Fact]
        public async Task A_client_reads_a_nested_log_category_by_its_full_name()
        {
            // A project whose logging system holds the category "Plant" with the child "Kiln".
            var projectFile = Host.NewProject(root, "VariableServer", "LanguageServer", "LoggingServer");
            var plant = new Pfm.Category { Name = "Plant", Enabled = true };
            plant.Categories.Add(new Pfm.Category { Name = "Kiln", Enabled = true });
            projectFile.GetSystemOrDefault<Pfm.LoggingSystem>().Categories.Add(plant);
            projectFile.Save();
            var (process, control, _) = await Host.StartProjectAsync(root, port, projectFile.FilePath);
            manager = process;
            await control.DisconnectAsync();

            var client = new ServerRuntimeClient();
            Assert.True((await client.StartAsync("Plant", "7.3", serverName: "127.0.0.1", serverPort: port)).StartProjectSucceeded());
            // The runtime's status pings (each second) keep the project running: its logging server started without error.
            Assert.False(Host.WaitFor(() => !client.IsRunning, TimeSpan.FromSeconds(3)), "the project no longer runs");

            Assert.Equal("Plant", (await client.LoggingManager.GetLogCategoryAsync("Plant"))?.Name);
            Assert.Equal("Kiln", (await client.LoggingManager.GetLogCategoryAsync("Plant.Kiln"))?.Name);
            await client.StopAsync();
        }

        /// <summary>
        /// The samples of the given value in the archive files of a trend archive's folder.
        /// </summary>
        private static long StoredSamples(string archiveDirectory, double value)
        {
            long count = 0;
            foreach (var file in Directory.Exists(archiveDirectory) ? Directory.GetFiles(archiveDirectory, "*.vwa") : Array.Empty<string>())
            {
                try
                {
                    using var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file + ";Read Only=True");
                    connection.Open();
                    using var command = connection.CreateCommand();
                    command.CommandText = "SELECT COUNT(*) FROM SampleEntries WHERE Value = @value";
                    command.Parameters.AddWithValue("@value", BitConverter.DoubleToInt64Bits(value));
                    count += (long)command.ExecuteScalar();
                }
                catch (System.Data.SQLite.SQLiteException) { } // being written
            }
            return count;
        }

        private async Task StartProjectAsync()
        {
            // A project with an internal variable, a numeric alarm on it (value 3 raises "High") and a cyclic trend archive.
            var projectFile = Host.NewProject(root, "VariableServer", "LanguageServer", "AlarmServer", "TrendServer");
            Host.AddLevelAlarmAndTrend(projectFile);
            projectFile.Save();

            var (process, control, _) = await Host.StartProjectAsync(root, port, projectFile.FilePath);
            manager = process;
            await control.DisconnectAsync();
        }
    }
}
