/*
 * Holds the font class table's column names; GetLanguage builds each language's column name, so
 * LCID 1031 gives L1031.
 */
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font {
    class FontClassConsts {
        internal class Columns {
            internal const string Name = "Name";

            internal static string GetLanguage(int lcid) {
                return "L" + lcid;
            }
        }
    }
}
