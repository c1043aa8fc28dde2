/*
 * Runs an in-memory OPC UA server configuration behind a net command stub and drives it through a
 * proxy on a local channel client; a second test checks certificate subject building.
 * InMemoryOpcUaServerConfiguration keeps a saved configuration plus a separate Running reference
 * fixed at construction, so reading, changing and comparing the two can be tested across the
 * channel. The shared channel manager fixture supplies the server client and the timeouts. The
 * test initialises the stub before the client connects and the proxy is initialised, and
 * disconnects and exits the stub in a finally block.
 */
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Communication.TransportChannels.Local;
using RaldeRen.Runtime.OpcUa;
using RaldeRen.Runtime.OpcUa.Configuration;
using Net.Tests.RaldeRenCore;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeOpcUa
{
    /// <summary>
    /// The OPC UA server's end (the server program is not in the tree): it keeps the saved
    /// configuration, the one it runs with, and its common attributes in memory.
    /// </summary>
    public class InMemoryOpcUaServerConfiguration : IOpcUaServerConfiguration
    {
        /// <summary>
        /// The starting configuration has one OPC TCP endpoint on port 4840 and no message
        /// security; Settings is left unset here.
        /// </summary>
        private OpcUaServerConfiguration saved = new OpcUaServerConfiguration
        {
            Endpoints = new[] { new OpcUaEndpoint { Type = OpcUaEndpointType.OpcTcp, Port = 4840 } },
            SecurityPolicies = new[] { new SecurityPolicy { SecurityMode = MessageSecurityMode.None, Policy = SessionSecurityPolicy.None } },
        };

        private RemCommonServerAttributes attributes = new RemCommonServerAttributes();

        public InMemoryOpcUaServerConfiguration()
        {
            // Running points at the starting instance and, having only a getter, never changes
            // after this.
            Running = saved;
        }

        public OpcUaServerConfiguration Running { get; }

        public Task<OpcUaServerConfiguration> GetOpcUaServerConfigurationAsync() => Task.FromResult(saved);

        public Task<string[]> GetEndpointAddressesAsync() =>
            Task.FromResult(saved.Endpoints.Select(e => $"{(e.Type == OpcUaEndpointType.Https ? "https" : "opc.tcp")}://localhost:{e.Port}").ToArray());

        /// <summary>
        /// Compares references, not values. Once saved has been replaced by any other instance,
        /// this returns false even when the values match.
        /// </summary>
        public Task<bool> IsCurrentConfigurationActiveAsync() => Task.FromResult(ReferenceEquals(saved, Running));

        public Task SetOpcUaServerConfigurationAsync(OpcUaServerConfiguration configuration)
        {
            saved = configuration;
            return Task.CompletedTask;
        }

        public Task<RemCommonServerAttributes> GetCommonServerAttributesAsync() => Task.FromResult(attributes);

        public Task SaveCommonServerAttributesAsync(RemCommonServerAttributes commonServerAttributes)
        {
            attributes = commonServerAttributes;
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Shares the channel manager fixture with the other tests in this collection, which xUnit runs
    /// one at a time.
    /// </summary>
    [Collection("RaldeRen channel manager")]
    public class OpcUaServerConfigurationTests
    {
        private readonly ChannelManagerFixture fixture;

        public OpcUaServerConfigurationTests(ChannelManagerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task SettingsAndEndpointsAreReadAndChangedThroughNetCommands()
        {
            var server = new InMemoryOpcUaServerConfiguration();
            var stub = StubBuilder.CreateStub<IOpcUaServerConfiguration>(server);
            stub.Initialize(fixture.ServerClient);
            var client = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, "opc ua configuration client");
            await client.ConnectAsync(ChannelManagerFixture.Timeout());
            try
            {
                var configuration = ProxyBuilder.CreateProxy<IOpcUaServerConfiguration>();
                await ((INetCommandServiceClient)configuration).InitializeAsync(client, ChannelManagerFixture.Timeout());

                var read = await configuration.GetOpcUaServerConfigurationAsync();
                // The in-memory server never sets Settings, so 100 and 255 come from the
                // configuration type, not from the server.
                Assert.Equal(100, read.Settings.MaxSessionCount);
                Assert.Equal(255, read.Settings.MaxSubscriptionCount);
                Assert.Equal(4840, Assert.Single(read.Endpoints).Port);
                Assert.Equal(new[] { "opc.tcp://localhost:4840" }, await configuration.GetEndpointAddressesAsync());
                Assert.True(await configuration.IsCurrentConfigurationActiveAsync());

                read.Settings.MaxSessionCount = 20;
                read.Endpoints[0].Port = 48400;
                read.Endpoints.Add(new OpcUaEndpoint { Type = OpcUaEndpointType.Https, Port = 48443 });
                read.SecurityPolicies.Add(new SecurityPolicy { SecurityMode = MessageSecurityMode.SignAndEncrypt, Policy = SessionSecurityPolicy.Basic256Sha256 });
                read.SubjectConfiguration = new SubjectConfiguration { CommonName = "Line 1" };
                await configuration.SetOpcUaServerConfigurationAsync(read);

                var changed = await configuration.GetOpcUaServerConfigurationAsync();
                Assert.Equal(20, changed.Settings.MaxSessionCount);
                Assert.Equal("Line 1", changed.SubjectConfiguration.CommonName);
                // ServerBehaviour was never set on either side, so it stays null after the round
                // trip.
                Assert.Null(changed.ServerBehaviour);
                Assert.Equal(SessionSecurityPolicy.Basic256Sha256, changed.SecurityPolicies[1].Policy);
                Assert.Equal(MessageSecurityMode.SignAndEncrypt, changed.SecurityPolicies[1].SecurityMode);
                // The edited port and the added Https endpoint both appear, in endpoint order.
                Assert.Equal(new[] { "opc.tcp://localhost:48400", "https://localhost:48443" }, await configuration.GetEndpointAddressesAsync());
                // The saved configuration now differs from the one the server runs with.
                Assert.False(await configuration.IsCurrentConfigurationActiveAsync());
                // Running keeps the old port because the set replaced saved instead of changing
                // the instance that Running shares.
                Assert.Equal(4840, server.Running.Endpoints[0].Port);
            }
            finally
            {
                client.Disconnect();
                stub.Exit();
            }
        }

        [Fact]
        public void CertificateInformationTakesCountryCodesAndKeepsACommaInsideItsValue()
        {
            var information = new RemCreateCertificateInformation { CommonName = "Line 1", Organization = "Acme, Inc.", Country = "US" };

            Assert.True(information.IsValidCountry());
            Assert.False(new RemCreateCertificateInformation { Country = "EN" }.IsValidCountry()); // a language, no country
            // The parts appear as CN, C, O, and the organisation is quoted because its value
            // contains a comma.
            Assert.Equal("CN=Line 1, C=US, O=\"Acme, Inc.\"", information.CreateSubjectName());
        }
    }
}
