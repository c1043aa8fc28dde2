using System.Globalization;

namespace RaldeRen.DesignInterfaces.WPFDesign
{
    /// <summary>Information about the project open in the studio, set by the studio when a project opens.</summary>
    public sealed class ProjectInfoLocator
    {
        public static ProjectInfoLocator Instance { get; } = new ProjectInfoLocator();

        /// <summary>The project's current (development) language; null while no project is open.</summary>
        public CultureInfo CurrentCulture { get; set; }
    }
}
