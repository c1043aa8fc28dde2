/*
 * Rewrites a project path with < > # markers and ProjectDir, e.g. #ProjectDir#\Recipes\ becomes
 * %RuntimeDataDir%\Recipes\.
 */
using System;

namespace RaldeRen.ProjectFileModel.Internals
{
    public static class DirectoryHelperExtensions
    {
        public static string RaldeRenPathToDirectory(this string RaldeRenPath) =>
            RaldeRenPath.Replace('<', '%')
                       .Replace('>', '%')
                       .Replace('#', '%')
                       .Replace("ProjectDir", "RuntimeDataDir");
    }
}
