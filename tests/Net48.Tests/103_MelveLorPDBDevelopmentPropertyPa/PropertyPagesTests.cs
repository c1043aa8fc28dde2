using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using Xunit;
using EditControl = MelveLor.Development.EditControl.EditControl;

namespace Net48.Tests.PropertyPages
{
    /// <summary>
    /// The studio's property pages over a project's data pages: the studio creates the property
    /// object that the project database names for a node, shows its pages, the user changes a value
    /// and the page writes it back through the data page.
    /// </summary>
    public class PropertyPagesTests : IDisposable
    {
        private readonly StudioProject project = new StudioProject();

        public PropertyPagesTests()
        {
            DevelopmentProject.Current = new DevelopmentProject(project);
        }

        public void Dispose()
        {
            DevelopmentProject.Current = null;
        }

        private T Open<T>(SystemTypes systemType, string key, bool items, Func<IDataPage, DataRow, T> create) where T : DataRowObjectBase
        {
            IDataPage page = project.GetDataPage(systemType, key, EditorTableTypes.None, Guid.Empty);
            return create(page, items ? page.Items.Rows[0] : page.Parameter.Rows[0]);
        }

        [Fact]
        public void VariablePage_ShowsTheItemAndWritesARenameBack()
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.Channel, "Chan1", null);
            EditorTable items = project.SetTable(SystemTypes.DataAccess, NodeTypes.Channel, "Chan1", true,
                ("TpdbItems.Name", typeof(string), "Pump1"), ("Comment", typeof(string), "feed pump"), ("FieldSize", typeof(int), 4),
                ("Enabled", typeof(bool), true), ("AccessRights", typeof(int), 3), ("CalculatedDataType", typeof(int), 1),
                ("UnitClassIDDisplayDependent", typeof(int), 0), ("UnitClassIDItemDependent", typeof(int), 0));
            StudioProject.Enumeration(items, "AccessRights", (1, "Read"), (2, "Write"), (3, "ReadWrite"));
            StudioProject.Enumeration(items, "CalculatedDataType", (1, "BOOL"), (2, "INT"));
            StudioProject.Enumeration(items, "UnitClassIDDisplayDependent", (0, "-"));
            StudioProject.Enumeration(items, "UnitClassIDItemDependent", (0, "-"));
            StudioProject.Enumeration(items, "OPCUAAccessRights", (0, "None"), (1, "Read"));

            var item = Open(SystemTypes.DataAccess, "Chan1", true, (p, r) => new DataAccessItemRowObject(p, r));
            using (Form form = PropertyWindow.Show(item, out List<IPropertyDialog> pages))
            {
                EditControl name = PropertyWindow.Find<EditControl>(form, "txtName");
                Assert.Equal("Pump1", name.Value);
                name.Value = "Pump2";
                pages[0].SaveData();
            }

