/*
 * Serves as the main window's view model. Its content follows each IntegrateView event of the
 * navigation service that carries a UserControl. The App the quit command closes comes from the
 * parameters in SetParameters.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Components;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.ProjectCompare.View;

namespace RaldeRen.ProjectCompare.ViewModel
{
    /// <summary>
    /// The main window: shows each view the navigation service integrates as its content, and runs
    /// the menu's commands that are not the compare view's: quit and about.
    /// </summary>
    internal class MainWindowViewModel : ViewModelBase, IMainWindowViewModel
    {
        private UserControl content;
        /// <summary>
        /// Starts as the localized product name.
        /// </summary>
        private string title = TextRes.GetText("Product");

        public MainWindowViewModel()
        {
            // App is null until SetParameters receives a MainWindowParameter; until then quitting
            // does nothing.
            this.QuitCommand = new SimpleCommand(_ => this.App?.MainWindow?.Close());
            this.AboutCommand = new SimpleCommand(_ => ServiceProvider.GetService<INavigationService>()?.ShowDialogView(typeof(AboutDialog)));

            // The colours of the compare states are those the settings keep.
            var settings = ServiceProvider.GetService<ISettingsService>();
            if (settings != null)
            {
                UiOptions.Read(settings);
            }

            var navigation = ServiceProvider.GetService<INavigationService>();
            if (navigation != null)
            {
                // Views that are not a UserControl are ignored, so the content stays as it was.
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

        public SimpleCommand QuitCommand { get; }

        public SimpleCommand AboutCommand { get; }

        public Task SetParameters(IParameters parameters)
        {
            // Parameters of any other type set App to null, which disables quitting again.
            this.App = (parameters as MainWindowParameter)?.App;
            return Task.CompletedTask;
        }
    }
}
