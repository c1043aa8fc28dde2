using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Project.Helper.PlugIn
{
    /// <summary>
    /// Columns im EditorTable zur Abfrage des Spaltenname im EditorTable
    /// </summary>
    internal class PlugInPlaceHolderConsts
    {
        /// <summary>
        /// Spalten im Editortable
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// The names of the editor grid columns for plug-in placeholders. They must match the
            /// column names used when the grid is built.
            /// </summary>
            internal const string Name = "Name";
            internal const string PlaceHolder = "PlaceHolder";
            internal const string Comment = "Comment";
            internal const string IsSystem = "IsSystem";
            internal const string DefaultValue = "DefaultValue";
            internal const string PossibleValues = "PossibleValues";

        }
    }
}
