/*
 * Checks three supporting pieces of the engineering base: service-call tracing through
 * SystemManager's static trace adapter, namespace filtering in DefaultTraceAdapter, and the brand
 * settings that OEMSettings.Initialize loads from a zipped brand.cfg beside its assembly. Tests
 * that change process-wide state put it back in finally blocks. The previous trace adapter is
 * restored. The brand file and the add-on registry key are removed and OEMSettings is initialized
 * again, so later tests see the default brand.
 */
namespace Net48.Tests.LanrovelEngineering
{
    using System;
    using System.IO;
    using System.Text;
    using Lanrovel.Engineering;
    using Lanrovel.Engineering.Adapter;
    using Lanrovel.Engineering.AddOns;
    using Lanrovel.Engineering.OEMManagement;
    using Lanrovel.Implementations.Licenses;
    using Lanrovel.Model.Licenses;
    using Lanrovel.Services.Licenses;
    using Microsoft.Win32;
    using Xceed.FileSystem;
    using Xceed.Zip;
    using Xunit;

    public class EngineeringBaseTests
    {
        [Fact]
        public void ComponentTracesItsServiceCallsToTheStream()
        {
            // UTF8Encoding(false) writes no byte-order mark, so decoding the buffer yields only
            // the traced text.
            var buffer = new MemoryStream();
            var adapter = new StreamTraceAdapter(new StreamWriter(buffer, new UTF8Encoding(false)));
            adapter.IsServiceTraceEnabled = true;
            // TraceAdapter is static and shared across the process, so the current adapter is
            // saved for the finally block to restore.
            var previous = SystemManager.TraceAdapter;
            try
            {
                SystemManager.TraceAdapter = adapter;
                SystemManager.Initialize(typeof(LicenseManager).Assembly);
                var licenseManager = new LicenseManager();

                licenseManager.GetLicenseNumberFormat("10010233");

                // The buffer holds only what the StreamWriter has passed on, so by now the adapter
                // must have flushed the method name, the argument 10010233 and the value Reduced.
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
            // The filter matches by namespace prefix. LicenseManager, which lives under
            // Lanrovel.Implementations.Licenses, gets the adapter itself, while this test class
            // gets a different tracing object.
            adapter.AddNamespaceToFilter("Lanrovel.Implementations");

            Assert.Same(adapter, adapter.GetTracing(typeof(LicenseManager)));
            Assert.NotSame(adapter, adapter.GetTracing(typeof(EngineeringBaseTests)));
        }

        [Fact]
        public void WithoutBrandFileTheDefaultBrandApplies()
        {
            // With no brand.cfg present, Initialize returns false and every default applies,
            // including an application-data path ending in the company and product folders and no
            // SafetyEditor function.
            Assert.False(OEMSettings.Initialize());
            Assert.False(OEMSettings.HasOEMSettings);
            Assert.Equal("EASY Starter", OEMSettings.Title);
            Assert.Equal("Lanrovel", OEMSettings.CompanyNameKey);
            Assert.EndsWith("Lanrovel\\EASY Starter", OEMSettings.ApplicationDataPath);
            Assert.Equal("EASY Package Manager", OEMSettings.PackageManagerSettings.Title);
            Assert.False(OEMSettings.Functions.IsFunctionAdded(EngineeringFunctions.SafetyEditor));
        }

        [Fact]
        public void InstalledAddOnBringsTheFunctionsOfItsCustomer()
        {
            var id = Guid.NewGuid();
            // The registry key name is the Guid in braces ("B" format), and the same id is written
            // into the brand file's Customer element.
            string addOnKey = @"Software\Lanrovel\Customers\" + id.ToString("B");
            // CodeBase is a URI, so it goes through Uri.LocalPath to become a file path; brand.cfg
            // is placed in the folder of the assembly holding OEMSettings.
            string brandFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(OEMSettings).Assembly.CodeBase).LocalPath), "brand.cfg");
            // brand.cfg is a zip archive whose OEMSettings.xml entry lists one customer, keyed by
            // the id, that adds the SafetyEditor function.
            using (var writer = new StreamWriter(new ZipArchive(new DiskFile(brandFile)).GetFile("OEMSettings.xml").OpenWrite(true)))
            {
                writer.Write("<OEMSettings><Customers><Customer Id=\"" + id + "\" Name=\"Customer\"><Functions><Add>"
                    + "<Function Name=\"SafetyEditor\" /></Add></Functions></Customer></Customers></OEMSettings>");
            }

            try
            {
                // The brand file alone makes Initialize return true, but the customer's function
                // stays off while no add-on with that id is installed.
                Assert.True(OEMSettings.Initialize());
                Assert.False(OEMSettings.Functions.IsFunctionAdded(EngineeringFunctions.SafetyEditor));

                // A key under HKEY_LOCAL_MACHINE with a Version value makes AddOnManager report
                // the add-on as installed, and only a fresh Initialize afterwards picks up
                // SafetyEditor.
                using (var key = Registry.LocalMachine.CreateSubKey(addOnKey))
                {
                    key.SetValue("Version", "1.0");
                }

                Assert.True(OEMSettings.Initialize());
                Assert.True(AddOnManager.IsInstalled(id));
                Assert.True(OEMSettings.Functions.IsFunctionAdded(EngineeringFunctions.SafetyEditor));
            }
            finally
            {
                // Removing the key and the file and then initializing again puts the static
                // OEMSettings back to the defaults for later tests.
                Registry.LocalMachine.DeleteSubKeyTree(addOnKey, false);
                File.Delete(brandFile);
                OEMSettings.Initialize();
            }
        }
    }
}
