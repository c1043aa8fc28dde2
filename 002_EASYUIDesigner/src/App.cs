/*
 * Starts the designer: Main runs a WPF application whose OnStartup stores the command-line
 * arguments, resolves a logger, makes the splash window the main window and then runs its view
 * model's start-up sequence.
 */
namespace EASY.UI.Designer
{
    using System;
    using System.Windows;
    using Catel.Services;
    using EASY.UI.Designer.Models;
    using EASY.UI.Designer.ViewModels;
    using EASY.UI.Designer.Views;
    using EASY.UI.Mappings;
    using FAST.UI.Logging.Contracts;

    /// <summary>
    /// The designer program's application: keeps the command-line arguments, shows the splash window
    /// and runs its start-up sequence.
    /// </summary>
    public partial class App : Application
    {
        public static string[] Args { get; private set; } = new string[0];

        /// <summary>
        /// WPF windows need a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            Args = e.Args;
            base.OnStartup(e);

            var logger = (ILogger)Aggregator.CreateHostBuilder().GetService(typeof(ILogger));
            var viewModel = new EASYUISplashWindowViewModel(logger, new LanguageService(), new EASYUISplashWindowModel());
            MainWindow = new EASYUISplashWindow(viewModel);
            // The window is shown before the sequence runs, and ClientStateManager sets Topmost on
            // this MainWindow.
            MainWindow.Show();
            viewModel.WorkflowSequence();
        }
    }
}
