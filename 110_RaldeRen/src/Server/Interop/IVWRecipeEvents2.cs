/*
 * Declares a COM interface, reached through IUnknown, with six methods about recipe operations
 * finishing and a lock state changing. Five of them share one signature: a class ID, file and
 * class info structs, a count, a raw pointer and an unsigned error code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace RaldeRen.Server.Interop
{
	[ComImport]
	[Guid("3C57AD29-E703-4890-83E4-88409AFC4BCA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IVWRecipeEvents2
	{
		/// <summary>
		/// PreserveSig is absent, so the runtime handles the hidden HRESULT itself. pMemberResults
		/// stays an unconverted IntPtr, so the receiver reads it by hand.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnSetRecipeDone2([In] int lClassID, [In] REC_FILE_INFO RecipeFile, [In] int lMemberCount, [In] IntPtr pMemberResults, [In] REC_CLASS_INFO RecipeInfo, [In] uint dwError);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnGetRecipeDone2([In] int lClassID, [In] REC_FILE_INFO RecipeFile, [In] int lMemberCount, [In] IntPtr pMemberResults, [In] REC_CLASS_INFO RecipeInfo, [In] uint dwError);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnLoadRecipeDone2([In] int lClassID, [In] REC_FILE_INFO RecipeFile, [In] int lMemberCount, [In] IntPtr pMemberResults, [In] REC_CLASS_INFO RecipeInfo, [In] uint dwError);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnSaveRecipeDone2([In] int lClassID, [In] REC_FILE_INFO RecipeFile, [In] int lMemberCount, [In] IntPtr pMemberResults, [In] REC_CLASS_INFO RecipeInfo, [In] uint dwError);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnSendRecipeDone2([In] int lClassID, [In] REC_FILE_INFO RecipeFile, [In] int lMemberCount, [In] IntPtr pMemberResults, [In] REC_CLASS_INFO RecipeInfo, [In] uint dwError);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void OnRecipeLockChanged2([In] int lClassID, [In] LOCK_STATE LockState);
	}
}
