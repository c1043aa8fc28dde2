using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using FAST.UI.Communication.OPCUA;
using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.DataProcessing;
using FAST.UI.Logging;
using FAST.UI.Service.Provider;
using OpcUaServerStandIn;
using UnifiedAutomation.UaBase;
using Xunit;

namespace Net.Tests.FASTUICommunicationOPCUA
{
    public class OPCUAServiceTests
    {
        /// <summary>The OPC UA service of the runtime, pointed by its settings at the stand-in server.</summary>
        private static OPCUAService ServiceFor(UaServerStandIn server, Logger logger)
        {
            Settings.SetSettings(server.EndpointUrl, "", "");
            var service = new OPCUAService(logger);
            service.InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            return service;
        }

        /// <summary>
        /// LAM assets job: the LAM provider asks the OPC UA service, which connects to the
        /// controller's OPC UA server, browses the asset tree below node 5003 of the
        /// LanrovelBaseModel namespace and reads each asset's identification values; the provider
        /// publishes the assets.
        /// </summary>
        [Fact]
        public async Task AssetsAreBrowsedAndReadFromTheServer()
        {
            using var server = new UaServerStandIn();
            server.AddNamespace("urn:Lanrovel:FastFrame");
            ushort ns = server.AddNamespace("urn:Lanrovel:LanrovelBaseModel");
            var root = new NodeId(5003u, ns);
            server.AddChild(ObjectIds.ObjectsFolder, root, NodeClass.Object, "Assets");
            var drive = new NodeId(6001u, ns);
            server.AddChild(root, drive, NodeClass.Object, "Drive1");
            server.AddChild(drive, new NodeId(6002u, ns), NodeClass.Variable, "Manufacturer", "Lanrovel SE");
            server.AddChild(drive, new NodeId(6003u, ns), NodeClass.Variable, "SerialNumber", "SN-4711");
            server.AddChild(drive, new NodeId(6004u, ns), NodeClass.Variable, "LComponentId", "255");
            var motor = new NodeId(6010u, ns);
            server.AddChild(drive, motor, NodeClass.Object, "Motor1");
            server.AddChild(motor, new NodeId(6011u, ns), NodeClass.Variable, "Model", "M-200");
            server.Start();

            OPCUAService.Assets.Clear();
            var logger = new Logger(new FileHandling());
            var lam = new LAMServiceProvider(logger, ServiceFor(server, logger), new JsonHandling());
            List<IAsset> published = null;
            lam.LAMChanged += (s, e) => published = e.Assets;

            Assert.True(await lam.Init());

            IAsset asset = Assert.Single(published);
            Assert.Equal("Drive1", asset.Name);
            Assert.Equal("Lanrovel SE", asset.Manufacturer);
            Assert.Equal("SN-4711", asset.SerialNumber);
            Assert.Equal("0xff", asset.ComponentId);
            IAsset child = Assert.Single(asset.ChildAssets);
            Assert.Equal("Motor1", child.Name);
            Assert.Equal("M-200", child.Model);
        }

        /// <summary>
        /// LAM assets job with more nodes than one read request takes (Settings.MaxNumberOfBulkItems):
        /// the values that fall at the start of the next request still go to their asset.
        /// </summary>
        [Fact]
        public async Task AssetValuesSplitAcrossReadRequestsAreKept()
        {
            using var server = new UaServerStandIn();
            ushort ns = server.AddNamespace("urn:Lanrovel:LanrovelBaseModel");
            var root = new NodeId(5003u, ns);
            server.AddChild(ObjectIds.ObjectsFolder, root, NodeClass.Object, "Assets");
            for (uint i = 0; i < 30; i++)
            {
                var drive = new NodeId(6000u + 4 * i, ns);
                server.AddChild(root, drive, NodeClass.Object, "Drive" + i);
                server.AddChild(drive, new NodeId(6001u + 4 * i, ns), NodeClass.Variable, "Manufacturer", "Lanrovel SE");
                server.AddChild(drive, new NodeId(6002u + 4 * i, ns), NodeClass.Variable, "Model", "M-200");
                server.AddChild(drive, new NodeId(6003u + 4 * i, ns), NodeClass.Variable, "SerialNumber", "SN-" + i);
            }
            server.Start();

            OPCUAService.Assets.Clear();
            var logger = new Logger(new FileHandling());
            var lam = new LAMServiceProvider(logger, ServiceFor(server, logger), new JsonHandling());
            List<IAsset> published = null;
            lam.LAMChanged += (s, e) => published = e.Assets;

            Assert.True(await lam.Init());

            Assert.Equal(30, published.Count);
            Assert.All(published, asset => Assert.Equal("SN-" + asset.Name.Substring("Drive".Length), asset.SerialNumber));
        }

        /// <summary>
        /// NORLEVIK certificates job: a certificate added through the provider is written into the
        /// server's trust list, which is read back in chunks together with the rejected list;
        /// deleting it by thumbprint removes it from the server again.
        /// </summary>
        [Fact]
        public async Task CertificateIsAddedToAndDeletedFromTheServerTrustList()
        {
            byte[] NewCertificate(string name)
            {
                using var key = RSA.Create(2048);
                var request = new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));
                return certificate.RawData;
            }

            using var server = new UaServerStandIn();
            server.AddCertificateManagement();
            server.RejectedCertificates.Add(NewCertificate("RejectedClient"));
            server.Start();
            byte[] trusted = NewCertificate("EngineeringTool");
            string thumbprint = Convert.ToHexString(SHA1.HashData(trusted));

            var logger = new Logger(new FileHandling());
            var norlevik = new NORLEVIKServiceProvider(logger, ServiceFor(server, logger));
            norlevik.NORLEVIKChanged += (s, e) => { };

            Assert.True(await norlevik.AddCertificate(new ByteString(trusted)));

            Assert.Single(server.TrustedCertificates);
            Assert.Equal(thumbprint, Assert.Single(norlevik.TrustCertificationCollection).Thumbprint);
            Assert.Equal("CN=RejectedClient", Assert.Single(norlevik.RejectedCertificationCollection).Subject);

            Assert.True(await norlevik.DeleteCertificate(thumbprint));

            Assert.Empty(server.TrustedCertificates);
            Assert.Empty(norlevik.TrustCertificationCollection);
        }
    }
}
