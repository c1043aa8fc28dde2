namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Startup mode to determine which service shall be called.
    /// </summary>
    public enum ProgramMode
    {
        NormalGui,
        CompareGui,
        MergeGui,
        AutoMerge,
        Compare,
        Help
    }
}
