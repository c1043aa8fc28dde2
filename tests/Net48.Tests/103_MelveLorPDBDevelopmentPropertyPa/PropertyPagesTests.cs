/*
 * Drives the studio's property pages against an in-memory StudioProject, checking what the pages
 * do on their own. Each test adds nodes and tables to the project and opens a row object over one
 * node. It binds that object to the property window or to a single page, then works the page's
 * controls. The constructor makes a DevelopmentProject over the test's project the static
 * DevelopmentProject.Current, and Dispose clears it; xUnit builds a new instance for every test,
 * so each test gets a fresh project. Assertions read the row object's values and HasChanges, and
 * the project's SetDataPageCount tells whether a data page was written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using Xunit;
using EditControl = MelveLor.Development.EditControl.EditControl;
using LoggingFileFormatPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations.Extended;
using PlugInSystemPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.PlugInSystemConfiguration;
using ItemLimitsPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items.Limits;
using MemberLimitsPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems.Limits;

namespace Net48.Tests.PropertyPages
{
    /// <summary>
    /// The studio's property pages over an in-memory project's data pages, for what the pages do
    /// themselves without writing back: the limits of an edit field and the licence page's counts.
    /// A change written back goes through the provider of a real project (StudioHostTests), where
    /// the licence stand-in refuses it.
    /// </summary>
    public class PropertyPagesTests : IDisposable
    {
        /// <summary>
        /// The in-memory project that every helper writes nodes and tables into. There is one per
        /// test instance.
        /// </summary>
        private readonly StudioProject project = new StudioProject();

        public PropertyPagesTests()
        {
            // Pages reach the project through this static, so it is set before any page or row
            // object is built.
            DevelopmentProject.Current = new DevelopmentProject(project);
        }

        public void Dispose()
        {
            // Cleared so that no later test finds this instance's project as the current one.
            DevelopmentProject.Current = null;
        }

        /// <summary>
        /// Adds channel Chan1 with one variable row, Pump1 with FieldSize 0, plus the given extra
        /// columns, and opens it as a DataAccessItemRowObject. Each test calls it at most once, and
        /// it always adds a node named Chan1.
        /// </summary>
        private DataAccessItemRowObject OpenVariable(params (string Name, Type Type, object Value)[] columns)
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.Channel, "Chan1", null);
            // The extra columns go after Name and FieldSize, so a test can add SimulationFunction
            // or the limit values.
            EditorTable items = project.SetTable(SystemTypes.DataAccess, NodeTypes.Channel, "Chan1", true,
                new[] { ("TpdbItems.Name", typeof(string), (object)"Pump1"), ("FieldSize", typeof(int), (object)0) }.Concat(columns).ToArray());
            // Each listed column gets an enumeration with the single entry (0, "-") before the row
            // object is opened.
            foreach (string column in new[] { "AccessRights", "CalculatedDataType", "UnitClassIDDisplayDependent", "UnitClassIDItemDependent", "OPCUAAccessRights" })
            {
                StudioProject.Enumeration(items, column, (0, "-"));
            }
            // SimulationFunction has two entries, so index 1 in the simulation combo box stands
            // for the key 3, "Sine".
            StudioProject.Enumeration(items, "SimulationFunction", (0, "-"), (3, "Sine"));

            // The factory delegate receives the project and the table row and wraps them in the
            // row object.
            return project.Open(SystemTypes.DataAccess, "Chan1", true, (p, r) => new DataAccessItemRowObject(p, r));
        }

        [Fact]
        public void VariablePage_FieldSizeBelowItsMinimumIsRefusedAndAValueInsideIsTaken()
        {
            var item = OpenVariable();
            // Builds a form holding the item's pages and hands the pages out in pages; disposing
            // the form closes it.
            using (Form form = PropertyWindow.Show(item, out List<IPropertyDialog> pages))
            {
                EditControl fieldSize = PropertyWindow.Find<EditControl>(form, "numFieldSize");
                int limits = 0;
                // Counts the Limit events the control raises when a step would leave its allowed
                // range.
                fieldSize.Limit += (sender, e) => limits++;

                // The page sets the field's minimum to 0: one step below it is refused.
                fieldSize.Decrement(1);
                // Stepping down once from 0 raised exactly one Limit event, left FieldSize at 0
                // and marked nothing as changed.
                Assert.Equal(1, limits);
                Assert.Equal(0, item.FieldSize);
                Assert.False(item.HasChanges);

                // 0 + 5 = 5 lies inside the range, so it reaches the row object.
                fieldSize.Increment(5);
                Assert.Equal(5, item.FieldSize);
            }
            // A count of 0 shows that the edit changed only the row object and no data page was
            // written back to the project.
            Assert.Equal(0, project.SetDataPageCount);
        }

        [Fact]
        public void VariablePage_AnEditAfterTheDataSourceIsClearedLeavesTheVariableAlone()
        {
            var item = OpenVariable();
            using (Form form = PropertyWindow.Show(item, out List<IPropertyDialog> pages))
            {
                // The studio hands the page something that is not a variable: the page keeps
                // showing the old values, and an edit there reaches no variable.
                pages[0].DataSource = null;
                // With DataSource null the control still steps, but the item that was bound before
                // keeps FieldSize 0.
                PropertyWindow.Find<EditControl>(form, "numFieldSize").Increment(5);
                Assert.Equal(0, item.FieldSize);
            }
        }

        [Fact]
        public void SimulationPage_TheChosenFunctionIsWrittenToTheVariable()
        {
            var item = OpenVariable(("SimulationFunction", typeof(string), "0"));
            // The page is used on its own without a form; SaveData is the step that moves the
            // selection into the row.
            using (var page = new MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items.Simulation())
            {
                page.DataSource = item;
                PropertyWindow.Find<ComboBox>(page, "cboSimulationFunction").SelectedIndex = 1;
                page.SaveData();
            }
            // The row stores the enumeration key as a string, "3" for "Sine", not the selected
            // index 1.
            Assert.Equal("3", item.DataRow["SimulationFunction"]);
        }

        [Fact]
        public void LimitsPages_AWinFormsProjectShowsTheStoredDefaults()
        {
            // A WinForms project has no dynamic limits, but the fixed defaults are still the node's own.
            project.UIType = UITypes.WinForms;
            // The variable's limits are 80 and -5 and the member's are 90 and -10, so each page's
            // fields can be told apart.
            var item = OpenVariable(("MaxVal", typeof(double), 80.0), ("MinVal", typeof(double), -5.0));
            project.AddNode(SystemTypes.DataAccess, NodeTypes.DAStructure, "Motor", null);
            project.SetTable(SystemTypes.DataAccess, NodeTypes.DAStructure, "Motor", true,
                ("Name", typeof(string), "Speed"), ("MaxVal", typeof(double), 90.0), ("MinVal", typeof(double), -10.0));
            // Opens the row object for the member Speed of structure Motor.
            var member = project.Open(SystemTypes.DataAccess, "Motor", true, (p, r) => new DataAccessStrucMembersRowObject(p, r));

            using (var itemLimits = new ItemLimitsPage())
            using (var memberLimits = new MemberLimitsPage())
            {
                itemLimits.DataSource = item;
                memberLimits.DataSource = member;
                // Each page shows its own node's stored MaxVal in txtMaximum and MinVal in
                // txtMinimal.
                Assert.Equal(80.0, Convert.ToDouble(PropertyWindow.Find<EditControl>(itemLimits, "txtMaximum").Value));
                Assert.Equal(-5.0, Convert.ToDouble(PropertyWindow.Find<EditControl>(itemLimits, "txtMinimal").Value));
                Assert.Equal(90.0, Convert.ToDouble(PropertyWindow.Find<EditControl>(memberLimits, "txtMaximum").Value));
                Assert.Equal(-10.0, Convert.ToDouble(PropertyWindow.Find<EditControl>(memberLimits, "txtMinimal").Value));
            }
        }

        [Fact]
        public void DataTracePage_AnEditAfterAnEntryOfTheWrongFormGoesToItsOwnEntry()
        {
            // Entries 0 and 2 have three ';'-separated fields; entry 1 has only an address, which
            // is the entry of the wrong form.
            var traces = new ConfigEntryDictionary();
            traces["DataTracing0"] = "DB1;0;4";
            traces["DataTracing1"] = "DB5";
            traces["DataTracing2"] = "DB2;8;2";
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelDRV, "Drv1", null);
            project.SetTable(SystemTypes.DataAccess, NodeTypes.ChannelDRV, "Drv1", false,
                ("Configuration", typeof(ConfigEntryDictionary), traces), ("Name", typeof(string), "Drv1"), ("Enabled", typeof(bool), true));
            var channel = project.Open(SystemTypes.DataAccess, "Drv1", false, (p, r) => new DRVChannelNode(p, r));

            using (Form form = new Form())
            {
                // The channel's first page sets up the driver configuration the trace page writes.
                var common = new MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.Common();
                var page = new MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCDriver.DataTrace();
                form.Controls.Add(common);
                form.Controls.Add(page);
                common.DataSource = channel;
                page.DataSource = channel;
                form.Show();

                // The user changes the address of the last entry.
                DataGridView view = PropertyWindow.Find<C1.Win.C1FlexGrid.C1FlexGrid>(form, "grdTracesData").Controls.OfType<DataGridView>().Single();
                // Column 1 of the last row is edited; the asserts below show that this row belongs
                // to DataTracing2.
                view.CurrentCell = view.Rows[view.RowCount - 1].Cells[1];
                view.BeginEdit(true);
                view.EditingControl.Text = "DB9";
                view.EndEdit();
            }
            // The short entry DataTracing1 keeps "DB5". The edit replaces only the first field of
            // DataTracing2 and keeps its fields 8 and 2.
            Assert.Equal("DB5", channel.DriverConfiguration["DataTracing1"]);
            Assert.Equal("DB9;8;2", channel.DriverConfiguration["DataTracing2"]);
        }

        [Fact]
        public void LoggingFileFormatPage_BackToSqlServerKeepsTheWindowsLoginCredentialsDisabled()
        {
            project.AddNode(SystemTypes.Logging, NodeTypes.LoggingConfiguration, "Logging", null);
            // DataSystem 1 is "SQL Server" by the enumeration below, and the user name and
            // password are empty.
            EditorTable table = project.SetTable(SystemTypes.Logging, NodeTypes.LoggingConfiguration, "Logging", false,
                ("DataSystem", typeof(int), 1), ("DataServer", typeof(string), "sql1"), ("DataServerUsername", typeof(string), ""),
                ("DataServerPassword", typeof(string), ""), ("ConnectionTimeout", typeof(int), 30000), ("UseMachineName", typeof(bool), false));
            StudioProject.Enumeration(table, "DataSystem", (0, "Access"), (1, "SQL Server"));

            var config = project.Open(SystemTypes.Logging, "Logging", false, (p, r) => new LoggingSystemConfigurationNode(p, r));
            using (Form form = new Form())
            {
                var page = new LoggingFileFormatPage();
                form.Controls.Add(page);
                page.DataSource = config;
                form.Show();
                EditControl userName = PropertyWindow.Find<EditControl>(form, "txtSQLUserName");
                // With an empty user name the credential fields start out disabled.
                Assert.False(userName.Enabled);

                // An empty user name means Windows login; leaving SQL Server and coming back keeps it.
                ComboBox fileFormat = PropertyWindow.Find<ComboBox>(form, "cboFileFormat");
                // Index 0 selects "Access" and index 1 goes back to "SQL Server".
                fileFormat.SelectedIndex = 0;
                fileFormat.SelectedIndex = 1;
                Assert.False(userName.Enabled);
                Assert.False(PropertyWindow.Find<EditControl>(form, "txtSQLPassword").Enabled);
            }
        }

        [Fact]
        public void PlugInSystemPage_NoLongerBoundToANode_IgnoresAToggle()
        {
            project.AddNode(SystemTypes.Project, NodeTypes.PlugInSystemConfiguration, "PlugIns", null);
            // Builds eight bool columns, from ManageAlarmConfiguration to
            // ManageProjectConfiguration, all set to false.
            project.SetTable(SystemTypes.Project, NodeTypes.PlugInSystemConfiguration, "PlugIns", false,
                new[] { "Alarm", "Logging", "Recipe", "Trend", "User", "Variable", "Language", "Project" }
                    .Select(s => ("Manage" + s + "Configuration", typeof(bool), (object)false)).ToArray());

            var plugIns = project.Open(SystemTypes.Project, "PlugIns", false, (p, r) => new PlugInSystemConfigurationNode(p, r));
            using (Form form = new Form())
            {
                var page = new PlugInSystemPage();
                form.Controls.Add(page);
                page.DataSource = plugIns;
                form.Show();
                // The page is unbound after it has been shown, so its controls stay in place with
                // no node behind them.
                page.DataSource = null;

                PropertyWindow.Find<CheckBox>(form, "chkManageAlarmConfiguration").Checked = true;
                // The toggle reaches no node, so the node's flag stays false.
                Assert.False(plugIns.ManageAlarmConfiguration);
            }
        }

        [Fact]
        public void OpcUaAuthenticationPage_KeepsAStoredUserNameThatHasNoPassword()
        {
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", null);
            // The user name is stored while Password and PasswordCrypt are null; Configuration is
            // an empty XmlDocument.
            project.SetTable(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", false,
                ("Configuration", typeof(XmlDocument), new XmlDocument()), ("UserName", typeof(string), "operator"),
                ("Password", typeof(string), null), ("PasswordCrypt", typeof(string), null));

            var channel = project.Open(SystemTypes.DataAccess, "UA1", false, (p, r) => new OPCUAChannelNode(p, r));
            using (var page = new MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel.Authentication())
            {
                page.DataSource = channel;
                // A stored user name alone is enough to show authentication as turned on.
                Assert.True(PropertyWindow.Find<CheckBox>(page, "chkUseAuthentication").Checked);
            }
            Assert.Equal("operator", channel.UserName);
            // Loading the page neither clears the user name nor marks the channel as changed.
            Assert.False(channel.HasChanges);
        }

        [Fact]
        public void LoggingConfigurationPage_LoadsAFileChangeTimeoutOfAYearOrMore()
        {
            project.AddNode(SystemTypes.Logging, NodeTypes.LoggingSystemConfiguration, "LoggingConfiguration", null);
            // FileChangeTimeout is 400 days, which is more than a year.
            EditorTable table = project.SetTable(SystemTypes.Logging, NodeTypes.LoggingSystemConfiguration, "LoggingConfiguration", false,
                ("FileName", typeof(string), ""), ("ParamNames", typeof(string), ""), ("FilePath", typeof(string), "logs"),
                ("PageEvent", typeof(int), 0), ("Trigger", typeof(string), ""), ("MaxFiles", typeof(int), 10),
                ("MaxSizeKb", typeof(int), 1024), ("FlushTime", typeof(double), 5.0), ("MaximumCachedEntriesCount", typeof(int), 100),
                ("MaximumEntriesPerFile", typeof(double), 1000.0), ("FileChangeTimeout", typeof(TimeSpan), TimeSpan.FromDays(400)));
            StudioProject.Enumeration(table, "PageEvent", (0, "-"));

            var config = project.Open(SystemTypes.Logging, "LoggingConfiguration", false, (p, r) => new LoggingSystemConfigurationNode(p, r));
            using (var page = new MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations.Common())
            {
                page.DataSource = config;
                // The day field shows 364, while the stored timeout checked below stays at 400
                // days; loading the page writes nothing back.
                Assert.Equal(364, PropertyWindow.Find<NumericUpDown>(page, "numDay").Value);
            }
            Assert.Equal(TimeSpan.FromDays(400), config.HistoricalFileStorageHelper.FileChangeTimeout);
        }

        [Theory]
        [InlineData(300, 120, "500 PowerTags")]
        [InlineData(120, 40, "250 PowerTags")]
        public void LicencePage_ShowsTheTierOfTheLargerVariableCount(int externalVariables, int internalVariables, string tier)
        {
            // A licence node with a customer name and an empty key.
            project.AddNode(SystemTypes.Project, NodeTypes.LicenseInformation, "License", null);
            project.SetTable(SystemTypes.Project, NodeTypes.LicenseInformation, "License", false,
                ("CN", typeof(string), "Water works"), ("CK", typeof(string), ""));
            // Two channels sit under Channels, UA1 and Drv1, beside the internal variables node;
            // the channel label is expected to show 2.
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ConfigurationGroup, "Channels", null);
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", "Channels");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelDRV, "Drv1", "Channels");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelSubGroup, "Drv1.Group", "Drv1");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.DrInternalVariables, "InternalVars", "Channels");
            // The external count is split between nodes: with 300, UA1 holds 280 items and Drv1's
            // subgroup holds 20. The page must count through the subgroup to show 300.
            project.SetItems(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", "ua", externalVariables - 20);
            project.SetItems(SystemTypes.DataAccess, NodeTypes.ChannelSubGroup, "Drv1.Group", "drv", 20);
            project.SetItems(SystemTypes.DataAccess, NodeTypes.DrInternalVariables, "InternalVars", "int", internalVariables);

            var licence = project.Open(SystemTypes.Project, "License", false, (p, r) => new LicenseInformationNode(p, r));
            using (Form form = PropertyWindow.Show(licence, out List<IPropertyDialog> pages))
            {
                Label tierLabel = PropertyWindow.Find<Label>(form, "lblLicenseValue");
                // The tier label shows "?" until Refresh is clicked.
                Assert.Equal("?", tierLabel.Text);
                PropertyWindow.Find<Button>(form, "btnRefresh").PerformClick();

                Assert.Equal("2", PropertyWindow.Find<Label>(form, "lblChannelValue").Text);
                Assert.Equal(externalVariables.ToString(), PropertyWindow.Find<Label>(form, "lblPowertagsValue").Text);
                Assert.Equal(internalVariables.ToString(), PropertyWindow.Find<Label>(form, "lblInternalVarsValue").Text);
                // The tier follows the larger count. For (300, 120) that is 300, giving "500
                // PowerTags"; for (120, 40) it is 120, giving "250 PowerTags".
                Assert.Equal(tier, tierLabel.Text);
            }
            // Refreshing the counts wrote no data page back to the project.
            Assert.Equal(0, project.SetDataPageCount);
        }
    }
}
