extern alias pdbxml;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.ProjectCompare.ViewModel;
using RaldeRen.Provider;
using Xunit;
using DBConnectXML = pdbxml::MelveLor.PDB.XML.DBConnectXML;

namespace Net48.Tests.RaldeRenProjectCompare
{
    /// <summary>
    /// Project Compare (100) on two copies of the XML Demo project (099's test project), the right
    /// one with a changed variable, opened through the provider as the program opens them.
    /// </summary>
    public class ProjectCompareTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "compare-" + Guid.NewGuid().ToString("N"));

        public ProjectCompareTests()
        {
            string layers = Path.Combine(_dir, "install", "PDB", "7.1.0.0");
            Directory.CreateDirectory(layers);
            File.Copy(typeof(DBConnectXML).Assembly.Location, Path.Combine(layers, "SybeRen.PDB.XML.dll"));
            Environment.SetEnvironmentVariable("RALDEREN_PATH", Path.Combine(_dir, "install"));
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", Path.Combine(_dir, "ErrLog.log"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("RALDEREN_PATH", null);
            Environment.SetEnvironmentVariable("MELVELOR_ERRLOG", null);
        }

        private string CopyDemo(string name, Func<string, string> change)
        {
            string demo = Path.Combine(Path.GetDirectoryName(typeof(ProjectCompareTests).Assembly.Location), "..", "..", "..", "099_MelveLorPDBXML", "Demo");
            string dir = Path.Combine(_dir, name);
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(demo))
            {
                string text = File.ReadAllText(file).Replace("ProjectName=\"Demo\"", "ProjectName=\"" + name + "\"");
                File.WriteAllText(Path.Combine(dir, Path.GetFileName(file).Replace("Demo", name)), change(text));
            }

            return Path.Combine(dir, name + ".vw7");
        }

        /// <summary>
        /// Compares the two project files as the compare view does once they are opened (the view
        /// runs this under its progress dialog).
        /// </summary>
        private static CompareViewModel Compare(string left, string right)
        {
            var viewModel = new CompareViewModel();
            viewModel.Compare(ProjectFactory.CreateProject(left), ProjectFactory.CreateProject(right), new NestableProgress());
            return viewModel;
        }

        [Fact]
        public void ChangedVariable_IsFoundAndCopied_SaveIsRefusedWhileTheLicenceKeepsTheProjectReadOnly()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            string left = CopyDemo("L" + suffix, t => t);
            string right = CopyDemo("R" + suffix, t => t
                .Replace("<Item Name=\"Setpoint\" Type=\"VT_I4\" />", "<Item Name=\"Setpoint\" Type=\"VT_R4\" />"));

            var viewModel = Compare(left, right);

            // The channel "Intern" is in the tree once, beside the project's own channel.
            Assert.Equal(new[] { "Intern", "Plc1" }, viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.Channel).Select(c => c.Name));
            var variables = viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.Variable).ToDictionary(c => c.Name);
            Assert.Equal(CompareState.Identical, variables["Speed"].State);
            CompareBase setpoint = variables["Setpoint"];
            Assert.Equal(CompareState.Different, setpoint.State);
            Assert.Equal(CompareState.Different, viewModel.Root.State);

            // Copy the right variable to the left, as the compare view's copy command does (nothing
            // blocks it, so there is nothing to ask): the left model object takes the right type.
            Assert.Empty(viewModel.Copy(setpoint, Side.Left, blocker => throw new InvalidOperationException("asked")));
            Assert.Equal("VT_R4", ((Variable)setpoint.ObjectLeft).Type);
            Assert.Equal(CompareState.Identical, setpoint.State);

            // Without a licence for project edit the provider keeps both projects read-only: the
            // saver hands the page on, the provider drops it, and the file stays as it was.
            Assert.True(viewModel.ProjectLeft.IsReadOnly);
            viewModel.Save(new NestableProgress());
            Assert.Contains("<Item Name=\"Setpoint\" Type=\"VT_I4\" />", File.ReadAllText(left));
            Assert.Equal("VT_I4", viewModel.ProjectLeft.GetSystem<IVariableSystem>().GetVariable("Plc1", "Setpoint").Type);
        }

        [Fact]
        public void CopiedTranslation_IsWrittenIntoTheLeftTextOnSave()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            var viewModel = Compare(CopyDemo("L" + suffix, t => t), CopyDemo("R" + suffix, t => t.Replace("Text=\"Anhalten\"", "Text=\"Halt\"")));

            // Only the German text of "Stop" is copied to the left; saving folds it into the left
            // text's list of translations.
            var stop = (CompareObject)viewModel.Root.GetAllChilds().Single(c => c.ObjectType == CompareObjectType.Text && c.Name == "Stop");
            var german = ((CompareTextInfos)stop.TextInfoCompareObjects.Single()).Properties.Cast<CompareTextProperty>().Single(p => p.Lcid == 1031);
            Assert.Empty(viewModel.Copy(german, Side.Left, blocker => throw new InvalidOperationException("asked")));
            viewModel.Save(new NestableProgress());
            Assert.Equal("Halt", ((Text)stop.ObjectLeft).TextInfos.Single(i => i.LCID == 1031).Text);
        }

        [Fact]
        public void MissingRightProject_IsReportedInsteadOfCompared()
        {
            string left = CopyDemo("L" + Guid.NewGuid().ToString("N").Substring(0, 6), t => t);
            string right = Path.Combine(_dir, "Missing", "Missing.vw7");

            // The provider can't open the file: the factory answers null, and the view model reports
            // it instead of comparing.
            Assert.Null(ProjectFactory.CreateProject(right));
            var viewModel = new CompareViewModel();
            viewModel.SetParameters(new ProjectFileNamesParameters { ProjectFileNameLeft = left, ProjectFileNameRight = right }).Wait();
            viewModel.Init();
            Assert.Null(viewModel.Root);
        }

        [Fact]
        public void LanguageSystem_GivesTheProjectsLanguages()
        {
            string file = CopyDemo("L" + Guid.NewGuid().ToString("N").Substring(0, 6), t => t);
            using (IProject project = ProjectFactory.CreateProject(file))
            {
                Assert.Equal(new[] { "1031 Deutsch", "1033 English" }, project.GetSystem<ILanguageSystem>().GetLanguages().Select(l => l.LCID + " " + l.Name));
            }
        }

        [Fact]
        public void AlarmClassOnlyInTheRightProject_IsFoundAndCopied_SaveIsRefused()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            Func<string, string, string> alarms = (t, classes) => t
                .Replace("<ServerComponents />", "<ServerComponents Alarm=\"1\" />")
                .Replace("</ItemSystem>", "</ItemSystem><AlarmSystem><Settings SaveStates=\"0\" ResetAck=\"0\" /><Groups /><Classes>" + classes + "</Classes></AlarmSystem>");
            string left = CopyDemo("L" + suffix, t => alarms(t, "<Class Name=\"Alarm\" />"));
            string right = CopyDemo("R" + suffix, t => alarms(t, "<Class Name=\"Alarm\" /><Class Name=\"Warning\" SngAck=\"-1\" />")
                .Replace("</TextSystem>", "<Group Name=\"AlarmSystem\"><Groups><Group Name=\"Classes\"><Groups><Group Name=\"Warning\"><Texts><Text Name=\"Active\" Text=\"Kommt\" /></Texts></Group></Groups></Group></Groups></Group></TextSystem>"));

            var viewModel = Compare(left, right);

            var classes = viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.AlarmClass).ToDictionary(c => c.Name);
            Assert.Equal(CompareState.Identical, classes["Alarm"].State);
            CompareBase warning = classes["Warning"];
            Assert.Equal(CompareState.RightOnly, warning.State);
            Assert.Equal("Kommt", ((AlarmClass)warning.ObjectRight).StatusTextActive);

            // Copying the right class to the left gives the left project the class.
            warning.CopyToSide(Side.Left);
            Assert.Equal("Warning", ((AlarmClass)warning.ObjectLeft).Name);
            Assert.Equal(CompareState.Identical, warning.State);

            // The provider drops the page of the read-only project: the left file keeps one class.
            viewModel.Save(new NestableProgress());
            Assert.DoesNotContain("Warning", File.ReadAllText(left));
            Assert.Equal(new[] { "Alarm" }, viewModel.ProjectLeft.GetSystem<IAlarmSystem>().GetAlarmClasses().Select(c => c.Name));
        }

        /// <summary>
        /// Compares two copies of the Demo project with recipes, the right one changed further by
        /// changeRight.
        /// </summary>
        private CompareViewModel CompareRecipes(string leftRecipes, string rightRecipes, Func<string, string> changeRight = null)
        {
            Func<string, string, string> withRecipes = (text, recipes) => text
                .Replace("<ServerComponents />", "<ServerComponents Recipe=\"1\" />")
                .Replace("</ItemSystem>", "</ItemSystem><RecipeSystem><Recipes>" + recipes + "</Recipes></RecipeSystem>");
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            return Compare(CopyDemo("L" + suffix, t => withRecipes(t, leftRecipes)),
                CopyDemo("R" + suffix, t => (changeRight ?? (x => x))(withRecipes(t, rightRecipes))));
        }

        [Fact]
        public void RecipeAndLanguage_OfTheRightProject_AreFoundBesideTheOtherSystems()
        {
            var viewModel = CompareRecipes("<Recipe Name=\"Bread\" Cmt=\"Rye\" />", "<Recipe Name=\"Bread\" Cmt=\"Wheat\" /><Recipe Name=\"Cake\" />",
                t => t.Replace("<Language LCID=\"1033\" Name=\"English\" />", "<Language LCID=\"1033\" Name=\"English\" /><Language LCID=\"1036\" Name=\"Francais\" />"));

            // Every system both projects hand out is compared, the project settings first.
            Assert.Equal(new[] { CompareObjectType.ProjectSystem, CompareObjectType.LanguageSystem, CompareObjectType.VariableSystem, CompareObjectType.AlarmSystem, CompareObjectType.LoggingSystem, CompareObjectType.RecipeSystem, CompareObjectType.TrendSystem, CompareObjectType.UserManagmentSystem },
                viewModel.Root.Containers.Select(c => c.ObjectType).ToArray());
            var recipes = viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.Recipe).ToDictionary(c => c.Name, c => c.State);
            Assert.Equal(CompareState.Different, recipes["Bread"]);
            Assert.Equal(CompareState.RightOnly, recipes["Cake"]);
            var languages = viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.Language).ToDictionary(c => c.Name, c => c.State);
            Assert.Equal(CompareState.Identical, languages["1033"]);
            Assert.Equal(CompareState.RightOnly, languages["1036"]);
        }

        [Fact]
        public void EveryPartOfTwoProjects_ShowsEachDifference()
        {
            // Each part differs by an item on one side only and a changed value.
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            string Project(string name, string customer, string group, string high, string alarms, string trends, string events, string users) => CopyDemo(name + suffix, t => t
                .Replace("UIType=\"WPF\"", "UIType=\"WPF\" Customer=\"" + customer + "\"")
                .Replace("<ServerComponents />", "<ServerComponents Alarm=\"1\" Logbook=\"1\" Trend=\"1\" UserManager=\"1\" />")
                .Replace("<Group Name=\"Standard\" />", "<Group Name=\"Standard\" />" + group)
                .Replace("</ItemSystem>", "</ItemSystem><AlarmSystem><Settings /><Types><ValueAlarms><Type Name=\"Level\"><Values><Value Name=\"High\" Value=\"" + high
                    + "\" /></Values></Type></ValueAlarms></Types><Groups><Group Name=\"Plant\"><Groups>" + alarms + "</Groups><Alarms><Alarm Name=\"Stop\" ItmEvt=\"Plc1.Speed\" /></Alarms></Group></Groups><Classes><Class Name=\"Alarm\" /></Classes></AlarmSystem>"
                    + "<ArchiveSystem><Archives><Archive Name=\"Hourly\"><Trends>" + trends + "</Trends></Archive></Archives></ArchiveSystem>"
                    + "<LoggingSystem><Settings /><Categories><Category Name=\"Process\"><Events>" + events + "</Categories></LoggingSystem>"
                    + "<UserSystem><Settings /><UserGroups><UserGroup Name=\"Operators\"><Users>" + users + "</UserGroups></UserSystem>"));
            string left = Project("L", "Mill", "", "90", "<Group Name=\"Pumps\"><Alarms><Alarm Name=\"Dry\" Prio=\"1\" /></Alarms></Group><Group Name=\"Old\" />",
                "<Trend Name=\"Temp\" TrendVar=\"Plc1.Speed\" />", "<Event Name=\"Start\" /></Events></Category><Category Name=\"Service\" />",
                "<User Name=\"Anna\" /></Users></UserGroup><UserGroup Name=\"Guests\" />");
            string right = Project("R", "Bakery", "<Group Name=\"Fast\" UpdateRate=\"100\" />", "95",
                "<Group Name=\"Pumps\"><Alarms><Alarm Name=\"Dry\" Prio=\"2\" /><Alarm Name=\"Wet\" AType=\"Numeric\" TypeName=\"Level\" /></Alarms></Group><Group Name=\"New\" />",
                "<Trend Name=\"Temp\" TrendVar=\"Plc1.Speed\" Cmt=\"Oven\" /><Trend Name=\"Pressure\" />", "<Event Name=\"Start\" Cmt=\"Pump\" /></Events></Category>",
                "<User Name=\"Anna\" Fullname=\"Anna Berg\" /><User Name=\"Ben\" /></Users></UserGroup>");

            var viewModel = Compare(left, right);

            // The Global configuration differs in its customer alone (the project names are not compared);
            // the alarm groups nest by their parent, the numerical alarms are those of their value alarm type.
            var global = (CompareObject)viewModel.Root.GetAllChilds().Single(c => c.ObjectType == CompareObjectType.GlobalConfiguration);
            Assert.Equal(CompareState.Different, global.State);
            Assert.Equal(new[] { "Customer" }, global.Properties.Where(p => p.State == CompareState.Different).Select(p => p.Name));
            var states = viewModel.Root.GetAllChilds().ToLookup(c => c.ObjectType, c => c.Name + " " + c.State);
            Func<CompareObjectType, string[]> of = type => states[type].OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "Fast RightOnly", "Standard Identical" }, of(CompareObjectType.VariableGroup));
            Assert.Equal(new[] { "New RightOnly", "Old LeftOnly", "Plant Different", "Pumps Different" }, of(CompareObjectType.AlarmGroup));
            Assert.Equal(new[] { "Dry Different", "Stop Identical", "Wet RightOnly" }, of(CompareObjectType.Alarm));
            Assert.Equal(new[] { "High Different" }, of(CompareObjectType.NumericalAlarm));
            Assert.Equal(new[] { "Hourly Different" }, of(CompareObjectType.Archive));
            Assert.Equal(new[] { "Pressure RightOnly", "Temp Different" }, of(CompareObjectType.Trend));
            Assert.Equal(new[] { "Process Different", "Service LeftOnly" }, of(CompareObjectType.Category));
            Assert.Equal(new[] { "Start Different" }, of(CompareObjectType.Event));
            Assert.Equal(new[] { "Guests LeftOnly", "Operators Different" }, of(CompareObjectType.UserGroup));
            Assert.Equal(new[] { "Anna Different", "Ben RightOnly" }, of(CompareObjectType.User));
        }

        [Fact]
        public void NextDiffAndPrevDiff_SelectTheNextAndPreviousElementThatIsNotIdentical()
        {
            var viewModel = CompareRecipes("<Recipe Name=\"A\" /><Recipe Name=\"B\" Cmt=\"1\" /><Recipe Name=\"C\" />",
                "<Recipe Name=\"A\" /><Recipe Name=\"B\" Cmt=\"2\" /><Recipe Name=\"C\" /><Recipe Name=\"D\" />");

            // The compare starts on the list of the systems, at the first; the recipes are the first
            // that differ.
            Assert.Equal(CompareObjectType.ProjectSystem, viewModel.Selected.ObjectType);
            viewModel.NextDiffCommand.Execute(null);
            Assert.Equal(CompareObjectType.RecipeSystem, viewModel.Selected.ObjectType);
            viewModel.OpenContainerCommand.Execute(null);
            viewModel.OpenContainerCommand.Execute(null);
            Assert.Equal(new[] { "A", "B", "C", "D" }, viewModel.Elements.Select(e => e.Name));
            Assert.Equal("A", viewModel.Selected.Name);

            viewModel.NextDiffCommand.Execute(null);
            Assert.Equal("B", viewModel.Selected.Name);
            viewModel.NextDiffCommand.Execute(null);
            Assert.Equal("D", viewModel.Selected.Name);
            viewModel.NextDiffCommand.Execute(null);
            Assert.Equal("D", viewModel.Selected.Name);
            viewModel.PrevDiffCommand.Execute(null);
            Assert.Equal("B", viewModel.Selected.Name);
            viewModel.PrevDiffCommand.Execute(null);
            Assert.Equal("B", viewModel.Selected.Name);
            viewModel.PrevCommand.Execute(null);
            Assert.Equal("A", viewModel.Selected.Name);

            // Back goes up to the list the recipe classes are in.
            viewModel.BackCommand.Execute(null);
            Assert.Equal(CompareObjectType.RecipeClasses, viewModel.Selected.ObjectType);
        }

        [Fact]
        public void CopyOfARecipeThatNeedsAVariableOnlyInTheRightProject_IsNotDoneWhenTheQuestionIsRefused()
        {
            var viewModel = CompareRecipes("", "<Recipe Name=\"Cake\" ItmLoad=\"Plc1.Load\" />",
                t => t.Replace("<Item Name=\"Setpoint\" Type=\"VT_I4\" />", "<Item Name=\"Setpoint\" Type=\"VT_I4\" /><Item Name=\"Load\" Type=\"VT_BOOL\" />"));
            CompareBase cake = viewModel.Root.GetAllChilds().Single(c => c.ObjectType == CompareObjectType.Recipe);
            Assert.Equal(CompareState.RightOnly, cake.State);

            // The recipe's load trigger is only in the right project: the copy to the left asks
            // whether it goes along (with its channel, which is one-sided through it; the copy
            // commands ask with AskCopyBlockerDialog); refused, nothing is copied.
            ISet<CompareBase> asked = null;
            Assert.Empty(viewModel.Copy(cake, Side.Left, blocker => { asked = blocker; return false; }));
            CompareBase load = asked.Single(b => b.ObjectType == CompareObjectType.Variable);
            Assert.Equal("Plc1.Load", load.FullName);
            Assert.Equal(CompareState.RightOnly, cake.State);
            Assert.Null(cake.ObjectLeft);
            Assert.Equal(CompareState.RightOnly, load.State);

            // Agreed, the variable is copied with the recipe.
            viewModel.Copy(cake, Side.Left, blocker => true);
            Assert.Equal(CompareState.Identical, cake.State);
            Assert.Equal(CompareState.Identical, load.State);

            // The provider refuses the writes while the licence keeps the left project read-only.
            viewModel.Save(new NestableProgress());
            Assert.Empty(viewModel.ProjectLeft.GetSystem<IRecipeSystem>().GetRecipes());
        }

        [Fact]
        public void InvariantTimeStrings_AreTheSameInEveryThreadCulture()
        {
            // RaldeRen.Tools stands in 100 and in 113 (which writes DateLastModified with it), so it is reached by name.
            Type tools = typeof(CompareState).Assembly.GetType("RaldeRen.Tools.DateTimeExtensions");
            var time = new DateTime(2024, 3, 5, 14, 7, 9);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (string name in new[] { "th-TH", "fi-FI" })    // Buddhist calendar; '.' as time separator
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    Assert.Equal("2024-03-05 14:07:09", tools.GetMethod("ToInvariantString").Invoke(null, new object[] { time }));
                    Assert.Equal("2024-03-05T14:07:09Z", tools.GetMethod("ToISO8601String").Invoke(null, new object[] { time }));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
