/*
 * Reads the program mode from the command line, loads the settings, registers the services in the
 * shared provider and then runs the application. The settings are saved after RunApp returns.
 */
using System;
using System.IO;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;
using RaldeRen.Tools;

namespace RaldeRen.ProjectCompare
{
    /// <summary>
    /// Start of Project Compare: reads the mode from the command line, registers the services and
    /// runs the WPF application.
    /// </summary>
    internal static class Program
    {
        internal static INotification Notification { get; private set; }

        internal static ProgramMode ProgramMode { get; private set; }

        [STAThread]
        private static void Main(string[] args)
        {
            // Created first, because settings.Load below reports through it.
            Notification = new NotificationToErrorLog();
            ProgramMode = CommandLine.GetProgramMode(args);

            var settings = new SettingsService();
            // The settings file lives in a fixed folder under the user's local application data.
            settings.Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TORREREL GmbH", "RaldeRen 7", "RaldeRen.ProjectCompare.config"), "ProjectCompare", Notification);
            // The services are registered before RunApp because the view models look them up in
            // their constructors, and a lookup of a service not yet registered gives null there.
            ServiceProvider.RegisterService<ISettingsService>(settings);
            ServiceProvider.RegisterService<IMessageService>(new MessageService());
            ServiceProvider.RegisterService<INavigationService>(new NavigationService());

            App.RunApp();
            // Runs only after RunApp has returned, so settings changed while the app runs are
            // written at that point.
            settings.Save();
        }
    }
}
