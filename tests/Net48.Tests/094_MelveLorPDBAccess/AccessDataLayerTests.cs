using System;
using System.Data;
using System.IO;
using MelveLor.PDB;
using MelveLor.PDB.Access;
using Microsoft.Data.Sqlite;
using Net48.Tests.DataAccessLayerMdb;
using Xunit;

namespace Net48.Tests.PDBAccess
{
    /// <summary>
    /// An install folder (RALDEREN_PATH) whose PDB/7.3.0.4 holds the Access data layer, and an MDB
    /// project in the OleDb/DAO stand-in's store with a variable, an alarm class and a user; the
    /// Alarm and UserManager server components are on.
    /// </summary>
    public sealed class AccessDataLayerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdbaccess-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public AccessDataLayerTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "Demo.vw7");
            MdbProjectFile.Create(_file, "Demo");
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                MdbProjectFile.Run(connection,
                    "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'ServerComponents', 'Alarm', 0, '-1'), (0, 'ServerComponents', 'UserManager', 0, '-1');" +
                    "INSERT INTO TidxTexts (ID, ParentID, Name, L1031) VALUES (1, 0, 'Tank.Level', 'Füllstand'), (2, 0, 'Warning', 'Warnung'), (3, 0, 'Operators', 'Bediener');" +
                    "INSERT INTO TpdbItems (ID, Name, DeviceID, ItemAccess, DataType, AccessRights, DefaultMode, MaxVal, MinVal, StructID, FieldSize, WriteThru, Enabled, Comment, TextID, Options, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Tank.Level', 0, 'Tank.Level', 5, 3, 0, 100, 0, 0, 0, 0, 1, 'level', 1, 0, 0, 0);" +
                    "INSERT INTO TpdbConnections (GroupID, ItemID) VALUES (0, 1); INSERT INTO TpdbSimulation (ItemID, SimulationFunction, SimulationParameters) VALUES (1, '0', '');" +
                    "INSERT INTO TalaMessageClasses (ID, Name, Comment, Acknowledge, Event, Handling, Print, Save, TextID, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Warning', '', 1, 0, 0, 0, 1, 2, 0, 0);" +
                    "INSERT INTO TusrUserGroups (ID, Name, Comment, AutoLogOffTime, PermitDelete, Deleted, TextID, Checksum, Level, PlugInOptions, PlugInSourceProjectID) VALUES (1, 'Operators', '', 0, 1, 0, 3, 0, 1, 0, 0);" +
                    "INSERT INTO TusrUsers (ID, ParentID, FullName, Name, Password, FailedLogOns, UserState, Comment, Deleted, Checksum, PlugInOptions, PlugInSourceProjectID) VALUES (1, 1, 'Jane Doe', 'jane', '', 0, 0, '', 0, 0, 0, 0)");
            }
            string layers = Path.Combine(_dir, "install", "PDB", "7.3.0.4");
            Directory.CreateDirectory(layers);
            File.Copy(typeof(ScriptEngineADONET).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.Access.dll"));
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
        }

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
                using (IDataPage variables = project.GetDataPage(SystemTypes.DataAccess, "InternalVars", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(variables.Items, "TpdbItems.Name", "Tank.Level"));
                }
                using (IDataPage classes = project.GetDataPage(SystemTypes.Alarm, "AlarmClasses", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(classes.Items, "Name", "Warning"));
                }
                using (IDataPage users = project.GetDataPage(SystemTypes.Security, "UserGroup1", EditorTableTypes.ItemTable, Guid.NewGuid()))
                {
                    Assert.NotNull(Row(users.Items, "Name", "jane"));
                }
            }
        }

        private IProjectInfo ProjectInfo()
        {
            // The host's part: the provider hands the data layer the project's header.
            Type type = typeof(Provider).Assembly.GetType("MelveLor.PDB.ProjectInfo");
            return (IProjectInfo)Activator.CreateInstance(type, new object[] { _file });
        }

        [Fact]
        public void AChangedVariableParameter_IsSaved_AndReadAfterReopening()
        {
            IProjectInfo info = ProjectInfo();
            using (var engine = new ScriptEngineADONET(info))
            {
                var dataAccess = (ISystem)engine.Systems[SystemTypes.DataAccess];
                SystemDataPage page = dataAccess.GetDataPage("InternalVars", EditorTableTypes.ItemTable);
                Row(page.Items, "TpdbItems.Name", "Tank.Level")["Comment"] = "tank level in %";
                dataAccess.SetDataPage("InternalVars", page);
                engine.Save();
            }
            using (var engine = new ScriptEngineADONET(info))
            {
                SystemDataPage page = ((ISystem)engine.Systems[SystemTypes.DataAccess]).GetDataPage("InternalVars", EditorTableTypes.ItemTable);
                Assert.Equal("tank level in %", Row(page.Items, "TpdbItems.Name", "Tank.Level")["Comment"]);
            }
        }

        [Fact]
        public void TurningAServerComponentOnAndOff_AddsAndRemovesItsSystemOnce()
        {
            using (var engine = new ScriptEngineADONET(ProjectInfo()))
            {
                int added = 0, removed = 0;
                engine.SystemAdded += (sender, e) => added++;
                engine.SystemRemove += (sender, e) => removed++;
                var project = (ISystem)engine.Systems[SystemTypes.ProjectSettings];

                SystemDataPage page = project.GetDataPage("ServerComponentsConfiguration", EditorTableTypes.ParameterTable);
                page.Parameter.Rows[0]["Trend"] = true;
                project.SetDataPage("ServerComponentsConfiguration", page);
                Assert.True(engine.Systems.Contains(SystemTypes.Trend));
                Assert.Equal(1, added);

                page = project.GetDataPage("ServerComponentsConfiguration", EditorTableTypes.ParameterTable);
                page.Parameter.Rows[0]["Trend"] = false;
                project.SetDataPage("ServerComponentsConfiguration", page);
                Assert.False(engine.Systems.Contains(SystemTypes.Trend));
                Assert.Equal(1, removed);
            }
        }
    }
}
