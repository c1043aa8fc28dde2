using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Components;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.ProjectCompare.View;
using RaldeRen.Provider;
using RaldeRen.Tools;

namespace RaldeRen.ProjectCompare.ViewModel
{
    /// <summary>
    /// The compare view: opens the two projects named on the command line or chosen in the open
    /// projects dialog, compares them system by system into one tree, shows it page by page
    /// (containers, the objects of a container, the properties of an object) and writes the copied
    /// differences back. The dialogs are opened in the commands; the decisions they wait for are
    /// the methods below.
    /// </summary>
    internal class CompareViewModel : ViewModelBase, IViewModel
    {
        private readonly Options options = new Options();
        private ProjectFileNamesParameters fileNames;
        private CompareRoot root;
        private CompareBase current;
        private CompareBase selected;
        private PageType page;

        public CompareViewModel()
        {
            this.CopyToLeftCommand = new SimpleCommand(item => this.CopyAndShowNotCopied(item as CompareBase ?? this.Selected, Side.Left));
            this.CopyToRightCommand = new SimpleCommand(item => this.CopyAndShowNotCopied(item as CompareBase ?? this.Selected, Side.Right));
            this.SaveCommand = new SimpleCommand(_ => ProgressDialog.WaitOn(p => Task.Run(() => this.Save(p)), TextRes.GetText("Product")));
            this.OpenProjectsCommand = new SimpleCommand(_ => this.ShowOpenProjectsDialog());
            this.OpenOptionsDialogCommand = new SimpleCommand(_ => this.ShowOptionsDialog());
            this.BackCommand = new SimpleCommand(_ => this.Back());
            this.OpenContainerCommand = new SimpleCommand(_ => this.Show(this.Selected as CompareContainer, PageType.Container));
            this.OpenObjectsCommand = new SimpleCommand(_ => this.Show(this.Selected as CompareContainer, PageType.Objects));
            this.OpenPropsCommand = new SimpleCommand(_ => this.Show(this.Selected as CompareObject, PageType.Property));
            this.OpenPageCommand = new SimpleCommand(item => this.OpenPage(item as CompareBase ?? this.Selected));
            this.NextCommand = new SimpleCommand(_ => this.Move(1, e => true));
            this.PrevCommand = new SimpleCommand(_ => this.Move(-1, e => true));
            this.NextDiffCommand = new SimpleCommand(_ => this.Move(1, e => e.State != CompareState.Identical));
            this.PrevDiffCommand = new SimpleCommand(_ => this.Move(-1, e => e.State != CompareState.Identical));

            // The open projects dialog sends the chosen files to this view model.
            var messages = ServiceProvider.GetService<IMessageService>();
            if (messages != null)
            {
                messages.MessageSent += (sender, e) =>
                {
                    if (e.Receiver == typeof(CompareViewModel))
                    {
                        this.Open(e.Parameters as ProjectFileNamesParameters);
                    }
                };
            }
        }

        public Type ModelType => null;

        public IModel Model { set { } }

        public IProject ProjectLeft { get; private set; }

        public IProject ProjectRight { get; private set; }

        public CompareRoot Root
        {
            get => this.root;
            private set { this.root = value; this.OnPropertyChanged(); }
        }

        /// <summary>
        /// The element whose page is shown: the container of the container and objects pages, the
        /// object of the property page.
        /// </summary>
        public CompareBase Current => this.current;

        public PageType Page => this.page;

        /// <summary>
        /// The rows of the page shown: the containers or the objects of the current container, or
        /// the properties of the current object.
        /// </summary>
        public CompareCollection Elements => this.page == PageType.Property ? (this.current as CompareObject)?.DisplayProperties
            : this.page == PageType.Objects ? (this.current as CompareContainer)?.Objects : (this.current as CompareContainer)?.Containers;

        /// <summary>
        /// The page shown for the objects and property page types; the container page is the
        /// compare view's own list.
        /// </summary>
        public ComparePageBase PageView => this.page == PageType.Objects ? new CompareObjectsPage(this)
            : this.page == PageType.Property ? new ComparePropertiesPage(this) : (ComparePageBase)null;

        /// <summary>
        /// The selected row of the page shown.
        /// </summary>
        public CompareBase Selected
        {
            get => this.selected;
            set { this.selected = value; this.OnPropertyChanged(); }
        }

        /// <summary>
        /// The copy commands: the parameter is the compare object chosen in the view, else the
        /// selected one.
        /// </summary>
        public SimpleCommand CopyToLeftCommand { get; }

        public SimpleCommand CopyToRightCommand { get; }

