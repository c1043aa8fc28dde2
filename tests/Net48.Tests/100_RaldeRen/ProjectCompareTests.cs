extern alias pdbxml;

using System;
using System.IO;
using System.Linq;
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

        [Fact]
        public void ChangedVariable_IsFoundAndCopied_SaveIsRefusedWhileTheLicenceKeepsTheProjectReadOnly()
        {
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 6);
            string left = CopyDemo("L" + suffix, t => t);
            string right = CopyDemo("R" + suffix, t => t
                .Replace("<Item Name=\"Setpoint\" Type=\"VT_I4\" />", "<Item Name=\"Setpoint\" Type=\"VT_R4\" />"));

            var viewModel = new CompareViewModel();
            viewModel.SetParameters(new ProjectFileNamesParameters { ProjectFileNameLeft = left, ProjectFileNameRight = right }).Wait();
            viewModel.Init();

            // The channel "Intern" is in the tree once, beside the project's own channel.
            Assert.Equal(new[] { "Intern", "Plc1" }, viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.Channel).Select(c => c.Name));
            var variables = viewModel.Root.GetAllChilds().Where(c => c.ObjectType == CompareObjectType.Variable).ToDictionary(c => c.Name);
            Assert.Equal(CompareState.Identical, variables["Speed"].State);
            CompareBase setpoint = variables["Setpoint"];
            Assert.Equal(CompareState.Different, setpoint.State);
            Assert.Equal(CompareState.Different, viewModel.Root.State);

            // Copy the right variable to the left, as the compare view's copy command does: the left
            // model object takes the right type.
            viewModel.CopyToLeftCommand.Execute(setpoint);
            Assert.Equal("VT_R4", ((Variable)setpoint.ObjectLeft).Type);
            Assert.Equal(CompareState.Identical, setpoint.State);

            // Without a licence for project edit the provider keeps both projects read-only: the
            // saver hands the page on, the provider drops it, and the file stays as it was.
            Assert.True(viewModel.ProjectLeft.IsReadOnly);
            viewModel.SaveCommand.Execute(null);
            Assert.Contains("<Item Name=\"Setpoint\" Type=\"VT_I4\" />", File.ReadAllText(left));
            Assert.Equal("VT_I4", viewModel.ProjectLeft.GetSystem<IVariableSystem>().GetVariable("Plc1", "Setpoint").Type);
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

            var viewModel = new CompareViewModel();
            viewModel.SetParameters(new ProjectFileNamesParameters { ProjectFileNameLeft = left, ProjectFileNameRight = right }).Wait();
            viewModel.Init();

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
    }
}
