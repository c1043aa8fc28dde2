namespace MelveLor.PDB
{
    public static class ProjectTypesExtensions
    {
        /// <summary>
        /// true for the plug-in project types.
        /// </summary>
        public static bool IsPlugIn(this ProjectTypes projectType)
        {
            return projectType == ProjectTypes.PlugIn || projectType == ProjectTypes.ClientPlugIn || projectType == ProjectTypes.ServerPlugIn;
        }
    }
}
