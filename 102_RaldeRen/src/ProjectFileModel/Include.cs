/*
 * Holds the settings of one include entry: name, directory, extension, merge strategy and comment.
 * New instances start with the ".VW7" extension and the PreferRight strategy.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class Include
    {
        public Include()
        {
            this.Extension = ".VW7";
            this.MergeStrategy = MergeStrategy.PreferRight;
        }

        public string Name { get; set; }
        public string Directory { get; set; }

        public string Extension { get; set; }

        public MergeStrategy MergeStrategy { get; set; }

        public string Comment { get; set; }
    }
}
