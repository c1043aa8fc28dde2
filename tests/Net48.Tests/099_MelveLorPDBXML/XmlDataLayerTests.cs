/*
 * Exercises the XML data layer on a prepared Demo project, copied into a temp folder under a fresh
 * name. The constructor rewrites each file's name and its ProjectName attribute and sets
 * MELVELOR_ERRLOG to a log in that folder. Tests open the project either directly with
 * DBConnectXML through Open and the private Info, or through the provider, which needs the layer's
 * assembly in an install folder that OpenThroughTheProvider creates on first use. Some tests first
 * change the .vw7 text with string replacements to add or break parts of the project.
 */
extern alias pdbxml;

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using MelveLor.PDB;
using SybeRen.PDB;
using Xunit;
using DBConnectXML = pdbxml::MelveLor.PDB.XML.DBConnectXML;

namespace Net48.Tests.MelveLorPDBXML
{
    /// <summary>
    /// The XML data layer (099) on the project made for the purpose, Demo/Demo.vw7 with its language
    /// files for 1031 and 1033, copied under a fresh name into a temp folder.
    /// </summary>
    public class XmlDataLayerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdbxml-" + Guid.NewGuid().ToString("N"));
        private readonly string _name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The layer's log file; the schema test reads it after opening a broken project.
        /// </summary>
        private readonly string _log;

        public XmlDataLayerTests()
        {
            Directory.CreateDirectory(_dir);
            _log = Path.Combine(_dir, "ErrLog.log");
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", _log);
            // The Demo folder is found relative to the test assembly, three levels up, so the
            // build output layout must keep that distance.
            string demo = Path.Combine(Path.GetDirectoryName(typeof(XmlDataLayerTests).Assembly.Location), "..", "..", "..", "099_MelveLorPDBXML", "Demo");
            foreach (string file in Directory.GetFiles(demo))
            {
                // The ProjectName attribute is renamed to match, so the copied files agree with
                // the new file names.
                string text = File.ReadAllText(file).Replace("ProjectName=\"Demo\"", "ProjectName=\"" + _name + "\"");
                // Language files are renamed too, for example Demo.1031.lng becomes
                // <_name>.1031.lng, the name the language test expects.
                File.WriteAllText(Path.Combine(_dir, Path.GetFileName(file).Replace("Demo", _name)), text);
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", null);
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
        }

        private sealed class Info : IProjectInfo
        {
            public string ProjectName { get; set; }
            public string ProjectPath { get; set; }
            public string Version { get; set; } = "7.1";
            public ProjectTypes ProjectType => ProjectTypes.Single;
            public ProductTypes ProductType => ProductTypes.SybeRen;
            public FrameworkTypes FrameworkType => FrameworkTypes.DotNet;
            public DatabaseTypes DatabaseType => DatabaseTypes.Xml;
            public string DBVersion => "7.1.0.0";
            public int LCID => 1031;
            public UITypes UIType => UITypes.WPF;
            public PlugInSupportOptions PlugInSupportOption => PlugInSupportOptions.None;
        }

        private DBConnectXML Open(string version = "7.1")
        {
            // version becomes Info.Version; passing 7.0 makes the constructor throw
            // WrongVersionException, as the schema test shows.
            return new DBConnectXML(new Info { ProjectName = _name, ProjectPath = _dir, Version = version });
        }

        /// <summary>
        /// The studio's way: the provider finds the data layer for DBVersion 7.1.0.0 in the install folder.
        /// </summary>
        private ICommunicator OpenThroughTheProvider()
        {
            string layers = Path.Combine(_dir, "install", "PDB", "7.1.0.0");
            // A second call in the same test reuses the folder; File.Copy without overwrite would
            // throw an IOException on an existing file.
            if (!Directory.Exists(layers))
            {
                Directory.CreateDirectory(layers);
                File.Copy(typeof(DBConnectXML).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.XML.dll"));
            }
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
            return Provider.GetObject().OpenProject(Path.Combine(_dir, _name + ".vw7"));
        }

        [Fact]
        public void OpenProject_ThroughTheProvider_ListsVariablesAndTextsOfBothLanguages()
        {
            using (ICommunicator project = OpenThroughTheProvider())
            {
                Assert.NotNull(project);
                project.InitializeSystem(SystemTypes.DataAccess);
                Node channel = project.GetSystemRoot(SystemTypes.DataAccess).FlatNodes.Cast<Node>().Single(n => n.NodeType == NodeTypes.ChannelDRV);
                IDataPage variables = project.GetDataPage(SystemTypes.DataAccess, channel.Key, EditorTableTypes.ItemTable, Guid.Empty);
                // Rows come out in file order: Speed with a double type and a German text,
                // Setpoint with a 32-bit integer type and no text.
                Assert.Equal(new[] { "Speed VT_R8 Drehzahl", "Setpoint VT_I4 " },
                    variables.Items.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["Type"] + " " + r["Text"]).ToArray());

                project.InitializeSystem(SystemTypes.Language);
                IDataPage texts = project.GetDataPage(SystemTypes.Language, "TextGroup0", EditorTableTypes.ItemTable, Guid.Empty);
                // Each row carries one column per language file, L1031 and L1033, read from the
                // two .lng files.
                Assert.Equal(new[] { "Start Starten Start", "Stop Anhalten Stop" },
                    texts.Items.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["L1031"] + " " + r["L1033"]).ToArray());
            }
        }

