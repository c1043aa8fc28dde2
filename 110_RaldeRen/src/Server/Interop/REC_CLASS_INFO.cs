/*
 * Two flags for pending file and PLC changes, each marshaled as a 2-byte VARIANT_BOOL whose true
 * is -1.
 */
using System.Runtime.InteropServices;

namespace RaldeRen.Server.Interop
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct REC_CLASS_INFO
	{
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool bHasChangesForFile;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool bHasChangesForPLC;
	}
}
