/*
 * Column-name constants for the server component editor tables: a project path column and an LCID
 * column.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerComponents
{
    class ServerComponentsConsts
    {
        /// <summary>
        /// Columnnames in the Editortables.
        /// </summary>
        internal class Columns
        {
            internal const string ProjectPath = "ProjectPath";
            internal const string LCID = "LCID";
        }
    }
}
