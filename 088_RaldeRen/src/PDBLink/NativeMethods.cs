using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// The Win32 window calls of the runtime client link. Off Windows there are no windows: a
    /// process is not brought to the front, and the shutdown message ends the process itself.
    /// </summary>
    static class NativeMethods
    {
        private const int SW_RESTORE = 9;
        private const uint WM_CLOSE = 0x0010;

        static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Restores the main window of the process and makes it the foreground window.
        /// </summary>
        public static void BringProcessToFront(Process process)
        {
            if (!IsWindows || process.MainWindowHandle == IntPtr.Zero)
            {
                return;
            }
            Win32.ShowWindow(process.MainWindowHandle, SW_RESTORE);
            Win32.SetForegroundWindow(process.MainWindowHandle);
        }

        /// <summary>
        /// Tells this client application to shut down: its main window gets WM_CLOSE; a process
        /// without a main window (or off Windows) exits.
        /// </summary>
        public static void PostShutdownMessage()
        {
            var mainWindow = IsWindows ? Process.GetCurrentProcess().MainWindowHandle : IntPtr.Zero;
            if (mainWindow == IntPtr.Zero || !Win32.PostMessage(mainWindow, WM_CLOSE, IntPtr.Zero, IntPtr.Zero))
            {
                Environment.Exit(0);
            }
        }

        static class Win32
        {
            [DllImport("user32.dll")]
            public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

            [DllImport("user32.dll")]
            public static extern bool SetForegroundWindow(IntPtr hWnd);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        }
    }
}
