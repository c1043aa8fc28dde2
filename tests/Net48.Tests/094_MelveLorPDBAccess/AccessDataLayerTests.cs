/*
 * Builds a project file through SQLite, fills its tables with fixed rows, copies the Access data
 * layer assembly into an install folder, and points RALDEREN_PATH at that folder. Most tests open
 * the project through Provider as the studio does and read data pages for variables, alarm
 * classes, users, channels and groups. One test drives ScriptEngineADONET directly, to show that a
 * refused delete does not stop a later SQL script from being saved. Another shows the Trend system
 * appearing once its ServerComponents entry is added. Each instance gets a new folder, and Dispose
 * clears the environment variable.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Access;
using Microsoft.Data.Sqlite;
using Net48.Tests.DataAccessLayerMdb;
using SybeRen.PDB;
using Xunit;

namespace Net48.Tests.PDBAccess
{
    /// <summary>
    /// An install folder (RALDEREN_PATH) whose PDB/7.3.0.4 holds the Access data layer, and an MDB
    /// project in the OleDb/DAO stand-in's store with a variable, a driver channel Plc7 with a
    /// variable in the group Line1, an alarm class and a user; the
    /// Alarm and UserManager server components are on. The project is opened through the provider
    /// as the studio does; its licence stand-in keeps it read-only (a change handed to the Access
    /// data layer through the provider is dropped: PropertyPages.StudioHostTests).
    /// </summary>
    public sealed class AccessDataLayerTests : IDisposable
    {
        /// <summary>
        /// Unique folder per test instance; it holds Demo.vw7 and the install tree.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdbaccess-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public AccessDataLayerTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "Demo.vw7");
            // Creates the project file that the inserts below fill.
            MdbProjectFile.Create(_file, "Demo");
            // Pooling=False means disposing the connection really closes it, so the provider and
            // later connections open the file fresh.
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // The IDs tie the rows together. Item 1 Tank.Level has DeviceID 0 and is connected
                // to group 0, while channel 7 Plc7 gets item 2 Line1.Speed through group 1 Line1.
                // Text IDs 1 to 3 give the L1031 texts for the item, the Warning class and the
                // Operators group, and the one user has ParentID 1. The two TcfgSystem rows turn
                // on Alarm and UserManager.
                MdbProjectFile.Run(connection,
                    "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'ServerComponents', 'Alarm', 0, '-1'), (0, 'ServerComponents', 'UserManager', 0, '-1');" +
                    "INSERT INTO TidxTexts (ID, ParentID, Name, L1031) VALUES (1, 0, 'Tank.Level', 'Füllstand'), (2, 0, 'Warning', 'Warnung'), (3, 0, 'Operators', 'Bediener');" +
                    "INSERT INTO TpdbItems (ID, Name, DeviceID, ItemAccess, DataType, AccessRights, DefaultMode, MaxVal, MinVal, StructID, FieldSize, WriteThru, Enabled, Comment, TextID, Options, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Tank.Level', 0, 'Tank.Level', 5, 3, 0, 100, 0, 0, 0, 0, 1, 'level', 1, 0, 0, 0);" +
                    "INSERT INTO TpdbConnections (GroupID, ItemID) VALUES (0, 1); INSERT INTO TpdbSimulation (ItemID, SimulationFunction, SimulationParameters) VALUES (1, '0', '');" +
                    "INSERT INTO TpdbDevices (ID, ProgID, Name, CreateItems, BlobMode, WriteSingleFieldElements, Enabled, Comment, HierarchBrowseSeparator, ShortDescriptor, ProgIDConfigTool, IsBrowsed, DriverConfiguration, Encryption, Security, SecurityAndEncryptionOptions, ServerCertificate, PlugInOptions, IsVirtual, BrowserStructurePrefix, DefaultAccessPath, IsDefaultChannel, PlugInSourceProjectID, IsUserDefined) VALUES " +
                    "(7, 'Sample.Driver', 'Plc7', 0, 3, 0, 1, '', '.', '', '', 0, '', 255, 3, 0, '', 0, 0, '', '', 0, 0, 0);" +
                    "INSERT INTO TpdbGroups (ID, Name, ActiveMode, Activation, AsyncRead, AsyncWrite, PercentDeadband, TimeBias, UpdateRate, Enabled, Comment, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Line1', 0, '', 0, 0, 0, 0, 1000, 1, '', 0, 0);" +
                    "INSERT INTO TpdbItems (ID, Name, DeviceID, ItemAccess, DataType, AccessRights, DefaultMode, MaxVal, MinVal, StructID, FieldSize, WriteThru, Enabled, Comment, TextID, Options, PlugInOptions, PlugInSourceProjectID) VALUES " +
                    "(2, 'Line1.Speed', 7, 'DB1.Speed', 5, 3, 0, 100, 0, 0, 0, 0, 1, '', 0, 0, 0, 0);" +
                    "INSERT INTO TpdbConnections (GroupID, ItemID) VALUES (1, 2); INSERT INTO TpdbSimulation (ItemID, SimulationFunction, SimulationParameters) VALUES (2, '0', '');" +
                    "INSERT INTO TalaMessageClasses (ID, Name, Comment, Acknowledge, Event, Handling, Print, Save, TextID, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Warning', '', 1, 0, 0, 0, 1, 2, 0, 0);" +
                    "INSERT INTO TusrUserGroups (ID, Name, Comment, AutoLogOffTime, PermitDelete, Deleted, TextID, Checksum, Level, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Operators', '', 0, 1, 0, 3, 0, 1, 0, 0);" +
                    "INSERT INTO TusrUsers (ID, ParentID, FullName, Name, Password, FailedLogOns, UserState, Comment, Deleted, Checksum, PlugInOptions, PlugInSourceProjectID) VALUES (1, 1, 'Jane Doe', 'jane', '', 0, 0, '', 0, 0, 0, 0)");
            }
            string layers = Path.Combine(_dir, "install", "PDB", "7.3.0.4");
            Directory.CreateDirectory(layers);
            File.Copy(typeof(ScriptEngineADONET).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.Access.dll"));
            // The variable is process-wide; Dispose resets it to null.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
        }

        /// <summary>
        /// Returns the first row whose column equals value, or null when none does. value.Equals
        /// compares against the boxed cell, so a non-string cell never matches and DBNull cells are
        /// skipped.
        /// </summary>
        private static DataRow Row(DataTable table, string column, string value)
        {
            foreach (DataRow row in table.Rows)
            {
                if (value.Equals(row[column]))
                {
                    return row;
                }
            }
            return null;
        }

        [Fact]
        public void ProviderOpensTheProject_AndListsVariablesAlarmClassesAndUsers()
        {
            using (ICommunicator project = Provider.GetObject().OpenProject(_file))
            {
                Assert.NotNull(project);
                // Column names on the variables page carry the table prefix (TpdbItems.Name),
                // unlike the alarm and user pages below.
                using (IDataPage variables = project.GetDataPage(SystemTypes.DataAccess, "InternalVars", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(variables.Items, "TpdbItems.Name", "Tank.Level"));
                }
                using (IDataPage classes = project.GetDataPage(SystemTypes.Alarm, "AlarmClasses", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(classes.Items, "Name", "Warning"));
                }
                // The node key UserGroup1 is group ID 1, which the inserted user's ParentID points
                // to.
                using (IDataPage users = project.GetDataPage(SystemTypes.Security, "UserGroup1", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(users.Items, "Name", "jane"));
                }
                // The expected LCID list holds just 1031, the one language column the inserted
                // texts fill.
                Assert.Equal(new List<int> { 1031 }, project.GetLCIDs());
            }
        }

        [Fact]
        public void DriverChannel_IsInTheChannelsFolder_AndItsVariableInItsGroupView()
        {
            using (ICommunicator project = Provider.GetObject().OpenProject(_file))
            {
                project.InitializeSystem(SystemTypes.DataAccess);
                // Node keys are built from row IDs: device 7 becomes Channel7, and group 1 within
                // it becomes Group1|Channel7 below.
                Assert.Equal(NodeTypes.ChannelDRV, project.GetSystemRoot(SystemTypes.DataAccess).FlatNodes["Channel7"].NodeType);
                using (IDataPage channels = project.GetDataPage(SystemTypes.DataAccess, "Channels", EditorTableTypes.GroupTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(channels.SubGroups, "Name", "Plc7"));
                }
                using (IDataPage line1 = project.GetDataPage(SystemTypes.DataAccess, "Group1|Channel7", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(line1.Items, "ItemName", "Line1.Speed"));
                }
            }
        }

        internal sealed class Info : IProjectInfo
        {
            public string ProjectName => "Demo";
            public string ProjectPath { get; set; }
            public string Version => "7.2";
            public ProjectTypes ProjectType => ProjectTypes.Single;
            public ProductTypes ProductType => ProductTypes.SybeRen;
            public FrameworkTypes FrameworkType => FrameworkTypes.DotNet;
            public DatabaseTypes DatabaseType => DatabaseTypes.MDB;
            public string DBVersion => "7.3.0.4";
            public int LCID => 1031;
            public UITypes UIType => UITypes.WPF;
            public PlugInSupportOptions PlugInSupportOption => PlugInSupportOptions.None;
        }

        /// <summary>
        /// The database refuses the delete (as Jet does for a row another table still references).
        /// </summary>
        [Fact]
        public void ADeleteTheDatabaseRefuses_LeavesLaterScriptsSaved()
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // The trigger fires before any delete on TpdbItems and aborts it with the message
                // "referenced".
                MdbProjectFile.Run(connection, "CREATE TRIGGER Referenced BEFORE DELETE ON TpdbItems BEGIN SELECT RAISE(ABORT, 'referenced'); END");
            }
            using (var engine = new ScriptEngineADONET(new Info { ProjectPath = _dir }))
            {
                // The refused delete must throw, yet the same engine must still run the next
                // script and return true.
                Assert.ThrowsAny<Exception>(() => engine.Command(new[] { "DELETEROW | TpdbItems | ID = 1" }));
                Assert.True(engine.Command(new[] { "SQL | UPDATE TpdbItems SET Comment = 'tank level in %' WHERE ID = 1" }));
            }
            // The comment is read back through a new connection, so the check sees what reached
            // the file and not the engine's own state.
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            using (SqliteCommand command = new SqliteCommand("SELECT Comment FROM TpdbItems WHERE ID = 1", connection))
            {
                connection.Open();
                Assert.Equal("tank level in %", command.ExecuteScalar());
            }
        }

        [Fact]
        public void ServerComponentOnOrOff_InTheProjectSettings_GivesItsSystemOnceOrNotAtAll()
        {
            // The constructor turns on only Alarm and UserManager, so Trend is absent at first.
            using (ICommunicator project = Provider.GetObject().OpenProject(_file))
            {
                Assert.DoesNotContain(SystemTypes.Trend, project.Systems.Cast<SystemTypes>());
            }

            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // Adds the Trend entry with the same '-1' value the other components use; the
                // project is then reopened and Trend must appear exactly once.
                MdbProjectFile.Run(connection, "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'ServerComponents', 'Trend', 0, '-1')");
            }
            using (ICommunicator project = Provider.GetObject().OpenProject(_file))
            {
                Assert.Single(project.Systems.Cast<SystemTypes>(), t => t == SystemTypes.Trend);
            }
        }
    }
}
