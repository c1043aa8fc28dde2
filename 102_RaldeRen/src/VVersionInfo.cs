/*
 * Holds the runtime version string as a public compile-time constant.
 */
namespace RaldeRen
{
    public class VVersionInfo
    {
        public const string RuntimeVersion = "7.3";
    }
}
