/*
 * Checks that the callback service passes the native frame's callbacks on to the service
 * providers. ProviderRecorder stands in for each provider by queuing the method name and first
 * string argument of every call, and Next lets a test wait for the next call of one method.
 * RegisterComponent and NotifyErrorOf lay sequential structs out in unmanaged memory and pass them
 * to the native wrapper, which makes the frame call back. The tests then deserialize the XML that
 * reaches a recorder, or count elements in it.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using FAST.UI.Communication.CallBacks;
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.Interfaces.Enums;
using FAST.UI.LEM.Contracts;
using FAST.UI.LMH.Contracts;
using FAST.UI.Logging;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts;
using Xunit;

namespace Net.Tests.FASTUICommunicationCallBacks
{
    /// <summary>
    /// The native library (here stubs/FastFrameComLib) keeps its registrations per process.
    /// </summary>
    [CollectionDefinition("FastFrameComLib", DisableParallelization = true)]
    public class FastFrameComLibCollection
    {
    }

    /// <summary>
    /// The service provider side (030) as far as the callbacks reach it: every call is recorded.
    /// </summary>
    public class ProviderRecorder : DispatchProxy
    {
        /// <summary>
        /// Filled by Invoke on whatever thread the callback comes in on and drained by Next; the
        /// blocking collection lets the two sides run on different threads.
        /// </summary>
        public BlockingCollection<(string Method, string Xml)> Calls { get; } = new();

        public static (T Provider, ProviderRecorder Recorder) Create<T>()
        {
            // DispatchProxy.Create returns an instance of a generated type that derives from
            // ProviderRecorder and implements T, so the one object is both the provider and its
            // recorder; the cast goes through object because T and ProviderRecorder are unrelated
            // at compile time.
            var provider = DispatchProxy.Create<T, ProviderRecorder>();
            return (provider, (ProviderRecorder)(object)provider);
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            // Calls whose names end in ServiceActive are answered true and never queued, so Next
            // never sees them.
            if (targetMethod.Name.EndsWith("ServiceActive"))
                return true;
            Calls.Add((targetMethod.Name, args?.FirstOrDefault() as string));
            // Methods returning bool get true and all others get null.
            return targetMethod.ReturnType == typeof(bool) ? true : null;
        }

        /// <summary>
        /// Takes calls in arrival order and drops those of other methods. For example, with
        /// [LMHChangedFunction, X] queued, Next("X") discards the first call and returns X's XML.
        /// Each take waits up to timeoutMs, so the total wait can be longer; null means nothing
        /// arrived in time.
        /// </summary>
        public string Next(string method, int timeoutMs = 5000)
        {
            while (Calls.TryTake(out var call, timeoutMs))
                if (call.Method == method)
                    return call.Xml;
            return null;
        }
    }

    [Collection("FastFrameComLib")]
    public class CallBackServiceTests
    {
        /// <summary>
        /// Marshalled field by field in this order, so order and types decide the bytes the native
        /// side reads; Size carries the struct's own marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ComponentRegistration
        {
            public uint Version;
            public int Size;
            public LMH_COMPONENT_TYPE ComponentType;
            public LEM_LAYER Layer;
            public byte Active;
            public IntPtr ComponentName;
            public IntPtr InstancePath;
            public int ServiceRegistrationDataSize;
            public IntPtr ServiceRegistrationData;
            public IntPtr InstanceId;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NotifyError
        {
            public uint Version;
            public ushort ErrorID;
            public ushort ParameterCount;
            public IntPtr Parameters;
            public LEM_EVENT_CONTROL EventControl;
            public LEM_SEVERITY Severity;
            public LEM_EVENT_PRIORITY Priority;
            public LEM_EVENT_TARGET_GROUP Group;
        }

        private static IntPtr RegisterComponent(string name)
        {
            var registration = new ComponentRegistration
            {
                Size = Marshal.SizeOf<ComponentRegistration>(),
                ComponentType = LMH_COMPONENT_TYPE.LMH_COMPONENT_APPLICATION,
                Layer = LEM_LAYER.LMH_LEM_LAYER_FUNCTIONAL,
                Active = 1,
                ComponentName = Marshal.StringToHGlobalAnsi(name),
                InstancePath = Marshal.StringToHGlobalAnsi("Device/" + name)
            };
            // The native call fills InstanceId in the unmanaged copy, so it is read back with
            // PtrToStructure before the memory is freed.
            IntPtr pointer = Marshal.AllocHGlobal(registration.Size);
            Marshal.StructureToPtr(registration, pointer, false);
            Assert.Equal(0, CallBackNativeMethods.LMH_WrapRegisterComponent(pointer));
            var instanceId = Marshal.PtrToStructure<ComponentRegistration>(pointer).InstanceId;
            Marshal.FreeHGlobal(pointer);
            return instanceId;
        }

        internal static int NotifyErrorOf(IntPtr instanceId, ushort errorId)
        {
            var error = new NotifyError
            {
                Version = 1,
                ErrorID = errorId,
                Severity = LEM_SEVERITY.LEM_SEVERITY_WARNING,
                Group = LEM_EVENT_TARGET_GROUP.LEM_EVENT_TARGET_GROUP_NOTIFY_012,
                Priority = LEM_EVENT_PRIORITY.LEM_EVENT_PRIORITY_DEFAULT,
                EventControl = LEM_EVENT_CONTROL.LEM_EVENT_CONTROL_DEFAULT
            };
            // The byte count is passed with the pointer so the service call knows how much to
            // read.
            int size = Marshal.SizeOf<NotifyError>();
            IntPtr pointer = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(error, pointer, false);
            int status = CallBackNativeMethods.LMH_WrapCallServiceFunction(instanceId, LMH_SERVICE_ID.LMH_SERVICE_LEM, LEM_COMMAND.LEM_COMMAND_NOTIFY_ERROR, size, pointer);
            Marshal.FreeHGlobal(pointer);
            return status;
        }

        internal static IntPtr RegisterTestComponent(string name) => RegisterComponent(name);

        /// <summary>
        /// The native frame calls back the device tree and the current alarms; they reach the LMH
        /// and LEM providers (in the order of the calls) until the callbacks are unregistered and the interface is closed.
        /// </summary>
        [Fact]
        public void NativeCallbacksReachTheRegisteredServicesUntilClosed()
        {
            var logger = new Logger(new FileHandling());
            var (lem, lemCalls) = ProviderRecorder.Create<ILEMServiceProvider>();
            var (lmh, lmhCalls) = ProviderRecorder.Create<ILMHServiceProvider>();
            var (llm, _) = ProviderRecorder.Create<ILLMServiceProvider>();
            var (lam, _) = ProviderRecorder.Create<ILAMServiceProvider>();
            ICallBackService service = new CallBackService(logger,
                new CallBackLEMService(logger, lem), new CallBackLMHService(logger, lmh),
                new CallBackLLMService(logger, llm), new CallBackLAMService(logger, lam));

            // Set up before Axis1 is registered, so that registration already produces an
            // LMHChangedFunction callback.
            service.InitLEMCallBackService();
            IntPtr instanceId = RegisterComponent("Axis1");
            try
            {
                var functionView = (LMH.LanrovelXmlDocument)new XmlSerializer(typeof(LMH.LanrovelXmlDocument))
                    .Deserialize(new StringReader(lmhCalls.Next(nameof(ILMHServiceProvider.LMHChangedFunction))));
                var component = functionView.Components.Single(c => c.Name == "Axis1");
                // The instance id is expected as lowercase hex with a 0x prefix and no padding.
                Assert.Equal($"0x{(long)instanceId:x}", component.InstanceID);

                // The frame's device tree changes reach the provider in the order the frame calls back.
                var more = Enumerable.Range(0, 20).Select(i => RegisterComponent("Axis1_" + i)).ToArray();
                // Split gives one piece more than there are <InstancePath> tags, so each count is
                // the number of components in that view.
                var counts = more.Select(_ => lmhCalls.Next(nameof(ILMHServiceProvider.LMHChangedFunction)).Split("<InstancePath>").Length - 1).ToArray();
                // Consecutive counts (say 2, 3, …, 21) show that each view holds one component
                // more than the one before, so the views arrived in registration order.
                Assert.Equal(Enumerable.Range(counts[0], 20), counts);
                Array.ForEach(more, id => CallBackNativeMethods.LMH_WrapUnregisterComponent(id));

                Assert.Equal(0, NotifyErrorOf(instanceId, 0x42));
                var alarms = (LEM.LanrovelXmlDocument)new XmlSerializer(typeof(LEM.LanrovelXmlDocument))
                    .Deserialize(new StringReader(lemCalls.Next(nameof(ILEMServiceProvider.LEMCurrentAlarmsChangedFunction))));
                var alarm = alarms.Component.Single(c => c.IID == component.InstanceID).E.Single();
                // Error 0x42 is expected as a four-digit id, "0x0042".
                Assert.Equal("0x0042", alarm.EID);
                Assert.Equal((byte)LEM_SEVERITY.LEM_SEVERITY_WARNING, alarm.S);

                // The frame's alarm lists reach the provider in the order the frame calls back.
                Array.ForEach(Enumerable.Range(0x50, 20).ToArray(), id => NotifyErrorOf(instanceId, (ushort)id));
                // As with the components, each count is the number of <Entry> elements in one
                // alarm list, and consecutive counts show the lists arrived in order.
                var alarmCounts = Enumerable.Range(0, 20).Select(_ => lemCalls.Next(nameof(ILEMServiceProvider.LEMCurrentAlarmsChangedFunction)).Split("<Entry>").Length - 1).ToArray();
                Assert.Equal(Enumerable.Range(alarmCounts[0], 20), alarmCounts);

                service.UnRegisterLEMCallBacks();
                Assert.Equal(0, NotifyErrorOf(instanceId, 0x43));
                // The notification still succeeds, but no alarm list may reach the provider within
                // 500 ms once the LEM callbacks are unregistered.
                Assert.Null(lemCalls.Next(nameof(ILEMServiceProvider.LEMCurrentAlarmsChangedFunction), 500));

                Assert.Equal(0, service.CloseCallBackInterface());
                // Once the interface is closed, registering a new callback must fail with -1.
                Assert.Equal(-1, CallBackNativeMethods.FastFrameComServerRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.FUNCTION_VIEW, (l, d) => 1));
            }
            finally
            {
                // Runs even when an assertion fails, so that Axis1 does not stay registered in the
                // process for later tests.
                CallBackNativeMethods.LMH_WrapUnregisterComponent(instanceId);
                service.CloseLoggingCallBackInterface();
            }
        }

        /// <summary>
        /// Two function-view services (as the frame calls back on threads of its own) receive their views at the same
        /// time: each provider gets its own view, whole, once per callback.
        /// </summary>
        [Fact]
        public void FunctionViewsCalledBackAtOnceReachEachProviderWhole()
        {
            var logger = new Logger(new FileHandling());
            // One tiny view and one of about 20 kB, so the two calls take very different amounts
            // of time.
            string[] views = { "<V/>", "<View>" + new string('x', 20000) + "</View>" };
            // Each task waits here until both are ready, so the two services are called back at
            // the same time.
            var start = new Barrier(views.Length);
            var received = views.Select(view =>
            {
                var (lmh, calls) = ProviderRecorder.Create<ILMHServiceProvider>();
                var service = new CallBackLMHService(logger, lmh);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(view);
                // The callback reads the byte count from the int at length and the view from data,
                // a zeroed 20100-byte buffer that leaves zero bytes after the view.
                IntPtr length = Marshal.AllocHGlobal(sizeof(int)), data = Marshal.AllocHGlobal(20100);
                Marshal.WriteInt32(length, bytes.Length);
                Marshal.Copy(new byte[20100], 0, data, 20100);
                Marshal.Copy(bytes, 0, data, bytes.Length);
                // LongRunning gives each task a thread of its own, so both can reach the barrier
                // and run side by side.
                var results = Task.Factory.StartNew(() =>
                {
                    start.SignalAndWait();
                    return Enumerable.Range(0, 2000).Select(_ => service.CallBackFunctionViewFunction(length, data)).ToArray();
                }, TaskCreationOptions.LongRunning);
                return (Results: results, Calls: calls);
            }).ToArray();

            for (int i = 0; i < views.Length; i++)
            {
                // Result blocks until the task ends, and every one of the 2000 callbacks must have
                // returned 1.
                Assert.All(received[i].Results.Result, result => Assert.Equal(1, result));
                // Each recorder must yield its own view, unchanged, 2000 times, so a torn or
                // swapped view fails the test.
                Assert.All(Enumerable.Range(0, 2000), _ => Assert.Equal(views[i], received[i].Calls.Next(nameof(ILMHServiceProvider.LMHChangedFunction))));
            }
        }
    }
}
