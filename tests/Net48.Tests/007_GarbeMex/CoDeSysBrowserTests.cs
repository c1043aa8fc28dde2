/*
 * Builds a temporary install folder and a project folder, Plant, and points RALDEREN_PATH at the
 * install. Plant holds a c430 device configuration and a Channel1 browser configuration naming
 * alias PLC1 and a symbol XML file. Each browse creates a Browser, initialises it with the Project
 * and Channel stubs, and browses from the root. The tests vary the licence file C143.0.0.lic, the
 * devices in the channel configuration and symbol files written on the spot. They check the
 * branches and items returned, with their data types, access rights, aliases and item IDs.
 */
using System;
using System.IO;
using System.Linq;
using MelveLor.Browser.Shared;
using MelveLor.CoDeSysOPCUA.Brw;
using MelveLor.Development;
using MelveLor.PDB;
using SybeRen.PDB;
using Xunit;
using AccessRights = MelveLor.Browser.Shared.AccessRights;

namespace Net48.Tests.CoDeSysBrowser
{
    /// <summary>
    /// The tag browser's part: the studio hands the CoDeSys browser the open project and the
    /// channel, and browses the root. The project folder holds the device configuration, the
    /// channel's browser configuration naming a symbol file, and (or not) the device's licence.
    /// </summary>
    public class CoDeSysBrowserTests : IDisposable
    {
        /// <summary>
        /// A GUID folder per test instance holds both the install layout and the project.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "codesys-brw-" + Guid.NewGuid().ToString("N"));

        public CoDeSysBrowserTests()
        {
            string project = Path.Combine(dir, "Plant");
            string drivers = Path.Combine(dir, "Install", "Drivers", "OPCUA");
            Directory.CreateDirectory(project);
            Directory.CreateDirectory(drivers);
            // The installed plug-in, whose file version the browser logs.
            File.Copy(typeof(Browser).Assembly.Location, Path.Combine(drivers, "RaldeRen.LanrovelOPCUA.Brw.dll"));
            // An environment variable is process-wide, and each test instance sets it to its own
            // install folder.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(dir, "Install"));

            // Three levels up from the test output, in the 007_GarbeMex folder. It is made
            // absolute when written into the configuration.
            string symbols = Path.Combine(Path.GetDirectoryName(typeof(CoDeSysBrowserTests).Assembly.Location), "..", "..", "..", "007_GarbeMex", "Plant.Symbols.xml");
            File.WriteAllText(Path.Combine(project, "Plant.Device.config"),
                "<DeviceConfig><Device><Name>c430</Name></Device></DeviceConfig>");
            // Alias, device type and namespace index feed the expected results. For bStart, the
            // item ID is "s=|var|CODESYS_Control.Application.GVL.bStart", the alias starts with
            // PLC1, and the access path is "4". Arrays and structures are split.
            File.WriteAllText(Path.Combine(project, "Channel1.BrowserConfig.xml"),
                "<Config><SplitArrays>true</SplitArrays><SplitStructs>true</SplitStructs>" +
                "<SyncBrowserWithProject>false</SyncBrowserWithProject><SyncProjectWithSymbolConfig>false</SyncProjectWithSymbolConfig>" +
                "<Messages>false</Messages><Device><Alias>PLC1</Alias><Filename>" + Path.GetFullPath(symbols) + "</Filename>" +
                "<NamespaceIndex>4</NamespaceIndex><DeviceType>CODESYS_Control</DeviceType></Device></Config>");
        }

