using System.Diagnostics;
using System.IO.Compression;
using System.Runtime.InteropServices;
using FAST.UI.Communication.CallBacks;
using Net.Tests.FASTUICommunicationCallBacks;
using RaldeRen.Runtime.System;
using Xunit;
using Host = Net.Tests.RuntimeHost.RuntimeHostStartTests;
using Pfm = RaldeRen.ProjectFileModel;

namespace Net.Tests.FASTUIRuntimeModules
{
    /// <summary>
    /// The FAST UI runtime modules (LMH 025, LEM 020, LLM 023) run in the runtime host (108) of a project that lists them
    /// as its custom server components, registered with and started by the Server Manager (032). The test plays a
    /// controller module through the native frame (stand-in, one frame per machine on FAST_FRAME_SOCKET) and reads and
    /// writes through the runtime client (107).
    /// </summary>
    [Collection("FastFrameComLib")]
    public class RuntimeModulesProjectTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt025-" + Guid.NewGuid().ToString("N"));
        private readonly int port = Host.FreePort();
        private Process? manager;

        /// <summary>030 LEMServiceProvider.LDPFileDirectory/LDPFileName.</summary>
        private const string ldp = "/tmp/SoftPlcParameter/PTADeviceDescription.lpk";

        public void Dispose()
        {
            SetFrameSocket(null);
            Host.CleanUp(root, manager);
            File.Delete(ldp);
            File.Delete("/tmp/LogBook/Export/EASYUILogDataExport.bin");
        }

        [Fact]
        public async Task The_runtime_runs_the_LMH_LEM_and_LLM_modules_of_a_started_project()
        {
            // The controller's device description package with the error texts of the frame's text list (10754), read
            // when the LEM module starts.
            Directory.CreateDirectory(Path.GetDirectoryName(ldp)!);
            File.Delete(ldp);
            using (var zip = ZipFile.Open(ldp, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("Device.LXD").Open()))
                writer.Write("<LanrovelXmlDocument Lang=\"en-US\"><Device><ErrorList><Error RID=\"E81\" Number=\"81\" TextRefID=\"10754\">Axis jammed</Error><Error RID=\"E82\" Number=\"82\" TextRefID=\"10754\">Belt slipped</Error></ErrorList></Device></LanrovelXmlDocument>");
            var projectFile = NewProject(root);
            projectFile.Save();
            string socket = Path.Combine(root, "frame.sock");
            SetFrameSocket(socket); // the Server Manager and its runtime host inherit it
            var (process, control, _) = await Host.StartProjectAsync(root, port, projectFile.FilePath);
            manager = process;
            await control.DisconnectAsync();
            var client = new ServerRuntimeClient();
            Assert.True((await client.StartAsync("Plant", "7.3", serverName: "127.0.0.1", serverPort: port)).StartProjectSucceeded());
            Assert.True(Host.WaitFor(() => File.Exists(socket), TimeSpan.FromSeconds(10)), "the LMH/LEM modules did not open the frame");

            // LMH: two controller modules register with the frame; the runtime's LMH module publishes the device tree.
            IntPtr instanceId = CallBackServiceTests.RegisterTestComponent("Axis2"), second = CallBackServiceTests.RegisterTestComponent("Axis3");
            try
            {
                var tree = (string)await WaitForValueAsync(client, "__FAST.LMH.DeviceTree", v => v is string s && s.Contains("Axis2") && s.Contains("Axis3"));
                Assert.Contains($"0x{(long)instanceId:x}", tree);

                // LEM: the HMI's reset with no alarm ever sent ends with the request back at False.
                Assert.True(await client.VariableManager.SetRawValueAsync("__FAST.LEM.RequestReset", true));
                Assert.False((bool)await WaitForValueAsync(client, "__FAST.LEM.RequestReset", v => v is false));

                // Each module's error becomes an active alarm and a current alarm, the first stays active beside the
                // second; the HMI's reset clears both.
                Assert.Equal(0, CallBackServiceTests.NotifyErrorOf(instanceId, 0x51));
                Assert.Single(await WaitForAlarmsAsync(client, a => a.Length > 0));
                Assert.Equal(0, CallBackServiceTests.NotifyErrorOf(second, 0x52));
                Assert.Contains("Axis2", (string)await WaitForValueAsync(client, "__FAST.LEM.CurrentAlarms", v => v is string s && s.Contains("Axis3")));
                var alarms = await WaitForAlarmsAsync(client, a => a.Length > 1);
                Assert.Equal(new[] { $"Err_10754_81_0x{(long)instanceId:x}", $"Err_10754_82_0x{(long)second:x}" }, alarms.Select(a => a.Name).Order());
                Assert.True(await client.VariableManager.SetRawValueAsync("__FAST.LEM.RequestReset", true));
                Assert.DoesNotContain("Axis", (string)await WaitForValueAsync(client, "__FAST.LEM.CurrentAlarms", v => v is string s && !s.Contains("Axis")));
                Assert.Empty(await WaitForAlarmsAsync(client, a => a.Length == 0));

                // The HMI's logbook request: the frame exports its logbook, the module publishes it with the LXD's text.
                Assert.True(await client.VariableManager.SetRawValueAsync("__FAST.LEM.UpdateLogbook", true));
                var id = $"\"ID\":\"0x{(long)instanceId:x}\"";
                Assert.Contains(id + ",\"ET\":\"Axis jammed\"", (string)await WaitForValueAsync(client, "__FAST.LEM.Logbook", v => v is string s && s.Contains(id)));

                // LLM: the licence stand-in's demo licence allows one web client; the LLM module gives it a free seat,
                // which returns when the client leaves (a seat kept would make the third need a key, which is refused).
                for (int i = 0; i < 3; i++)
                {
                    var web = new ServerRuntimeClient();
                    Assert.True((await web.StartWithWebAccessModeAsync("Plant", "7.3", "web" + i, false, "127.0.0.1", port, default)).StartProjectSucceeded());
                    if (i == 2)
                        Assert.False((await new ServerRuntimeClient().StartWithWebAccessModeAsync("Plant", "7.3", "more", false, "127.0.0.1", port, default)).StartProjectSucceeded());
                    await web.StopAsync();
                }
            }
            finally
            {
                CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                CallBackNativeMethods.LMH_WrapUnregisterComponent(second);
                await client.StopAsync();
            }
        }

