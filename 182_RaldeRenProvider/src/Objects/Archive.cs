/*
 * Holds a trend archive's settings as plain data: its name, comment, per-language texts, kind and
 * new-file mode, plus the names of its file-trigger, reset, start/stop, trigger and x-axis
 * variables.
 */
using System.Collections.Generic;
using RaldeRen.Settings;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Archive of a project, as its system hands it out.
    /// </summary>
    public class Archive
    {
        public string Name { get; set; }

        public FileChangeEvent NewFileMode { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string VariableFileTrigger { get; set; }

        public string VariableReset { get; set; }

        public string VariableStartStop { get; set; }

        public string VariableTrigger { get; set; }

        public string VariableXAxis { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// ArchiveType has only LongTerm, so every archive carries that value, which is also the
        /// default.
        /// </summary>
        public ArchiveType ArchiveType { get; set; }
    }
}
