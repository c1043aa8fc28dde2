namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// This enumeration is used to access string constants in the Windows registry.
    /// </summary>
    public enum TraceRegKeyNames
    {
        /// <summary>
        /// Member names are used as registry value names, so renaming a member changes which value
        /// is read.
        /// </summary>
        AlarmTrace,
        CommTrace,
        KernelTrace,
        RecipeTrace,
        RedundancyTrace,
        TrendTrace
    }
}
