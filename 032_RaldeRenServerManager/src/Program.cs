/*
 * Parses the command-line arguments, exits with code 0 if they don't allow a run, and otherwise
 * builds the application, loads extensions from settings and runs it.
 */
using RaldeRen.ServerManager;

namespace RaldeRen.ServerManager
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            RuntimeManagerProcessParameters parameters = new RuntimeManagerProcessParameters(args);
            if (parameters.IsRunAllowed() == false)
            {
                System.Environment.Exit(0);
                return;
            }

            // Extensions are loaded on the built application before Run is called, so they are in
            // place when it starts.
            ServerManagerApplication.Create(parameters)
                .LoadExtensionsFromSettings()
                .Run();
        }
    }
}
