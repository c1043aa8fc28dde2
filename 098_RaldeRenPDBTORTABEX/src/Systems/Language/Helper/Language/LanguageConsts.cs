/*
 * Holds the node keys for the language configuration and the LCID column name, which is the row
 * key of the language table.
 */
using MelveLor.PDB;

namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Language {
    class LanguageConsts {
        internal class Nodes {
            internal const string KeyRoot = "LanguageConfiguration";
            internal const string KeyLanguages = "Languages";
        }

        internal class Columns {
            internal const string LCID = "LCID";
        }
    }
}
