extern alias pdbxml;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MelveLor.PDB;
using Xunit;
using DBConnectXML = pdbxml::MelveLor.PDB.XML.DBConnectXML;

namespace Net48.Tests.MelveLorPDB
{
    /// <summary>
    /// A project folder and an install folder (RALDEREN_PATH) whose PDB/7.1.0.0 holds the XML data
    /// layer (099) under its file name, where the provider loads it. XML projects are copies of the
    /// XML data layer's test project (099_MelveLorPDBXML/Demo, languages 1031 and 1033). The error
    /// log goes to ErrLog.log in the folder.
    /// </summary>
    public sealed class PdbTestInstall : IDisposable
    {
        public readonly string Dir;
        public readonly string Log;

        public PdbTestInstall()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pdbtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Log = Path.Combine(Dir, "ErrLog.log");
            // Both variables are process-wide; Dispose sets them back to null.
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(Dir, "install"));
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", Log);

            // Data layers for DBVersion 7.1.0.0 only.
            string layers = Path.Combine(Dir, "install", "PDB", "7.1.0.0");
            Directory.CreateDirectory(layers);
            // The assembly defining DBConnectXML is copied under the file name
            // SybeRen.PDB.XML.dll.
            File.Copy(typeof(DBConnectXML).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.XML.dll"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", null);
        }

        public string WriteXmlProject(string name, string dbVersion = "7.1.0.0")
        {
            // The demo folder is found three levels above the test assembly's folder, under
            // 099_MelveLorPDBXML/Demo.
            string demo = Path.Combine(Path.GetDirectoryName(typeof(PdbTestInstall).Assembly.Location), "..", "..", "..", "099_MelveLorPDBXML", "Demo");
            foreach (string file in Directory.GetFiles(demo))
            {
                // ProjectName and DBVersion are rewritten by plain text replacement, and Demo in
                // each file name becomes the new name, so Demo.vw7 becomes P1a2b3c4d.vw7. A file
                // without those exact attribute strings is copied unchanged.
                string text = File.ReadAllText(file).Replace("ProjectName=\"Demo\"", "ProjectName=\"" + name + "\"").Replace("DBVersion=\"7.1.0.0\"", "DBVersion=\"" + dbVersion + "\"");
                File.WriteAllText(Path.Combine(Dir, Path.GetFileName(file).Replace("Demo", name)), text);
            }
            // This path exists only if the demo folder holds Demo.vw7.
            return Path.Combine(Dir, name + ".vw7");
        }

        public static string NewName()
        {
            // P followed by the first 8 hex digits of a new GUID, so every name starts with a
            // letter and files of different tests do not clash.
            return "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    /// <summary>
    /// The project database provider as the studio uses it: open a project file through
    /// Provider.OpenProject, browse and edit it through the ICommunicator.
    /// </summary>
    public class ProviderTests : IDisposable
    {
        /// <summary>
        /// Created per instance by the field initializer, before the constructor copies its folder
        /// and log path.
        /// </summary>
        private readonly PdbTestInstall _install = new PdbTestInstall();
        private readonly string _dir;
        private readonly string _log;

        public ProviderTests()
        {
            _dir = _install.Dir;
            _log = _install.Log;
        }

        public void Dispose()
        {
            _install.Dispose();
        }

        private string WriteXmlProject(string name, string dbVersion = "7.1.0.0")
        {
            return _install.WriteXmlProject(name, dbVersion);
        }

        private static string NewName()
        {
            return PdbTestInstall.NewName();
        }

        [Fact]
        public void OpenProject_XmlFile_LoadsTheXmlDataLayerAndListsItsSystems()
        {
            string name = NewName();
            using (ICommunicator xml = Provider.GetObject().OpenProject(WriteXmlProject(name)))
            {
                Assert.NotNull(xml);
                Assert.Equal(DatabaseTypes.Xml, xml.ProjectInfo.DatabaseType);
                Assert.Equal(name, xml.ProjectInfo.ProjectName);
                Assert.Equal(ProjectTypes.Single, xml.ProjectInfo.ProjectType);
                // Sorted orders the systems by enum value, so the expected array is written in
                // numeric order whatever order Systems enumerates in.
                Assert.Equal(new object[] { SystemTypes.Project, SystemTypes.Language, SystemTypes.LanguageTextSelection, SystemTypes.FontClassSelection,
                    SystemTypes.DateTimeSelection, SystemTypes.Design, SystemTypes.DataAccess, SystemTypes.DataAccessSelection }, Sorted(xml.Systems));
                xml.InitializeSystem(SystemTypes.Project);
                Assert.NotNull(xml.GetSystemRoot(SystemTypes.Project).FlatNodes["GlobalConfiguration"]);
            }
        }

        [Fact]
        public void DataPage_IsReadAndAChangeIsDroppedByTheRefusingLicence()
        {
            string name = NewName();
            ICommunicator first = Provider.GetObject().OpenProject(WriteXmlProject(name));
            // Opening the same file again gives a second session; its DataChanged handler shows
            // whether a save reached other sessions.
            ICommunicator second = Provider.GetObject().OpenProject(Path.Combine(_dir, name + ".vw7"));
            try
            {
                var changed = new List<DataChangedEventArgs>();
                second.DataChanged += (s, e) => changed.Add((DataChangedEventArgs)e);

                IDataPage page = first.GetDataPage(SystemTypes.Project, "GlobalConfiguration", EditorTableTypes.Default, Guid.Empty);
                Assert.Equal(SystemTypes.Project, page.SenderSystemType);
                Assert.Equal(NodeTypes.GlobalConfiguration, page.SenderNodeType);
                Assert.Equal(name, page.Parameter.Rows[0]["ProjectName"]);

                // The licence stand-in refuses editing: the page is dropped and no session hears of it.
                page.Parameter.Rows[0]["Comment"] = "Changed";
                // Editing a row sets ParameterChanged, so SetDataPage gets a page with a pending
                // change.
                Assert.True(page.ParameterChanged);
                first.SetDataPage(page, Guid.Empty);
                Assert.Empty(changed);
                // A fresh read still returns an empty Comment, showing the change was not stored.
                Assert.Equal("", first.GetDataPage(SystemTypes.Project, "GlobalConfiguration", Guid.Empty).Parameter.Rows[0]["Comment"]);
            }
            finally
            {
                first.Dispose();
                second.Dispose();
            }
        }

        [Fact]
        public void AddAndRemoveNode_AreRefusedByTheLicence()
        {
            string name = NewName();
            using (ICommunicator communicator = Provider.GetObject().OpenProject(WriteXmlProject(name)))
            {
                var added = new List<string>();
                communicator.NodeAdded += (s, e) => added.Add(e.Key);

                communicator.InitializeSystem(SystemTypes.Language);
                // A refusal shows as null from AddNode and false from RemoveNode; TextGroup0 must
                // remain in the tree, and NodeAdded must not fire.
                Assert.Null(communicator.AddNode(SystemTypes.Language, "TextGroup0"));
                Assert.False(communicator.RemoveNode(SystemTypes.Language, "TextGroup0"));
                Assert.NotNull(communicator.GetSystemRoot(SystemTypes.Language).FlatNodes["TextGroup0"]);
                Assert.Empty(added);
            }
        }

        [Fact]
        public void OpenProject_NoProjectOrMissingDataLayer_ReturnsNullAndLogs()
        {
            Assert.Null(Provider.GetObject().OpenProject(Path.Combine(_dir, "missing.vw7")));

            // DBVersion 7.2 has no data layer installed.
            string name = NewName();
            Assert.Null(Provider.GetObject().OpenProject(WriteXmlProject(name, "7.2.0.0")));
            string log = File.ReadAllText(_log);
            Assert.Contains("Can not open project!", log);
            Assert.Contains(name, log);
        }

        /// <summary>
        /// Copies the keys into a list and sorts them by unboxing each to int. This works for enum
        /// values whose underlying type is int; any other key type throws InvalidCastException.
        /// </summary>
        private static object[] Sorted(System.Collections.ICollection keys)
        {
            var list = new List<object>();
            foreach (object key in keys) list.Add(key);
            list.Sort((a, b) => ((int)a).CompareTo((int)b));
            return list.ToArray();
        }
    }
}
