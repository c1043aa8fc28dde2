/*
 * Checks the recent-project lists that OpenProjectsViewModel offers, each test against a fresh
 * SettingsService registered with the static ServiceProvider. OpenDialog builds the dialog the
 * same way every time: it creates the view model, creates its model from ModelType and hands it
 * the parameters. One test records a pair through the compare command and reopens the dialog empty
 * to see the pair offered, then deletes one file and checks that it and the pair are gone. The
 * other test fills the model's list directly and checks its order.
 */
using System;
using System.IO;
using System.Linq;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.ProjectCompare.ViewModel;
using Xunit;

namespace Net48.Tests.RaldeRenProjectCompare
{
    /// <summary>
    /// The open projects dialog's recent lists (100): a compared pair is kept in the settings and
    /// offered again when the dialog next opens, built as the navigation service builds it.
    /// </summary>
    public class RecentProjectsTests : IDisposable
    {
        /// <summary>
        /// A unique directory under the temp path per test instance, so the runs don't share files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "recent-" + Guid.NewGuid().ToString("N"));

        public RecentProjectsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The static provider is disposed first, then the directory and everything under it is
            // removed.
            ServiceProvider.Dispose();
            Directory.Delete(_dir, true);
        }

        private static OpenProjectsViewModel OpenDialog(IParameters parameters)
        {
            var viewModel = new OpenProjectsViewModel();
            // The model type must have a public parameterless constructor. The "as" cast leaves
            // Model null if that type is not an IModel.
            viewModel.Model = Activator.CreateInstance(viewModel.ModelType) as IModel;
            // With null, nothing is preset, so every list the dialog shows comes from the
            // registered settings service.
            viewModel.SetParameters(parameters);
            return viewModel;
        }

        [Fact]
        public void ComparedPair_IsOfferedWhenTheDialogOpensAgain_UntilOneOfItsFilesIsGone()
        {
            // The settings as Program.Main registers them (not loaded from a file: Load needs WPF's
            // MessageBox, which Mono lacks).
            ServiceProvider.RegisterService<ISettingsService>(new SettingsService());
            string left = Path.Combine(_dir, "Left.vw7");
            string right = Path.Combine(_dir, "Right.vw7");
            // Empty files are enough. The lists depend only on whether a file exists, as the
            // deletion further down shows.
            File.WriteAllText(left, "");
            File.WriteAllText(right, "");

            var dialog = OpenDialog(new ProjectFileNamesParameters { ProjectFileNameLeft = left, ProjectFileNameRight = right });
            Assert.True(dialog.CompareCommand.CanExecute(null));
            dialog.CompareCommand.Execute(null);
            // Executing the compare command ends the dialog with a true result, which records the
            // pair in the settings.
            Assert.True(dialog.DialogResult);

            dialog = OpenDialog(null);
            Assert.Equal(left, dialog.RecentProjectsLeft.Single().FileName);
            Assert.Equal(right, dialog.RecentProjectsRight.Single().FileName);
            // The pair was compared just now, so it is the only group offered for today and there
            // are no older groups.
            var pair = dialog.TodayProjectGroups.Single();
            Assert.Equal(new[] { left, right }, new[] { pair.FileNameLeft, pair.FileNameRight });
            Assert.False(dialog.HasOlderProjectGroups);

            // Only the right file is removed, so the left list still offers its entry while the
            // right list and the pair group lose theirs.
            File.Delete(right);
            dialog = OpenDialog(null);
            Assert.Single(dialog.RecentProjectsLeft);
            Assert.Empty(dialog.RecentProjectsRight);
            Assert.False(dialog.HasTodayProjectGroups);
        }

        [Fact]
        public void RecentProjects_ComeWithTheLastOpenedFirst()
        {
            ServiceProvider.RegisterService<ISettingsService>(new SettingsService());
            string older = Path.Combine(_dir, "Older.vw7");
            string newer = Path.Combine(_dir, "Newer.vw7");
            File.WriteAllText(older, "");
            File.WriteAllText(newer, "");

            var model = new OpenProjectsModel();
            model.SetRecentProjects(Side.Left, new RecentProjectsCollection(new[]
            {
                new RecentProject { FileName = older, LastOpened = new DateTime(2026, 1, 2) },
                new RecentProject { FileName = newer, LastOpened = new DateTime(2026, 1, 3) },
            }));
            // The older project went in first, but the model hands the newer one out first,
            // ordered by LastOpened descending.
            Assert.Equal(new[] { newer, older }, model.GetRecentProjects(Side.Left).Select(p => p.FileName));
        }
    }
}
