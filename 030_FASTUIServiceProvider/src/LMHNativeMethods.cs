/*
 * Declares P/Invoke bindings for the Linux dynamic loader library and for the LMH interface
 * library. Every LMH function returns an int and takes raw pointers or enums, so callers marshal
 * contract structures into unmanaged memory themselves and pass the resulting IntPtr. The LMH
 * instance ID used by service calls and unregistration is also passed as an IntPtr.
 */
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts.LLM;
using System;
using System.Runtime.InteropServices;

namespace FAST.UI.Service.Provider
{
    internal static class LMHNativeMethods
    {
        /// <summary>
        /// Flags for the flags argument of dlopen, combined with bitwise OR.
        /// </summary>
        public const int RTLD_NOW = 2;
        public const int RTLD_GLOBAL = 8;

        /// <summary>
        /// The loader functions bind to this exact versioned file name; if the system lacks it, the
        /// first call throws DllNotFoundException.
        /// </summary>
        private const string LinuxLibraryHandlingName = "libdl-2.24.so";
        private const string LMHInterfaceLibraryName = "liblmhinterface.so";

        [DllImport(LinuxLibraryHandlingName)]
        public static extern IntPtr dlopen(string filename, int flags);

        [DllImport(LinuxLibraryHandlingName)]
        public static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport(LinuxLibraryHandlingName)]
        public static extern int dlclose(IntPtr hModule);

        [DllImport(LMHInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LMH_OpenInterface();

        [DllImport(LMHInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LMH_RegisterComponent(IntPtr registrationDataToLMH);

        /// <summary>
        /// Three overloads share the native entry point LMH_callServiceFunction and differ only in
        /// the command enum and the integer type of the size argument, so the argument types at the
        /// call site decide which binding is used.
        /// </summary>
        [DllImport(LMHInterfaceLibraryName, EntryPoint = "LMH_callServiceFunction", CharSet = CharSet.Ansi)]
        public static extern int LMH_CallServiceFunction(IntPtr lmhInstanceId, LMH_SERVICE_ID lMHServiceId, LLM_COMMAND commandId, UInt32 dataSize, IntPtr pData);

        [DllImport(LMHInterfaceLibraryName, EntryPoint = "LMH_callServiceFunction", CharSet = CharSet.Ansi)]
        public static extern int LMH_CallServiceFunction(IntPtr lmhInstanceId, LMH_SERVICE_ID lMHServiceId, LEM_COMMAND commandId, Int32 dataSize, IntPtr pData);

        [DllImport(LMHInterfaceLibraryName, EntryPoint = "LMH_callServiceFunction", CharSet = CharSet.Ansi)]
        public static extern int LMH_CallServiceFunction(IntPtr lmhInstanceId, LMH_SERVICE_ID lMHServiceId, LLM_COMMAND commandId, Int32 dataSize, IntPtr pData);

        [DllImport(LMHInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LMH_UnregisterComponent(IntPtr lmhInstanceId);

        [DllImport(LMHInterfaceLibraryName, CharSet = CharSet.Ansi)]
        public static extern int LMH_CloseInterface();

    }
}
