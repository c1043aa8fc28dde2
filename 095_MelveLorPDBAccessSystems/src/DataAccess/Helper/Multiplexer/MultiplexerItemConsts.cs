/*
 * Holds three column-name string constants, each equal to its field name, so callers reference
 * columns without repeating literals.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer {
    class MultiplexerItemConsts {
        internal class Columns {
            internal const string ParentID = "ParentID";
            internal const string Item = "Item";
            internal const string DataTypeDefaultItem = "DataTypeDefaultItem";
        }
    }
}
