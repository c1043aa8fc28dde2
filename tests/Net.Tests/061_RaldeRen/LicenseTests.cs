using RaldeRen.License;
using RaldeRen.LicenseManagement;
using Xunit;

namespace Net.Tests.Licensing
{
    public class LicenseTests
    {
        // Without a licence manager on a local channel (no licence file, no dongle) a runtime
        // gets the demo limits that the reader itself sets up.
        [Fact]
        public async Task Runtime_without_license_manager_runs_in_demo_mode()
        {
            RemoteJsonReader reader = await RemoteJsonReader.CreateAsync(null, KnownProjectServer.RaldeRenCps_V704);

            Assert.Equal(ValidationResult.NoLicense, reader.Validation);
            Assert.True(reader.TryGetProjectServerValue(ps => ps.MaxClients.ModernUI, out int modernUi));
            Assert.Equal(1, modernUi);
            Assert.True(reader.TryGetProjectServerValue(ps => ps.MaxClients.WebUI, out int webUi));
            Assert.Equal(1, webUi);
            Assert.True(reader.TryGetProjectServerValue(ps => ps.OpcUaServer, out bool opcUa));
            Assert.True(opcUa);
        }

        // A licence file given on disk is read, its values are reported under their paths, and
        // an unverifiable signature keeps it from counting as valid.
        [Fact]
        public void Given_license_file_is_read_and_its_values_reported()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".license");
            File.WriteAllText(path, """
                {
                  "DeviceId": "DEVICE-1",
                  "Signature": "c2lnbmVk",
                  "LicenseType": "Professional",
                  "RaldeRenCPS": { "V7.4": { "MaxProjectServers": 3, "MaxClients": { "ModernUI": 5 } } }
                }
                """);
            try
            {
                LicenseFile licenseFile = LicenseFile.FromJson(File.ReadAllText(path));

                var values = licenseFile.GetLicenseValues().ToDictionary(v => v.Name!, v => v.License);
                Assert.Equal(3, values["RaldeRenCPS/V7.4/MaxProjectServers"]);
                Assert.Equal(5, values["RaldeRenCPS/V7.4/MaxClients/ModernUI"]);
                Assert.Equal("DEVICE-1", values["DeviceId"]);
                Assert.Equal(ValidationResult.Invalid, licenseFile.Validate());
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Versions the file does not name fall back to its "V7.x" entry; a file naming neither
        // gives no project server.
        [Fact]
        public void Project_server_lookup_falls_back_to_7x_entry()
        {
            var licenseFile = new LicenseFile();
            Assert.False(licenseFile.TryGetProjectServer("7.3".FromVersion(), out _));

            licenseFile.GetOrAdd(KnownProjectServer.RaldeRenCps_V7xx).MaxProjectServers = 2;
            Assert.True(licenseFile.TryGetProjectServer("7.3".FromVersion(), out RaldeRenCPS cps));
            Assert.Equal(2, cps.MaxProjectServers);
        }

        [Fact]
        public void Unsigned_license_file_reports_no_signature()
        {
            Assert.Equal(ValidationResult.NoSignature, new LicenseFile().Validate());
        }
    }
}
