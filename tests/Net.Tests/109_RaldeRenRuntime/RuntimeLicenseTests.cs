using RaldeRen.IniFile;
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.Runtime.Internals.IniFile;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RuntimeLicense
{
    public class RuntimeLicenseTests
    {
        // The runtime without a licence manager on a local channel reads no licence: its licence
        // reader gives the demo limits, and the client-count value (as the connected-client
        // collection uses it) lets one full client in as demo and refuses the second.
        [Fact]
        public async Task Without_license_the_runtime_admits_one_demo_client()
        {
            var reader = await JsonIniFileReader.CreateAsync(null, KnownProjectServer.RaldeRen5);
            Assert.Equal(ValidationResult.NoLicense, reader.Validation);

            var maxClients = new LicenseClientCountValue(LicenseKey.MaxClients);
            maxClients.Init(reader, reader.LicenseType, reader.Validation.ToLicenseResult());

            Assert.Equal((RemStartServerSuccess.DemoMode, true), await maxClients.ValidateClientValueAsync(1));
            Assert.Equal(((RemStartServerSuccess)(-1), false), await maxClients.ValidateClientValueAsync(2));
        }
    }
}
