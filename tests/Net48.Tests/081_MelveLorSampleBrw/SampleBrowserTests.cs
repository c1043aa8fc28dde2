/*
 * Drives the sample tag browser against a temporary project folder and checks the branches, items,
 * structure and item-id lookups it produces from the device folder. A static constructor hooks
 * assembly resolution once, so PresentationFramework can be loaded from a build folder near the
 * repository when normal probing fails. Each test instance creates its own project directory, and
 * Dispose deletes it. The second test never calls Initialize and expects an empty root.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using MelveLor.Browser.Shared;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.Sample.Brw;
using SybeRen.PDB;
using Xunit;
using AccessRights = MelveLor.Browser.Shared.AccessRights;

namespace Net48.Tests.SampleBrowser
{
    /// <summary>
    /// The tag browser's part: the studio creates the sample browser, hands it the project and the
    /// device folder holding Sample.Brw.Config.xaml (the shipped one, copied beside the tests) and
    /// browses. Under Mono, which has no WPF, the host supplies the XAML reader stand-in.
    /// </summary>
    public class SampleBrowserTests : IDisposable
    {
        private static readonly string bin = Path.GetDirectoryName(typeof(SampleBrowserTests).Assembly.Location);
        private readonly string project = Path.Combine(Path.GetTempPath(), "sample-brw-" + Guid.NewGuid().ToString("N"));

        static SampleBrowserTests()
        {
            // The path climbs five folders up from the test output folder to reach the stubs build
            // output. If that file is absent, the handler returns null and the normal load failure
            // stands.
            string standIn = Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "..", "stubs", "PresentationFramework", "bin", "Debug", "net48", "PresentationFramework.dll"));
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                new AssemblyName(e.Name).Name == "PresentationFramework" && File.Exists(standIn) ? Assembly.LoadFrom(standIn) : null;
        }

        public SampleBrowserTests()
        {
            Directory.CreateDirectory(project);
        }

        public void Dispose()
        {
            // An IOException during the recursive delete is swallowed so that cleanup never fails
            // a test.
            try { Directory.Delete(project, true); } catch (IOException) { }
        }

        [Fact]
        public void BrowsesBranchesItemsAndStructureOfTheSampleAddressSpace()
        {
            var browser = new Browser();
            // The test output folder is passed where the device folder goes, with SampleDevice as
            // the device name.
            browser.Initialize(new BrowserInitInfo(null, "", "", new ProjectInfo(new Project(project)), new Channel(), bin, "SampleDevice"));

            IBranch root = browser.Browse(null, false);
            Assert.Equal(new[] { "Heartbeat" }, root.Items.Select(i => i.DisplayName));
            // Heartbeat is expected to be an unsigned 16-bit item with read-only access.
            Assert.Equal((EvbevioDataTypes.VT_UI2, AccessRights.Read), (root.Items[0].DataType, root.Items[0].AccessRight));
            // Assert.Single fails unless the root has exactly one branch; that branch is then
            // checked for its items and its one sub-branch.
            IBranch line1 = Assert.Single(root.Branches);
            Assert.Equal(new[] { "Line1.Speed", "Line1.Motor" }, line1.Items.Select(i => i.Alias));
            Assert.Equal("ST_Motor", line1.Items[1].StructureName);
            Assert.Equal("Valves", Assert.Single(line1.Branches).Name);

            StructureInfo motor = browser.GetStructure("ST_Motor");
            Assert.Equal(new[] { ("Running", EvbevioDataTypes.VT_BOOL, 0), ("SetSpeed", EvbevioDataTypes.VT_R4, 1) }, motor.Members.Select(m => (m.Alias, m.DataType, m.Offset)));

            // The ids come back in input order, one per alias. An alias the address space does not
            // contain yields an empty string rather than an exception.
            Assert.Equal(new[] { "ns=2;s=Heartbeat", "ns=2;s=Line1.Valves.V1Open", "" },
                browser.GetItemIdRange(new[] { "Heartbeat", "Line1.Valves.V1Open", "Line1.Unknown" }));
        }

        [Fact]
        public void WithNoAddressSpaceLoadedTheRootIsEmpty()
        {
            // The state a device folder without Sample.Brw.Config.xaml leaves (Initialize only logs that).
            IBranch root = new Browser().Browse(null, false);
            Assert.Empty(root.Branches);
            Assert.Empty(root.Items);
        }

        private class Channel : IChannelInfo
        {
            public string Name => "Channel1";
        }

        /// <summary>
        /// The project description is fixed; only ProjectPath varies, and it points at the per-test
        /// temporary folder.
        /// </summary>
        private class Project : IProjectInfo
        {
            public Project(string path) { ProjectPath = path; }
            public string ProjectName => "Plant";
            public string ProjectPath { get; }
            public ProjectTypes ProjectType => ProjectTypes.Single;
            public ProductTypes ProductType => ProductTypes.RaldeRen;
            public FrameworkTypes FrameworkType => default(FrameworkTypes);
            public DatabaseTypes DatabaseType => default(DatabaseTypes);
            public string Version => "7.3";
            public string DBVersion => "7.3.0.0";
            public int LCID => 1033;
            public UITypes UIType => UITypes.None;
            public PlugInSupportOptions PlugInSupportOption => PlugInSupportOptions.Disabled;
        }
    }
}
