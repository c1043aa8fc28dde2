/*
 * Declares an IUnknown-based COM interface whose members take an lcid with either an integer ID or
 * a string key plus an int type, and return strings through out BSTRs. The two setters pass raw
 * pointers instead. Calls are dispatched by vtable slot, so the member order here must match the
 * native interface.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// QueryInterface is asked for this Guid when an object is cast to IText, and a mismatch makes
    /// the cast throw InvalidCastException.
    /// </summary>
    [ComImport]
    [Guid("CB940D92-E703-11D3-83BC-0080C8462341")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IText
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT is thrown as an exception. The in string goes
        /// across as a temporary BSTR, and the marshaler copies the returned BSTR into a managed
        /// string and frees it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextByID([In] uint lcid, [In] int lTextID, [In][MarshalAs(UnmanagedType.BStr)] string bstrParams, [MarshalAs(UnmanagedType.BStr)] out string pbstrText);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextByKey([In] uint lcid, [In][MarshalAs(UnmanagedType.BStr)] string bstrKey, [In] int lType, [In][MarshalAs(UnmanagedType.BStr)] string bstrParams, [MarshalAs(UnmanagedType.BStr)] out string pbstrText, out int plTextID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextSkeletonByID([In] uint lcid, [In] int lTextID, [MarshalAs(UnmanagedType.BStr)] out string pbstrSkeleton);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextSkeletonByKey([In] uint lcid, [In][MarshalAs(UnmanagedType.BStr)] string bstrKey, [In] int lType, [MarshalAs(UnmanagedType.BStr)] out string pbstrSkeleton, out int plTextID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Key2ID([In][MarshalAs(UnmanagedType.BStr)] string bstrKey, [In] int lType, out int plTextID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Skeleton2Text([In] uint lcid, [In][MarshalAs(UnmanagedType.BStr)] string bstrSkeleton, [In][MarshalAs(UnmanagedType.BStr)] string bstrParams, [MarshalAs(UnmanagedType.BStr)] out string pbstrText);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextParamsByID([In] uint lcid, [In] int lTextID, [MarshalAs(UnmanagedType.BStr)] out string pbstrRawText, [MarshalAs(UnmanagedType.BStr)] out string pbstrParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTextParamsByKey([In] uint lcid, [In][MarshalAs(UnmanagedType.BStr)] string bstrKey, [In] int lType, [MarshalAs(UnmanagedType.BStr)] out string pbstrRawText, [MarshalAs(UnmanagedType.BStr)] out string pbstrParams);

        /// <summary>
        /// The IntPtr arguments are passed as raw addresses, so the caller allocates, fills and
        /// frees that memory. bSaveSettings is marshaled as a two-byte VARIANT_BOOL, unlike the int
        /// flags in ITrendControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTextByID([In] int lTextID, [In] int nlcids, [In] System.IntPtr plcids, [In] System.IntPtr pbstrNewTexts, [In] bool bSaveSettings);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTextByKey([In][MarshalAs(UnmanagedType.BStr)] string bstrKey, [In] int lType, [In] int nlcids, [In] System.IntPtr plcids, [In] System.IntPtr pbstrNewTexts, [In] bool bSaveSettings);
    }
}
