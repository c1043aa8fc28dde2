/*
 * Holds string constants for the multiplexer views: the key of the multiplexers root node and the
 * editor-table column names that MultiplexerHelper uses to build rows and read them back.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Multiplexer
{
    class MultiplexerConsts
    {
        internal class Nodes
        {
            internal const string KeyRoot = "Multiplexers";
        }

        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string SwitchVariable = "Switch";
            internal const string Comment = "Comment";
            internal const string DefaultValue = "DefaultValue";
            internal const string States = "States";
        }
    }
}
