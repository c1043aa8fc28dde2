/*
 * Flags for logging variable values; Write combines the two written flags (4+8=12), and All sets
 * all four bits (15).
 */
using System;

namespace RaldeRen.ProjectFileModel.Logging
{
    [Flags]
    public enum VariableValueLoggingFilter
    {
        None = 0,
        Read = 1,
        ChangeFromPocess = 2,
        WrittenByClient = 4,
        WrittenBySystem = 8,
        Write = 12,
        All = 15,
    }
}
