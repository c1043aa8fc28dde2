/*
 * Groups a DataTable with three string arrays; every field stays null until a caller assigns it.
 */
using System.Data;

namespace MelveLor.PDB.Access
{
    internal class ScriptDataTable
    {
        public DataTable Table = null;

        public string [] ScriptAddNew = null;
        public string [] ScriptUpdate = null;
        public string [] ScriptDelete = null;

    }

}
