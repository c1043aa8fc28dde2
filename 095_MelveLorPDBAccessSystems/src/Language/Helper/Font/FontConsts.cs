/*
 * Groups the column-name strings for font records in a nested Columns class, so callers name
 * columns by constant rather than by repeated literals. Neither class holds state, and both
 * constructors are empty.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.Font
{
    using MelveLor.PDB.Collections;

    internal class FontConsts
    {
        #region Constructors

        public FontConsts()
        {
        }

        #endregion

        #region Properties

        #endregion

        #region Internal Classes

        internal class Columns
        {
            #region Constants

            /// <summary>
            /// Each value is spelled the same as its constant's name, so renaming a constant does
            /// not change the stored column string unless the literal is edited too.
            /// </summary>
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string FontName = "FontName";
            internal const string Size = "Size";
            internal const string CharSet = "CharSet";
            internal const string Italic = "Italic";
            internal const string Underline = "Underline";
            internal const string Strikethrough = "Strikethrough";
            internal const string Weight = "Weight";
            internal const string Bold = "Bold";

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
