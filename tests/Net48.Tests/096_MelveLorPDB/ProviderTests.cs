using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Xunit;

namespace Net48.Tests.MelveLorPDB
{
    /// <summary>
    /// A project folder and an install folder (RALDEREN_PATH) whose PDB/7.1.0.0 holds copies of
    /// this test assembly under the data layers' file names, whose DBConnectXML and
    /// DBConnectTORTABEX (below) stand for the data layers. The error log goes to ErrLog.log in the folder.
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
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(Dir, "install"));
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", Log);

            // Data layers for DBVersion 7.1.0.0 only.
            string layers = Path.Combine(Dir, "install", "PDB", "7.1.0.0");
            Directory.CreateDirectory(layers);
            string self = typeof(PdbTestInstall).Assembly.Location;
            File.Copy(self, Path.Combine(layers, "SybeRen.PDB.XML.dll"));
            File.Copy(self, Path.Combine(layers, "SybeRen.PDB.TORTABEX.dll"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", null);
        }

        public string WriteXmlProject(string name, string dbVersion = "7.1.0.0")
        {
            string file = Path.Combine(Dir, name + ".vw7");
            File.WriteAllText(file,
                "<MelveLorProjectFile><Global ProductType=\"SybeRen\" ProjectType=\"Single\" MelveLorVersion=\"7.1\" " +
                "ProjectName=\"" + name + "\" DBVersion=\"" + dbVersion + "\" LCID=\"1031\" UIType=\"WPF\" /></MelveLorProjectFile>");
            return file;
        }

        public string WriteXamlProject(string name)
        {
            string file = Path.Combine(Dir, name + ".vw7");
            File.WriteAllText(file,
                "<ProjectFile xmlns=\"http://schemas.example/projectfile\"><ProjectFile.ProjectSystem><ProjectSystem>" +
                "<ProjectSystem.GlobalConfig><GlobalConfig Lcid=\"1033\" ProjectType=\"Client\" RaldeRenVersion=\"7.1\" DBVersion=\"7.1.0.0\" />" +
                "</ProjectSystem.GlobalConfig></ProjectSystem></ProjectFile.ProjectSystem></ProjectFile>");
            return file;
        }

        public static string NewName()
        {
            return "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    /// <summary>
    /// The project database provider as the studio uses it: open a project file through
    /// Provider.OpenProject, browse and edit it through the ICommunicator.
    /// </summary>
    public class ProviderTests : IDisposable
    {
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

        private string WriteXamlProject(string name)
        {
            return _install.WriteXamlProject(name);
        }

        private static string NewName()
        {
            return PdbTestInstall.NewName();
        }

        [Fact]
        public void OpenProject_XmlAndXamlFiles_LoadTheirDataLayerAndListSystems()
        {
            string xmlName = NewName();
            using (ICommunicator xml = Provider.GetObject().OpenProject(WriteXmlProject(xmlName)))
            {
                Assert.NotNull(xml);
                Assert.Equal(DatabaseTypes.Xml, xml.ProjectInfo.DatabaseType);
                Assert.Equal(xmlName, xml.ProjectInfo.ProjectName);
                Assert.Equal(ProjectTypes.Single, xml.ProjectInfo.ProjectType);
                Assert.Equal(new object[] { SystemTypes.Project, SystemTypes.QualityGrp }, Sorted(xml.Systems));
                Assert.Equal("XML", xml.GetSystemRoot(SystemTypes.Project).Text);
                xml.InitializeSystem(SystemTypes.Project);
                Assert.NotNull(xml.GetSystemRoot(SystemTypes.Project).FlatNodes["GlobalConfiguration"]);
            }

            // XAML project files are tagged Xaml and go to the TORTABEX data layer.
            string xamlName = NewName();
            using (ICommunicator xaml = Provider.GetObject().OpenProject(WriteXamlProject(xamlName)))
            {
                Assert.NotNull(xaml);
                Assert.Equal(DatabaseTypes.Xaml, xaml.ProjectInfo.DatabaseType);
                Assert.Equal(xamlName, xaml.ProjectInfo.ProjectName);
                Assert.Equal(ProjectTypes.Client, xaml.ProjectInfo.ProjectType);
                Assert.Equal("TORTABEX", xaml.GetSystemRoot(SystemTypes.Project).Text);
            }
        }

        [Fact]
        public void DataPage_IsReadAndOnlySelectionSystemsTakeChangesWhileTheLicenceRefusesEditing()
        {
            string name = NewName();
            ICommunicator first = Provider.GetObject().OpenProject(WriteXmlProject(name));
            ICommunicator second = Provider.GetObject().OpenProject(Path.Combine(_dir, name + ".vw7"));
            try
            {
                var changed = new List<DataChangedEventArgs>();
                second.DataChanged += (s, e) => changed.Add((DataChangedEventArgs)e);

                IDataPage page = first.GetDataPage(SystemTypes.Project, "GlobalConfiguration", EditorTableTypes.Default, Guid.Empty);
                Assert.Equal(SystemTypes.Project, page.SenderSystemType);
                Assert.Equal(NodeTypes.GlobalConfiguration, page.SenderNodeType);
                Assert.Equal("Plant", page.Parameter.Rows[0]["Name"]);
                Assert.Single(page.Items.Rows);
                Assert.Null(page.SubGroups);

                // The licence stand-in refuses editing: the page of an ordinary system is dropped.
                page.Parameter.Rows[0]["Name"] = "Changed";
                Assert.True(page.ParameterChanged);
                first.SetDataPage(page, Guid.Empty);
                Assert.Empty(changed);
                Assert.Equal("Plant", first.GetDataPage(SystemTypes.Project, "GlobalConfiguration", Guid.Empty).Parameter.Rows[0]["Name"]);

                // Selection systems stay writable, and every session hears of the change.
                IDataPage selection = first.GetDataPage(SystemTypes.QualityGrp, "GlobalConfiguration", EditorTableTypes.Parameter, Guid.Empty);
                Assert.Null(selection.Items);
                selection.Parameter.Rows[0]["Name"] = "Selected";
                first.SetDataPage(selection, Guid.Empty);
                Assert.Single(changed);
                Assert.Equal(SystemTypes.QualityGrp, changed[0].SystemType);
                Assert.Equal("Selected", first.GetDataPage(SystemTypes.QualityGrp, "GlobalConfiguration", Guid.Empty).Parameter.Rows[0]["Name"]);
            }
            finally
            {
                first.Dispose();
                second.Dispose();
            }
        }

        [Fact]
        public void AddAndRemoveNode_AreRefusedByTheLicence_WhileTheDataLayersNodeEventsReachEverySession()
        {
            string name = NewName();
            using (ICommunicator communicator = Provider.GetObject().OpenProject(WriteXmlProject(name)))
            {
                var added = new List<string>();
                var deleted = new List<string>();
                communicator.NodeAdded += (s, e) => added.Add(e.Key);
                communicator.NodeDeleted += (s, e) => deleted.Add(e.Key);

                Assert.Null(communicator.AddNode(SystemTypes.Project, "Root"));
                Assert.False(communicator.RemoveNode(SystemTypes.Project, "GlobalConfiguration"));
                Assert.NotNull(communicator.GetSystemRoot(SystemTypes.Project).FlatNodes["GlobalConfiguration"]);
                Assert.Empty(added);

                // A node the data layer adds or deletes by itself is reported to the sessions.
                // The data layer is a copy loaded from the install folder, so it is reached by reflection.
                var connection = (IDatabaseConnection)AppDomain.CurrentDomain.GetData("PDBTest.LastConnection");
                object system = connection.Systems[SystemTypes.Project];
                system.GetType().GetMethod("AddAndRemoveOwnNode").Invoke(system, new object[] { "Own" });
                Assert.Equal(new[] { "Own" }, added);
                Assert.Equal(new[] { "Own" }, deleted);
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

        private static object[] Sorted(System.Collections.ICollection keys)
        {
            var list = new List<object>();
            foreach (object key in keys) list.Add(key);
            list.Sort((a, b) => ((int)a).CompareTo((int)b));
            return list.ToArray();
        }
    }
}

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// Test double of a data layer (the XML one by its type name): a Project system with a
    /// GlobalConfiguration node and a QualityGrp selection system with the same tree.
    /// </summary>
    public class DBConnectXML : IDatabaseConnection
    {
        private readonly SystemDictionary _systems = new SystemDictionary();

        public DBConnectXML(IProjectInfo projectInfo)
        {
            ProjectInfo = projectInfo;
            _systems.Add(SystemTypes.Project, new DoubleSystem(SystemTypes.Project, Label));
            _systems.Add(SystemTypes.QualityGrp, new DoubleSystem(SystemTypes.QualityGrp, Label));
            AppDomain.CurrentDomain.SetData("PDBTest.LastConnection", this);
        }

        protected virtual string Label { get { return "XML"; } }
        public SystemDictionary Systems { get { return _systems; } }
        public IProjectInfo ProjectInfo { get; private set; }
        public event SystemChangedEventHandler SystemAdded;
        public event SystemChangedEventHandler SystemRemove;
        public void Save() { }
        public void Dispose() { }
    }

    public class DoubleSystem : SystemBase
    {
        private readonly SystemTypes _type;
        private readonly EditorTable _parameter = new EditorTable();

        public DoubleSystem(SystemTypes type, string label)
        {
            _type = type;
            _systemRoot = new RootNode(type, label, "Root");
            _systemRoot.AddSubNode(new Node(type, NodeTypes.GlobalConfiguration, "Global", "GlobalConfiguration", "Root"));
            _parameter.Columns.Add<string>("Name", "", false);
            _parameter.Columns.Add<int>("LCID", 0, false);
            _parameter.Columns.Add<int>("DesignLCID", 0, false);
            _parameter.Rows.Add("Plant", 1033, 1036);
            _parameter.AcceptChanges();
        }

        public override SystemTypes SystemType { get { return _type; } }
        public override void InitializeGroups() { _initialized = true; }
        public override Node AddNode(string parentkey) { return _systemRoot.AddSubNode(new Node(_type, NodeTypes.Group, "New", "New", parentkey)); }
        public override bool RemoveNode(string key) { return _systemRoot.RemoveSubNode(key); }

        public void AddAndRemoveOwnNode(string key)
        {
            _systemRoot.AddSubNode(new Node(_type, NodeTypes.Group, key, key, "Root"));
            OnAfterNodeAdded(new NodeEventArgs(_type, key));
            OnBeforeNodeDeleted(new NodeEventArgs(_type, key));
            _systemRoot.RemoveSubNode(key);
        }

        protected override EditorTable GetParameter(Node node) { return (EditorTable)_parameter.Copy(); }
        protected override void SetParameter(Node node, EditorTable parameter) { _parameter.Rows[0]["Name"] = parameter.Rows[0]["Name"]; _parameter.AcceptChanges(); }
        protected override EditorTable GetSubGroups(Node node) { return null; }
        protected override EditorTable GetElements(Node node)
        {
            EditorTable items = new EditorTable();
            items.Columns.Add<int>("LCID", 0, false);
            items.Rows.Add(1031);
            return items;
        }
        protected override void SetSubGroups(Node node, EditorTable groups) { }
        protected override void SetElements(Node node, EditorTable elements) { }
    }
}

namespace RaldeRen.PDB.TORTABEX
{
    /// <summary>
    /// Test double of the XAML (TORTABEX) data layer.
    /// </summary>
    public class DBConnectTORTABEX : MelveLor.PDB.XML.DBConnectXML
    {
        public DBConnectTORTABEX(IProjectInfo projectInfo) : base(projectInfo) { }
        protected override string Label { get { return "TORTABEX"; } }
    }
}
