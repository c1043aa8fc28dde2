using System.Diagnostics;
namespace EASY.UI.Wizard.ProjectService
{
    public static class DebugHelper
    {
        /// <summary>
        /// Formats a frame as "file [line]". Without debug symbols the file name is null and the
        /// line number is 0, giving " [0]".
        /// </summary>
        public static string GetDebugInfos(StackFrame StackFrame)
        {
            string sFileName = StackFrame.GetFileName();
            string sLine = StackFrame.GetFileLineNumber().ToString();

            return sFileName + " [" + sLine + "]";
        }
    }
}
