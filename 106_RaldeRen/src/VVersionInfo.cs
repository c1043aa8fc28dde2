namespace RaldeRen
{
    /// <summary>
    /// Stellt die Version der aktuellen SybeRen-Installation ab.
    /// </summary>
    public class VVersionInfo
    {
        /// <summary>
        /// Stellt die Konstante der Runtime-Version dar.
        /// </summary>
        public const string RuntimeVersion = "7.3";
    }
}
