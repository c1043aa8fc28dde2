/*
 * Holds the string constants for the multiplexer configuration view: its root node key and an ID
 * column name.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Multiplexer
{
    class MultiplexerConfigurationConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "MultiplexerConfiguration";
        }

        internal class Columns
        {
            internal const string ID = "ID";
        }
    }
}
