/*
 * Declares the vtable for the save history and notes of recipe files, with each call keyed by
 * class id and, for reads, by location and file. The slot order is the native order, and
 * IVWRecipeInfo2 repeats these members in the same order before appending LastKnownValues.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Save history and notes of recipe files (older recipe servers).
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("47847F95-6B1F-44FB-8405-22D65652D279")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVWRecipeInfo
    {
        /// <summary>
        /// The marshaler copies the returned BSTR name into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string WhoSavedRecipe([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile);

        /// <summary>
        /// The native DATE retval arrives as a managed DateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        DateTime LastChange([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile);

        /// <summary>
        /// dwClientCookie names the client that adds the note; the int is the retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddRecipeNote([In] uint dwClientCookie, [In] int lClassID, [In] DateTime dtTimestamp, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        /// <summary>
        /// Removes a single note by the id that GetRecipeNotes returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveRecipeNote([In] int lClassID, [In] int nNoteID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearRecipeNotes([In] int lClassID);

        /// <summary>
        /// The four output pointers are parallel native arrays, filtered by user and by the dtFrom
        /// to dtTo range.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetRecipeNotes([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dtFrom, [In] DateTime dtTo, out IntPtr ppNoteIDs, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppNotes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ClearRecipeChanges([In] int lClassID);

        /// <summary>
        /// ppItems, ppOldValues and ppNewValues pair up by index with ppUsers and ppTimestamps.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetRecipeChanges([In] int lClassID, [In, MarshalAs(UnmanagedType.BStr)] string bstrLocation, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrUser, [In] DateTime dtFrom, [In] DateTime dtTo, out IntPtr ppUsers, out IntPtr ppTimestamps, out IntPtr ppItems, out IntPtr ppOldValues, out IntPtr ppNewValues);
    }
}