        public SimpleCommand SaveCommand { get; }

        public SimpleCommand OpenProjectsCommand { get; }

        public SimpleCommand OpenOptionsDialogCommand { get; }

        public SimpleCommand BackCommand { get; }

        public SimpleCommand OpenContainerCommand { get; }

        public SimpleCommand OpenObjectsCommand { get; }

        public SimpleCommand OpenPropsCommand { get; }

        public SimpleCommand OpenPageCommand { get; }

        public SimpleCommand NextCommand { get; }

        public SimpleCommand PrevCommand { get; }

        public SimpleCommand NextDiffCommand { get; }

        public SimpleCommand PrevDiffCommand { get; }

        public Task SetParameters(IParameters parameters)
        {
            this.fileNames = parameters as ProjectFileNamesParameters;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Compares the projects of the command line once the view is loaded.
        /// </summary>
        public void Init()
        {
            this.Open(this.fileNames);
        }

        /// <summary>
        /// Compares the two named projects; without both names the open projects dialog asks for
        /// them. A project file that can't be opened is reported instead.
        /// </summary>
        public void Open(ProjectFileNamesParameters names)
        {
            if (string.IsNullOrEmpty(names?.ProjectFileNameLeft) || string.IsNullOrEmpty(names?.ProjectFileNameRight))
            {
                this.ShowOpenProjectsDialog();
                return;
            }

            IProject left = ProjectFactory.CreateProject(names.ProjectFileNameLeft);
            IProject right = ProjectFactory.CreateProject(names.ProjectFileNameRight);
            if (left == null || right == null)
            {
                Program.Notification?.Notify(NotifyType.Error, TextRes.GetText("MsgReadProjectFile") + Environment.NewLine + (left == null ? names.ProjectFileNameLeft : names.ProjectFileNameRight));
                return;
            }

            this.fileNames = names;
            this.CompareInProgressDialog(left, right);
        }

        /// <summary>
        /// Builds the compare tree of every system both projects hand out, the project settings
        /// first, and shows its top containers. Texts are compared in every language of either
        /// project.
        /// </summary>
        public CompareRoot Compare(IProject left, IProject right, NestableProgress progress)
        {
            this.ProjectLeft = left;
            this.ProjectRight = right;
            var compareRoot = new CompareRoot(left.GetSystem<IProjectSystem>(), right.GetSystem<IProjectSystem>(), new DbInfo(left.ProjectInfo, right.ProjectInfo));
            compareRoot.CompareLanguages = new[] { left, right }.SelectMany(p => p.GetSystem<ILanguageSystem>()?.GetLanguages() ?? Enumerable.Empty<Language>()).Select(l => l.LCID).Distinct().ToList();
            var steps = progress.CreateNestedProgresses(8);
            // The project system's loader adds its container to the root itself.
            Add<IProjectSystem>(compareRoot, left, right, () => { ProjectSystemLoader.CompareSystem(left, right, compareRoot); return null; });
            Add<ILanguageSystem>(compareRoot, left, right, () => LanguageSystemLoader.CompareProject(left, right, compareRoot, steps[1]));
            Add<IVariableSystem>(compareRoot, left, right, () => VariableSystemLoader.CompareProject(left, right, compareRoot, steps[2]));
            Add<IAlarmSystem>(compareRoot, left, right, () => AlarmSystemLoader.CompareProject(left, right, compareRoot, steps[3]));
            Add<ILoggingSystem>(compareRoot, left, right, () => LoggingSystemLoader.CompareProject(left, right, compareRoot, steps[4]));
            Add<IRecipeSystem>(compareRoot, left, right, () => RecipeSystemLoader.CompareProject(left, right, compareRoot, steps[5]));
            Add<ITrendSystem>(compareRoot, left, right, () => TrendSystemLoader.CompareSystem(left, right, compareRoot, steps[6]));
            Add<IUserManagerSystem>(compareRoot, left, right, () => UserManagementSystemLoader.CompareProject(left, right, compareRoot, steps[7]));

            this.Root = compareRoot;
            this.Show(compareRoot, PageType.Container);
            return compareRoot;
        }

        /// <summary>
        /// Writes what was copied into both projects and saves them; a project the licence keeps
        /// read-only is left as it is. The systems are written in the order they depend on each
        /// other: the project settings (which systems exist), the languages (of every text), the
        /// variables (named by all the others), then the alarms, logging, recipes, trends and
        /// users.
        /// </summary>
        public void Save(NestableProgress progress)
        {
            var steps = progress.CreateNestedProgresses(8);
            ProjectSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.ProjectSystem) as CompareContainer, steps[0]);
            LanguageSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.LanguageSystem) as CompareContainer, steps[1]);
            VariableSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.VariableSystem) as CompareContainer, steps[2]);
            AlarmSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.AlarmSystem) as CompareContainer, steps[3]);
            LoggingSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.LoggingSystem) as CompareContainer, steps[4]);
            RecipeSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.RecipeSystem) as CompareContainer, steps[5]);
            TrendSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.TrendSystem) as CompareContainer, steps[6]);
            UserManagementSystemSaver.SaveSystem(this.Root.FindFirstOf(CompareObjectType.UserManagmentSystem) as CompareContainer, steps[7]);

            this.ProjectLeft.Save();
            this.ProjectRight.Save();
        }

        /// <summary>
        /// Copies the element to the target side. Elements only on the other side that it needs
        /// are copied along when ask agrees to them; without that answer nothing is copied. Gives
        /// the elements that stayed uncopied.
        /// </summary>
        public IList<CompareBase> Copy(CompareBase item, Side target, Func<ISet<CompareBase>, bool?> ask)
        {
            ISet<CompareBase> blocker = item?.GetBlockingElements(target);
            if (item == null || (blocker.Count > 0 && ask(blocker) != true))
            {
                return new List<CompareBase>();
            }

            return item.CopyToSide(target).ToList();
        }

        private void CopyAndShowNotCopied(CompareBase item, Side target)
        {
            IList<CompareBase> notCopied = this.Copy(item, target, blocker => AskCopyBlockerDialog.Show(blocker, this.options));
            if (notCopied.Count > 0)
            {
                NotCopiedElementsDialog.Show(notCopied);
            }
        }

        private void CompareInProgressDialog(IProject left, IProject right)
        {
            ProgressDialog.WaitOn(p => Task.Run(() => this.Compare(left, right, p)), TextRes.GetText("Product"));
        }

        private void ShowOpenProjectsDialog()
        {
            ServiceProvider.GetService<INavigationService>()?.ShowDialogView(typeof(OpenProjectsDialog), this.fileNames);
        }

        /// <summary>
        /// The options dialog shows the options the copy question gets and a copy of the colours;
        /// on OK the colours take effect and the settings keep them.
        /// </summary>
        private void ShowOptionsDialog()
        {
            UiOptions uiOptions = UiOptions.Read(ServiceProvider.GetService<ISettingsService>());
            var edited = (UiOptions)uiOptions.Clone();
            if (new OptionsDialog(this.options, edited, new AppOptions(), System.Windows.Application.Current.MainWindow).ShowDialog() == true)
            {
                uiOptions.Adopt(edited);
                uiOptions.Serialize();
            }
        }

        /// <summary>
        /// Back from the property page of an object to its container's objects, else to the
        /// container list the current element is in.
        /// </summary>
        private void Back()
        {
            this.Show(this.current?.Parent, this.page == PageType.Property && !(this.current is CompareContainer) ? PageType.Objects : PageType.Container, this.current);
        }

        /// <summary>
        /// Opens the page of an element (the selected one, or one of the path): the list of a
        /// container, the properties of an object.
        /// </summary>
        private void OpenPage(CompareBase element)
        {
            this.Show(element, element is CompareContainer ? PageType.Container : PageType.Property);
        }

        private void Show(CompareBase element, PageType pageType, CompareBase selection = null)
        {
            if (element == null)
            {
                return;
            }

            bool pageChanged = pageType != this.page;
            this.current = element;
            this.page = pageType;
            this.OnPropertyChanged(nameof(this.Current));
            this.OnPropertyChanged(nameof(this.Page));
            this.OnPropertyChanged(nameof(this.Elements));
            if (pageChanged)
            {
                this.OnPropertyChanged(nameof(this.PageView));
            }

            this.Selected = selection ?? this.Elements?.FirstOrDefault();
        }

        /// <summary>
        /// Selects the next (step 1) or previous (step -1) row of the page that fits.
        /// </summary>
        private void Move(int step, Func<CompareBase, bool> fits)
        {
            var elements = this.Elements?.ToList() ?? new List<CompareBase>();
            for (int i = elements.IndexOf(this.Selected) + step; i >= 0 && i < elements.Count; i += step)
            {
                if (fits(elements[i]))
                {
                    this.Selected = elements[i];
                    return;
                }
            }
        }

        private static void Add<T>(CompareRoot root, IProject left, IProject right, Func<CompareContainer> load) where T : class, ISystem
        {
            if (left.GetSystem<T>() != null && right.GetSystem<T>() != null)
            {
                root.AddContainer(load());
            }
        }
    }
}
