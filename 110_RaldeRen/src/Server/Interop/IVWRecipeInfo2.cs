using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Save history and notes of recipe files, and the last known values of a recipe class.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("83401023-8730-4BB0-8051-4304CBAEEC57")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVWRecipeInfo2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string WhoSavedRecipe([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile);

        [MethodImpl(MethodImplOptions.InternalCall)]
        DateTime LastChange([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddRecipeNote([In] uint dwClientCookie, [In] int lClassID, [In] DateTime dtTimestamp, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveRecipeNote([In] int lClassID, [In] int nNoteID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearRecipeNotes([In] int lClassID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetRecipeNotes([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dtFrom, [In] DateTime dtTo, out IntPtr ppNoteIDs, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppNotes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearRecipeChanges([In] int lClassID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetRecipeChanges([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dtFrom, [In] DateTime dtTo, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppItems, out IntPtr ppOldValues, out IntPtr ppNewValues);

        /// <summary>
        /// The recipe file last read, last sent to the process and last loaded to the buffer, the
        /// class info and the current values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LastKnownValues([In] int lClassID, out REC_FILE_INFO lastFromFile, out REC_FILE_INFO lastSentToProcess, out REC_FILE_INFO lastLoadedToBuffer, out REC_CLASS_INFO classInfo, out object currentValues);
    }
}
