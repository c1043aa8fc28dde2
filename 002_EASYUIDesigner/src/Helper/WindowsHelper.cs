namespace EASY.UI.Designer.Helper
{
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Single-instance checks of the designer program.
    /// </summary>
    public static class WindowsHelper
    {
        /// <summary>
        /// True when another process of this program is running.
        /// </summary>
        public static bool CheckIfRunning()
        {
            using (Process current = Process.GetCurrentProcess())
            {
                return Process.GetProcessesByName(current.ProcessName).Any(p => p.Id != current.Id);
            }
        }

        /// <summary>
        /// True when only a single instance is allowed and another one is running.
        /// </summary>
        public static bool AnotherInstanceExists(bool singleInstance)
        {
            return singleInstance && CheckIfRunning();
        }
    }
}
