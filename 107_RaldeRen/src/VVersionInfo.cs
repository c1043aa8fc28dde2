namespace RaldeRen
{
    /// <summary>
    /// this constant value stores the version of the
    /// RaldeRen runtime framework in this project
    /// </summary>
    public class VVersionInfo
    {
        /// <summary>
        /// The runtime version string; the registry lookup and client settings both use it.
        /// </summary>
        public const string RuntimeVersion = "7.3";
    }
}