        public void Dispose()
        {
            // A failed delete is ignored so cleanup cannot fail the test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// A new Browser is initialised on every call, so each browse reads the current files,
        /// licence included. Browse(null, false) returns the root branch.
        /// </summary>
        private IBranch BrowseRoot()
        {
            var browser = new Browser();
            browser.Initialize(new BrowserInitInfo(null, "", "", new ProjectInfo(new Project(Path.Combine(dir, "Plant"))), new Channel()));
            return browser.Browse(null, false);
        }

        [Fact]
        public void WithoutTheLicenceTheTreeIsEmptyAndWithItTheSymbolFileIsBrowsed()
        {
            // With no licence file, the root has neither branches nor items.
            IBranch unlicensed = BrowseRoot();
            Assert.Empty(unlicensed.Branches);
            Assert.Empty(unlicensed.Items);

            File.WriteAllText(Path.Combine(dir, "Plant", "C143.0.0.lic"),
                "<License><RaldeRen><Powertags>250</Powertags></RaldeRen></License>");
            IBranch root = BrowseRoot();

            IBranch plc = Assert.Single(root.Branches);
            Assert.Equal("PLC1", plc.Name);
            // The symbol file's GVL sits under an Application branch below the device alias.
            IBranch gvl = plc.Branches.Single(b => b.Name == "Application").Branches.Single(b => b.Name == "GVL");
            ItemInfo start = gvl.Items.Single(i => i.DisplayName == "bStart");
            // The expected tuple traces the configuration. The item ID is "s=|var|" plus the
            // device type plus the path, the alias is PLC1 plus the path, and the access path is
            // the namespace index 4.
            Assert.Equal((EvbevioDataTypes.BOOL, AccessRights.ReadWrite, "s=|var|CODESYS_Control.Application.GVL.bStart", "PLC1.Application.GVL.bStart", "4", "Starts the line"),
                (start.DataType, start.AccessRight, start.ItemID, start.Alias, start.AccessPath, start.Comment));
            ItemInfo count = gvl.Items.Single(i => i.DisplayName == "iCount");
            // iCount is readable only.
            Assert.Equal((EvbevioDataTypes.INT, AccessRights.Read), (count.DataType, count.AccessRight));
            Assert.Equal(EvbevioDataTypes.STRING, gvl.Items.Single(i => i.DisplayName == "sName").DataType);
            // The channel's configuration splits arrays and structures into their elements.
            Assert.Equal(new[] { "PLC1.Application.GVL.aiLevels[0]", "PLC1.Application.GVL.aiLevels[1]", "PLC1.Application.GVL.aiLevels[2]" },
                gvl.Items.Where(i => i.Alias.Contains("aiLevels")).Select(i => i.Alias));
            // The only sub-branch of GVL is the structure instance, whose members are its items in
            // the order shown.
            IBranch motor = Assert.Single(gvl.Branches);
            Assert.Equal(new[] { ("Running", EvbevioDataTypes.BOOL), ("Speed", EvbevioDataTypes.REAL) }, motor.Items.Select(i => (i.DisplayName, i.DataType)));

            // The licence is read at each initialisation: once it is gone, the tree is empty again.
            File.Delete(Path.Combine(dir, "Plant", "C143.0.0.lic"));
            // Deleting the licence and browsing again with a new Browser gives an empty tree once
            // more.
            Assert.Empty(BrowseRoot().Branches);
        }

        [Fact]
        public void EachDevicesItemIdNamesItsOwnDeviceType()
        {
            // The same shared symbol file as the constructor uses, made absolute for the
            // configuration.
            string symbols = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(CoDeSysBrowserTests).Assembly.Location), "..", "..", "..", "007_GarbeMex", "Plant.Symbols.xml"));
            // device("Mixer") builds a device element with alias Mixer and device type
            // CODESYS_Control_Mixer over the shared symbol file.
            Func<string, string> device = alias => "<Device><Alias>" + alias + "</Alias><Filename>" + symbols + "</Filename>" +
                "<NamespaceIndex>4</NamespaceIndex><DeviceType>CODESYS_Control_" + alias + "</DeviceType></Device>";
            File.WriteAllText(Path.Combine(dir, "Plant", "Channel1.BrowserConfig.xml"),
                "<Config><SplitArrays>true</SplitArrays><SplitStructs>true</SplitStructs><SyncBrowserWithProject>false</SyncBrowserWithProject>" +
                "<SyncProjectWithSymbolConfig>false</SyncProjectWithSymbolConfig><Messages>false</Messages>" + device("Mixer") + device("Oven") + "</Config>");
            File.WriteAllText(Path.Combine(dir, "Plant", "C143.0.0.lic"), "<License><RaldeRen><Powertags>250</Powertags></RaldeRen></License>");
            var browser = new Browser();
            browser.Initialize(new BrowserInitInfo(null, "", "", new ProjectInfo(new Project(Path.Combine(dir, "Plant"))), new Channel()));
            // One root branch per configured device, in configuration order.
            Assert.Equal(new[] { "Mixer", "Oven" }, browser.Browse(null, false).Branches.Select(b => b.Name));

