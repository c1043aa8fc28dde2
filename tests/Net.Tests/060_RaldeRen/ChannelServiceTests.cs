/*
 * Tests the RaldeRen communication layer. A shared fixture starts a channel manager hub with an
 * in-process endpoint and serves a calculator through a generated stub. Tests then connect their
 * own local or TCP clients, build proxies for the same interface and call through them. Other
 * tests drive the serializer on a memory stream, run a command handler with no channel, query the
 * hub's subscriber table and channel lookup, and push a trace configuration from a hand-written
 * server into the process-wide DebugTrace. Tests that add endpoints or stubs to the shared fixture
 * remove them in their finally blocks.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using RaldeRen.CFInteroperability;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels.Local;
using RaldeRen.Communication.TransportChannels.Tcp;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.NetCommands;
using Xunit;

namespace Net.Tests.RaldeRenCore
{
    /// <summary>A data type whose wire order differs from its declaration order.</summary>
    public class MeasuredValue
    {
        /// <summary>
        /// Declared first but written second: SerializerWritesMembersInOrderOfTheirOrderAttribute
        /// reads Value and then Name.
        /// </summary>
        [Order(2)]
        public string Name { get; set; }

        [Order(1)]
        public int Value { get; set; }
    }

    public interface ICalculatorService
    {
        int Add(int a, int b);

        /// <summary>
        /// Takes and returns the custom data type, so a proxy call carries more than primitives
        /// across the channel.
        /// </summary>
        MeasuredValue Scale(MeasuredValue value, int factor);
    }

    public enum SplitterCommand
    {
        /// <summary>
        /// The only command the handler test sends; it bears the name of Splitter.Split, the method
        /// the handler is expected to run.
        /// </summary>
        Split,
    }

    public class Splitter
    {
        /// <summary>
        /// Integer division, so 8 gives 4 and 7 would give 3; the out value is what the response
        /// carries.
        /// </summary>
        public void Split(int value, out int half) => half = value / 2;
    }

    public class CalculatorService : ICalculatorService
    {
        public int Add(int a, int b) => a + b;

        /// <summary>
        /// Builds a new value rather than changing the argument; ("flow", 21) with factor 2 gives
        /// "flow*2" and 42.
        /// </summary>
        public MeasuredValue Scale(MeasuredValue value, int factor) => new MeasuredValue { Name = value.Name + "*" + factor, Value = value.Value * factor };
    }

    public interface IEntryHistory
    {
        Task<IDynamicReadOnlyStream<int>> GetEntriesAsync();
    }

    /// <summary>
    /// Hands out a stream that fills while entries come in, as the runtime's historical storage
    /// does, and tells when the stream let go of its source (it was closed).
    /// </summary>
    public class EntryHistory : IEntryHistory, IObservable<IEnumerable<int>>
    {
        /// <summary>
        /// Completed when a subscription is disposed, which signals that the stream released its
        /// source; RunContinuationsAsynchronously keeps the test's continuation off the thread that
        /// disposes.
        /// </summary>
        public TaskCompletionSource<bool> Released { get; } = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public Task<IDynamicReadOnlyStream<int>> GetEntriesAsync()
        {
            // Passes this object as the stream's observable source, so the stream subscribes and
            // unsubscribes through Subscribe below.
            return Task.FromResult<IDynamicReadOnlyStream<int>>(new RaldeRen.Async.DynamicReadOnlyInMemoryStream<int>(this, null));
        }

        /// <summary>
        /// The observer is ignored and no entries are ever pushed; only the release of the
        /// subscription matters to the test.
        /// </summary>
        public IDisposable Subscribe(IObserver<IEnumerable<int>> observer) => new Subscription(Released);

        private sealed class Subscription : IDisposable
        {
            private readonly TaskCompletionSource<bool> released;

            public Subscription(TaskCompletionSource<bool> released) => this.released = released;

            /// <summary>
            /// TrySetResult, so a second dispose does not throw.
            /// </summary>
            public void Dispose() => released.TrySetResult(true);
        }
    }

    /// <summary>
    /// The Server Manager's part: the hub (channel manager) with its in-process endpoint and a
    /// client that serves the calculator through a generated stub.
    /// </summary>
    public sealed class ChannelManagerFixture : IDisposable
    {
        /// <summary>
        /// The host must be started with its local endpoint before any client connects, and the
        /// stub is initialized only after its client is connected.
        /// </summary>
        public ChannelManagerFixture()
        {
            Host = new ChannelManagerHost();
            Host.AddTransportChannelEndpoint(new ChannelManagerTransportLocalEndpoint());
            Host.Start();

            ServerClient = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "server");
            // Blocks on the connect because a constructor cannot await.
            ServerClient.ConnectAsync(Timeout()).GetAwaiter().GetResult();
            CalculatorStub = StubBuilder.CreateStub<ICalculatorService>(new CalculatorService());
            // Serving the stub on this client lets proxies on any other client connected to the
            // hub reach CalculatorService.
            CalculatorStub.Initialize(ServerClient);
        }

        public ChannelManagerHost Host { get; }

        public LocalChannelClient ServerClient { get; }

        public INetCommandClient CalculatorStub { get; }

        /// <summary>
        /// Each call makes a new token that cancels 30 seconds later, so every connect or
        /// initialize gets its own full span.
        /// </summary>
        public static CancellationToken Timeout() => new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        /// <summary>
        /// Teardown runs in reverse order of setup: the stub leaves while its client is still
        /// connected, and the host stops last.
        /// </summary>
        public void Dispose()
        {
            CalculatorStub.Exit();
            ServerClient.Disconnect();
            Host.Stop();
        }
    }

    /// <summary>
    /// Every test of the collection shares one hub; the TCP test changes that hub's endpoints and
    /// the trace test resets the process-wide DebugTrace.
    /// </summary>
    [CollectionDefinition("RaldeRen channel manager", DisableParallelization = true)]
    public class ChannelManagerCollection : ICollectionFixture<ChannelManagerFixture>
    {
    }

    [Collection("RaldeRen channel manager")]
    public class ChannelServiceTests
    {
        private readonly ChannelManagerFixture fixture;

        public ChannelServiceTests(ChannelManagerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task ProxyCallOverLocalChannelReachesStubAndReturnsResult()
        {
            var client = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "client");
            await client.ConnectAsync(ChannelManagerFixture.Timeout());
            try
            {
                var calculator = ProxyBuilder.CreateProxy<ICalculatorService>();
                // The proxy must be initialized on a connected client before any call; calls after
                // that are synchronous.
                await ((INetCommandServiceClient)calculator).InitializeAsync(client, ChannelManagerFixture.Timeout());

                // 2 + 3 travels from this client through the hub to the fixture's stub and comes
                // back as 5.
                Assert.Equal(5, calculator.Add(2, 3));
                var scaled = calculator.Scale(new MeasuredValue { Name = "flow", Value = 21 }, 2);
                Assert.Equal("flow*2", scaled.Name);
                Assert.Equal(42, scaled.Value);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void SerializerWritesMembersInOrderOfTheirOrderAttribute()
        {
            var serializer = new MeasuredValueSerializer();
            using var stream = new MemoryStream();
            // Writes the type header first, then each member in the order of its Order attribute.
            serializer.Serialize(new BinaryWriter(stream), new MeasuredValue { Name = "flow", Value = 7 });

            stream.Position = 0;
            var reader = new BinaryReader(stream);
            // Reads the type header that comes before the members; the values it gives are not
            // needed here.
            serializer.DeserializeDataType(reader, out _, out _);
            // Value, with Order(1), comes first as a separate value, then Name with Order(2).
            Assert.Equal(7, serializer.Deserialize(reader));
            Assert.Equal("flow", serializer.Deserialize(reader));
        }

        [Fact]
        public void SerializerCarriesDecimalAndRelativeUri()
        {
            var serializer = new MeasuredValueSerializer();
            using var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // A decimal and a relative Uri are written one after the other and must come back in
            // that order and unchanged.
            serializer.Serialize(writer, 12.5m);
            serializer.Serialize(writer, new Uri("channels/alarms", UriKind.Relative));

            stream.Position = 0;
            var reader = new BinaryReader(stream);
            Assert.Equal(12.5m, serializer.Deserialize(reader));
            // The Uri is compared through its string form.
            Assert.Equal("channels/alarms", serializer.Deserialize(reader).ToString());
        }

        [Fact]
        public void VoidMethodWithOutParameterIsAnsweredWithTheOutValue()
        {
            // The request carries 8 at parameter index 0.
            var request = new NetCommandGeneric<SplitterCommand>(SplitterCommand.Split, CommandDirection.Request, new object[] { 8 }, new MeasuredValueSerializer());

            // The handler runs Splitter.Split on the given instance with no channel involved.
            var response = new GenericCommandHandler<Splitter>(new Splitter(), request).Invoke();

            // The response holds the out value at index 1, after the input at index 0.
            Assert.Equal(4, response.GetTypedParameter<int>(1));
        }

        [Fact]
        public void ChannelRegisteredForAnOwnerNotConnectedHasNoNullSubscriber()
        {
            var hub = new ChannelManager();
            var uri = new Uri("net.local://test/absent-owner");

            // The owner's guid belongs to no connected client.
            hub.RegisterChannel(uri, Guid.NewGuid(), ChannelUnregisterMode.OnExplicitUnregister);

            // Empty, not a list that holds a null entry for the absent owner.
            Assert.Empty(hub.GetSubscribers(uri));
        }

        [Fact]
        public async Task ChannelLookedUpBeforeItExistsCanThenBeCreated()
        {
            var client = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "owner");
            await client.ConnectAsync(ChannelManagerFixture.Timeout());
            try
            {
                var uri = new Uri("net.local://test/created-after-lookup");
                // Looks the channel up before it exists.
                var lookedUp = client.GetChannel(uri);

                var created = client.CreateChannel(uri);

                // After creation, a lookup returns the created channel and not the object from the
                // earlier lookup.
                Assert.Same(created, client.GetChannel(uri));
                // Keeps the early lookup reachable until after the assertion, so garbage
                // collection cannot remove it first.
                GC.KeepAlive(lookedUp);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void EndInvokeExtRethrowsTheWorkersOwnException()
        {
#pragma warning disable CS0618 // BeginInvokeExt is obsolete but still used by the transports.
            Func<int> work = () => throw new InvalidDataException("broken frame");
            var asyncResult = work.BeginInvokeExt(null, null);

            // The exception comes out with its own type, not wrapped in another exception.
            Assert.Throws<InvalidDataException>(() => work.EndInvokeExt(asyncResult));
#pragma warning restore CS0618
        }

        [Fact]
        public async Task ProxyCallOverTcpOnLoopbackReachesStub()
        {
            var port = GetFreePort();
            var endpoint = new ChannelManagerTransportTcpEndpoint(IPAddress.Loopback, port);
            // Added to the shared host at run time and removed in finally, so later tests see the
            // host as the fixture built it.
            fixture.Host.AddTransportChannelEndpoint(endpoint);
            var client = new TcpChannelClient(IPAddress.Loopback.ToString(), port, CommunicationSettings.Default, "tcp client");
            try
            {
                await client.ConnectAsync(ChannelManagerFixture.Timeout());
                var calculator = ProxyBuilder.CreateProxy<ICalculatorService>();
                await ((INetCommandServiceClient)calculator).InitializeAsync(client, ChannelManagerFixture.Timeout());

                Assert.Equal(42, calculator.Add(40, 2));
                // 3 * 3 gives a Value of 9.
                Assert.Equal(9, calculator.Scale(new MeasuredValue { Name = "x", Value = 3 }, 3).Value);
            }
            finally
            {
                client.Disconnect();
                fixture.Host.RemoveTransportChannelEndpoint(endpoint);
            }
        }

        [Fact]
        public async Task DynamicStreamOfAClientThatLeftKeepsNoChangeRelay()
        {
            var history = new EntryHistory();
            // A second stub, on the fixture's server client, serves the history object.
            var stub = StubBuilder.CreateStub<IEntryHistory>(history);
            stub.Initialize(fixture.ServerClient);
            var client = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "logbook");
            try
            {
                await client.ConnectAsync(ChannelManagerFixture.Timeout());
                var entries = ProxyBuilder.CreateProxy<IEntryHistory>();
                await ((INetCommandServiceClient)entries).InitializeAsync(client, ChannelManagerFixture.Timeout());
                // The client's stream listens to the stream's changes from here on; the client
                // goes away without unsubscribing, and the server closes the stream it held.
                await entries.GetEntriesAsync();
                client.Disconnect();
                // Waits up to 30 seconds for the subscription's disposal; WaitAsync throws a
                // TimeoutException if it never comes.
                await history.Released.Task.WaitAsync(TimeSpan.FromSeconds(30));

                // The server's table of change relays, which holds each relay's stream.
                var relays = (System.Collections.ICollection)stub.GetType().BaseType
                    .GetField("streamChangedEventHandlers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(stub);
                // No relay remains for the client that left.
                Assert.Empty(relays);
            }
            finally
            {
                stub.Exit();
            }
        }

        [Fact]
        public async Task TraceConfigurationChangeReachesSubscribedTracer()
        {
            // The trace server's end, as the Server Manager offers it to the applications.
            var traceServer = new TraceServerStub(new TraceRecorder());
            // Served on the fixture's server client, so DebugTrace on another client can register
            // its trace groups here.
            traceServer.Initialize(fixture.ServerClient);

            var client = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "traced application");
            await client.ConnectAsync(ChannelManagerFixture.Timeout());
            try
            {
                // DebugTrace keeps the first tracer of the process; a part tested earlier in this
                // process may have left one.
                DebugTrace.Exit();
                DebugTrace.Initialize("TestApplication", client);
                DebugTrace.AddTraceModule(DebugTraceGroupsConfigList.Create<NetCommandsTraceGroups>("TestModule"));
                // Verbose tracing for the module is off until the change is pushed.
                Assert.False(DebugTrace.CheckToTrace(DebugTraceLevel.Verbose, "TestModule"));

                traceServer.PushChanges(new DebugTraceConfigurationChanges
                {
                    TraceGroup = new TraceModuleGroup { ModuleName = "TestModule", Level = DebugTraceLevel.Verbose, TraceFlags = Array.Empty<TraceFlag>() },
                });

                // The change arrives asynchronously as an event, so the check is polled.
                Assert.True(await WaitUntil(() => DebugTrace.CheckToTrace(DebugTraceLevel.Verbose, "TestModule")));
            }
            finally
            {
                // DebugTrace is reset before its client disconnects, so the next test starts with
                // no tracer.
                DebugTrace.Exit();
                client.Disconnect();
                traceServer.Exit();
            }
        }

        /// <summary>
        /// Checks up to 100 times, 100 ms apart (about 10 seconds), then once more, so a condition
        /// that turns true during the last delay still counts.
        /// </summary>
        private static async Task<bool> WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(100);
            }
            return condition();
        }

        private static int GetFreePort()
        {
            // Port 0 lets the system choose a free loopback port; the listener is stopped so the
            // endpoint can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private class MeasuredValueSerializer : NetCommandSerializer
        {
            protected override void OnAddInterfaceTypes(KnownTypeCache typeCache)
            {
                // Registers the custom type so the serializer can write it with a type header.
                typeCache.AddType<MeasuredValue>();
            }
        }

        /// <summary>
        /// Every method does nothing; TraceServerStub handles registration itself and sends changes
        /// without calling into this object.
        /// </summary>
        private class TraceRecorder : IDebugTrace
        {
            public void RegisterTraceGroups(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
            {
            }

            public void AddTraceGroup(string applicationId, TraceModuleGroup group)
            {
            }

            public void UnregisterTraceGroups(string applicationId)
            {
            }

            public void WriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string[] groupsInfo, string text)
            {
            }
        }

        /// <summary>
        /// Keeps the registration of each traced application and sends configuration changes to it,
        /// tagged with the id the application registered with.
        /// </summary>
        private class TraceServerStub : NetCommandServiceServer<DebugTraceNetCommandSerializer, IDebugTrace, DebugTraceCommand>
        {
            /// <summary>
            /// Each client paired with the id it registered with. It is locked because
            /// registrations arrive on communication threads while PushChanges runs on the test
            /// thread.
            /// </summary>
            private readonly List<(ClientInfo Client, Guid Id)> registrations = new List<(ClientInfo, Guid)>();

            public TraceServerStub(IDebugTrace server)
                : base(server)
            {
            }

            protected override bool Trace => false;

            public void PushChanges(DebugTraceConfigurationChanges changes)
            {
                lock (registrations)
                {
                    foreach (var (client, id) in registrations)
                    {
                        // Sent as an event, so the client sends no answer; the id tells the client
                        // which registration the change is for.
                        PostNetCommand(client, new NetCommandGeneric<DebugTraceCommand>(DebugTraceCommand.RegisterTraceGroups, CommandDirection.Event, new object[] { id, changes }, CommandFactory.NetCommandSerializer));
                    }
                }
            }

            protected override INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
            {
                // Only RegisterTraceGroups is handled here; its parameter at index 1 is the
                // application's id.
                if (receivedCommand.Header.Command == DebugTraceCommand.RegisterTraceGroups && receivedCommand is INetCommandGeneric netCommand)
                {
                    lock (registrations)
                    {
                        registrations.Add((client, netCommand.GetTypedParameter<Guid>(1)));
                    }
                    // The registering client gets a void answer.
                    return netCommand.CreateVoidResponse();
                }
                // Every other function goes to the base class unchanged.
                return base.OnFunctionReceived(client, receivedCommand);
            }

            protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
            {
                // Trace lines (WriteThis) are taken without an answer.
                if (receivedCommand.Header.Command != DebugTraceCommand.WriteThis)
                {
                    // Events other than trace lines still go to the base class.
                    base.OnEventCommandReceived(client, receivedCommand);
                }
            }
        }
    }
}
