/*
 * Declares the COM vtable the server uses to read and annotate trend archives, addressed by
 * archive id and file name. Calls dispatch by slot in declaration order, so members must keep the
 * native order. No member has PreserveSig, so a failing HRESULT throws a COMException and each
 * declared return type is the native retval.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// Archive access of the native trend server: files, user entries, notes and trend data. Results are 0 for success unless a value is returned.
    /// Declared from the Communicator's calls; the IID of the native type library is not in the
    /// tree, so this one is the project's own.
    /// </summary>
    [ComImport]
    [Guid("DE871C43-C80A-469C-B824-72FD9C1A33B8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITrendData
    {
        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string and frees the native one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFilePath([In] int lArchiveID);

        /// <summary>
        /// Marshaled the same way as GetFilePath, but for the archive's redundancy location.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRedundancyPath([In] int lArchiveID);

        /// <summary>
        /// pTrendIDs must point to nTrends IDs that stay valid during the call; bOnline is an int
        /// flag, not a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int TrendOnline([In] uint dwClientCookie, [In] int lArchiveID, [In] int nTrends, [In] IntPtr pTrendIDs, [In] int bOnline);

        /// <summary>
        /// The file name comes back through an out BSTR instead of a retval, which is why this call
        /// returns void.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentFile([In] int lArchiveID, [MarshalAs(UnmanagedType.BStr)] out string pbstrFile);

        /// <summary>
        /// ppFiles is a raw native pointer with pnCount entries, which the caller has to convert
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumFiles([In] int lArchiveID, out IntPtr ppFiles, out int pnCount);

        /// <summary>
        /// pxFrom and pxTo come back as VARIANTs, unboxed to whatever managed type the native side
        /// put in them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int FileInfo([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, out object pxFrom, out object pxTo);

        /// <summary>
        /// xDefault and the result cross as VARIANTs, so any automation type can be passed and
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        object ReadUserEntry([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrSection, [In, MarshalAs(UnmanagedType.BStr)] string bstrEntry, [In] object xDefault);

        /// <summary>
        /// xValue is sent as a VARIANT; the int is the retval status, while a failing HRESULT
        /// throws instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int StoreUserEntry([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrSection, [In, MarshalAs(UnmanagedType.BStr)] string bstrEntry, [In] object xValue);

        /// <summary>
        /// ppSections is a raw pointer the caller converts; the int result is the retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumUserSections([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, out IntPtr ppSections);

        /// <summary>
        /// ppEntries and ppValues are separate native arrays that the caller pairs by index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumUserEntries([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrSection, out IntPtr ppEntries, out IntPtr ppValues);

        /// <summary>
        /// Takes the same archive, file and section keys as EnumUserEntries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int DeleteUserSection([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrSection);

        /// <summary>
        /// Adds the entry name to the section key used by DeleteUserSection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int DeleteUserEntry([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In, MarshalAs(UnmanagedType.BStr)] string bstrSection, [In, MarshalAs(UnmanagedType.BStr)] string bstrEntry);

        /// <summary>
        /// xStamp is a VARIANT, so the caller decides the timestamp's automation type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddArchiveNote([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] object xStamp, [In, MarshalAs(UnmanagedType.BStr)] string bstrNote);

        /// <summary>
        /// ppNotes and ppUsers are parallel raw arrays of pnCount items, and the time range is
        /// passed as VARIANTs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetArchiveNotes([In] int lArchiveID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] object xFrom, [In] object xTo, out IntPtr ppNotes, out IntPtr ppUsers, out int pnCount);

        /// <summary>
        /// With bAsync 1 the results arrive later through ITrendEvents, with 0 in ppResults.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetTrendData([In] uint dwClientCookie, [In] int lRequestID, [In, MarshalAs(UnmanagedType.BStr)] string bstrFile, [In] int nTrends, [In] IntPtr pTrendIDs, [In] object xFrom, [In] object xTo, [In] int nMaxSamples, out IntPtr ppResults, [In] int bAsync, out int pnResults);
    }
}