            var reopened = Open(SystemTypes.DataAccess, "Chan1", true, (p, r) => new DataAccessItemRowObject(p, r));
            Assert.Equal("Pump2", reopened.Name);
        }

        [Fact]
        public void AlarmClassPage_ShowsTheClassAndWritesACommentBack()
        {
            project.AddNode(SystemTypes.Alarm, NodeTypes.AlarmClassGroup, "Classes", null);
            EditorTable classes = project.SetTable(SystemTypes.Alarm, NodeTypes.AlarmClassGroup, "Classes", true,
                ("Name", typeof(string), "Critical"), ("Comment", typeof(string), "stop the line"), ("Text", typeof(string), "@Critical"),
                ("Acknowledge", typeof(int), 1));
            StudioProject.Enumeration(classes, "Acknowledge", (0, "None"), (1, "Single"));

            var alarmClass = Open(SystemTypes.Alarm, "Classes", true, (p, r) => new AlarmClassesDataRowObject(p, r));
            using (Form form = PropertyWindow.Show(alarmClass, out List<IPropertyDialog> pages))
            {
                Assert.Equal("Critical", PropertyWindow.Find<EditControl>(form, "txtName").Value);
                EditControl comment = PropertyWindow.Find<EditControl>(form, "txtComment");
                Assert.Equal("stop the line", comment.Value);
                comment.Value = "stop and report";
                pages[0].SaveData();
            }

            var reopened = Open(SystemTypes.Alarm, "Classes", true, (p, r) => new AlarmClassesDataRowObject(p, r));
            Assert.Equal("stop and report", reopened.Comment);
        }

        [Fact]
        public void OpcUaChannelPage_ShowsTheChannelAndWritesARenameBack()
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ConfigurationGroup, "Channels", null);
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", "Channels", "UA1");
            var configuration = new System.Xml.XmlDocument();
            configuration.LoadXml("<Configuration />");
            EditorTable channels = project.SetTable(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", false,
                ("Name", typeof(string), "UA1"), ("Description", typeof(string), "line controller"),
                ("OPCServerName", typeof(string), "opc.tcp://localhost:4840"), ("HierarchBrowseSeparator", typeof(string), "."),
                ("Enabled", typeof(bool), true), ("IsDefaultChannel", typeof(bool), false), ("WriteSingleFieldElements", typeof(bool), false),
                ("Configuration", typeof(System.Xml.XmlDocument), configuration));
            StudioProject.Enumeration(channels, "StructureAccess", (0, "Element"), (1, "Block"));
            StudioProject.Enumeration(channels, "MessageFilter", (0, "All"));
            StudioProject.Enumeration(channels, "SecurityAndEncryptionOptions", (0, "None"), (1, "Sign"), (2, "SignAndEncrypt"));

            var channel = Open(SystemTypes.DataAccess, "UA1", false, (p, r) => new OPCUAChannelNode(p, r));
            using (Form form = PropertyWindow.Show(channel, out List<IPropertyDialog> pages))
            {
                Assert.Equal("opc.tcp://localhost:4840", PropertyWindow.Find<EditControl>(form, "txtOPCServerName").Value);
                EditControl name = PropertyWindow.Find<EditControl>(form, "txtName");
                Assert.Equal("UA1", name.Value);
                name.Value = "Line2";
                pages[0].SaveData();
            }

            var reopened = Open(SystemTypes.DataAccess, "UA1", false, (p, r) => new OPCUAChannelNode(p, r));
            Assert.Equal("Line2", reopened.Name);
        }

        [Fact]
        public void ProjectConfigurationPages_ShowTheProjectAndWriteTheCustomerBack()
        {
            project.AddNode(SystemTypes.Project, NodeTypes.GlobalConfiguration, "GlobalConfiguration", null);
            EditorTable globals = project.SetTable(SystemTypes.Project, NodeTypes.GlobalConfiguration, "GlobalConfiguration", false,
                ("ProjectName", typeof(string), "Plant"), ("ProjectType", typeof(string), "Single"),
                ("DateCreated", typeof(string), "2024-05-01 08:00:00"), ("ProjectVersion", typeof(string), "1.0"),
                ("Customer", typeof(string), "Water works"), ("Developer", typeof(string), "Ann"), ("Comment", typeof(string), ""),
                ("LCID", typeof(int), 1033), ("DesignLCID", typeof(int), 1033), ("StartupLCID", typeof(int), 1033),
                ("DefaultLCID", typeof(int), 1033), ("HistoryLCID", typeof(int), 1033),
                ("TextFieldTypeIsMemo", typeof(bool), false), ("TextFieldMaxLength", typeof(int), 255));
            StudioProject.Enumeration(globals, "Languages", (1031, "German"), (1033, "English"));

            var configuration = Open(SystemTypes.Project, "GlobalConfiguration", false, (p, r) => new GlobalConfigurationNode(p, r));
            using (Form form = PropertyWindow.Show(configuration, out List<IPropertyDialog> pages))
            {
                Assert.Equal("Plant", PropertyWindow.Find<EditControl>(form, "txtProjectName").Value);
                EditControl customer = PropertyWindow.Find<EditControl>(form, "txtCustomer");
                Assert.Equal("Water works", customer.Value);
                customer.Value = "City water works";
                pages[1].SaveData();
            }

            var reopened = Open(SystemTypes.Project, "GlobalConfiguration", false, (p, r) => new GlobalConfigurationNode(p, r));
            Assert.Equal("City water works", reopened.Customer);
        }

        [Fact]
        public void VariablePage_FieldSizeBelowItsMinimumIsRefusedAndAValueInsideIsWritten()
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.Channel, "Chan1", null);
            EditorTable items = project.SetTable(SystemTypes.DataAccess, NodeTypes.Channel, "Chan1", true,
                ("TpdbItems.Name", typeof(string), "Pump1"), ("FieldSize", typeof(int), 0));
            foreach (string column in new[] { "AccessRights", "CalculatedDataType", "UnitClassIDDisplayDependent", "UnitClassIDItemDependent", "OPCUAAccessRights" })
            {
                StudioProject.Enumeration(items, column, (0, "-"));
            }

            var item = Open(SystemTypes.DataAccess, "Chan1", true, (p, r) => new DataAccessItemRowObject(p, r));
            using (Form form = PropertyWindow.Show(item, out List<IPropertyDialog> pages))
            {
                EditControl fieldSize = PropertyWindow.Find<EditControl>(form, "numFieldSize");
                int limits = 0;
                fieldSize.Limit += (sender, e) => limits++;

                // The page sets the field's minimum to 0: one step below it is refused.
                fieldSize.Decrement(1);
                Assert.Equal(1, limits);
                Assert.Equal(0, item.FieldSize);
                Assert.False(item.HasChanges);

                fieldSize.Increment(5);
                Assert.Equal(5, item.FieldSize);
                pages[0].SaveData();
            }

            var reopened = Open(SystemTypes.DataAccess, "Chan1", true, (p, r) => new DataAccessItemRowObject(p, r));
            Assert.Equal(5, reopened.FieldSize);
        }

        [Theory]
        [InlineData(300, 120, "500 PowerTags")]
        [InlineData(120, 40, "250 PowerTags")]
        public void LicencePage_ShowsTheTierOfTheLargerVariableCount(int externalVariables, int internalVariables, string tier)
        {
            project.AddNode(SystemTypes.Project, NodeTypes.LicenseInformation, "License", null);
            project.SetTable(SystemTypes.Project, NodeTypes.LicenseInformation, "License", false,
                ("CN", typeof(string), "Water works"), ("CK", typeof(string), ""));
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ConfigurationGroup, "Channels", null);
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", "Channels");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelDRV, "Drv1", "Channels");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelSubGroup, "Drv1.Group", "Drv1");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.DrInternalVariables, "InternalVars", "Channels");
            project.SetItems(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", "ua", externalVariables - 20);
            project.SetItems(SystemTypes.DataAccess, NodeTypes.ChannelSubGroup, "Drv1.Group", "drv", 20);
            project.SetItems(SystemTypes.DataAccess, NodeTypes.DrInternalVariables, "InternalVars", "int", internalVariables);

            var licence = Open(SystemTypes.Project, "License", false, (p, r) => new LicenseInformationNode(p, r));
            using (Form form = PropertyWindow.Show(licence, out List<IPropertyDialog> pages))
            {
                Label tierLabel = PropertyWindow.Find<Label>(form, "lblLicenseValue");
                Assert.Equal("?", tierLabel.Text);
                PropertyWindow.Find<Button>(form, "btnRefresh").PerformClick();

                Assert.Equal("2", PropertyWindow.Find<Label>(form, "lblChannelValue").Text);
                Assert.Equal(externalVariables.ToString(), PropertyWindow.Find<Label>(form, "lblPowertagsValue").Text);
                Assert.Equal(internalVariables.ToString(), PropertyWindow.Find<Label>(form, "lblInternalVarsValue").Text);
                Assert.Equal(tier, tierLabel.Text);
            }
        }

        [Fact]
        public void ServerComponentsPage_ListsTheDataLayersComponentsAndWritesACheckBack()
        {
            project.AddNode(SystemTypes.Project, NodeTypes.ServerComponentsConfiguration, "ServerComponentsConfiguration", null);
            EditorTable components = project.SetTable(SystemTypes.Project, NodeTypes.ServerComponentsConfiguration, "ServerComponentsConfiguration", false,
                ("Kernel", typeof(bool), true), ("Language", typeof(bool), true), ("Trend", typeof(bool), false), ("Recipe", typeof(bool), true),
                ("UserManager", typeof(bool), false), ("Logbook", typeof(bool), false), ("Supervision", typeof(bool), false),
                ("Alarm", typeof(bool), true), ("Redundancy", typeof(bool), false));
            // As the data layers hand it over: the flag as value, a ServerComponentsEntry as display value.
            ConfigurationEntry entry = components.Configuration.AddVisibleConfigurationEntry("ServerComponents", FieldType.Enumeration);
            entry.EnumerationValues.Add(1, new ServerComponentsEntry("Alarm", "Alarm server"));
            entry.EnumerationValues.Add(16, new ServerComponentsEntry("Recipe", "Recipe server"));
            entry.EnumerationValues.Add(64, new ServerComponentsEntry("Trend", "Trend server"));

            var node = Open(SystemTypes.Project, "ServerComponentsConfiguration", false, (p, r) => new ServerComponentsConfigurationNode(p, r));
            using (Form form = PropertyWindow.Show(node, out List<IPropertyDialog> pages))
            {
                ListView servers = PropertyWindow.Find<ListView>(form, "lvwServers");
                Assert.Equal(new[] { "Alarm", "Recipe", "Trend" }, servers.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("Trend server", servers.Items[2].SubItems[1].Text);
                Assert.Equal(new[] { true, true, false }, servers.Items.Cast<ListViewItem>().Select(i => i.Checked));

                servers.Focus();
                servers.Items[2].Checked = true;
                pages[0].SaveData();
            }

            var reopened = Open(SystemTypes.Project, "ServerComponentsConfiguration", false, (p, r) => new ServerComponentsConfigurationNode(p, r));
            Assert.Equal(ServerComponents.Language | ServerComponents.Kernel | ServerComponents.Alarm | ServerComponents.Recipe | ServerComponents.Trend,
                reopened.ActivatedServerComponents);
        }
    }
}
