/*
 * Defines the key of the logging configuration node and the column names of its editor table; the
 * configuration helper uses KeyRoot, SaveUsers and SystemUserText to build, fill and read that
 * table.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Configuration
{
    internal class LoggingConfigurationConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "LoggingSystemConfiguration";
        }

        internal class Columns
        {
            //historical file storage
            internal const string ParamNames = "ParamNames";

            //user saving
            internal const string SaveUsers = "SaveUsers";
            internal const string SystemUserText = "SystemUserText";

            //options
            internal const string DontLogInitialValues = "DontLogInitialValues";
            internal const string DontLogProcessValues = "DontLogProcessValues";
        }
    }
}
