using RaldeRen.Settings;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Logging configuration of a project, as its system hands it out.
    /// </summary>
    public class LoggingConfiguration
    {
        public string Name { get; set; }

        public FileChangeEventConfiguration FileChangeEvent { get; set; }

        public string TriggerVariable { get; set; }
    }
}
