using System;
using System.Diagnostics;
using System.IO;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// The text log a browser writes while it reads its address space, in a file the browser names
    /// (usually in the project folder). Attention is set by the entries the user should look at.
    /// </summary>
    public static class LogFile
    {
        private static readonly object _lock = new object();

        public static string FileName { get; set; }

        public static bool Attention { get; set; }

        public static void Delete()
        {
            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {
                File.Delete(FileName);
            }
        }

        public static void WriteCRLF(string text)
        {
            if (string.IsNullOrEmpty(FileName))
            {
                return;
            }
            lock (_lock)
            {
                File.AppendAllText(FileName, text + Environment.NewLine);
            }
        }

        public static void WriteDateAndCRLF(string text)
        {
            WriteCRLF(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
        }

        public static void WriteDateAttentionAndCRLF(string text)
        {
            Attention = true;
            WriteDateAndCRLF(text);
        }

        /// <summary>
        /// Opens the log with the program the system associates with text files.
        /// </summary>
        public static void Show()
        {
            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {
                Process.Start(FileName);
            }
        }
    }
}
