/*
 * Bundles the left and right project file paths, their display names and a merge file name, so
 * they can be handed over as IParameters.
 */
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Services
{
    /// <summary>
    /// Übergabeparameter für Project-File names
    /// </summary>
    public class ProjectFileNamesParameters : IParameters
    {
        public string ProjectFileNameLeft { get; set; }
        public string ProjectFileNameRight { get; set; }

        public string DisplayNameLeft { get; set; }
        public string DisplayNameRight { get; set; }

        public string MergeFileName { get; set; }
    }
}
