using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;

namespace RaldeRen.ProjectCompare
{
    /// <summary>
    /// The command line: no argument opens the empty compare view; two project files are compared,
    /// a third names the file merged into; -h or /? shows the help.
    /// </summary>
    internal static class CommandLine
    {
        public static ProgramMode GetProgramMode(string[] args)
        {
            if (args.Length > 0 && (args[0] == "-h" || args[0] == "/?"))
            {
                return ProgramMode.Help;
            }

            return args.Length >= 3 ? ProgramMode.MergeGui : args.Length == 2 ? ProgramMode.CompareGui : ProgramMode.NormalGui;
        }

        public static ProjectFileNamesParameters Analyse(ProgramMode mode, string[] args)
        {
            var result = new ProjectFileNamesParameters();
            if (mode == ProgramMode.CompareGui || mode == ProgramMode.MergeGui)
            {
                result.ProjectFileNameLeft = args[0];
                result.ProjectFileNameRight = args[1];
                result.DisplayNameLeft = System.IO.Path.GetFileNameWithoutExtension(args[0]);
                result.DisplayNameRight = System.IO.Path.GetFileNameWithoutExtension(args[1]);
            }

            if (mode == ProgramMode.MergeGui)
            {
                result.MergeFileName = args[2];
            }

            return result;
        }
    }
}
