/*
 * Tests WinForms property pages for alarm types and data access against an in-memory
 * StudioProject. The constructor sets that project as DevelopmentProject.Current and Dispose
 * clears it. Each test adds a node, gives it a table of column values, opens it as its node object
 * and binds a page to it. The alarm-type and unit tests then clear the page's DataSource and edit
 * a control found by name, asserting that the object keeps its value. The OPC UA tests check that
 * a null separator is shown as empty text, and that a driver description with a repeatable branch
 * yields one filled copy of its sub-branch per occurrence. DeviceDescription serves as the
 * description assembly that the studio settings point to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Services;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using Xunit;
using EditControl = MelveLor.Development.EditControl.EditControl;
using OpcUaChannelPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Common;
using OpcUaSpecificPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Specific;
using BitBlockAlarmTypeExtendedPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Extended;
using ValueAlarmTypeExtendedPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Extended;

namespace Net48.Tests.PropertyPages
{
    /// <summary>
    /// The alarm-type and data-access pages (the 105 variant's files) over an in-memory project: the
    /// studio hands a page another node's object or null, and the user then edits the page.
    /// </summary>
    public class AlarmDataAccessPagesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty project.
        /// </summary>
        private readonly StudioProject project = new StudioProject();

        public AlarmDataAccessPagesTests()
        {
            DevelopmentProject.Current = new DevelopmentProject(project);
        }

        public void Dispose()
        {
            DevelopmentProject.Current = null;
        }

        /// <summary>
        /// Sets up an alarm type whose name and four mode columns all start at 0, then opens it
        /// through create.
        /// </summary>
        private T OpenAlarmType<T>(NodeTypes nodeType, string key, Func<IDataPage, DataRow, T> create) where T : DataRowObjectBase
        {
            project.AddNode(SystemTypes.Alarm, nodeType, key, null);
            EditorTable table = project.SetTable(SystemTypes.Alarm, nodeType, key, false,
                ("Name", typeof(string), key), ("Param1Mode", typeof(int), 0), ("Param2Mode", typeof(int), 0),
                ("StateVarMode", typeof(int), 0), ("AckVarMode", typeof(int), 0));
            // Each of the four enumeration entries gets two choices, None at 0 and Variable at 1.
            // A mode combo box therefore holds two items, and index 1 stands for value 1.
            foreach (string entry in new[] { "P1Mode", "P2Mode", "ItmStMode", "ItmAckMode" })
            {
                StudioProject.Enumeration(table, entry, (0, "None"), (1, "Variable"));
            }
            return project.Open(SystemTypes.Alarm, key, false, create);
        }

        /// <summary>
        /// The page is placed on a shown form so that it is laid out and live, as it is in the
        /// studio, before its data source is cleared. Disposing the form at the end of the using
        /// block also disposes the page it holds.
        /// </summary>
        private static void ClearThenPickTheSecondParameter2Mode(Control page, Action<object> setDataSource)
        {
            using (Form form = new Form())
            {
                form.Controls.Add(page);
                form.Show();
                // The studio hands the page something that is not an alarm type: the page keeps
                // showing the old modes, and a pick there reaches no alarm type.
                setDataSource(null);
                // If the pick still reached the alarm type, index 1 would set Parameter2Mode to 1.
                // The tests assert that it stays at 0.
                PropertyWindow.Find<ComboBox>(form, "cboP2Mode").SelectedIndex = 1;
            }
        }

        [Fact]
        public void ValueAlarmTypeExtendedPage_APickAfterTheDataSourceIsClearedLeavesTheAlarmTypeAlone()
        {
            var alarmType = OpenAlarmType(NodeTypes.AlarmTypesValue, "Level", (p, r) => new ValueAlarmTypeNode(p, r));
            var page = new ValueAlarmTypeExtendedPage();
            page.DataSource = alarmType;

            ClearThenPickTheSecondParameter2Mode(page, value => page.DataSource = value);
            // The value 0 is the one the table started with.
            Assert.Equal(0, alarmType.Parameter2Mode);
        }

        [Fact]
        public void BitBlockAlarmTypeExtendedPage_APickAfterTheDataSourceIsClearedLeavesTheAlarmTypeAlone()
        {
            var alarmType = OpenAlarmType(NodeTypes.AlarmTypesBitBlock, "Bits", (p, r) => new BitBlockAlarmTypeNode(p, r));
            var page = new BitBlockAlarmTypeExtendedPage();
            page.DataSource = alarmType;

            ClearThenPickTheSecondParameter2Mode(page, value => page.DataSource = value);
            Assert.Equal(0, alarmType.Parameter2Mode);
        }

        [Fact]
        public void UnitPage_AnEditAfterTheDataSourceIsClearedLeavesTheUnitAlone()
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.UnitClasses, "Temperature", null);
            project.SetTable(SystemTypes.DataAccess, NodeTypes.UnitClasses, "Temperature", true,
                ("SwitchID", typeof(int), 1), ("DecPointDisp", typeof(int), 1), ("PhysicalUnitText", typeof(string), "degC"),
                ("x1", typeof(string), "0"), ("x2", typeof(string), "100"), ("y1", typeof(string), "0"), ("y2", typeof(string), "100"));
            // The unit starts with the physical unit text "degC", taken from the table.
            var unit = project.Open(SystemTypes.DataAccess, "Temperature", true, (p, r) => new DataAccessUnitVD(p, r));

            using (Form form = PropertyWindow.Show(unit, out List<IPropertyDialog> pages))
            {
                // Only the first page's data source is cleared, and that page holds the unit text
                // box.
                pages[0].DataSource = null;
                PropertyWindow.Find<EditControl>(form, "txtUnitText").Value = "K";
                Assert.Equal("degC", unit.PhysicalUnitText);
            }
        }

        [Fact]
        public void OpcUaChannelPage_ShowsAChannelThatHasNoSeparator()
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", null);
            // The separator column is null, and the page has to show that as empty text.
            project.SetTable(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", false,
                ("Configuration", typeof(XmlDocument), new XmlDocument()), ("Name", typeof(string), "UA1"),
                ("OpcServerName", typeof(string), "opc.tcp://localhost:4840"), ("Enabled", typeof(bool), true),
                ("IsDefaultChannel", typeof(bool), false), ("HierarchBrowseSeparator", typeof(string), null));
            var channel = project.Open(SystemTypes.DataAccess, "UA1", false, (p, r) => new OPCUAChannelNode(p, r));

            using (var page = new OpcUaChannelPage())
            {
                page.DataSource = channel;
                Assert.Equal("UA1", PropertyWindow.Find<EditControl>(page, "txtName").Value);
                // A null separator comes out as the empty string in the edit control.
                Assert.Equal("", PropertyWindow.Find<EditControl>(page, "txtSeparator").Value);
            }
        }

        [Fact]
        public void OpcUaSpecificPage_GivesEachOccurrenceOfARepeatedBranchItsOwnSubBranches()
        {
            // The studio's settings name the driver's description assembly (DeviceDescription below).
            string dir = Path.Combine(Path.GetTempPath(), "specific-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string settingsFile = Path.Combine(dir, "Settings.xml");
            // The settings file has a Devices, OPCUAChannel and DeviceName section chain. That
            // chain names this test assembly's location as the development file, which is where
            // DeviceDescription is defined.
            new XElement("Settings",
                new XElement("Section", new XAttribute("Name", "Devices"),
                    new XElement("Section", new XAttribute("Name", "OPCUAChannel"),
                        new XElement("Section", new XAttribute("Name", DeviceDescription.DeviceName),
                            new XElement("Value", new XAttribute("Name", "DevelopmentFile"), typeof(DeviceDescription).Assembly.Location))))).Save(settingsFile);
            // The settings are only constructed here, over the new file. Nothing else in the test
            // holds on to the instance.
            new Settings(settingsFile);
            try
            {
                project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", null);
                project.SetTable(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", false,
                    ("Configuration", typeof(XmlDocument), new XmlDocument()), ("Name", typeof(string), "UA1"),
                    ("OpcServerName", typeof(string), DeviceDescription.DeviceName), ("Type", typeof(ChannelTypes), ChannelTypes.OPCUAChannel),
                    ("Enabled", typeof(bool), true), ("IsDefaultChannel", typeof(bool), false), ("HierarchBrowseSeparator", typeof(string), "."));
                // The separator is "." here, unlike the null separator in the test above.
                var channel = project.Open(SystemTypes.DataAccess, "UA1", false, (p, r) => new OPCUAChannelNode(p, r));

                // The channel's first page sets up the driver configuration that the specific page fills.
                using (var common = new OpcUaChannelPage())
                using (var specific = new OpcUaSpecificPage())
                {
                    common.DataSource = channel;
                    specific.DataSource = channel;
                }

                // The description repeats "Connection" twice; each occurrence holds its own "Timing".
                XmlNodeList connections = channel.OpcConfiguration.SelectNodes("Configuration/Specific/Connection");
                // Two Connection elements match the description's MaxOccurs of 2.
                Assert.Equal(2, connections.Count);
                foreach (XmlNode connection in connections)
                {
                    // Each Timeout comes from the parameter's DefaultCfgValue of 500. If an
                    // occurrence has no Timing of its own, "?." yields null, so the assertion
                    // fails instead of throwing.
                    Assert.Equal("500", connection.SelectSingleNode("Timing/@Timeout")?.Value);
                }
            }
            finally
            {
                // The settings are rebuilt from a path that was never written, and then the temp
                // directory is deleted.
                new Settings(Path.Combine(dir, "none.xml"));
                Directory.Delete(dir, true);
            }
        }
    }

    /// <summary>
    /// The description assembly of an OPC UA driver as the studio loads it (the settings' DevelopmentFile):
    /// a specific section with a connection that can occur twice, each with its timing settings.
    /// </summary>
    public class DeviceDescription : IDeviceInformation
    {
        /// <summary>
        /// This name matches the description's Name attribute, the settings section name and the
        /// channel's server name.
        /// </summary>
        public const string DeviceName = "UA Driver";

        public string Version => "1.0";

        /// <summary>
        /// A new document is built on every get, so a caller that changes one doesn't change the
        /// next. Its branch nesting runs Specific, then Connection (which may occur twice), then
        /// Timing, which holds the Timeout parameter with its default of 500.
        /// </summary>
        public XmlDocument Description
        {
            get
            {
                var description = new XmlDocument();
                description.LoadXml(
                    "<CfgDescription Name='UA Driver' Version='1.0'><DeviceConfiguration>" +
                    "<Branch Section='specific' CfgXPath='Specific'><Name Lang='en-us'>Specific</Name>" +
                    "<Branch Section='connection' CfgXPath='Connection' MaxOccurs='2'><Name Lang='en-us'>Connection</Name>" +
                    "<Branch Section='timing' CfgXPath='Timing'><Name Lang='en-us'>Timing</Name>" +
                    "<Parameter Section='timing' CfgXPath='Timeout'><Name Lang='en-us'>Timeout</Name><DefaultCfgValue>500</DefaultCfgValue></Parameter>" +
                    "</Branch></Branch></Branch>" +
                    "<DeviceSpecificConfiguration /></DeviceConfiguration></CfgDescription>");
                return description;
            }
        }

        /// <summary>
        /// The remaining members return fixed values: no references, dialogs or HTML files, no
        /// browser, and every device identifier is allowed.
        /// </summary>
        public ChannelTypes Type => ChannelTypes.OPCUAChannel;
        public string GetDeviceName(MelveLor.FrameworkTypes frameworkType) => DeviceName;
        public ReferenceInfo[] GetReferencesInfo(MelveLor.FrameworkTypes frameworkType) => new ReferenceInfo[0];
        public string Browser => null;
        public IPropertyDialog[] DialogTypes => new IPropertyDialog[0];
        public string[] HtmlFiles => new string[0];
        public bool IsAllowedDevice(string sDeviceIdentifier) => true;
        public bool Virtual => false;
    }
}
