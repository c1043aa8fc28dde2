/*
 * Logging-system definition item that links a variable, by full name, to a logging event and a
 * filter, and is named after that variable.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel.Logging
{
    internal class VariableValueLogging : ItemDefinitionBase<LoggingSystem>
    {
        public string VariableFullName { get; set; }
        public VariableValueLoggingFilter Type { get; set; }
        public string LoggingEventFullName { get; set; }

        public override string GetName() => VariableFullName;
    }
}