            // A name the browsed tree does not hold names the device of its alias, too.
            Assert.Equal(new[] { "s=|var|CODESYS_Control_Mixer.Application.GVL.bStart", "s=|var|CODESYS_Control_Oven.Application.GVL.bStart", "s=|var|CODESYS_Control_Mixer.Application.GVL.bGone" },
                browser.GetItemIdRange(new[] { "Mixer.Application.GVL.bStart", "Oven.Application.GVL.bStart", "Mixer.Application.GVL.bGone" }));
        }

        /// <summary>
        /// The channel's device on a licensed symbol file of the given types and nodes, browsed at the root.
        /// </summary>
        private IBranch BrowseSymbols(string types, string nodes)
        {
            // Writes Own.Symbols.xml with T_BOOL plus the given types and nodes, and points the
            // configuration's Filename element at it with a regex replace. It then writes the
            // licence and browses.
            string symbols = Path.Combine(dir, "Plant", "Own.Symbols.xml"), config = Path.Combine(dir, "Plant", "Channel1.BrowserConfig.xml");
            File.WriteAllText(symbols, "<Symbolconfiguration xmlns=\"http://www.3s-software.com/schemas/Symbolconfiguration.xsd\"><TypeList>" +
                "<TypeSimple name=\"T_BOOL\" size=\"1\" swapsize=\"0\" typeclass=\"Bool\" iecname=\"BOOL\" />" + types + "</TypeList><NodeList>" + nodes + "</NodeList></Symbolconfiguration>");
            File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config), "<Filename>.*</Filename>", "<Filename>" + symbols + "</Filename>"));
            File.WriteAllText(Path.Combine(dir, "Plant", "C143.0.0.lic"), "<License><RaldeRen><Powertags>250</Powertags></RaldeRen></License>");
            return BrowseRoot();
        }

        [Fact]
        public void WithoutNamespaceLayerATimeSymbolIsSkippedAndTheStringArrayAfterItKeepsItsStringType()
        {
            // The nodes sit under an unnamed node, so no namespace layer appears and the aliases
            // are PLC1 plus the symbol name.
            IBranch plc = Assert.Single(BrowseSymbols(
                "<TypeSimple name=\"T_TIME\" size=\"4\" swapsize=\"4\" typeclass=\"Time\" iecname=\"TIME\" />" +
                "<TypeSimple name=\"T_STRING_80\" size=\"81\" swapsize=\"0\" typeclass=\"String\" iecname=\"STRING(80)\" />" +
                "<TypeArray name=\"T_ARRAY__0__1__OF_STRING_80\" size=\"162\" nativesize=\"162\" typeclass=\"Array\" iecname=\"ARRAY [0..1] OF STRING(80)\" basetype=\"T_STRING_80\">" +
                "<ArrayDim minrange=\"0\" maxrange=\"1\" /></TypeArray>",
                "<Node name=\"\"><Node name=\"tUptime\" type=\"T_TIME\" access=\"Read\" /><Node name=\"bStart\" type=\"T_BOOL\" access=\"ReadWrite\" />" +
                "<Node name=\"asNames\" type=\"T_ARRAY__0__1__OF_STRING_80\" access=\"Read\" /></Node>").Branches);
            // tUptime, the TIME symbol, is absent. Both split elements of asNames carry the String
            // type, and bStart has none. The expected order puts asNames before bStart, though the
            // file lists bStart first.
            Assert.Equal(new[] { ("PLC1.asNames[0]", "String"), ("PLC1.asNames[1]", "String"), ("PLC1.bStart", (string)null) },
                plc.Items.Select(i => (i.Alias, i.SpsDataType)));
        }

        [Fact]
        public void AnApplicationListedTwiceIsBrowsedOnceWithTheNamespacesOfBoth()
        {
            // gvl(name) builds a GVL node holding one BOOL symbol with that name.
            Func<string, string> gvl = name => "<Node name=\"GVL\"><Node name=\"" + name + "\" type=\"T_BOOL\" access=\"ReadWrite\" /></Node>";
            // Application appears twice: first with GVL/bStart, then with GVL/bStop and
            // PLC_PRG/bRun.
            IBranch plc = Assert.Single(BrowseSymbols("", "<Node name=\"Application\">" + gvl("bStart") + "</Node><Node name=\"Application\">" + gvl("bStop") +
                "<Node name=\"PLC_PRG\"><Node name=\"bRun\" type=\"T_BOOL\" access=\"ReadWrite\" /></Node></Node>").Branches);
            // The two Application entries become one branch, holding GVL with both symbols and
            // PLC_PRG.
            IBranch app = Assert.Single(plc.Branches);
            Assert.Equal(new[] { "GVL", "PLC_PRG" }, app.Branches.Select(b => b.Name));
            Assert.Equal(new[] { "bStart", "bStop" }, app.Branches[0].Items.Select(i => i.DisplayName));
        }

        /// <summary>
        /// Channel stub: its name Channel1 matches the Channel1.BrowserConfig.xml file written in
        /// the project folder.
        /// </summary>
        private class Channel : IChannelInfo
        {
            public string Name => "Channel1";
        }

        /// <summary>
        /// Project stub: only the path is passed in. Name, types, versions and LCID are fixed
        /// values.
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
