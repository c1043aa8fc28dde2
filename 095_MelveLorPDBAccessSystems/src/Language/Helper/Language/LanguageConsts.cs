/*
 * Holds the column-name strings for language records. LanguageHelper uses LCID, KBLayout and Font
 * as editor-table column names and as configuration keys, so these strings must match across both
 * places.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.Language
{
    using MelveLor.PDB.Collections;

    internal class LanguageConsts
    {
        #region Constructors

        public LanguageConsts()
        {
        }

        #endregion

        #region Properties

        #endregion

        #region Internal Classes

        internal class Columns
        {
            #region Constants

            internal const string ID = "ID";
            internal const string LCID = "LCID";
            internal const string KBLayout = "KBLayout";
            internal const string Font = "Font";

            #endregion

            #region Constructors

            public Columns()
            {
            }

            #endregion

            #region Properties

            #endregion
        }

        #endregion
    }
}
