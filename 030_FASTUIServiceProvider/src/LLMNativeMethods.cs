/*
 * Binds managed methods to functions in a native interface library: opening and closing the
 * interface, checking its state and configured values, calling service functions, and registering
 * or unregistering components. Declarations with EntryPoint bind to the export named there, so the
 * C# name can differ from the symbol. Declarations without one bind to an export with exactly the
 * method's name.
 */
using System;
using System.Runtime.InteropServices;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts.LLM;

namespace FAST.UI.Service.Provider
{
    internal static class LLMNativeMethods
    {
        private const string LLMInterfaceLibraryName = @"libllminterface.so";

        [DllImport(LLMInterfaceLibraryName, EntryPoint = "OpenInterface", CharSet = CharSet.Auto)]
        public static extern int LLM_OpenInterface();

        [DllImport(LLMInterfaceLibraryName, EntryPoint = "CloseInterface", CharSet = CharSet.Auto)]
        public static extern int LLM_CloseInterface();

        [DllImport(LLMInterfaceLibraryName, EntryPoint = "LLM_checkInterfaceOpened", CharSet = CharSet.Auto)]
        public static extern int LLM_CheckInterfaceOpened();

        [DllImport(LLMInterfaceLibraryName, CharSet = CharSet.Auto)]
        public static extern int LLM_CheckConfiguredAC();

        [DllImport(LLMInterfaceLibraryName, CharSet = CharSet.Auto)]
        public static extern int LLM_CheckMaxAC();

        /// <summary>
        /// pData and dataSize are a pointer and byte-count pair in caller-owned unmanaged memory,
        /// the same shape as the pairs the LMHServiceLogging size helpers hand back.
        /// </summary>
        [DllImport(LLMInterfaceLibraryName, EntryPoint = "CallServiceFunction", CharSet = CharSet.Auto)]
        public static extern int LLM_CallServiceFunction(IntPtr lmhInstanceId, LMH_SERVICE_ID lMHServiceId,
            LLM_COMMAND commandId, int dataSize, IntPtr pData);

        /// <summary>
        /// bActive is a byte, so it crosses as one byte, matching the Active = 1 byte-style flag
        /// LMHServiceLogging writes into component registration data.
        /// </summary>
        [DllImport(LLMInterfaceLibraryName, EntryPoint = "RegisterComponent", CharSet = CharSet.Auto)]
        public static extern int LLM_RegisterComponent(IntPtr lmhInstanceId, IntPtr registrationDataToLMH, byte bActive);

        [DllImport(LLMInterfaceLibraryName, EntryPoint = "UnregisterComponent", CharSet = CharSet.Auto)]
        public static extern int LLM_UnregisterComponent(IntPtr lmhInstanceId);

    }
}
