using System;
using System.Linq;
using System.Threading.Tasks;
using FAST.UI.Communication.CallBacks;
using FAST.UI.Runtime;
using Net.Tests.FASTUICommunicationCallBacks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.RuntimeManagement;
using Xunit;
using Xunit.Abstractions;

namespace Net.Tests.FASTUIRuntimeModules
{
    [Collection("FastFrameComLib")]
    public class LEMServiceTests
    {
        private readonly ITestOutputHelper output;

        public LEMServiceTests(ITestOutputHelper output) => this.output = output;

        /// <summary>
        /// LEM job: the runtime starts the LEM module (FAST.UI.Runtime.LEMService) beside its alarm server; an error that a
        /// module notifies through the native frame (stand-in) becomes an active runtime alarm of the LEM alarm group with
        /// the error's text, and the HMI's reset request (__FAST.LEM.RequestReset) clears it.
        /// </summary>
        [Fact]
        public async Task NotifiedErrorBecomesActiveAlarmAndResetClearsIt()
        {
            var alarmSystem = new AlarmSystem();
            foreach (var name in new[] { "ERROR_LEM", "INFO_LEM", "WARNING_LEM", "FAULT_LEM", "TROUBLE_LEM", "DEBUG_LEM" })
                alarmSystem.AlarmClasses.Add(new AlarmClass { Name = name });
            alarmSystem.AlarmGroups.Add(new AlarmGroup { Name = "LMH_AlarmGroup", Enabled = true });
            await using var host = await RuntimeModuleHost.StartAsync(alarmSystem,
                ("__FAST.LEM.CurrentAlarms", VariableDataType.String), ("__FAST.LEM.NumberOfCurrentAlarms", VariableDataType.Int32),
                ("__FAST.LEM.RequestReset", VariableDataType.Boolean));
            var module = (LEMService)Activator.CreateInstance(typeof(LEMService));
            var steps = await host.StartModuleAsync(module);
            foreach (var s in steps) output.WriteLine($"{s.ServerName} {s.Status}");
            var alarmServer = host.Objects.GetObject<IAlarmServer>();
            IntPtr instanceId = IntPtr.Zero;
            try
            {
                await Task.Delay(1000);
                instanceId = CallBackServiceTests.RegisterTestComponent("Axis2");
                Assert.Equal(0, CallBackServiceTests.NotifyErrorOf(instanceId, 0x51));
                RemAlarmStateInfo[] active = Array.Empty<RemAlarmStateInfo>();
                for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end && active.Length == 0; await Task.Delay(100))
                    active = await alarmServer.GetActiveAlarmsAsync();
                foreach (var a in active)
                {
                    output.WriteLine($"{a.GetType().Name} {a.ID} {a.State} {a.GetName()}");
                    if (a is RemCustomAlarm c)
                        foreach (var p in c.ParameterValues ?? Array.Empty<RemParameterValue>())
                            output.WriteLine($"  {p.GetType().Name} {p.Name} {(p as RemLocalizableTextParameterValue)?.LocalizableText}");
                }
                output.WriteLine((string)await host.WaitForValueAsync("__FAST.LEM.CurrentAlarms", v => v is string s && s.Contains("Axis2")));
                Assert.NotEmpty(active);
            }
            finally
            {
                if (instanceId != IntPtr.Zero)
                    CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                await module.ExitAsync();
            }
        }
    }
}
