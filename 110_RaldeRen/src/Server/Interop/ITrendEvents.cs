/*
 * Declares an IUnknown-based COM interface of void methods that carry an archive ID plus either a
 * count and raw data pointer or two further int IDs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("FBC34524-E703-11D3-8399-0080C8462341")]
    public interface ITrendEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnNewTrendData([In] int lArchiveID, [In] int lData, [In] System.IntPtr pData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnTrendTicker([In] int lArchiveID, [In] int lTrendID, [In] int lEvent);

        /// <summary>
        /// Both stamp objects are marshaled as VARIANTs, while pData is a bare address whose
        /// contents no code here reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRequestedTrendData([In] int lArchiveID, [In][MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In][MarshalAs(UnmanagedType.Struct)] object vFromStamp, [In][MarshalAs(UnmanagedType.Struct)] object vToStamp, [In] int lData, [In] System.IntPtr pData);
    }
}
