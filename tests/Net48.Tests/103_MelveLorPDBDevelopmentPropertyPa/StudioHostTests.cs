/*
 * Builds a project file in a temporary folder, fills its tables through a SQLite connection, and
 * copies the assembly holding ScriptEngineADONET into a versioned install folder that an
 * environment variable points to. It then opens the project through Provider and installs it as
 * DevelopmentProject.Current. Open reads a fresh data page each time and creates the property
 * object whose type name the chosen table carries. The tests show that object in a PropertyWindow,
 * edit one control, check that the object's property follows, call SaveData and reopen the node to
 * compare against the original value. Dispose clears the current project, disposes the opened
 * project and unsets the variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Access;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using Microsoft.Data.Sqlite;
using Net48.Tests.DataAccessLayerMdb;
using Xunit;
using EditControl = MelveLor.Development.EditControl.EditControl;

namespace Net48.Tests.PropertyPages
{
    /// <summary>
    /// The studio's part over a real project: an MDB project (in the OleDb/DAO stand-in's store) with
    /// an internal variable, an alarm class and an OPC UA channel, an install folder (RALDEREN_PATH) whose
    /// PDB/7.3.0.4 holds the Access data layer (094), opened through the provider (096). The studio
    /// creates the property object that the data layer names for a node (PropertyObjectTypeName of
    /// the node's table) over the node's data page.
    /// </summary>
    public sealed class StudioHost : IDisposable
    {
        /// <summary>
        /// A new GUID per host keeps each host's files separate from every other host's.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N"));

        public StudioHost()
        {
            Directory.CreateDirectory(_dir);
            string file = Path.Combine(_dir, "Plant.vw7");
            MdbProjectFile.Create(file, "Plant");
            // With pooling off, disposing the connection releases the file before the provider
            // opens it.
            using (var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                connection.Open();
                // System settings feed the Alarm server component and the Customer value that the
                // GlobalConfiguration case shows; the message class row points at text 1 through
                // TextID.
                MdbProjectFile.Run(connection,
                    "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'ServerComponents', 'Alarm', 0, '-1'), (0, 'Global', 'Customer', 3, 'Water works');" +
                    "INSERT INTO TidxTexts (ID, ParentID, Name, L1031) VALUES (1, 0, 'Critical', 'Kritisch');" +
                    "INSERT INTO TalaMessageClasses (ID, Name, Comment, Acknowledge, Event, Handling, Print, Save, TextID, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Critical', 'stop the line', 1, 0, 0, 0, 1, 1, 0, 0);" +
                    // BlobMode 5: an OPC UA channel; Encryption 255 and Security 3 are the defaults of a new channel.
                    "INSERT INTO TpdbDevices (ID, ProgID, Name, CreateItems, BlobMode, WriteSingleFieldElements, Enabled, Comment, HierarchBrowseSeparator, Encryption, Security, SecurityAndEncryptionOptions, ServerCertificate, PlugInOptions, IsVirtual, IsBrowsed, IsDefaultChannel, PlugInSourceProjectID) " +
                    "VALUES (1, 'opc.tcp://localhost:4840', 'UA1', 1, 5, 0, 1, 'line controller', '.', 255, 3, 0, '', 0, 0, 0, 0, 0)");
                // The internal variable Pump1 together with its connection and simulation rows; it
                // is the first item row the InternalVars case opens.
                MdbProjectFile.Run(connection,
                    "INSERT INTO TpdbItems (ID, Name, DeviceID, ItemAccess, DataType, AccessRights, DefaultMode, MaxVal, MinVal, StructID, FieldSize, WriteThru, Enabled, Comment, TextID, Options, PlugInOptions, PlugInSourceProjectID) " +
                    "VALUES (1, 'Pump1', 0, 'Pump1', 5, 3, 0, 100, 0, 0, 0, 0, 1, 'feed pump', 0, 0, 0, 0);" +
                    "INSERT INTO TpdbConnections (GroupID, ItemID) VALUES (0, 1); INSERT INTO TpdbSimulation (ItemID, SimulationFunction, SimulationParameters) VALUES (1, '0', '')");
            }
            string layers = Path.Combine(_dir, "install", "PDB", "7.3.0.4");
            Directory.CreateDirectory(layers);
            // The assembly that contains ScriptEngineADONET is copied under this file name into
            // the version folder.
            File.Copy(typeof(ScriptEngineADONET).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.Access.dll"));
            // This is process-wide, so it stays set for the whole process until Dispose clears it.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));

            // Runs only after the file, the copied layer and the variable are all in place.
            Project = Provider.GetObject().OpenProject(file);
            DevelopmentProject.Current = new DevelopmentProject(Project);
        }

        public ICommunicator Project { get; }

        /// <summary>
        /// Creates the property object named by the node's item table (items) or parameter table
        /// over its first row.
        /// </summary>
        public DataRowObjectBase Open(SystemTypes systemType, string key, bool items)
        {
            // A new editor GUID and a new page on every call, so a second Open reads whatever the
            // provider has stored since the first one.
            IDataPage page = Project.GetDataPage(systemType, key, EditorTableTypes.Default, Guid.NewGuid());
            EditorTable table = items ? page.Items : page.Parameter;
            // With throwOnError true, a name missing from the assembly of GlobalConfigurationNode
            // throws instead of returning null.
            Type type = typeof(GlobalConfigurationNode).Assembly.GetType(table.PropertyObjectTypeName, true);
            // The named type needs a constructor taking the page and a row; an empty table makes
            // Rows[0] throw.
            return (DataRowObjectBase)Activator.CreateInstance(type, page, table.Rows[0]);
        }

        public void Dispose()
        {
            // The current project is cleared before the project itself is disposed.
            DevelopmentProject.Current = null;
            Project?.Dispose();
            // Unsetting the variable keeps the install folder from leaking into later tests in the
            // same process.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
        }
    }

    public class StudioHostTests
    {
        /// <summary>
        /// Each case gives the system, node key, item or parameter table, control name, expected
        /// text, the index of the page to save and the property the control edits.
        /// GlobalConfiguration saves page 1, which is the page the test treats as holding
        /// txtCustomer.
        /// </summary>
        [Theory]
        [InlineData(SystemTypes.DataAccess, "InternalVars", true, "txtName", "Pump1", 0, "Name")]
        [InlineData(SystemTypes.Alarm, "AlarmClasses", true, "txtComment", "stop the line", 0, "Comment")]
        [InlineData(SystemTypes.DataAccess, "Channel1", false, "txtName", "UA1", 0, "Name")]
        [InlineData(SystemTypes.Project, "GlobalConfiguration", false, "txtCustomer", "Water works", 1, "Customer")]
        public void NodePage_ShowsTheProjectsValue_AndTheRefusingLicenceKeepsTheProjectUnchanged(
            SystemTypes systemType, string key, bool items, string control, string shown, int pageIndex, string property)
        {
            // Each case builds its own project and install folder.
            using (var studio = new StudioHost())
            {
                Assert.NotNull(studio.Project);
                DataRowObjectBase node = studio.Open(systemType, key, items);
                using (Form form = PropertyWindow.Show(node, out List<IPropertyDialog> pages))
                {
                    EditControl edit = PropertyWindow.Find<EditControl>(form, control);
                    Assert.Equal(shown, edit.Value);
                    // Appending "X" gives a value that differs from the stored one for every case.
                    edit.Value = shown + "X";
                    // The edit reaches the property object straight away, before anything is
                    // saved.
                    Assert.Equal(shown + "X", node.GetType().GetProperty(property).GetValue(node));
                    // Only the page at pageIndex is asked to save.
                    pages[pageIndex].SaveData();
                }

                // The page hands the data page to the provider; the licence stand-in allows no
                // project edit, so the provider drops it and the reopened node shows the old value.
                DataRowObjectBase reopened = studio.Open(systemType, key, items);
                Assert.Equal(shown, reopened.GetType().GetProperty(property).GetValue(reopened));
            }
        }

        [Fact]
        public void ServerComponentsPage_ChecksTheProjectsComponents_AndTheRefusingLicenceKeepsThemUnchanged()
        {
            using (var studio = new StudioHost())
            {
                var node = (ServerComponentsConfigurationNode)studio.Open(SystemTypes.Project, "ServerComponentsConfiguration", false);
                // Snapshot of the flags before any edit, compared after the reopen.
                ServerComponents before = node.ActivatedServerComponents;
                using (Form form = PropertyWindow.Show(node, out List<IPropertyDialog> pages))
                {
                    ListView servers = PropertyWindow.Find<ListView>(form, "lvwServers");
                    // Each list item's Tag holds the component's int value; Single throws if a
                    // component has no item or more than one.
                    Func<ServerComponents, ListViewItem> item = c => servers.Items.Cast<ListViewItem>().Single(i => (int)i.Tag == (int)c);
                    // Alarm starts checked, which matches the Alarm entry inserted under
                    // ServerComponents.
                    Assert.True(item(ServerComponents.Alarm).Checked);
                    Assert.False(item(ServerComponents.Trend).Checked);

                    // The list gets focus before the check mark changes, the way it would with a
                    // user's click.
                    servers.Focus();
                    item(ServerComponents.Trend).Checked = true;
                    // The check reaches the node's flags before SaveData is called.
                    Assert.True(node.ActivatedServerComponents.HasFlag(ServerComponents.Trend));
                    pages[0].SaveData();
                }

                var reopened = (ServerComponentsConfigurationNode)studio.Open(SystemTypes.Project, "ServerComponentsConfiguration", false);
                // After the reopen the flags equal the snapshot, so the saved Trend flag was not
                // kept.
                Assert.Equal(before, reopened.ActivatedServerComponents);
            }
        }
    }
}
