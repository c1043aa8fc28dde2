/*
 * Holds the two column-name strings for font class records in a nested Columns class. Neither
 * class holds state, and both constructors are empty, so the class only serves as a namespace for
 * the constants.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.Fontclass
{
    using MelveLor.PDB.Collections;

    using RaldeRen.DataAccessLayerMdb;
    using RaldeRen.DataAccessLayerMdb.Data;

    internal class FontclassConsts
    {
        #region Fields

        #endregion

        #region Constructors

        public FontclassConsts()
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
            internal const string Name = "Name";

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
