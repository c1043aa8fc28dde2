namespace Parser.Sample.SampleData
{
    /// <summary>
    /// Helps to use data source.
    /// </summary>
    public class SampleHelper
    {
        /// <summary>
        /// Path to the RaldeRen project. Use this path if you want to load variables from the project's variable management module.
        /// </summary>
        public static string VWNProjectPath;
    }
}
