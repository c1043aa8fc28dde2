/*
 * Exercises property pages against an in-memory StudioProject. The helpers register a node, give
 * it a one-row parameter table and open a node object over a copy of that data page. The
 * constructor installs the project as DevelopmentProject.Current and Dispose resets it, and xUnit
 * builds a new instance for each test, so every test starts from an empty project. The page tests
 * put a page on a Form, bind it, show the form and then rebind or unbind it. They then check the
 * controls and the node's values. The remaining tests cover a parameter row whose table has no
 * configuration and change tracking on an XML configuration column.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using Xunit;
using ClientCommonPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Common;
using ClientEventsPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.Extended;
using EditControl = MelveLor.Development.EditControl.EditControl;
using LoggingParamPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Param;
using ProjectCommunicationPage = MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ProjectCommunication;

namespace Net48.Tests.PropertyPages
{
    /// <summary>
    /// The project configuration pages (clients, server projects), the logging parameter page and
    /// the OPC UA channel object over an in-memory project's data pages, as the studio's property
    /// window reuses a page for the next node or hands it something that is no node.
    /// </summary>
    public class ProjectConfigurationPagesTests : IDisposable
    {
        /// <summary>
        /// Node keys only need to be unique within one test, because each test instance gets its
        /// own project.
        /// </summary>
        private readonly StudioProject project = new StudioProject();

        public ProjectConfigurationPagesTests()
        {
            // Installed before any helper or page runs; Dispose sets it back to null so the
            // project does not outlive the test.
            DevelopmentProject.Current = new DevelopmentProject(project);
        }

        public void Dispose()
        {
            DevelopmentProject.Current = null;
        }

        private ServerProjectConfigurationNode ServerProject(string key, int maxReconnect, int connectionAttempts)
        {
            // AddNode puts the node under the Project system's root and creates that root on its
            // first call; SetTable then stores the parameter row on the page kept under the same
            // key.
            project.AddNode(SystemTypes.Project, NodeTypes.ServerProjectConfiguration, key, null);
            // Every column is fixed except MaxReconnect and ConnectionAttempts; the reuse test
            // passes -1 for both to build the node the helper's comment calls unlimited.
            project.SetTable(SystemTypes.Project, NodeTypes.ServerProjectConfiguration, key, false,
                ("ServerComputerName", typeof(string), "plant-srv"), ("ServerProject", typeof(string), "Plant"),
                ("ServerPort", typeof(int), 4001), ("ClientPort", typeof(ushort), (ushort)4002),
                ("SlaveComputerName", typeof(string), ""), ("SlaveServerPort", typeof(int), 4001),
                ("SlaveClientPort", typeof(ushort), (ushort)4002), ("ConnectSlaveAtStartUp", typeof(bool), false),
                ("ConnectionTimeout", typeof(int), 60000), ("RPCTimeOut", typeof(int), 20000),
                ("ReconnectOnError", typeof(bool), true), ("MaxReconnect", typeof(int), maxReconnect),
                ("ConnectionAttempts", typeof(int), connectionAttempts));
            // Open works on a copy of the stored page with its changes accepted, so the returned
            // node starts with HasChanges false and does not see a later SetTable for the same
            // key.
            return project.Open(SystemTypes.Project, key, false, (p, r) => new ServerProjectConfigurationNode(p, r));
        }

        private ClientConfigurationNode Client(string key, int maxReconnect, int connectionAttempts)
        {
            project.AddNode(SystemTypes.Project, NodeTypes.ClientConfiguration, key, null);
            // Same shape as ServerProject, but the table is kept so that an enumeration
            // configuration can be attached to its ClientEvents column.
            EditorTable table = project.SetTable(SystemTypes.Project, NodeTypes.ClientConfiguration, key, false,
                ("ConnectionTimeout", typeof(int), 60000), ("RPCTimeOut", typeof(int), 20000),
                ("ReconnectOnError", typeof(bool), true), ("MaxReconnect", typeof(int), maxReconnect),
                ("ConnectionAttempts", typeof(int), connectionAttempts), ("EatsF1", typeof(bool), false),
                ("EatsF10", typeof(bool), false), ("BlinkCycle", typeof(int), 500), ("ToggleAlarmLineCycle", typeof(int), 2),
                ("ClientType", typeof(int), 0), ("TopAlarmToggleNormal", typeof(bool), true),
                ("EventView", typeof(int), 0), ("EventLog", typeof(int), 0));
            // Adds a visible integer configuration entry with three values to ClientEvents; the
            // copy made by Open keeps the same Configuration object, so the node still sees it.
            // The events test expects checking the list's first item to produce 1.
            StudioProject.Enumeration(table, "ClientEvents", (1, "Data access errors"), (2, "User management errors"), (65536, "Data access events"));
            return project.Open(SystemTypes.Project, key, false, (p, r) => new ClientConfigurationNode(p, r));
        }

        // The page first shows a node with unlimited reconnects, then one with a finite count.
        private static void AssertFiniteReconnectCountEditable(IPropertyDialog page, object unlimited, object finite, int maxReconnectShown)
        {
            using (Form form = new Form())
            {
                // Every page passed in has to be a Control, or this cast throws.
                form.Controls.Add((Control)page);
                // Binding before Show means the page loads its controls with the unlimited node
                // first.
                page.DataSource = unlimited;
                form.Show();
                // Rebinding the already shown page is the reuse case under test.
                page.DataSource = finite;

                // For the finite node the test expects both checkboxes cleared and both numeric
                // editors enabled.
                Assert.False(PropertyWindow.Find<CheckBox>(form, "chkMaxReconnect").Checked);
                EditControl maxReconnect = PropertyWindow.Find<EditControl>(form, "numMaxReconnect");
                Assert.True(maxReconnect.Enabled);
                // Value is compared through Convert.ToInt32 because the editor's Value is not
                // compared as an int directly.
                Assert.Equal(maxReconnectShown, Convert.ToInt32(maxReconnect.Value));
                Assert.False(PropertyWindow.Find<CheckBox>(form, "chkCountAttemptByReconnectOnStart").Checked);
                Assert.True(PropertyWindow.Find<EditControl>(form, "numCountAttemptByReconnectOnStart").Enabled);
            }
        }

        [Fact]
        public void ProjectCommunicationPage_ReusedForAFiniteReconnectCount_ShowsItEditable()
        {
            var finite = ServerProject("Server2", 5, 2);
            // Server1 (-1, -1) is shown first and Server2 (5, 2) second, so the editor should end
            // up showing 5.
            AssertFiniteReconnectCountEditable(new ProjectCommunicationPage(), ServerProject("Server1", -1, -1), finite, 5);
            // Showing the page must leave the node's own values as they were set up.
            Assert.Equal(5, finite.MaxReconnect);
            Assert.Equal(2, finite.ConnectionAttempts);
        }

        [Fact]
        public void ProjectCommunicationPage_NoLongerBoundToANode_IgnoresAnEdit()
        {
            var server = ServerProject("Server1", 5, 2);
            using (Form form = new Form())
            {
                var page = new ProjectCommunicationPage();
                form.Controls.Add(page);
                page.DataSource = server;
                form.Show();
                // From here on the page has no node bound.
                page.DataSource = null;

                // Both edits below happen on an unbound page, so neither should reach the server
                // node.
                PropertyWindow.Find<EditControl>(form, "numMaxReconnect").Value = 7;
                // Clearing chkTimeOutWatch would otherwise touch ConnectionTimeout, which is why
                // that value is asserted next.
                PropertyWindow.Find<CheckBox>(form, "chkTimeOutWatch").Checked = false;
            }
            // The node keeps 5 and 60000 and reports no changes.
            Assert.Equal(5, server.MaxReconnect);
            Assert.Equal(60000, server.ConnectionTimeout);
            Assert.False(server.HasChanges);
        }

        [Fact]
        public void ClientCommonPage_ReusedForAFiniteReconnectCount_ShowsItEditable()
        {
            var finite = Client("Client2", 4, 3);
            AssertFiniteReconnectCountEditable(new ClientCommonPage(), Client("Client1", -1, -1), finite, 4);
            Assert.Equal(4, finite.MaxReconnect);
            Assert.Equal(3, finite.ConnectionAttempts);
        }

        [Fact]
        public void ClientEventsPage_CheckingTheSelectedEventReachesTheEventView()
        {
            var client = Client("Client1", 3, 1);
            using (Form form = new Form())
            {
                var page = new ClientEventsPage();
                form.Controls.Add(page);
                page.DataSource = client;
                form.Show();
                // Lets the form finish processing its pending messages before the list is touched.
                Application.DoEvents();

                // The user selects the first event, then checks it with the space bar: the
                // selection stays where it is, only the check mark changes.
                CheckedListBox events = PropertyWindow.Find<CheckedListBox>(PropertyWindow.Find<Control>(form, "lstView"), "lstBitItems");
                // The item list is searched inside the lstView control, since that is where the
                // page keeps it.
                events.SelectedIndex = 0;
                events.SetItemChecked(0, true);
                Application.DoEvents();
            }
            // The checked value 1 reaches EventView only; EventLog keeps its initial 0.
            Assert.Equal((ClientEvents)1, client.EventView);
            Assert.Equal((ClientEvents)0, client.EventLog);
        }

        [Fact]
        public void LoggingParamPage_LoadsAParameterWhoseTableHasNoConfiguration()
        {
            // A parameter row of a plain table, so the parameter has no column configuration.
            DataTable table = new DataTable("Params");
            table.Columns.Add("Type", typeof(int));
            table.Columns.Add("Idx", typeof(uint));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Source", typeof(string));
            table.Columns.Add("LanguageText", typeof(string));
            table.Columns.Add("ParamNames", typeof(string));
            table.Columns.Add("Comment", typeof(string));
            // The row's values follow the column order above; the name and comment are what the
            // page must show.
            table.Rows.Add(0, 3u, "Operator", "", "", "", "shift lead");
            var param = new ParamDataRowObject(null, table.Rows[0]);
            // The object reports no configuration, which is the condition this test loads the page
            // under.
            Assert.Null(param.Configuration);

            // The page is never placed on a form; Find searches its controls directly, and the
            // using block disposes it.
            using (var page = new LoggingParamPage())
            {
                page.DataSource = param;
                Assert.Equal("Operator", PropertyWindow.Find<EditControl>(page, "txtName").Value);
                Assert.Equal("shift lead", PropertyWindow.Find<EditControl>(page, "txtComment").Value);
            }
        }

        [Fact]
        public void OpcUaChannel_AServerAddedToItsConfigurationMarksItChanged()
        {
            XmlDocument configuration = new XmlDocument();
            // The root has one child, Servers, so DocumentElement.FirstChild below is that
            // element.
            configuration.LoadXml("<Configuration><Servers/></Configuration>");
            project.AddNode(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", null);
            // The channel's only parameter column holds the XmlDocument itself.
            project.SetTable(SystemTypes.DataAccess, NodeTypes.ChannelOPCUA, "UA1", false,
                ("Configuration", typeof(XmlDocument), configuration));
            var channel = project.Open(SystemTypes.DataAccess, "UA1", false, (p, r) => new OPCUAChannelNode(p, r));
            // Baseline: a freshly opened channel reports no changes.
            Assert.False(channel.HasChanges);

            XmlElement server = channel.OpcConfiguration.CreateElement("Server");
            // Appends the new element in place to the document the channel exposes, without any
            // property setter being called.
            channel.OpcConfiguration.DocumentElement.FirstChild.AppendChild(server);

            // The channel picks up the in-place document change as a change of its own.
            Assert.True(channel.HasChanges);
        }
    }
}
