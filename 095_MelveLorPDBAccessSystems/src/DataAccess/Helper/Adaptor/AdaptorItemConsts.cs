using System;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    /// <summary>
    /// Klasse mit den DatenbankTabellenkonstanten.
    /// </summary>
    class AdaptorItemConsts
    {
        /// <summary>
        /// Initialisiert eine Klasse mit den TreeView Datenbankkonstanten
        /// </summary>
        public AdaptorItemConsts() {

        }

        /// <summary>
        /// Datenbankspaltennamen.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Each value must match the column name in the database exactly, since records are
            /// read and written by these names. Renaming a value without changing the table breaks
            /// that access.
            /// </summary>
            internal const String ParentID               = "ParentID";
            internal const String OutItem                = "OutItem";
            internal const String Enabled                = "Enabled";

            /// <summary>
            /// DefaultItem and DataTypeDefaultItem are kept as a pair holding the default item and
            /// its data type.
            /// </summary>
            internal const String DefaultItem            = "DefaultItem";
            internal const String DataTypeDefaultItem    = "DataTypeDefaultItem";
        }
    }
}
