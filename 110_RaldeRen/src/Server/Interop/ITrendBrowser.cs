/*
 * Declares an IUnknown-based COM interface whose members map a name, or an archive ID plus a name,
 * to an int ID, or hand back data through out pointers. No member uses PreserveSig, so each int
 * return is the native out-value and a failing HRESULT throws.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
    /// <summary>
    /// ComConversionLoss marks that some parameter types had no managed form, which is why the
    /// lists come back as bare IntPtr values.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComConversionLoss]
    [Guid("FBC34522-E703-11D3-8399-0080C8462341")]
    public interface ITrendBrowser
    {
        /// <summary>
        /// The marshaler neither reads nor frees the memory behind these out pointers, so reading
        /// and releasing it is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumArchives(out System.IntPtr ppbstrName, out System.IntPtr pplArchiveID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int EnumTrends([In] int lArchiveID, out System.IntPtr ppbstrVar, out System.IntPtr pplTrendID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int Archive2ID([In][MarshalAs(UnmanagedType.BStr)] string bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int Trend2ID([In] int lArchiveID, [In][MarshalAs(UnmanagedType.BStr)] string bstrVar);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int ArchiveInfo([In] int lArchiveID, out System.IntPtr ppbstrColumnNames, out System.IntPtr ppvColumnEntries);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int TrendInfo([In] int lArchiveID, [In] int lTrendID, out System.IntPtr ppbstrColumnNames, out System.IntPtr ppvColumnEntries);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int TrendVInfo([In] int lArchiveID, [In] int lTrendID, out System.IntPtr ppbstrColumnNames, out System.IntPtr ppvColumnEntries);
    }
}
