/*
 * Logs project start and stop: each method passes no user or machine and its single argument, and
 * the base class uses the method name to find the event and the reflected name projectName to
 * match the value.
 */
using RaldeRen.ProjectFileModel;

namespace RaldeRen.SystemLogging
{
    [LoggingCategory("ProjectServer")]
    [LocalizableName(1031, "Prozessvariablenerfassung")]
    [LocalizableName(1033, "Process variables registration")]
    public class ProjectLoggingEventManager : LoggingEventManager
    {
        [LocalizableName(1031, "Systemstart")]
        [LocalizableName(1033, "System start")]
        [LocalizableText(1033, "project \"@projectName@\" is starting.")]
        [LocalizableText(1031, "Projekt \"@projectName@\" wird gestartet.")]
        public void SystemStarted(string projectName)
        {
            // The @projectName@ placeholder in the text attributes uses the same name as this
            // parameter.
            this.LogMethod(null, null, new object[] { projectName });
        }

        [LocalizableName(1031, "Systemstopp")]
        [LocalizableName(1033, "System stop")]
        [LocalizableText(1033, "project \"@projectName@\" is stopping.")]
        [LocalizableText(1031, "Projekt \"@projectName@\" wird gestoppt.")]
        public void SystemStopped(string projectName)
        {
            this.LogMethod(null, null, new object[] { projectName });
        }
    }
}
