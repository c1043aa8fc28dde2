extern alias tortabex;

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using MelveLor.Development;
using MelveLor.PDB;
using SybeRen.PDB;
using Xunit;
using Pfm = RaldeRen.ProjectFileModel;
using DBConnectTORTABEX = tortabex::RaldeRen.PDB.TORTABEX.DBConnectTORTABEX;

namespace Net48.Tests.RaldeRenPDBTORTABEX
{
    /// <summary>
    /// The XAML data layer (098) on a project made with the project file model (102): a driver
    /// channel Plc1 with the variables Speed and Setpoint in the variable group Standard.
    /// </summary>
    public class XamlDataLayerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pdbxaml-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The random eight-character name gives every test its own project and file names.
        /// </summary>
        private readonly string _name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public XamlDataLayerTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", Path.Combine(_dir, "ErrLog.log"));

            var project = new Pfm.ProjectFile(new Pfm.ProjectFileFactoryXaml(), Path.Combine(_dir, _name + ".vw7"));
            var projectSystem = new Pfm.ProjectSystem { ServerConfig = new Pfm.ServerConfig(), ClientConfig = new Pfm.ClientConfig { EatsF1 = true } };
            projectSystem.GlobalConfig.Lcid = 1031;
            projectSystem.GlobalConfig.ProjectType = "Single";
            // This DBVersion has to match both the install folder name below and Info.DBVersion,
            // so that the layer is found and accepts the project.
            projectSystem.GlobalConfig.DBVersion = "7.1.0.0";
            projectSystem.GlobalConfig.RaldeRenVersion = "7.1";
            projectSystem.ServerConfig.ServerComponents.Add(new Pfm.ServerComponent { Name = "VariableServer", Active = true });
            project.Systems.Add(projectSystem);
            var languages = new Pfm.LanguageSystem();
            languages.Languages.Add(new Pfm.Language { Name = "Deutsch", Lcid = 1031 });
            project.Systems.Add(languages);
            var variables = new Pfm.VariableSystem();
            variables.VariableGroups.Add(new Pfm.VariableGroup { Name = "Standard" });
            var channel = new Pfm.Channel { Name = "Plc1", ChannelType = Pfm.ChannelType.RaldeRenDriver };
            variables.Channels.Add(channel);
            // Variables is keyed by name, and the names are added in this order: Speed first, then
            // Setpoint.
            channel.Variables.Add("Speed", new Pfm.Variable { Name = "Speed", DataType = Pfm.VariableDataType.Double, GroupName = "Standard" });
            channel.Variables.Add("Setpoint", new Pfm.Variable { Name = "Setpoint", DataType = Pfm.VariableDataType.Int32, GroupName = "Standard" });
            project.Systems.Add(variables);
            // The file must be saved before any test opens it, whether through the provider or
            // through DBConnectTORTABEX.
            project.Save();

            // The studio's way: the provider finds the data layer for DBVersion 7.1.0.0 in the install folder.
            string layers = Path.Combine(_dir, "install", "PDB", "7.1.0.0");
            Directory.CreateDirectory(layers);
            File.Copy(typeof(DBConnectTORTABEX).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.TORTABEX.dll"));
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", null);
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
        }

        /// <summary>Name and comment of the variables below the channel Plc1 of the group Standard.</summary>
        private string[] Variables(ICommunicator project)
        {
            // The data access system is initialised first, so its flat node list is filled before
            // the search.
            project.InitializeSystem(SystemTypes.DataAccess);
            // Single needs exactly one node of this type, which the single channel in the single
            // group gives; with none, or more than one, it throws.
            Node channelInGroup = project.GetSystemRoot(SystemTypes.DataAccess).FlatNodes.Cast<Node>().Single(n => n.NodeType == NodeTypes.SelectableVariableNode);
            IDataPage page = project.GetDataPage(SystemTypes.DataAccess, channelInGroup.Key, EditorTableTypes.GroupTable, Guid.Empty);
            // Joins name and comment with a space, so an empty comment gives a trailing space, as
            // in 'Speed '.
            return page.SubGroups.Rows.Cast<DataRow>().Select(r => r["TpdbItems.Name"] + " " + r["Comment"]).ToArray();
        }

        [Fact]
        public void XamlProject_OpenedThroughTheProvider_ListsSystemsAndVariables_AChangeIsDroppedByTheRefusingLicence()
        {
            string file = Path.Combine(_dir, _name + ".vw7");
            // The raw text is kept so the end of the test can show the file was not rewritten by
            // the save.
            string saved = File.ReadAllText(file);
            using (ICommunicator project = Provider.GetObject().OpenProject(file))
            {
                Assert.NotNull(project);
                // Both sides are sorted, so only the set of systems counts, not the order the
                // project reports them in.
                Assert.Equal(new[] { SystemTypes.Project, SystemTypes.Language, SystemTypes.DataAccess }.OrderBy(t => t), project.Systems.Cast<SystemTypes>().OrderBy(t => t));
                Assert.Equal(new[] { "Speed ", "Setpoint " }, Variables(project));
                Assert.Equal(new List<int> { 1031 }, project.GetLCIDs());

                // The licence stand-in keeps the project read-only: the provider drops the page.
                string key = project.GetSystemRoot(SystemTypes.DataAccess).FlatNodes.Cast<Node>().Single(n => n.NodeType == NodeTypes.SelectableVariableNode).Key;
                IDataPage page = project.GetDataPage(SystemTypes.DataAccess, key, EditorTableTypes.GroupTable, Guid.Empty);
                // Row 1 is Setpoint, following the order that Variables returned above.
                page.SubGroups.Rows[1]["Comment"] = "Target speed";
                project.SetDataPage(page, Guid.Empty);
                project.Save();
            }

            // Byte-for-byte the same text, so the save wrote nothing to the file.
            Assert.Equal(saved, File.ReadAllText(file));
            using (ICommunicator project = Provider.GetObject().OpenProject(file))
            {
                Assert.Equal(new[] { "Speed ", "Setpoint " }, Variables(project));
            }
        }

