using System.Diagnostics;
using System.Runtime.InteropServices;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using RaldeRen.RuntimeManagement;
using RaldeRen.ServerManager.Controlling;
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

        public void Dispose()
        {
            foreach (var pid in RuntimeProcesses())
            {
                try { Process.GetProcessById(pid).Kill(true); } catch (ArgumentException) { } catch (InvalidOperationException) { }
            }
            if (manager is { HasExited: false })
            {
                manager.Kill(true);
            }
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        // Not run yet: the runtime does not enter the project (see README, issue 12, runtime start): an all-default
        // ServerConfig is not written and reads back null (102), the Server Manager's licence answer (a JsonLicense
        // declared ProjectLicense) is not serialized (060 TypeUtil), 111's Demo (ProjectNotLoaded) has no mapping in
        // 061 ToLicenseResult; with those three mended the project still stays Starting.
        [Fact(Skip = "the runtime does not enter the project yet; see README, issue 12, runtime start")]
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

            // Alarm: the value 3 raised the numeric alarm "High"; acknowledge it.
            var active = Array.Empty<RaldeRen.Runtime.System.Alarm.AlarmItem>();
            for (var i = 0; i < 50 && active.Length == 0; i++)
            {
                active = await client.AlarmManager.GetActiveAlarmsAsync();
                if (active.Length == 0) await Task.Delay(100);
            }
            var alarm = Assert.Single(active);
            Assert.True(await client.AlarmManager.AcknowledgeAlarmAsync(alarm.Name));

            // Language.
            Assert.True(await client.LanguageManager.ChangeLanguageAsync(1031));
            Assert.Equal(1031, client.LanguageManager.CurrentLcid);

            await client.StopAsync();
            Assert.False(client.IsRunning);
        }

        private async Task StartProjectAsync()
        {
            string runtime = Path.Combine(root, "runtime");
            Host.CopyDirectory(Host.BinDirectory("108_RaldeRen"), runtime);
            File.WriteAllText(Path.Combine(runtime, "SybeRen.Server.dll.config"), Host.Settings(("CommunicationSettings.LocalTcpPort", port.ToString())));
            string app = Path.Combine(root, "app");
            Host.CopyDirectory(Host.BinDirectory("032_RaldeRenServerManager"), app);
            File.WriteAllText(Path.Combine(app, "SybeRen.Server.Manager.dll.config"), Host.Settings(
                ("CommonDataDirectory", Path.Combine(root, "data")), ("CommonLoggingDirectory", Path.Combine(root, "log")),
                ("LicenseDirectory", Path.Combine(root, "license")), ("RuntimeDirectory", runtime),
                ("Communication.Port", port.ToString()), ("Communication.TcpEnabled", "false"), ("Communication.SslEnabled", "false"),
                ("CommunicationSettings.LocalTcpPort", port.ToString())));

            // A project with an internal variable and a numeric alarm on it (value 3 raises "High").
            string project = Path.Combine(root, "projects", "Plant");
            Directory.CreateDirectory(project);
            var projectFile = new Pfm.ProjectFile(new Pfm.ProjectFileFactoryXaml(), Path.Combine(project, "Plant.vw7"));
            var projectSystem = new Pfm.ProjectSystem { ServerConfig = new Pfm.ServerConfig(), ClientConfig = new Pfm.ClientConfig() };
            projectSystem.GlobalConfig.Lcid = 1033;
            projectSystem.GlobalConfig.RaldeRenVersion = "7.3";
            projectSystem.GlobalConfig.ProjectType = "Server";
            projectFile.Systems.Add(projectSystem);
            var languages = new Pfm.LanguageSystem();
            languages.Languages.Add(new Pfm.Language { Name = "English", Lcid = 1033 });
            languages.Languages.Add(new Pfm.Language { Name = "German", Lcid = 1031 });
            projectFile.Systems.Add(languages);
            var variables = new Pfm.VariableSystem();
            variables.VariableGroups.Add(new Pfm.VariableGroup { Name = "Default", ActivationMode = Pfm.VariableGroupActivationMode.Always });
            var channel = new Pfm.Channel { Name = "Internal", ChannelType = Pfm.ChannelType.Intern };
            variables.Channels.Add(channel);
            channel.Variables.Add("Level", new Pfm.Variable { Name = "Level", DataType = Pfm.VariableDataType.Int32, GroupName = "Default" });
            projectFile.Systems.Add(variables);
            var alarms = new Pfm.AlarmSystem();
            alarms.AlarmClasses.Add(new Pfm.AlarmClass { Name = "Alarm" });
            var levelType = new Pfm.ValueAlarmType { Name = "LevelLimits" };
            levelType.Values.Add(new Pfm.ValueAlarm { Name = "High", Value = 3, ClassName = "Alarm" });
            alarms.ValueAlarmTypes.Add(levelType);
            var group = new Pfm.AlarmGroup { Name = "Tank" };
            group.Alarms.Add(new Pfm.Alarm { Name = "Level", Type = Pfm.AlarmType.Numeric, TypeName = "LevelLimits", EventVariableFullName = "Level" });
            alarms.AlarmGroups.Add(group);
            projectFile.Systems.Add(alarms);
            projectFile.Save();

            var settings = new ServerManagerSettings { CommonDataDirectory = Path.Combine(root, "data"), LicenseDirectory = Path.Combine(root, "license"), RuntimeDirectory = runtime };
            settings.Communication.Port = Host.FreePort();
            settings.Communication.TcpEnabled = false;
            settings.Communication.SslEnabled = false;
            var registration = new ServerProjectManager(settings, null);
            registration.Create();
            registration.Initialize();
            registration.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.3", ProjectDirectory = project, AutostartEnabled = true });
            registration.Exit();

            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Combine(app, "SybeRen.Server.Manager.dll"));
            startInfo.ArgumentList.Add("/mode=console");
            startInfo.ArgumentList.Add("/autostart");
            manager = Process.Start(startInfo)!;
            manager.OutputDataReceived += (_, _) => { };
            manager.ErrorDataReceived += (_, _) => { };
            manager.BeginOutputReadLine();
            manager.BeginErrorReadLine();
            Assert.True(Host.WaitFor(() => RuntimeProcesses().Length == 1, TimeSpan.FromSeconds(20)), "The Server Manager did not start the runtime host");

            var control = new ServerManagerControl();
            await control.ConnectAsync("127.0.0.1", port);
            var status = RuntimeStatus.Undefined;
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(20) && status != RuntimeStatus.Running)
            {
                status = (await (await control.GetRegisteredProjectAsync("Plant", "7.3")).GetRuntimeControlAsync()).Status;
                if (status != RuntimeStatus.Running)
                    await Task.Delay(300);
            }
            await control.DisconnectAsync();
            Assert.Equal(RuntimeStatus.Running, status);
        }

        private int[] RuntimeProcesses()
        {
            var found = new List<int>();
            foreach (var dir in Directory.EnumerateDirectories("/proc"))
            {
                if (!int.TryParse(Path.GetFileName(dir), out int pid))
                    continue;
                try
                {
                    if (File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ').Contains(Path.Combine(root, "runtime", "SybeRen.Server")))
                        found.Add(pid);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return found.ToArray();
        }
    }
}
