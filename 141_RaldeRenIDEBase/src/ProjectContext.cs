namespace RaldeRen.IDE.Base
{
    /// <summary>
    /// The studio's current state for its services: the open project and the installation's
    /// settings. The studio sets both when it starts and when it opens a project.
    /// </summary>
    public class ProjectContext
    {
        public static ProjectContext Instance { get; } = new ProjectContext();

        public IdeProject CurrentProject { get; set; }

        public RaldeRenSettings RaldeRenSettings { get; set; } = new RaldeRenSettings();
    }

    /// <summary>
    /// The open project: its MSBuild part (UI type) and its RaldeRen part (version, assets).
    /// UiType and Version read those parts, so both names give the same value.
    /// </summary>
    public class IdeProject
    {
        public string Directory { get; set; }

        public MSBuildProjectPart MSBuildProjectPart { get; set; } = new MSBuildProjectPart();

        public RaldeRenProjectPart RaldeRenProjectPart { get; set; } = new RaldeRenProjectPart();

        public UITypes UiType
        {
            get { return MSBuildProjectPart.UIType; }
        }

        public string Version
        {
            get { return RaldeRenProjectPart?.Version; }
        }
    }

    public class MSBuildProjectPart
    {
        public UITypes UIType { get; set; }
    }

    public class RaldeRenProjectPart
    {
        /// <summary>
        /// The product version the project is made for, e.g. "7.1".
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The project's own AssetConfiguration.xaml, if it has one.
        /// </summary>
        public string ProjectAssetsFile { get; set; }

        public string ProjectAssetsPath { get; set; }
    }

    /// <summary>
    /// Where the product is installed (Path, ending in a separator) and where the user's templates lie.
    /// </summary>
    public class RaldeRenSettings
    {
        public string Path { get; set; }

        public string UserTemplatesPath { get; set; }
    }

    /// <summary>
    /// The user interface a studio project is made for; its name is the project's asset folder.
    /// </summary>
    public enum UITypes
    {
        WPF,
        UWP,
        Flash
    }
}