        [Fact]
        public void ClientConfiguration_OfAProjectWithoutServerProjects_OpensWithAnEmptyDefaultServer()
        {
            using (ICommunicator project = Provider.GetObject().OpenProject(Path.Combine(_dir, _name + ".vw7")))
            {
                // The Project system has to be initialised before its ClientConfiguration page is
                // asked for.
                project.InitializeSystem(SystemTypes.Project);
                IDataPage page = project.GetDataPage(SystemTypes.Project, "ClientConfiguration", EditorTableTypes.ParameterTable, Guid.Empty);
                // The saved model has no server projects, so the default server name comes back as
                // the empty string.
                Assert.Equal("", page.Parameter.Rows[0]["DefaultServerName"]);
            }
        }

        /// <summary>
        /// Only name, path and project type can be set; the other values are fixed to match the
        /// project the constructor writes.
        /// </summary>
        private sealed class Info : IProjectInfo
        {
            public string ProjectName { get; set; }
            public string ProjectPath { get; set; }
            public string Version => "7.1";
            public ProjectTypes ProjectType { get; set; } = ProjectTypes.Single;
            public ProductTypes ProductType => ProductTypes.SybeRen;
            public FrameworkTypes FrameworkType => FrameworkTypes.DotNet;
            public DatabaseTypes DatabaseType => DatabaseTypes.Tortabex;
            public string DBVersion => "7.1.0.0";
            public int LCID => 1031;
            public UITypes UIType => UITypes.WPF;
            public PlugInSupportOptions PlugInSupportOption => PlugInSupportOptions.None;
        }

        [Fact]
        public void ServerProjectsContainer_OfAServerProject_OffersAddingAServerProject()
        {
            // Opens the project as a server project, although the saved file says Single, so the
            // Project system builds the tree a server project gets.
            using (var db = new DBConnectTORTABEX(new Info { ProjectName = _name, ProjectPath = _dir, ProjectType = ProjectTypes.Server }))
            {
                ISystem system = db.Systems[SystemTypes.Project];
                // Functions must equal Add exactly, so no other edit function may be offered on
                // this node.
                Assert.Equal(EditFunctions.Add, system.SystemRoot.FlatNodes["ServerProjectConfigurations"].Functions);
                Assert.NotNull(system.AddNode("ServerProjectConfigurations"));
            }
        }

        /// <summary>
        /// Recipe Main holds sub-recipe A; in one edit A is renamed to B and a new row takes the freed name A.
        /// </summary>
        [Fact]
        public void SubRecipeRenamed_AndItsOldNameAddedInTheSameEdit_KeepsBothRows()
        {
            string file = Path.Combine(_dir, _name + ".vw7");
            // Loads the file the constructor saved, adds a recipe server and recipes, and saves
            // again before the layer opens it.
            Pfm.ProjectFile projectFile = new Pfm.ProjectFileFactoryXaml().LoadProjectFile(file);
            projectFile.GetSystem<Pfm.ProjectSystem>().ServerConfig.ServerComponents.Add(new Pfm.ServerComponent { Name = "RecipeServer", Active = true });
            var recipes = new Pfm.RecipeSystem();
            foreach (string name in new[] { "Main", "A", "B" }) recipes.Recipes.Add(new Pfm.Recipe { Name = name });
            // Main's single sub-recipe is A, so it is row 0 of Main's SubGroups below.
            recipes.Recipes["Main"].SubRecipes.Add(new Pfm.SubRecipe { RecipeName = "A" });
            projectFile.Systems.Add(recipes);
            projectFile.Save();

            using (var db = new DBConnectTORTABEX(new Info { ProjectName = _name, ProjectPath = _dir }))
            {
                ISystem system = db.Systems[SystemTypes.Recipe];
                system.InitializeGroups();
                string key = system.SystemRoot.FlatNodes.Cast<Node>().Single(n => n.Text == "Main").Key;
                SystemDataPage page = system.GetDataPage(key, EditorTableTypes.GroupTable);
                // Renaming row 0 to B frees the name A, which the new row then takes in the same
                // page.
                page.SubGroups.Rows[0]["Type"] = "B";
                DataRow added = page.SubGroups.NewRow();
                added["Type"] = "A";
                page.SubGroups.Rows.Add(added);
                system.SetDataPage(key, page);

                // Sorted so that only the two names count: A and B must both survive, and neither
                // row may be merged into the other or lost.
                Assert.Equal(new[] { "A", "B" }, system.GetDataPage(key, EditorTableTypes.GroupTable).SubGroups.Rows.Cast<DataRow>().Select(r => (string)r["Type"]).OrderBy(t => t));
            }
        }
    }
}