        [Fact]
        public void TextChangedInOneLanguage_IsDroppedByTheRefusingLicence_AndBothLanguageFilesStayUnchanged()
        {
            string english = Path.Combine(_dir, _name + ".1033.lng");
            string german = Path.Combine(_dir, _name + ".1031.lng");
            // Both files are captured, so the test can show that neither language file was
            // written, not just the edited one.
            string englishSaved = File.ReadAllText(english), germanSaved = File.ReadAllText(german);
            using (ICommunicator project = OpenThroughTheProvider())
            {
                project.InitializeSystem(SystemTypes.Language);
                IDataPage page = project.GetDataPage(SystemTypes.Language, "TextGroup0", EditorTableTypes.ItemTable, Guid.Empty);
                page.Items.Rows[0]["L1033"] = "Begin";
                project.SetDataPage(page, Guid.Empty);
                project.Save();
            }

            Assert.Equal(englishSaved, File.ReadAllText(english));
            Assert.Equal(germanSaved, File.ReadAllText(german));
            using (ICommunicator project = OpenThroughTheProvider())
            {
                project.InitializeSystem(SystemTypes.Language);
                IDataPage texts = project.GetDataPage(SystemTypes.Language, "TextGroup0", EditorTableTypes.ItemTable, Guid.Empty);
                // The first row's English text is still Start, not the Begin set in the dropped
                // edit.
                Assert.Equal("Start", texts.Items.Rows[0]["L1033"]);
            }
        }

        [Fact]
        public void ProjectFileBreakingTheSchema_IsLoggedAndRepaired_OtherVersionIsRefused()
        {
            string file = Path.Combine(_dir, _name + ".vw7");
            // Adds an element unknown to the schema right after ServerComponents.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<ServerComponents />", "<ServerComponents /><Unknown />"));

            using (DBConnectXML db = Open())
            {
                // The layer still opens and builds its systems despite the broken schema.
                Assert.NotNull(db.Systems[SystemTypes.DataAccess]);
            }
            // The repair leaves this German schema message in the log named by MELVELOR_ERRLOG.
            Assert.Contains("Die Projektdatenbank entspricht nicht dem erwarteten Schema!", File.ReadAllText(_log));

            Assert.Throws<WrongVersionException>(() => Open("7.0"));
        }

        [Fact]
        public void ValueAlarmTypeAdded_GetsItsNameAsDefaultText()
        {
            string file = Path.Combine(_dir, _name + ".vw7");
            // Switches the Alarm component on, appends an empty AlarmSystem after ItemSystem, and
            // adds the matching text group path AlarmSystem/Types/ValueAlarms to the TextSystem.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<ServerComponents />", "<ServerComponents Alarm=\"-1\" />")
                .Replace("</ItemSystem>", "</ItemSystem><AlarmSystem><Settings /><Types><ValueAlarms /></Types><Groups /></AlarmSystem>")
                .Replace("<TextSystem>", "<TextSystem><Group Name=\"AlarmSystem\"><Groups><Group Name=\"Types\"><Groups><Group Name=\"ValueAlarms\" /></Groups></Group></Groups></Group>"));

            using (DBConnectXML db = Open())
            {
                ISystem alarm = db.Systems[SystemTypes.Alarm];
                alarm.InitializeGroups();
                // Adds a value alarm type under the node key ValueAlarmTypes; null would mean the
                // node refused the add.
                Node type = alarm.AddNode("ValueAlarmTypes");
                Assert.NotNull(type);
                Assert.Equal(type.Text, type.DBParameters["LanguageText"].Value);
            }
        }

        [Fact]
        public void TextSystemCache_OfTheProject_HoldsItsTextGroups()
        {
            var pdb = new System.Xml.XmlDocument();
            pdb.Load(Path.Combine(_dir, _name + ".vw7"));
            Type cacheType = typeof(DBConnectXML).Assembly.GetType("MelveLor.PDB.XML.TextSystemCache");
            // The cache is built by reflection straight from the loaded project file, with the
            // folder and the project name.
            object cache = Activator.CreateInstance(cacheType, pdb, _dir, _name);
            // Reads the private _flatNodes dictionary, whose keys are the dotted paths of the text
            // groups.
            var groups = (System.Collections.IDictionary)cacheType.GetField("_flatNodes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cache);
            // Keys are sorted before the comparison, so only the set of three paths counts.
            Assert.Equal(new[] { "TextSystem.Application", "TextSystem.ItemSystem", "TextSystem.ItemSystem.Plc1" }, groups.Keys.Cast<string>().OrderBy(k => k));
        }
    }
}
