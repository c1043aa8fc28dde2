/*
 * Holds the runtime version constant used when registering debug projects.
 */
namespace RaldeRen
{
    internal class VVersionInfo
    {
        internal const string RuntimeVersion = "7.3";
    }
}
