/*
 * Builds and runs the WPF application. RunApp hooks handlers for unhandled exceptions on the
 * dispatcher and the app domain, sets the UI culture to match the thread culture and loads the
 * XAML resources. It also rebinds GoToPage to Return and lets disabled controls show tooltips
 * before starting the message loop. On startup the navigation service shows the main window, then
 * the compare view with file names parsed from the command line. Both exception handlers pass the
 * exception to LogException, which journals it and shows an error notification.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.ProjectCompare.View;
using RaldeRen.ProjectCompare.ViewModel;
using RaldeRen.Tools;

namespace RaldeRen.ProjectCompare
{
	public partial class App : System.Windows.Application
	{
		/// <summary>
		/// Shared notification sink from Program, captured when the App instance is constructed.
		/// </summary>
		private readonly INotification notification = Program.Notification;

		public static void RunApp()
		{
            var app = new App();
            // Subscribed before Run, so exceptions thrown during startup reach the handlers.
            app.DispatcherUnhandledException += app.App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += app.CurrentDomain_UnhandledException;

			app.SetApplicationCulture();
			app.InitializeComponent();

			InitRoutedUICommands();
			// Das folgende erlaubt die Anzeige von Control-Tooltips auch für deaktivierte Controls
			ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(true));
			// Blocks until the application shuts down; OnStartup is raised from inside this call.
			app.Run();
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			var navigationService = ServiceProvider.GetService<INavigationService>();
			// Das Hauptfenster einblenden
			navigationService.ShowView(typeof(MainWindow), new MainWindowParameter { App = this });
			// Zunächst den CompareView einblenden und die der Kommandozeile entnommenen Dateinamen übergeben
			var fileNames = CommandLine.Analyse(Program.ProgramMode, e.Args);
            // Shown after the main window, which has to exist before the compare view is displayed
            // inside it.
            navigationService.ShowView(typeof(CompareView), fileNames);
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
            // If ExceptionObject is not an Exception, the cast yields null and LogException does
            // nothing.
            LogException(e.ExceptionObject as Exception);
		}

		private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
            LogException(e.Exception);
            // Marking the exception handled keeps the application running instead of letting WPF
            // terminate it.
            e.Handled = true;
		}

        /// <summary>
        /// Collects the message of the exception and of at most two nested inner exceptions. For
        /// example, outer "A" wrapping "B" wrapping "C" gives the lines A, B, C, and anything
        /// deeper is left out.
        /// </summary>
        private void LogException(Exception exception)
        {
            if (exception == null)
                return;

            var msg = new StringBuilder();
            msg.AppendLine(exception.Message);

            if (exception.InnerException != null)
            {
                msg.AppendLine(exception.InnerException.Message);
                if (exception.InnerException.InnerException != null)
                {
                    msg.AppendLine(exception.InnerException.InnerException.Message);
                }
            }

            notification?.Journalize(TextRes.GetText("TitleCriticalError"), exception);
            var text = TextRes.GetText("MsgError", msg.ToString());
            // A lookup result equal to the key is treated as missing text, so the English fallback
            // is used.
            if (text == "MsgError")
            {
                text = "An unexpected error has occurred:\n" + msg.ToString() + "\n\nMore information can be found in the log file:";
            }
            notification.Notify(NotifyType.Error, text, true);
        }

		private void SetApplicationCulture()
		{
			// Makes resource lookups use the same culture as number and date formatting.
			this.Dispatcher.Thread.CurrentUICulture = this.Dispatcher.Thread.CurrentCulture;
		}

		private static void InitRoutedUICommands()
		{
			var returnGesture = new KeyGesture(Key.Return);
			var gestures = NavigationCommands.GoToPage.InputGestures;
			// Removes the default gestures so that Return becomes the only gesture for GoToPage.
			gestures.Clear();
			gestures.Add(returnGesture);
		}
	}
}
