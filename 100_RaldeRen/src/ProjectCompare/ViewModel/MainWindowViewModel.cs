using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;

namespace RaldeRen.ProjectCompare.ViewModel
{
    /// <summary>
    /// The main window: shows each view the navigation service integrates as its content.
    /// </summary>
    internal class MainWindowViewModel : ViewModelBase, IMainWindowViewModel
    {
        private UserControl content;
        private string title = TextRes.GetText("Product");

        public MainWindowViewModel()
        {
            var navigation = ServiceProvider.GetService<INavigationService>();
            if (navigation != null)
            {
                navigation.IntegrateView += (sender, e) =>
                {
                    if (e.View is UserControl control)
                    {
                        this.Content = control;
                    }
                };
            }
        }

        public Type ModelType => null;

        public IModel Model { set { } }

        public App App { get; set; }

        public string Title
        {
            get => this.title;
            set { this.title = value; this.OnPropertyChanged(); }
        }

        public UserControl Content
        {
            get => this.content;
            set { this.content = value; this.OnPropertyChanged(); }
        }

        public Task SetParameters(IParameters parameters)
        {
            this.App = (parameters as MainWindowParameter)?.App;
            return Task.CompletedTask;
        }
    }
}
