/*
 * Holds the column-name constants ProjectPath and LCID, each equal to its own name.
 */
namespace MelveLor.PDB.Access.Systems.Project.Helper.ServerComponents
{
    class ServerComponentsConsts
    {
        internal class Columns
        {
            internal const string ProjectPath = "ProjectPath";
            internal const string LCID = "LCID";
        }
    }
}
