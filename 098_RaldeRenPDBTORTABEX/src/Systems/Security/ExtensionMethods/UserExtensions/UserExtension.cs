using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.PDB.TORTABEX.Systems.Security.ExtensionMethods.UserExtensions
{
    /// <summary>
    /// Class to extend an user.
    /// </summary>
    public static class UserExtension 
    {
        
    }
}
