using System;
using System.Threading.Tasks;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Components;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.Provider;
using RaldeRen.Tools;

namespace RaldeRen.ProjectCompare.ViewModel
{
    /// <summary>
    /// The compare view: opens the two projects named on the command line, compares them system by
    /// system into one tree, and writes the copied differences back.
    /// </summary>
    internal class CompareViewModel : ViewModelBase, IViewModel
    {
        private ProjectFileNamesParameters fileNames;
        private CompareRoot root;

        public CompareViewModel()
        {
            this.CopyToLeftCommand = new SimpleCommand(item => (item as CompareBase)?.CopyToSide(Side.Left));
            this.CopyToRightCommand = new SimpleCommand(item => (item as CompareBase)?.CopyToSide(Side.Right));
            this.SaveCommand = new SimpleCommand(_ => this.Save(new NestableProgress()));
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
        /// The view's copy commands: the parameter is the compare object chosen in the view.
        /// </summary>
        public SimpleCommand CopyToLeftCommand { get; }

        public SimpleCommand CopyToRightCommand { get; }

        public SimpleCommand SaveCommand { get; }

        public Task SetParameters(IParameters parameters)
        {
            this.fileNames = parameters as ProjectFileNamesParameters;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Compares the projects of the command line once the view is loaded; a project file that
        /// can't be opened is reported instead.
        /// </summary>
        public void Init()
        {
            if (string.IsNullOrEmpty(this.fileNames?.ProjectFileNameLeft) || string.IsNullOrEmpty(this.fileNames?.ProjectFileNameRight))
            {
                return;
            }

            IProject left = ProjectFactory.CreateProject(this.fileNames.ProjectFileNameLeft);
            IProject right = ProjectFactory.CreateProject(this.fileNames.ProjectFileNameRight);
            if (left == null || right == null)
            {
                Program.Notification?.Notify(NotifyType.Error, TextRes.GetText("MsgReadProjectFile") + Environment.NewLine + (left == null ? this.fileNames.ProjectFileNameLeft : this.fileNames.ProjectFileNameRight));
                return;
            }

            this.Compare(left, right, new NestableProgress());
        }

        /// <summary>
        /// Builds the compare tree of every system both projects hand out.
        /// </summary>
        public CompareRoot Compare(IProject left, IProject right, NestableProgress progress)
        {
            this.ProjectLeft = left;
            this.ProjectRight = right;
            var compareRoot = new CompareRoot(left.GetSystem<IProjectSystem>(), right.GetSystem<IProjectSystem>(), new DbInfo(left.ProjectInfo, right.ProjectInfo));
            if (Both<IVariableSystem>(left, right))
            {
                compareRoot.AddContainer(VariableSystemLoader.CompareProject(left, right, compareRoot, progress));
            }

            if (Both<IAlarmSystem>(left, right))
            {
                compareRoot.AddContainer(AlarmSystemLoader.CompareProject(left, right, compareRoot, progress));
            }

            this.Root = compareRoot;
            return compareRoot;
        }

        /// <summary>
        /// Writes what was copied into both projects and saves them; a project the licence keeps
        /// read-only is left as it is.
        /// </summary>
        public void Save(NestableProgress progress)
        {
            if (this.Root.FindFirstOf(CompareObjectType.VariableSystem) is CompareContainer variables)
            {
                VariableSystemSaver.SaveSystem(variables, progress);
            }

            if (this.Root.FindFirstOf(CompareObjectType.AlarmSystem) is CompareContainer alarms)
            {
                AlarmSystemSaver.SaveSystem(alarms, progress);
            }

            this.ProjectLeft.Save();
            this.ProjectRight.Save();
        }

        private static bool Both<T>(IProject left, IProject right) where T : class, ISystem
        {
            return left.GetSystem<T>() != null && right.GetSystem<T>() != null;
        }
    }
}
