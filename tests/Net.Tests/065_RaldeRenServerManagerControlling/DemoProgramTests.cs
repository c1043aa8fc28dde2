using System.Diagnostics;
using RaldeRen.ServerManager.Controlling;
using Xunit;
using Host = Net.Tests.RuntimeHost.RuntimeHostStartTests;

namespace Net.Tests.ServerManagerControlling
{
    /// <summary>
    /// The control SDK's demo program (065) run as a user runs it, beside a settings file naming the Server Manager's
    /// local channel port, against the Server Manager program (032) with the runtime host (108) and a registered
    /// project "Project1" of runtime 7.2, which no runtime of this tree serves: the demo sees the start refused and ends.
    /// </summary>
    public class DemoProgramTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "demo065-" + Guid.NewGuid().ToString("N"));
        private readonly int port = Host.FreePort();
        private readonly List<Process> started = new List<Process>();

        public void Dispose() => Host.CleanUp(root, started.ToArray());

        [Fact]
        public async Task Demo_program_configures_the_Server_Manager_and_ends_on_a_refused_start()
        {
            var plant = Host.NewProject(root, "VariableServer");
            plant.Save();
            string project = Path.Combine(root, "projects", "Project1");
            Directory.CreateDirectory(project);
            File.WriteAllText(Path.Combine(project, "Project1.vw7"), File.ReadAllText(plant.FilePath).Replace("\"7.3\"", "\"7.2\""));
            var (manager, control, _) = await Host.StartProjectAsync(root, port, plant.FilePath);
            started.Add(manager);
            await control.RegisterProjectAsync(Path.Combine(project, "Project1.vw7"));
            await control.DisconnectAsync();

            string demo = Path.Combine(root, "demo");
            Host.CopyDirectory(Host.BinDirectory("065_RaldeRenServerManagerControlling"), demo);
            File.WriteAllText(Path.Combine(demo, "RaldeRen.ServerManager.Controlling.dll.config"), Host.Settings(("CommunicationSettings.LocalTcpPort", port.ToString())));
            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = demo, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Combine(demo, "RaldeRen.ServerManager.Controlling.dll"));
            var process = Process.Start(startInfo)!;
            started.Add(process);
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            Assert.True(process.WaitForExit(TimeSpan.FromSeconds(60)), "The demo program did not end: " + await Task.WhenAny(output, Task.Delay(100)));
            Assert.True(process.ExitCode == 0, await output + await error);

            // The Server Manager enabled the gateway and found no runtime of version 7.2 to start (108 serves 7.3).
            control = new ServerManagerControl();
            await control.ConnectAsync("127.0.0.1", port);
            Assert.True((await control.GetConfigurationAsync()).IsWebGatewayEnabled);
            var registration = await control.GetRegisteredProjectAsync("Project1", "7.2");
            Assert.True(registration.RunSingleAsClientServer);
            Assert.Equal(RuntimeStatus.NotResponding, (await registration.GetRuntimeControlAsync()).Status);
            await control.DisconnectAsync();
        }
    }
}
