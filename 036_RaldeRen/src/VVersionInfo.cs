/*
 * Holds the runtime version string as a compile-time constant.
 */
namespace RaldeRen
{
    internal class VVersionInfo
    {
        internal const string RuntimeVersion = "7.3";
    }
}