        /// <summary>
        /// Project "Plant" with the three modules as custom server components beside the runtime's servers, the LEM alarm
        /// classes and group, and the internal variables the modules read and write.
        /// </summary>
        internal static Pfm.ProjectFile NewProject(string root)
        {
            var projectFile = Host.NewProject(root, "VariableServer", "LanguageServer", "AlarmServer");
            var components = projectFile.GetSystemOrDefault<Pfm.ProjectSystem>().ServerConfig.ServerComponents;
            foreach (var type in new[] { "FAST.UI.Runtime.LMHService, FAST.UI.LMH.ServiceModule", "FAST.UI.Runtime.LEMService, FAST.UI.LEM.ServiceModule", "FAST.UI.Runtime.LLMService, FAST.UI.LLM.ServiceModule" })
                components.Add(new Pfm.CustomServerComponent { TypeFullName = type, Active = true });
            var alarms = new Pfm.AlarmSystem();
            foreach (var name in new[] { "ERROR_LEM", "INFO_LEM", "WARNING_LEM", "FAULT_LEM", "TROUBLE_LEM", "DEBUG_LEM" })
                alarms.AlarmClasses.Add(new Pfm.AlarmClass { Name = name });
            alarms.AlarmGroups.Add(new Pfm.AlarmGroup { Name = "LMH_AlarmGroup", Enabled = true });
            projectFile.Systems.Add(alarms);
            var channel = projectFile.GetSystemOrDefault<Pfm.VariableSystem>().Channels["Internal"];
            foreach (var (name, type) in new[]
            {
                ("__FAST.LEM.CurrentAlarms", Pfm.VariableDataType.String), ("__FAST.LEM.NumberOfCurrentAlarms", Pfm.VariableDataType.Int32),
                ("__FAST.LEM.RequestReset", Pfm.VariableDataType.Boolean), ("__FAST.LEM.UpdateLogbook", Pfm.VariableDataType.Boolean),
                ("__FAST.LEM.Logbook", Pfm.VariableDataType.String), ("__FAST.LEM.NumberOfLogbookItems", Pfm.VariableDataType.UInt32),
                ("__FAST.LEM.NumberOfPageLogbookItems", Pfm.VariableDataType.Int32), ("__FAST.LMH.DeviceTree", Pfm.VariableDataType.String),
                ("__FAST.LMH.NumberOfComponents", Pfm.VariableDataType.Int32), ("Internal.__CURRENT_LANGUAGE.LCID", Pfm.VariableDataType.Int32),
            })
                channel.Variables.Add(name, new Pfm.Variable { Name = name, DataType = type, GroupName = "Default" });
            return projectFile;
        }

        private static async Task<object> WaitForValueAsync(ServerRuntimeClient client, string name, Func<object, bool> condition)
        {
            object value = null!;
            for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end && !condition(value = await client.VariableManager.GetRawValueAsync(name, true)); await Task.Delay(200)) { }
            return value;
        }

        private static async Task<RaldeRen.Runtime.System.Alarm.AlarmItem[]> WaitForAlarmsAsync(ServerRuntimeClient client, Func<RaldeRen.Runtime.System.Alarm.AlarmItem[], bool> condition)
        {
            var active = await client.AlarmManager.GetActiveAlarmsAsync();
            for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end && !condition(active); await Task.Delay(200))
                active = await client.AlarmManager.GetActiveAlarmsAsync();
            return active;
        }

        /// <summary>The frame socket for the processes this test starts and for the frame stand-in in this process.</summary>
        private static void SetFrameSocket(string? path)
        {
            Environment.SetEnvironmentVariable("FAST_FRAME_SOCKET", path);
            if (path == null)
                unsetenv("FAST_FRAME_SOCKET");
            else
                setenv("FAST_FRAME_SOCKET", path, 1);
        }

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        [DllImport("libc")]
        private static extern int unsetenv(string name);
    }
}
