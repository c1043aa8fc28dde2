/*
 * Builds a small project in memory with CreateProject, usually saves it as a .vw7 file under a
 * temporary directory, and loads it back through ProjectFileFactory to check what survived. The
 * tests cover a round trip of variables, localized texts, recipes and users; merging a second
 * project under a merge strategy; migrating a file stamped with an older DBVersion; and the
 * runtime change file. That change file is written beside the project and replayed onto a freshly
 * loaded project through RuntimeObjectFile.Initialize. xUnit creates a new class instance per
 * test, so each test gets its own directory from the constructor, and Dispose deletes it.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.RuntimeFile;
using Xunit;

namespace Net.Tests.ProjectFileModel
{
    /// <summary>
    /// The jobs of the project file model (102/101) on a small project made here: save and load,
    /// merge, migrate, and the runtime change file.
    /// </summary>
    public class ProjectFileModelTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps repeated or parallel runs from sharing files; the "N"
        /// format gives 32 hex digits without hyphens, which suits a directory name.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "Net.Tests.102." + Guid.NewGuid().ToString("N"));

        public ProjectFileModelTests()
        {
            Directory.CreateDirectory(directory);
        }

        public void Dispose()
        {
            // The recursive delete removes the saved projects and any .rtvw7 change file. A test
            // that never saved still leaves the empty directory for this call to remove.
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Builds, without saving, a project with one system of each kind the tests read: a project
        /// system, one internal channel with one Int32 variable, a German text for that variable,
        /// one recipe with one item, and one user group with one member. The path is only stored on
        /// the ProjectFile; callers decide whether to call Save.
        /// </summary>
        private ProjectFile CreateProject(string path)
        {
            var projectFile = new ProjectFile(new ProjectFileFactoryXaml(), path);
            projectFile.Systems.Add(new ProjectSystem());

            var variableSystem = new VariableSystem();
            projectFile.Systems.Add(variableSystem);
            var channel = new Channel { Name = "Internal", ChannelType = ChannelType.Intern };
            variableSystem.Channels.Add(channel);
            // The variable is keyed by its name within the channel; the recipe item further down
            // refers to it by channel and name joined with a dot.
            channel.Variables.Add("Motor.Speed", new Variable { DataType = VariableDataType.Int32, Comment = "speed" });

            var languageSystem = new LanguageSystem();
            projectFile.Systems.Add(languageSystem);
            // LCID 1031 is German; the reload test finds the language again with
            // TryGetValue(1031), so languages are keyed by this number.
            var german = new Language { Lcid = 1031 };
            languageSystem.Languages.Add(german);
            // The key is written by hand, and the reload test looks the text up by the variable's
            // LocalizableName, so this string has to equal the key the model derives for that
            // variable.
            german.LocalizedTexts.Add("@ItemSystem.Variables.Internal.Motor.Speed", new LocalizedText { Text = "Drehzahl" });

            var recipeSystem = new RecipeSystem();
            projectFile.Systems.Add(recipeSystem);
            var recipe = new Recipe { Name = "Bake" };
            recipeSystem.Recipes.Add(recipe);
            // SortIndex 4 is a non-default value, so reading it back after a reload shows the
            // property is saved.
            recipe.Items.Add(new RecipeItem { Name = "Internal.Motor.Speed", SortIndex = 4 });

            var userSystem = new UserManagerSystem();
            projectFile.Systems.Add(userSystem);
            userSystem.UserGroups.Add(new UserGroup { Name = "Operators", Level = 3 });
            // The user refers to its group by name only; the tests read GroupName back and look
            // the group up separately in UserGroups.
            userSystem.Users.Add(new User { Name = "anna", GroupName = "Operators", CryptedPassword = 1234 });
            return projectFile;
        }

        [Fact]
        public void SavedProjectLoadsBackWithTheSameContent()
        {
            var path = Path.Combine(directory, "Demo.vw7");
            CreateProject(path).Save();

            // Loading by path gives new objects, so the assertions below test what was written to
            // disk rather than the project built in memory.
            var loaded = ProjectFileFactory.CreateProjectFile(path);

            var variable = loaded.GetSystem<VariableSystem>().Channels["Internal"].Variables["Motor.Speed"];
            Assert.Equal(VariableDataType.Int32, variable.DataType);
            Assert.Equal("speed", variable.Comment);
            // The localizable key must resolve back to the very variable instance in the loaded
            // project, which Assert.Same checks.
            Assert.True(loaded.TryGetHierarchicalItemByLocalizableKey(variable.LocalizableName, out var found));
            Assert.Same(variable, found);

            Assert.True(loaded.GetSystem<LanguageSystem>().Languages.TryGetValue(1031, out var german));
            Assert.True(german.LocalizedTexts.TryGetLocalizedText(variable.LocalizableName, out var text));
            Assert.Equal("Drehzahl", text.Text);

            Assert.Equal(4, loaded.GetSystem<RecipeSystem>().Recipes["Bake"].Items["Internal.Motor.Speed"].SortIndex);
            var userSystem = loaded.GetSystem<UserManagerSystem>();
            Assert.Equal("Operators", userSystem.Users["anna"].GroupName);
            // The value set in CreateProject is expected back unchanged after the save and load.
            Assert.Equal(1234, userSystem.Users["anna"].CryptedPassword);
            Assert.Equal(3, userSystem.UserGroups["Operators"].Level);
        }

        [Fact]
        public void MergeAddsTheOtherProjectsSystemsAndItems()
        {
            var project = CreateProject(Path.Combine(directory, "Left.vw7"));
            var other = new ProjectFile();
            var variableSystem = new VariableSystem();
            other.Systems.Add(variableSystem);
            var plc = new Channel { Name = "PLC1", ChannelType = ChannelType.Opc };
            variableSystem.Channels.Add(plc);
            plc.Variables.Add("Valve", new Variable { DataType = VariableDataType.Boolean });
            var userSystem = new UserManagerSystem();
            other.Systems.Add(userSystem);
            userSystem.Users.Add(new User { Name = "ben", GroupName = "Operators" });
            other.Systems.Add(new TrendSystem());

            // No names clash between the two projects, so the strategy has nothing to decide here;
            // the test checks that a new channel, a new user and a whole system absent on the left
            // are added to the left project.
            project.Merge(other, MergeStrategy.PreferRight);

            // Existing channels keep their place and merged ones follow, giving the order
            // Internal, PLC1.
            Assert.Equal(new[] { "Internal", "PLC1" }, project.GetSystem<VariableSystem>().Channels.Select(c => c.Name));
            Assert.True(project.GetSystem<VariableSystem>().Channels["PLC1"].Variables.ContainsKey("Valve"));
            Assert.Equal(new[] { "anna", "ben" }, project.GetSystem<UserManagerSystem>().Users.Select(u => u.Name));
            // The left project had no TrendSystem, so a non-null result shows that an entire
            // system was carried over.
            Assert.NotNull(project.GetSystemOrDefault<TrendSystem>());
        }

        [Fact]
        public void MergeTakesAConfigurationTheProjectLacks()
        {
            var project = CreateProject(Path.Combine(directory, "Left.vw7"));
            var include = new ProjectFile();
            include.Systems.Add(new ProjectSystem { ClientConfig = new ClientConfig { CurrentLcid = 1033 } });

            // CreateProject sets no ClientConfig, so even under PreferLeft the left side has
            // nothing to keep and the included LCID 1033 is expected to win.
            project.Merge(include, MergeStrategy.PreferLeft);

            Assert.Equal(1033, project.GetSystem<ProjectSystem>().ClientConfig.CurrentLcid);
        }

        [Fact]
        public void MigrationStampsTheVersionAndAppliesTheChanges()
        {
            var oldPath = Path.Combine(directory, "Old.vw7");
            var project = CreateProject(oldPath);
            // An older DBVersion makes the saved file one that needs conversion, which the next
            // assertion checks before migrating.
            project.GetSystem<ProjectSystem>().GlobalConfig.DBVersion = "7.2.0.0";
            project.Save();
            Assert.True(ProjectFileFactory.CreateProjectFile(oldPath).IsConversionRequired(out _));

            var migration = new ProjectFileMigration();
            // Development loads the .vw7 format; the last assertion shows that loading as Mdb is
            // refused with NotSupportedException.
            migration.Load(oldPath, ProjectFileType.Development);
            // Each change names an item by its hierarchical key, made of the system type and the
            // item name in brackets, and sets one property by name to a string value.
            migration.Change(new[]
            {
                new PropertyToChange { HierarchicalItemKey = "Systems[UserManagerSystem].Users[anna]", PropertyName = "Code", Value = "4711" },
            });
            var newPath = Path.Combine(directory, "New.vw7");
            // After saving, the new file is expected to carry ProjectFile.Version as its
            // DBVersion, to need no conversion and to hold the changed property.
            migration.Save(newPath);

            var migrated = ProjectFileFactory.CreateProjectFile(newPath);
            Assert.Equal(ProjectFile.Version.ToString(), migrated.GetSystem<ProjectSystem>().GlobalConfig.DBVersion);
            Assert.False(migrated.IsConversionRequired(out _));
            Assert.Equal("4711", migrated.GetSystem<UserManagerSystem>().Users["anna"].Code);
            Assert.Throws<NotSupportedException>(() => new ProjectFileMigration().Load(oldPath, ProjectFileType.Mdb));
        }

        [Fact]
        public void RuntimeChangesAreWrittenAndAppliedToTheProject()
        {
            var path = Path.Combine(directory, "Demo.vw7");
            CreateProject(path).Save();
            var runtimePath = Path.Combine(directory, "Demo.rtvw7");

            var running = ProjectFileFactory.CreateProjectFile(path);
            // The change file sits beside the project with the .rtvw7 extension; the project file
            // itself is not saved again in this test.
            var changes = new RuntimeObjectFile(runtimePath);
            var carl = new User { Name = "carl", GroupName = "Operators" };
            running.GetSystem<UserManagerSystem>().Users.Add(carl);
            // The user is added twice on purpose: the collection add changes the running model,
            // while changes.Add records the addition so it can be replayed later.
            changes.Add(carl);
            // Records one property change by name and value on an existing group; after replay the
            // level is expected to read 7 instead of 3.
            changes.Change(running.GetSystem<UserManagerSystem>().UserGroups["Operators"], "Level", 7);
            changes.Save();

            // As the runtime loads its changes: the project file, then the change file on top.
            var restarted = ProjectFileFactory.CreateProjectFile(path);
            var customAttributes = new CustomAttributeDictionary();
            // DeserializeCustomAttributes of the dictionary is passed as the callback, and the
            // same dictionary is handed to Initialize next.
            var runtimeFile = ProjectFileFactory.CreateRuntimeFile(runtimePath, customAttributes.DeserializeCustomAttributes);
            var reloaded = new RuntimeObjectFile(runtimePath);
            // Initialize replays the recorded addition and change onto the freshly loaded project,
            // so both show up although the .vw7 file still holds the original content.
            reloaded.Initialize(customAttributes, runtimeFile, restarted);

            var userSystem = restarted.GetSystem<UserManagerSystem>();
            Assert.Equal(new[] { "anna", "carl" }, userSystem.Users.Select(u => u.Name));
            Assert.Equal(7, userSystem.UserGroups["Operators"].Level);
            // After replay the change file still tracks the added user as Added, keyed by the
            // object in the restarted project.
            Assert.Equal(RuntimeStorableObjectState.Added, reloaded.GetObjectState(userSystem.Users["carl"]));
        }

        [Fact]
        public void RuntimeChangesAllRevertedLeaveNothingToReplay()
        {
            var path = Path.Combine(directory, "Demo.vw7");
            CreateProject(path).Save();
            var runtimePath = Path.Combine(directory, "Demo.rtvw7");
            var running = ProjectFileFactory.CreateProjectFile(path);
            var changes = new RuntimeObjectFile(runtimePath);
            var carl = new User { Name = "carl", GroupName = "Operators" };
            running.GetSystem<UserManagerSystem>().Users.Add(carl);
            changes.Add(carl);
            // Saved once after the add and again after the remove; since the project file never
            // had this user, the second save is expected to leave nothing to replay.
            changes.Save();
            changes.Remove(carl);
            changes.Save();

            var restarted = ProjectFileFactory.CreateProjectFile(path);
            var customAttributes = new CustomAttributeDictionary();
            var runtimeFile = ProjectFileFactory.CreateRuntimeFile(runtimePath, customAttributes.DeserializeCustomAttributes);
            new RuntimeObjectFile(runtimePath).Initialize(customAttributes, runtimeFile, restarted);

            Assert.Equal(new[] { "anna" }, restarted.GetSystem<UserManagerSystem>().Users.Select(u => u.Name));
        }

        [Fact]
        public void RuntimeRemovalOfAnItemTheProjectNoLongerHasIsSkipped()
        {
            var path = Path.Combine(directory, "Demo.vw7");
            CreateProject(path).Save();
            var runtimePath = Path.Combine(directory, "Demo.rtvw7");
            var running = ProjectFileFactory.CreateProjectFile(path);
            var changes = new RuntimeObjectFile(runtimePath);
            // Records a removal of a user that the saved project still has at this point.
            changes.Remove(running.GetSystem<UserManagerSystem>().Users["anna"]);
            changes.Save();

            // The project is edited afterwards and loses the user too.
            var edited = ProjectFileFactory.CreateProjectFile(path);
            // Saving the project without the user leaves the recorded removal pointing at an item
            // that no longer exists.
            edited.GetSystem<UserManagerSystem>().Users.RemoveNamedElement("anna");
            edited.Save();

            var restarted = ProjectFileFactory.CreateProjectFile(path);
            var customAttributes = new CustomAttributeDictionary();
            var runtimeFile = ProjectFileFactory.CreateRuntimeFile(runtimePath, customAttributes.DeserializeCustomAttributes);
            // The replay has to skip that dangling removal without throwing; the group, which the
            // change file never touched, keeps its level of 3.
            new RuntimeObjectFile(runtimePath).Initialize(customAttributes, runtimeFile, restarted);

            Assert.Empty(restarted.GetSystem<UserManagerSystem>().Users);
            Assert.Equal(3, restarted.GetSystem<UserManagerSystem>().UserGroups["Operators"].Level);
        }
    }
}
