/*
 * Declares P/Invoke entry points into a native shared library for exporting, deleting, updating,
 * resetting and deleting a logbook. Each returns the native int status unchanged, and the callers
 * interpret it.
 */
using System;
using System.Runtime.InteropServices;

namespace FAST.UI.Service.Provider
{
    internal static class LEMNativeMethods
    {
        private const string LEMInterfaceLibraryName = @"libFastFrameComLib.so";

        /// <summary>
        /// The file name crosses as a raw pointer, so CharSet does not convert it; the caller
        /// allocates and frees that string.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LEM_ExportLogBookContentToFile(IntPtr fileNameLogbook);

        [DllImport(LEMInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LEM_DeleteExportFile(IntPtr fileNameLogbook);

        [DllImport(LEMInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LEM_RequestReset();

        [DllImport(LEMInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LEM_UpdateLogBook();

        [DllImport(LEMInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LEM_DeleteLogBook();
    }
}
