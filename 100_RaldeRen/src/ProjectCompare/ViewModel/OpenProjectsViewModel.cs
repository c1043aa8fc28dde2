/*
 * Backs the dialog that picks the two project files to compare. SetParameters fills in the file
 * names handed in and loads each side's recent projects and the recent pairs from the model. The
 * pairs are split into pinned, today, this week, this month and older sections. Every file name
 * change refreshes CompareCommand, which can run once both names are set or when a recent pair is
 * its parameter. Compare writes the updated lists to the model, sets DialogResult and sends the
 * names to CompareViewModel through the message service.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Components;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;

namespace RaldeRen.ProjectCompare.ViewModel
{
    /// <summary>
    /// The open projects dialog: a project file for each side, picked by file dialog or from the
    /// side's recent projects, or a recent pair. Compare stores the choice in the recent lists and
    /// closes the dialog with true.
    /// </summary>
    internal class OpenProjectsViewModel : ViewModelBase, IOpenProjectsViewModel
    {
        /// <summary>
        /// Null when the model handed in is not an IOpenProjectsModel; the recent lists then stay
        /// empty and Compare stores nothing.
        /// </summary>
        private IOpenProjectsModel model;
        private string projectFileNameLeft;
        private string projectDirectoryLeft;
        private string projectFileNameRight;
        private string projectDirectoryRight;
        private RecentProjectsCollection recentProjectsLeft = new RecentProjectsCollection();
        private RecentProjectsCollection recentProjectsRight = new RecentProjectsCollection();
        private RecentProject selectedRecentProjectLeft;
        private RecentProject selectedRecentProjectRight;
        /// <summary>
        /// The full list of pairs as the model gave it; Compare searches it for an existing pair,
        /// while the section properties only hold its subsets.
        /// </summary>
        private RecentProjectGroupsCollection recentProjectGroups = new RecentProjectGroupsCollection();
        private bool? dialogResult;

        public OpenProjectsViewModel()
        {
            // CompareCommand gets CanCompare as its can-execute test; the file name setters
            // re-raise it.
            OpenProjectCommand = new SimpleCommand(OpenProject);
            CompareCommand = new SimpleCommand(Compare, CanCompare);
        }

        /// <summary>
        /// The Model setter below accepts the model only through IOpenProjectsModel.
        /// </summary>
        public Type ModelType => typeof(OpenProjectsModel);

        public IModel Model
        {
            set { model = value as IOpenProjectsModel; }
        }

        /// <summary>
        /// File names handed in (the command line's) are shown first; the recent lists come from
        /// the model.
        /// </summary>
        public Task SetParameters(IParameters parameters)
        {
            // Other parameter types leave the names unchanged; the names handed in may be null or
            // empty.
            if (parameters is ProjectFileNamesParameters fileNames)
            {
                ProjectFileNameLeft = fileNames.ProjectFileNameLeft;
                ProjectFileNameRight = fileNames.ProjectFileNameRight;
            }

            // Without a model the recent collections keep their empty initial values and no
            // sections are filled.
            if (model != null)
            {
                RecentProjectsLeft = model.GetRecentProjects(Side.Left);
                RecentProjectsRight = model.GetRecentProjects(Side.Right);
                SetRecentProjectGroups(model.GetRecentProjectGroups());
            }

            return Task.CompletedTask;
        }

        #region Projects

        public string ProjectFileNameLeft
        {
            get => projectFileNameLeft;
            // Re-evaluates CanCompare, so the compare button enables as soon as both names are
            // non-empty.
            set { projectFileNameLeft = value; OnPropertyChanged(); CompareCommand.OnCanExecuteChanged(); }
        }

        public string ProjectDirectoryLeft
        {
            get => projectDirectoryLeft;
            set { projectDirectoryLeft = value; OnPropertyChanged(); }
        }

        public string ProjectFileNameRight
        {
            get => projectFileNameRight;
            set { projectFileNameRight = value; OnPropertyChanged(); CompareCommand.OnCanExecuteChanged(); }
        }

        public string ProjectDirectoryRight
        {
            get => projectDirectoryRight;
            set { projectDirectoryRight = value; OnPropertyChanged(); }
        }

        public RecentProjectsCollection RecentProjectsLeft
        {
            get => recentProjectsLeft;
            set { recentProjectsLeft = value; OnPropertyChanged(); }
        }

        public RecentProjectsCollection RecentProjectsRight
        {
            get => recentProjectsRight;
            set { recentProjectsRight = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Picking a recent project makes it the side's project.
        /// </summary>
        public RecentProject SelectedRecentProjectLeft
        {
            get => selectedRecentProjectLeft;
            set
            {
                selectedRecentProjectLeft = value;
                OnPropertyChanged();
                // Clearing the selection (null) leaves the file name as it was.
                if (value != null)
                {
                    ProjectFileNameLeft = value.FileName;
                }
            }
        }

        public RecentProject SelectedRecentProjectRight
        {
            get => selectedRecentProjectRight;
            set
            {
                selectedRecentProjectRight = value;
                OnPropertyChanged();
                if (value != null)
                {
                    ProjectFileNameRight = value.FileName;
                }
            }
        }

        #endregion

        #region Project groups

        public RecentProjectGroupsCollection PinnedProjectGroups { get; private set; } = new RecentProjectGroupsCollection();
        public bool HasPinnedProjectGroups => PinnedProjectGroups.Count > 0;

        public RecentProjectGroupsCollection TodayProjectGroups { get; private set; } = new RecentProjectGroupsCollection();
        public bool HasTodayProjectGroups => TodayProjectGroups.Count > 0;

        public RecentProjectGroupsCollection ThisWeekProjectGroups { get; private set; } = new RecentProjectGroupsCollection();
        public bool HasThisWeekProjectGroups => ThisWeekProjectGroups.Count > 0;

        public RecentProjectGroupsCollection ThisMonthProjectGroups { get; private set; } = new RecentProjectGroupsCollection();
        public bool HasThisMonthProjectGroups => ThisMonthProjectGroups.Count > 0;

        public RecentProjectGroupsCollection OlderProjectGroups { get; private set; } = new RecentProjectGroupsCollection();
        public bool HasOlderProjectGroups => OlderProjectGroups.Count > 0;

        /// <summary>
        /// Splits the pairs by age: pinned ones first, the others by the day, week (of the current
        /// culture) and month they were last opened in. Each section is newest first.
        /// </summary>
        private void SetRecentProjectGroups(RecentProjectGroupsCollection groups)
        {
            recentProjectGroups = groups;
            var today = DateTime.Today;
            var firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            // Steps back to the culture's first day of the week. The +7 keeps the left operand of
            // % non-negative, because C# % keeps the sign. Example: with today a Wednesday (3) and
            // a Monday (1) start, (3-1+7)%7 = 2 days back; with today a Sunday (0), (0-1+7)%7 = 6
            // days back.
            var startOfWeek = today.AddDays(-(((int)today.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
            var startOfMonth = new DateTime(today.Year, today.Month, 1);
            // Sorted once, so every section below keeps newest-first order.
            var unpinned = groups.Where(g => !g.IsPinned).OrderByDescending(g => g.LastOpened).ToList();

            PinnedProjectGroups = new RecentProjectGroupsCollection(groups.Where(g => g.IsPinned).OrderByDescending(g => g.LastOpened));
            // Every pair opened at or after midnight today lands here.
            TodayProjectGroups = new RecentProjectGroupsCollection(unpinned.Where(g => g.LastOpened >= today));
            ThisWeekProjectGroups = new RecentProjectGroupsCollection(unpinned.Where(g => g.LastOpened < today && g.LastOpened >= startOfWeek));
            // When the week began in the previous month, startOfMonth is later than startOfWeek
            // and this section is empty. Example: on the 2nd of a month falling on a Wednesday,
            // the week starts on the previous month's last day, so nothing can be both before it
            // and on or after the 1st.
            ThisMonthProjectGroups = new RecentProjectGroupsCollection(unpinned.Where(g => g.LastOpened < startOfWeek && g.LastOpened >= startOfMonth));
            // Takes the pairs older than the earlier of the two bounds, so each unpinned pair
            // falls into exactly one section.
            OlderProjectGroups = new RecentProjectGroupsCollection(unpinned.Where(g => g.LastOpened < startOfWeek && g.LastOpened < startOfMonth));

            // The section properties have plain setters and the Has flags are computed, so the
            // view learns of the new collections only through these notifications.
            OnPropertyChanged(nameof(PinnedProjectGroups));
            OnPropertyChanged(nameof(HasPinnedProjectGroups));
            OnPropertyChanged(nameof(TodayProjectGroups));
            OnPropertyChanged(nameof(HasTodayProjectGroups));
            OnPropertyChanged(nameof(ThisWeekProjectGroups));
            OnPropertyChanged(nameof(HasThisWeekProjectGroups));
            OnPropertyChanged(nameof(ThisMonthProjectGroups));
            OnPropertyChanged(nameof(HasThisMonthProjectGroups));
            OnPropertyChanged(nameof(OlderProjectGroups));
            OnPropertyChanged(nameof(HasOlderProjectGroups));
        }

        #endregion

        #region Commands

        /// <summary>
        /// The parameter is the Side whose project is chosen in the file dialog.
        /// </summary>
        public SimpleCommand OpenProjectCommand { get; }

        /// <summary>
        /// Compares the two chosen projects, or the recent pair given as parameter.
        /// </summary>
        public SimpleCommand CompareCommand { get; }

        /// <summary>
        /// Null until the dialog closes: true after Compare, false when it is closed otherwise.
        /// </summary>
        public bool? DialogResult
        {
            // Set to true by Compare, before the compare message is sent.
            get => dialogResult;
            set { dialogResult = value; OnPropertyChanged(); }
        }

        private void OpenProject(object parameter)
        {
            // A parameter that is not a Side chooses the left side.
            var side = parameter is Side s ? s : Side.Left;
            var dialog = new OpenFileDialog
            {
                Filter = TextRes.GetText("filRaldeRen"),
                InitialDirectory = side == Side.Left ? ProjectDirectoryLeft : ProjectDirectoryRight,
                FileName = side == Side.Left ? ProjectFileNameLeft : ProjectFileNameRight,
            };
            // A cancelled dialog leaves both the name and the directory unchanged.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            if (side == Side.Left)
            {
                ProjectFileNameLeft = dialog.FileName;
                // The directory is remembered only for this dialog's next file dialog on the same
                // side.
                ProjectDirectoryLeft = Path.GetDirectoryName(dialog.FileName);
            }
            else
            {
                ProjectFileNameRight = dialog.FileName;
                ProjectDirectoryRight = Path.GetDirectoryName(dialog.FileName);
            }
        }

        private bool CanCompare(object parameter)
        {
            // A recent pair given as the parameter always enables the command, whatever names are
            // typed in.
            return parameter is RecentProjectGroup
                || (!string.IsNullOrEmpty(ProjectFileNameLeft) && !string.IsNullOrEmpty(ProjectFileNameRight));
        }

        /// <summary>
        /// Each project moves to the top of its side's list and the pair to the top of the groups,
        /// with the time now; pins are kept. The dialog closes and the pair goes to the compare view.
        /// </summary>
        private void Compare(object parameter)
        {
            if (parameter is RecentProjectGroup group)
            {
                // Going through the setters also refreshes CanCompare and the displayed names.
                ProjectFileNameLeft = group.FileNameLeft;
                ProjectFileNameRight = group.FileNameRight;
            }

            var now = DateTime.Now;
            // Without a model nothing is recorded, but the dialog still closes and the names are
            // still sent.
            if (model != null)
            {
                // The new lists go only to the model; RecentProjectsLeft and RecentProjectsRight
                // keep the lists they had.
                model.SetRecentProjects(Side.Left, AddRecentProject(RecentProjectsLeft, ProjectFileNameLeft, now));
                model.SetRecentProjects(Side.Right, AddRecentProject(RecentProjectsRight, ProjectFileNameRight, now));

                // Both names are matched case-insensitively and by side, so a swapped pair counts
                // as a different group.
                var old = recentProjectGroups.FirstOrDefault(g =>
                    string.Equals(g.FileNameLeft, ProjectFileNameLeft, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(g.FileNameRight, ProjectFileNameRight, StringComparison.OrdinalIgnoreCase));
                // Drops the old entry by reference; when none matched, old is null and every group
                // is kept.
                var groups = new RecentProjectGroupsCollection(recentProjectGroups.Where(g => g != old));
                // The new entry carries the old entry's pin, so a pinned pair stays pinned while
                // its time moves to now.
                groups.Insert(0, new RecentProjectGroup { FileNameLeft = ProjectFileNameLeft, FileNameRight = ProjectFileNameRight, LastOpened = now, IsPinned = old?.IsPinned ?? false });
                model.SetRecentProjectGroups(groups);
            }

            DialogResult = true;
            // The compare view compares the chosen files.
            ServiceProvider.GetService<IMessageService>()?.SendMessage(this, typeof(CompareViewModel), new ProjectFileNamesParameters { ProjectFileNameLeft = ProjectFileNameLeft, ProjectFileNameRight = ProjectFileNameRight });
        }

        /// <summary>
        /// Returns a new collection and leaves the one passed in unchanged.
        /// </summary>
        private static RecentProjectsCollection AddRecentProject(RecentProjectsCollection recentProjects, string fileName, DateTime now)
        {
            // Case-insensitive, so "A.prj" and "a.prj" count as the same project. Only the first
            // match is replaced, and the new entry takes the spelling just used.
            var old = recentProjects.FirstOrDefault(p => string.Equals(p.FileName, fileName, StringComparison.OrdinalIgnoreCase));
            var result = new RecentProjectsCollection(recentProjects.Where(p => p != old));
            // Inserted at index 0 whether or not it was listed before; this method adds no length
            // limit. Example: [B, A] opened with a gives [a with A's pin, B].
            result.Insert(0, new RecentProject { FileName = fileName, LastOpened = now, IsPinned = old?.IsPinned ?? false });
            return result;
        }

        #endregion
    }
}
