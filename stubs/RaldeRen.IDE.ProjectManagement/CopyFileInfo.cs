// STAND-IN: replaces the studio's CopyFileInfo (RaldeRen.IDE.ProjectManagement, not in the tree):
// a file the studio copies into a new solution or project.
namespace RaldeRen.IDE.ProjectManagement
{
    public class CopyFileInfo
    {
        public CopyFileInfo(string sourceFile, string targetFile, bool overwrite, bool replacePlaceHolders)
        {
            this.SourceFile = sourceFile;
            this.TargetFile = targetFile;
            this.Overwrite = overwrite;
            this.ReplacePlaceHolders = replacePlaceHolders;
        }

        public string SourceFile { get; }

        public string TargetFile { get; }

        public bool Overwrite { get; }

        /// <summary>
        /// Whether the place holders (<see cref="FilePlaceHolder"/>) are replaced in the copied file.
        /// </summary>
        public bool ReplacePlaceHolders { get; }
    }
}
