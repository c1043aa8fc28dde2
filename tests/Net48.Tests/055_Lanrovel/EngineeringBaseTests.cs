namespace Net48.Tests.LanrovelEngineering
{
    using System;
    using System.IO;
    using System.Text;
    using Lanrovel.Engineering;
    using Lanrovel.Engineering.Adapter;
    using Lanrovel.Engineering.OEMManagement;
    using Lanrovel.Implementations.Licenses;
    using Lanrovel.Model.Licenses;
    using Lanrovel.Services.Licenses;
    using Xunit;

    public class EngineeringBaseTests
    {
        [Fact]
        public void ComponentTracesItsServiceCallsToTheStream()
        {
            var buffer = new MemoryStream();
            var adapter = new StreamTraceAdapter(new StreamWriter(buffer, new UTF8Encoding(false)));
            adapter.IsServiceTraceEnabled = true;
            var previous = SystemManager.TraceAdapter;
            try
            {
                SystemManager.TraceAdapter = adapter;
                SystemManager.Initialize(typeof(LicenseManager).Assembly);
                var licenseManager = new LicenseManager();

                licenseManager.GetLicenseNumberFormat("10010233");

                string trace = Encoding.UTF8.GetString(buffer.ToArray());
                Assert.Contains("GetLicenseNumberFormat", trace);
                Assert.Contains("10010233", trace);
                Assert.Contains("Reduced", trace);
            }
            finally
            {
                SystemManager.TraceAdapter = previous;
            }
        }

        [Fact]
        public void TracingFilterHandsOtherNamespacesASilentTracing()
        {
            var adapter = new DefaultTraceAdapter();
            adapter.AddNamespaceToFilter("Lanrovel.Implementations");

            Assert.Same(adapter, adapter.GetTracing(typeof(LicenseManager)));
            Assert.NotSame(adapter, adapter.GetTracing(typeof(EngineeringBaseTests)));
        }

        [Fact]
        public void WithoutBrandFileTheDefaultBrandApplies()
        {
            Assert.False(OEMSettings.Initialize());
            Assert.False(OEMSettings.HasOEMSettings);
            Assert.Equal("EASY Starter", OEMSettings.Title);
            Assert.Equal("Lanrovel", OEMSettings.CompanyNameKey);
            Assert.EndsWith("Lanrovel\\EASY Starter", OEMSettings.ApplicationDataPath);
            Assert.Equal("EASY Package Manager", OEMSettings.PackageManagerSettings.Title);
            Assert.False(OEMSettings.Functions.IsFunctionAdded(EngineeringFunctions.SafetyEditor));
        }
    }
}
