using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.System
{
    internal static class RemProjectStartInfoExtensions
    {
        /// <summary>
        /// A start succeeded when the server reports no error: Succeeded, DemoMode or
        /// ClientServerTestMode (the non-negative results).
        /// </summary>
        internal static bool StartProjectSucceeded(this RemProjectStartInfo startInfo)
        {
            return startInfo != null && startInfo.Success >= RemStartServerSuccess.Succeeded;
        }
    }
}
