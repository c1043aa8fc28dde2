using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using FAST.UI.Communication.CallBacks;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts.LMH;
using Net.Tests.FASTUICommunicationCallBacks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.FASTUIRuntimeModules
{
    [Collection("FastFrameComLib")]
    public class LMHServiceTests
    {
        /// <summary>
        /// LMH job: the runtime starts the LMH module (FAST.UI.Runtime.LMHService, its services from 028's Aggregator);
        /// a module registered with the native frame (stand-in) arrives as the function view with its state, and the
        /// module publishes the device tree (components, application view) and the number of components to the
        /// project's variables; when the module announces a new state (inactive) to the frame, the module publishes it.
        /// </summary>
        [Fact]
        public async Task RegisteredModuleIsPublishedAsDeviceTree()
        {
            await using var host = await RuntimeModuleHost.StartAsync(
                ("__FAST.LMH.DeviceTree", VariableDataType.String), ("__FAST.LMH.NumberOfComponents", VariableDataType.Int32));
            var module = (LMHService)Activator.CreateInstance(typeof(LMHService));
            var steps = await host.StartModuleAsync(module);
            Assert.Equal(RemServerRuntimeStatus.Initiated, steps[1].Status);
            IntPtr instanceId = IntPtr.Zero;
            try
            {
                await Task.Delay(1000); // InitLMHService attaches the provider and opens the callbacks on a pool thread
                instanceId = CallBackServiceTests.RegisterTestComponent("Gripper3");
                var tree = (string)await host.WaitForValueAsync("__FAST.LMH.DeviceTree", v => v is string s && s.Contains("Gripper3"));
                Assert.Contains("Gripper3", tree);
                Assert.Contains($"0x{(long)instanceId:x}", tree);
                Assert.True((int)await host.WaitForValueAsync("__FAST.LMH.NumberOfComponents", v => v is int n && n > 0) > 0);

                // The module registers again under its name and path as inactive (030's registration structure).
                var registration = new LMHComponentRegistrationData
                {
                    DataHeader = new LMHDataHeader { Size = Marshal.SizeOf<LMHComponentRegistrationData>() },
                    ComponentType = LMH_COMPONENT_TYPE.LMH_COMPONENT_APPLICATION,
                    Layer = LEM_LAYER.LMH_LEM_LAYER_FUNCTIONAL,
                    Active = 0,
                    ComponentName = Marshal.StringToHGlobalAnsi("Gripper3"),
                    InstancePath = Marshal.StringToHGlobalAnsi("Device/Gripper3"),
                };
                IntPtr pointer = Marshal.AllocHGlobal(registration.DataHeader.Size);
                Marshal.StructureToPtr(registration, pointer, false);
                Assert.Equal(0, CallBackNativeMethods.LMH_WrapRegisterComponent(pointer));
                Marshal.FreeHGlobal(pointer);
                Marshal.FreeHGlobal(registration.ComponentName);
                Marshal.FreeHGlobal(registration.InstancePath);
                var inactive = $"\"IID\":\"0x{(long)instanceId:x}\",\"A\":0";
                Assert.Contains(inactive, (string)await host.WaitForValueAsync("__FAST.LMH.DeviceTree", v => v is string s && s.Contains(inactive)));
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
