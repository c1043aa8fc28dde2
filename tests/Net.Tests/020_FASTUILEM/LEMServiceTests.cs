using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using FAST.UI.Communication.CallBacks;
using FAST.UI.Runtime;
using Net.Tests.FASTUICommunicationCallBacks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.FASTUIRuntimeModules
{
    [Collection("FastFrameComLib")]
    public class LEMServiceTests
    {
        /// <summary>
        /// LEM job: the runtime starts the LEM module (FAST.UI.Runtime.LEMService) beside its alarm server; an error that a
        /// module notifies through the native frame (stand-in) becomes an active runtime alarm of the LEM alarm group with
        /// the error's text, and the HMI's reset request (__FAST.LEM.RequestReset) clears it. On the HMI's logbook request
        /// (__FAST.LEM.UpdateLogbook) the native frame exports its logbook and the module publishes it (__FAST.LEM.Logbook)
        /// with the error's text from the device description (LXD) of the controller.
        /// </summary>
        [Fact]
        public async Task NotifiedErrorBecomesActiveAlarmAndResetClearsIt()
        {
            var alarmSystem = new AlarmSystem();
            foreach (var name in new[] { "ERROR_LEM", "INFO_LEM", "WARNING_LEM", "FAULT_LEM", "TROUBLE_LEM", "DEBUG_LEM" })
                alarmSystem.AlarmClasses.Add(new AlarmClass { Name = name });
            alarmSystem.AlarmGroups.Add(new AlarmGroup { Name = "LMH_AlarmGroup", Enabled = true });
            // The controller's device description package (030 LEMServiceProvider.LDPFileDirectory/LDPFileName) with the
            // error texts of the frame's text list (10754).
            const string ldp = "/tmp/SoftPlcParameter/PTADeviceDescription.lpk";
            Directory.CreateDirectory(Path.GetDirectoryName(ldp));
            File.Delete(ldp); // a run that ended before its clean-up leaves it
            using (var zip = ZipFile.Open(ldp, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("Device.LXD").Open()))
                writer.Write("<LanrovelXmlDocument Lang=\"en-US\"><Device><ErrorList><Error RID=\"E81\" Number=\"81\" TextRefID=\"10754\">Axis jammed</Error></ErrorList></Device></LanrovelXmlDocument>");
            await using var host = await RuntimeModuleHost.StartAsync(alarmSystem,
                ("__FAST.LEM.CurrentAlarms", VariableDataType.String), ("__FAST.LEM.NumberOfCurrentAlarms", VariableDataType.Int32),
                ("__FAST.LEM.RequestReset", VariableDataType.Boolean), ("Internal.__CURRENT_LANGUAGE.LCID", VariableDataType.Int32),
                ("__FAST.LEM.UpdateLogbook", VariableDataType.Boolean), ("__FAST.LEM.Logbook", VariableDataType.String),
                ("__FAST.LEM.NumberOfLogbookItems", VariableDataType.UInt32), ("__FAST.LEM.NumberOfPageLogbookItems", VariableDataType.Int32),
                ("__FAST.LMH.DeviceTree", VariableDataType.String), ("__FAST.LMH.NumberOfComponents", VariableDataType.Int32));
            var lmh = (LMHService)Activator.CreateInstance(typeof(LMHService));
            await host.StartModuleAsync(lmh);
            var module = (LEMService)Activator.CreateInstance(typeof(LEMService));
            Assert.Equal(RemServerRuntimeStatus.Initialized, (await host.StartModuleAsync(module))[1].Status);
            var alarmServer = host.Objects.GetObject<IAlarmServer>();
            IntPtr instanceId = IntPtr.Zero;
            try
            {
                await Task.Delay(1000);
                instanceId = CallBackServiceTests.RegisterTestComponent("Axis2");
                Assert.Equal(0, CallBackServiceTests.NotifyErrorOf(instanceId, 0x51));
                var alarm = (RemCustomAlarm)await WaitForActiveAlarmsAsync(alarmServer, a => a.Length > 0);
                Assert.Equal($"Err_10754_81_0x{(long)instanceId:x}", alarm.GetName());
                Assert.Equal("ERROR_LEM", alarm.AlarmDefinition.Class);
                var text = alarm.ParameterValues.OfType<RemLocalizableTextParameterValue>().Single(p => p.Name == "#Text#");
                Assert.Equal(host.Objects.GetObject<ILanguageServer>().GetServerTextId("@AlarmSystem.ValueTypes.Err_10754.Err_10754_81Text"), text.LocalizableText);
                Assert.Contains("Axis2", (string)await host.WaitForValueAsync("__FAST.LEM.CurrentAlarms", v => v is string s && s.Contains("Axis2")));

                var variables = host.Objects.GetObject<IVariableServer>();
                var hmi = new RemClientInformation { ClientId = Guid.NewGuid() };
                var reset = variables.GetVariableHandles("__FAST.LEM.RequestReset").Single();
                Assert.True((await variables.WriteAsync(hmi, new[] { new RemValueHandle { VariableHandle = reset, Value = true } }, true)).Succeeded);
                Assert.Null(await WaitForActiveAlarmsAsync(alarmServer, a => a.Length == 0));

                var update = variables.GetVariableHandles("__FAST.LEM.UpdateLogbook").Single();
                Assert.True((await variables.WriteAsync(hmi, new[] { new RemValueHandle { VariableHandle = update, Value = true } }, true)).Succeeded);
                var id = $"\"ID\":\"0x{(long)instanceId:x}\"";
                var logbook = (string)await host.WaitForValueAsync("__FAST.LEM.Logbook", v => v is string s && s.Contains(id));
                Assert.Contains(id + ",\"ET\":\"Axis jammed\"", logbook);
            }
            finally
            {
                if (instanceId != IntPtr.Zero)
                    CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                await module.ExitAsync();
                await lmh.ExitAsync();
                File.Delete(ldp);
                File.Delete("/tmp/LogBook/Export/EASYUILogDataExport.bin");
            }
        }

        /// <summary>Polls the alarm server's active alarms until the condition holds (10 s); returns the first alarm.</summary>
        private static async Task<RemAlarmStateInfo> WaitForActiveAlarmsAsync(IAlarmServer alarmServer, Func<RemAlarmStateInfo[], bool> condition)
        {
            var active = await alarmServer.GetActiveAlarmsAsync();
            for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end && !condition(active); await Task.Delay(100))
                active = await alarmServer.GetActiveAlarmsAsync();
            return active.FirstOrDefault();
        }
    }
}
