/*
 * Starts the configurator: enables visual styles and runs FApplication as the main form until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace MelveLor.Runtime.Configurator
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new FApplication());
        }
    }
}
