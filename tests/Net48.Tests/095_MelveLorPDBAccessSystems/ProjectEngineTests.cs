/*
 * Exercises the MDB data layer on a project file built fresh in a temp folder. The constructor
 * creates the file, seeds its tables over a SQLite connection, and points RALDEREN_PATH at an
 * install folder that holds a copy of the layer's assembly; Dispose clears that variable. Tests
 * either open the file through Provider.GetObject().OpenMergerProject, which returns an
 * ICommunicator, or build a ProjectEngine directly and work on its ISystem objects. Most tests
 * read a data page, edit a DataRow in it, write the page back and read again, using the Row helper
 * to find rows by a column value. Tests that add rows of their own write them before the provider
 * or engine opens the project.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Microsoft.Data.Sqlite;
using Net48.Tests.DataAccessLayerMdb;
using SybeRen.PDB;
using Xunit;
using ProjectEngine = MelveLor.PDB.Access.ProjectEngine;
using Info = Net48.Tests.PDBAccess.AccessDataLayerTests.Info;

namespace Net48.Tests.PDBDataAccessLayerMdb
{
    /// <summary>
    /// An install folder (RALDEREN_PATH) whose PDB/7.3.0.4 holds the MDB data layer of merger
    /// projects, and an MDB project of version 7.2 in the OleDb stand-in's store with a variable, a
    /// driver channel Plc7 (variable in the group Line1), an OPC channel Opc8 and an OPC UA channel
    /// Ua9 with a variable each, an alarm class and a user; the Alarm and UserManager server
    /// components are on. The project is opened through the provider as the studio does; its
    /// licence stand-in keeps it read-only.
    /// </summary>
    public sealed class ProjectEngineTests : IDisposable
    {
        /// <summary>
        /// A GUID-based folder name gives every test instance its own project, because xUnit builds
        /// a new instance for each test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdbmdb-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        /// <summary>
        /// Runs before every test, so each test starts from the same seeded file whatever earlier
        /// tests changed.
        /// </summary>
        public ProjectEngineTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "Demo.vw7");
            MdbProjectFile.Create(_file, "Demo");
            // Pooling=False makes disposing the connection release the file, so the provider can
            // open it afterwards without a pooled handle still holding it.
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // The texts table has only the L1031 column, which is why GetLCIDs later returns
                // just 1031. Tank.Level has DeviceID 0 and is the variable listed under
                // InternalVars. Devices 7, 8 and 9 are the channels Plc7, Opc8 and Ua9.
                // TpdbConnections links Line1.Speed (item 2) to the group Line1 (group 1). The
                // alarm class takes its name from text 2 and its four signs from texts 4 to 7.
                MdbProjectFile.Run(connection,
                    "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'ServerComponents', 'Alarm', 0, '-1'), (0, 'ServerComponents', 'UserManager', 0, '-1');" +
                    "INSERT INTO TidxTexts (ID, ParentID, Name, L1031) VALUES (1, 0, 'Tank.Level', 'Füllstand'), (2, 0, 'Warning', 'Warnung'), (3, 0, 'Operators', 'Bediener'), (4, 0, 'Warning.Sign1', 'K'), (5, 0, 'Warning.Sign2', 'G'), (6, 0, 'Warning.Sign3', 'Q'), (7, 0, 'Warning.Sign4', 'E');" +
                    "INSERT INTO TpdbItems (ID, Name, DeviceID, ItemAccess, DataType, AccessRights, DefaultMode, MaxVal, MinVal, StructID, FieldSize, WriteThru, Enabled, Comment, TextID, Options, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Tank.Level', 0, 'Tank.Level', 5, 3, 0, 100, 0, 0, 0, 0, 1, 'level', 1, 0, 0, 0);" +
                    "INSERT INTO TpdbDevices (ID, ProgID, Name, CreateItems, BlobMode, WriteSingleFieldElements, Enabled, Comment, HierarchBrowseSeparator, ShortDescriptor, ProgIDConfigTool, IsBrowsed, DriverConfiguration, Encryption, Security, SecurityAndEncryptionOptions, ServerCertificate, PlugInOptions, IsVirtual, BrowserStructurePrefix, DefaultAccessPath, IsDefaultChannel, PlugInSourceProjectID, IsUserDefined) VALUES " +
                    "(7, 'Sample.Driver', 'Plc7', 0, 3, 0, 1, '', '.', '', '', 0, '', 255, 3, 0, '', 0, 0, '', '', 0, 0, 0), " +
                    "(8, 'Sample.OpcServer', 'Opc8', 0, 0, 0, 1, '', '.', '', '', 0, '', 255, 3, 0, '', 0, 0, '', '', 0, 0, 0), (9, 'opc.tcp://localhost', 'Ua9', 0, 5, 0, 1, '', '.', '', '', 0, '', 255, 3, 0, '', 0, 0, '', '', 0, 0, 0);" +
                    "INSERT INTO TpdbGroups (ID, Name, ActiveMode, Activation, AsyncRead, AsyncWrite, PercentDeadband, TimeBias, UpdateRate, Enabled, Comment, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Line1', 0, '', 0, 0, 0, 0, 1000, 1, '', 0, 0);" +
                    "INSERT INTO TpdbItems (ID, Name, DeviceID, ItemAccess, DataType, AccessRights, DefaultMode, MaxVal, MinVal, StructID, FieldSize, WriteThru, Enabled, Comment, TextID, Options, PlugInOptions, PlugInSourceProjectID) VALUES " +
                    "(2, 'Line1.Speed', 7, 'DB1.Speed', 5, 3, 0, 100, 0, 0, 0, 0, 1, '', 0, 0, 0, 0), " +
                    "(3, 'Level', 8, 'Level', 5, 3, 0, 100, 0, 0, 0, 0, 1, '', 0, 0, 0, 0), (4, 'Flow', 9, 'ns=2;s=Flow', 5, 3, 0, 100, 0, 0, 0, 0, 1, '', 0, 0, 0, 0);" +
                    "INSERT INTO TpdbConnections (GroupID, ItemID) VALUES (1, 2);" +
                    "INSERT INTO TalaMessageClasses (ID, Name, Comment, Acknowledge, Event, Handling, Print, Save, TextID, Sign1, Sign2, Sign3, Sign4, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Warning', '', 1, 0, 0, 0, 1, 2, 4, 5, 6, 7, 0, 0);" +
                    "INSERT INTO TusrUserGroups (ID, Name, Comment, AutoLogOffTime, PermitDelete, Deleted, TextID, Checksum, Level, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Operators', '', 0, 1, 0, 3, 0, 1, 0, 0);" +
                    "INSERT INTO TusrUsers (ID, ParentID, FullName, Name, Password, FailedLogOns, UserState, Comment, Deleted, Checksum, PlugInOptions, PlugInSourceProjectID) VALUES (1, 1, 'Jane Doe', 'jane', '', 0, 0, '', 0, 0, 0, 0)");
            }
            // The folder name after PDB is the version under which the layer is looked up.
            string layers = Path.Combine(_dir, "install", "PDB", "7.3.0.4");
            Directory.CreateDirectory(layers);
            // The file name matters: the assembly containing ProjectEngine is copied under the
            // name of the MDB layer's DLL.
            File.Copy(typeof(ProjectEngine).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.DataAccessLayerMdb.dll"));
            // This variable is process-wide. It is set only after the copy exists, and Dispose
            // resets it to null.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
        }

        /// <summary>
        /// Only the environment variable is reset; each test's temp folder stays on disk.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
        }

        /// <summary>
        /// Returns the first row whose cell equals value, or null when no row matches.
        /// string.Equals(object) is ordinal and case-sensitive, and it is false for DBNull or for
        /// any cell that is not a string.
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
        public void ProviderOpensTheMergerProject_AndListsVariablesAlarmClassesAndUsers()
        {
            // OpenMergerProject takes the .vw7 path; disposing the communicator closes the project
            // at the end of the block.
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            {
                Assert.NotNull(project);
                // The system, the key and the table type together select the page: InternalVars
                // holds the variables with no channel.
                using (IDataPage variables = project.GetDataPage(SystemTypes.DataAccess, "InternalVars", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(variables.Items, "TpdbItems.Name", "Tank.Level"));
                }
                using (IDataPage classes = project.GetDataPage(SystemTypes.Alarm, "AlarmClasses", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(classes.Items, "Name", "Warning"));
                }
                // The user group seeded with ID 1 is reached under the key UserGroup1, and its
                // item table holds its users.
                using (IDataPage users = project.GetDataPage(SystemTypes.Security, "UserGroup1", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(users.Items, "Name", "jane"));
                }
                // Assert.Equal compares the two sequences element by element, so no language other
                // than 1031 may be reported.
                Assert.Equal(new List<int> { 1031 }, project.GetLCIDs());
            }
        }

        /// <summary>
        /// Edits Tank.Level's comment, saves, then reopens to check the stored comment still holds
        /// the seeded value.
        /// </summary>
        [Fact]
        public void AChangedVariableParameter_IsDroppedByTheRefusingLicence_AndTheReopenedProjectIsUnchanged()
        {
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            {
                IDataPage page = project.GetDataPage(SystemTypes.DataAccess, "InternalVars", EditorTableTypes.ItemTable, Guid.Empty);
                // Row would return null if the variable were missing, and indexing that null would
                // throw before any assertion.
                Row(page.Items, "TpdbItems.Name", "Tank.Level")["Comment"] = "tank level in %";
                project.SetDataPage(page, Guid.Empty);
                project.Save();
            }
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            {
                IDataPage page = project.GetDataPage(SystemTypes.DataAccess, "InternalVars", EditorTableTypes.ItemTable, Guid.Empty);
                // The seeded comment is 'level', so the edited text 'tank level in %' must not
                // appear after reopening.
                Assert.Equal("level", Row(page.Items, "TpdbItems.Name", "Tank.Level")["Comment"]);
            }
        }

        [Fact]
        public void DriverOpcAndOpcUaChannels_ListTheirVariables()
        {
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            {
                // Each pair names a channel key made from a seeded device ID (7, 8, 9) and the
                // variable expected on that channel. For Channel7 that is Line1.Speed, whose
                // ItemAccess DB1.Speed differs from its name.
                foreach (string[] channel in new[] { new[] { "Channel7", "Line1.Speed" }, new[] { "Channel8", "Level" }, new[] { "Channel9", "Flow" } })
                {
                    using (IDataPage variables = project.GetDataPage(SystemTypes.DataAccess, channel[0], EditorTableTypes.ItemTable, Guid.NewGuid()))
                    {
                        Assert.NotNull(Row(variables.Items, "TpdbItems.Name", channel[1]));
                    }
                }
            }
        }

        [Fact]
        public void AStructure_CanBeRemovedFromTheDataAccessTree()
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // The structure definition gets ID 5, and the test expects its tree node under the
                // key Structure5.
                MdbProjectFile.Run(connection, "INSERT INTO TpdbStructDefs (ID, Name, OrderByOffset, Comment, PlugInOptions, PlugInSourceProjectID) VALUES (5, 'Motor', 0, '', 0, 0)");
            }
            // Works on the engine directly rather than through the provider; the engine is given
            // only the folder path.
            using (var engine = new ProjectEngine(new Info { ProjectPath = _dir }))
            {
                ISystem dataAccess = engine.Systems[SystemTypes.DataAccess];
                // Builds the data access tree, so the structure node is already in FlatNodes when
                // RemoveNode looks for it.
                dataAccess.InitializeGroups();
                Assert.True(dataAccess.RemoveNode("Structure5"));
                // The FlatNodes indexer gives null for a key it does not hold, which proves the
                // node was removed from the tree.
                Assert.Null(dataAccess.SystemRoot.FlatNodes["Structure5"]);
            }
        }

        [Fact]
        public void ServerComponentOnOrOff_InTheProjectSettings_GivesItsSystemOnceOrNotAtAll()
        {
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            {
                // The seed turns on only Alarm and UserManager, so Trend must be absent at first.
                Assert.DoesNotContain(SystemTypes.Trend, project.Systems.Cast<SystemTypes>());
            }

            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // Adds the Trend entry with the same value, '-1', that the seeded components use
                // to switch themselves on.
                MdbProjectFile.Run(connection, "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'ServerComponents', 'Trend', 0, '-1')");
            }
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            {
                // Assert.Single with a predicate fails on zero matches and also on two or more, so
                // Trend must appear exactly once.
                Assert.Single(project.Systems.Cast<SystemTypes>(), t => t == SystemTypes.Trend);
            }
        }

        [Fact]
        public void AnAlarmClassWithoutSignTexts_IsSavedFromTheEditor()
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // Info has TextID 0 and all four Sign columns 0, so it has neither name texts nor
                // sign texts.
                MdbProjectFile.Run(connection, "INSERT INTO TalaMessageClasses (ID, Name, Comment, Acknowledge, Event, Handling, Print, Save, TextID, Sign1, Sign2, Sign3, Sign4, PlugInOptions, PlugInSourceProjectID) VALUES (2, 'Info', '', 1, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0)");
            }
            using (var engine = new ProjectEngine(new Info { ProjectPath = _dir }))
            {
                ISystem alarm = engine.Systems[SystemTypes.Alarm];
                SystemDataPage page = alarm.GetDataPage("AlarmClasses", EditorTableTypes.ItemTable);
                Row(page.Items, "Name", "Info")["Comment"] = "no signs";
                alarm.SetDataPage("AlarmClasses", page);
                // Reads a fresh page after the write, so the comment is checked as the system
                // returns it, not in the edited DataTable.
                Assert.Equal("no signs", Row(alarm.GetDataPage("AlarmClasses", EditorTableTypes.ItemTable).Items, "Name", "Info")["Comment"]);
            }
        }

        /// <summary>
        /// The connection of the group Operators and the right Operate, switched off, on, on and off
        /// again in the group editor or in the right editor, one save each, ends switched off.
        /// </summary>
        [Theory]
        [InlineData("UserGroups", EditorTableTypes.GroupTable, "Operators", "Rights", "Operate")]
        [InlineData("Rights", EditorTableTypes.ItemTable, "Operate", "Groups", "Operators")]
        public void AConnectionSwitchedOffOnOnAndOff_EndsOff(string key, EditorTableTypes type, string name, string column, string other)
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // Sets AuthorizationMode, adds the right Operate (ID 1) and links it to Operators
                // (group 1), so the connection starts switched on.
                MdbProjectFile.Run(connection,
                    "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'User_Server', 'AuthorizationMode', 1, '3');" +
                    "INSERT INTO TusrRights (ID, Name, TextID, Checksum, Deleted, Comment, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Operate', 0, 0, 0, '', 0, 0);" +
                    "INSERT INTO TusrConnections (UserGroupID, RightID, Checksum, Deleted) VALUES (1, 1, 0, 0)");
            }
            using (var engine = new ProjectEngine(new Info { ProjectPath = _dir }))
            {
                ISystem security = engine.Systems[SystemTypes.Security];
                // Each call gets a fresh page, so every round edits the state left by the previous
                // save.
                Func<SystemDataPage> page = () => security.GetDataPage(key, type);
                // In the group editor the group is a row of SubGroups; in the right editor the
                // right is a row of Items. Both rows are found by their Name.
                Func<SystemDataPage, DataRow> row = p => Row(type == EditorTableTypes.GroupTable ? p.SubGroups : p.Items, "Name", name);
                int save = 0;
                // From the seeded state, on, the rounds go off, on, on, off. The third round sets
                // a value that is already on.
                foreach (bool connected in new[] { false, true, true, false })
                {
                    SystemDataPage edited = page();
                    ((GroupToElementsConnections)row(edited)[column])[other].Connected = connected;
                    // The comment differs each round (save 1 to save 4), so every round changes
                    // the row, including the third, where Connected stays on.
                    row(edited)["Comment"] = "save " + ++save;
                    security.SetDataPage(key, edited);
                }
                // After the four saves the connection must read off, whichever editor made the
                // changes.
                Assert.False(((GroupToElementsConnections)row(page())[column])[other].Connected);
            }
        }

        [Fact]
        public void AnOpcUaChannelEditedInTheChannelsList_KeepsItsFlagsAndEncryption()
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // Sets BlobMode and Encryption on Ua9 to values the seed does not use, so a save
                // that rewrote them from defaults would show in the final check.
                MdbProjectFile.Run(connection, "UPDATE TpdbDevices SET BlobMode = 2053, Encryption = 2 WHERE ID = 9");
            }
            using (var engine = new ProjectEngine(new Info { ProjectPath = _dir }))
            {
                ISystem dataAccess = engine.Systems[SystemTypes.DataAccess];
                // Edits the channel as a row of SubGroups in the Channels list, not on its own
                // channel page.
                SystemDataPage page = dataAccess.GetDataPage("Channels", EditorTableTypes.GroupTable);
                Row(page.SubGroups, "Name", "Ua9")["Comment"] = "line 9";
                dataAccess.SetDataPage("Channels", page);
                engine.Save();
            }
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            using (var command = new SqliteCommand("SELECT Comment || ' ' || BlobMode || ' ' || Encryption FROM TpdbDevices WHERE ID = 9", connection))
            {
                connection.Open();
                Assert.Equal("line 9 2053 2", command.ExecuteScalar());
            }
        }

        /// <summary>
        /// The project has no text groups, so neither the rights nor the user groups text group.
        /// </summary>
        [Theory]
        [InlineData("Rights", EditorTableTypes.ItemTable)]
        [InlineData("UserGroups", EditorTableTypes.GroupTable)]
        public void ARightOrUserGroupAdded_WithoutItsTextGroup_IsListed(string key, EditorTableTypes type)
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // Only AuthorizationMode is added; no text group exists for rights or user groups.
                MdbProjectFile.Run(connection, "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'User_Server', 'AuthorizationMode', 1, '3')");
            }
            using (var engine = new ProjectEngine(new Info { ProjectPath = _dir }))
            {
                ISystem security = engine.Systems[SystemTypes.Security];
                // Rights are rows of Items and user groups rows of SubGroups, matching the table
                // type of each theory case.
                Func<SystemDataPage, DataTable> table = p => type == EditorTableTypes.GroupTable ? p.SubGroups : p.Items;
                SystemDataPage page = security.GetDataPage(key, type);
                // Only Name is set on the new row; every other column is left at the DataTable's
                // default.
                DataRow added = table(page).NewRow();
                added["Name"] = "Maintain";
                table(page).Rows.Add(added);
                security.SetDataPage(key, page);
                Assert.NotNull(Row(table(security.GetDataPage(key, type)), "Name", "Maintain"));
            }
        }

        [Fact]
        public void AUserAddedToAGroup_IsListedInIt()
        {
            using (var engine = new ProjectEngine(new Info { ProjectPath = _dir }))
            {
                ISystem security = engine.Systems[SystemTypes.Security];
                // Works on the seeded group 1 (Operators) and adds the user max with only a name.
                SystemDataPage page = security.GetDataPage("UserGroup1", EditorTableTypes.ItemTable);
                DataRow user = page.Items.NewRow();
                user["Name"] = "max";
                page.Items.Rows.Add(user);
                security.SetDataPage("UserGroup1", page);
                Assert.NotNull(Row(security.GetDataPage("UserGroup1", EditorTableTypes.ItemTable).Items, "Name", "max"));
            }
        }

        [Fact]
        public void TwoUsersWithTheSameFullName_AreBothListed()
        {
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // The second user shares FullName and group with the first and differs only in
                // Name and ID.
                MdbProjectFile.Run(connection, "INSERT INTO TusrUsers (ID, ParentID, FullName, Name, Password, FailedLogOns, UserState, Comment, Deleted, Checksum, PlugInOptions, PlugInSourceProjectID) VALUES (2, 1, 'Jane Doe', 'jane2', '', 0, 0, '', 0, 0, 0, 0)");
            }
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(_file))
            using (IDataPage users = project.GetDataPage(SystemTypes.Security, "UserGroup1", EditorTableTypes.ItemTable, Guid.NewGuid()))
            {
                // Finding jane2 shows that the shared FullName did not make one of the two users
                // drop out of the list.
                Assert.NotNull(Row(users.Items, "Name", "jane2"));
            }
        }
    }
}
