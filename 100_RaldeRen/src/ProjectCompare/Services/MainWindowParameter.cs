using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Services
{
    /// <summary>
    /// Aktueller Parameter für MainWindow - Fenster
    /// </summary>
    public class MainWindowParameter : IParameters
    {
        /// <summary>
        /// Carries the running App instance to the main window's view model.
        /// </summary>
        public App App { get; set; }
    }
}
